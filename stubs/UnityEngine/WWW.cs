// Stand-in for Unity's WWW: a real HTTP request to the local server that the "hosts" setting names for the host; any other host is unreachable, and an error comes when nothing answers.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		byte[] body;

		public WWW(string url) : this(url, (byte[])null, null) { }

		public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null, null) { }

		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string target = Redirect(url);
			if (target == null)
			{
				error = "Cannot resolve destination host";
				body = new byte[0];
				task = Task.CompletedTask;
				return;
			}
			task = Task.Run(async () =>
			{
				try
				{
					var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target);
					if (postData != null) request.Content = new ByteArrayContent(postData);
					if (headers != null) foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					var response = await client.SendAsync(request);
					body = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) error = ((int)response.StatusCode) + " " + response.ReasonPhrase;
				}
				catch (Exception e)
				{
					error = e.Message;
					body = new byte[0];
				}
			});
			// The answer is in before the frame goes on, so that a run ends the same on any machine.
			task.Wait();
		}

		public string url { get; }
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public byte[] bytes { get { task.Wait(); return body; } }
		public string text { get { task.Wait(); return body == null ? string.Empty : System.Text.Encoding.UTF8.GetString(body); } }
		/// <summary>A blank texture of the downloaded PNG's size (8 x 8 when the body is no PNG); the image itself is not decoded.</summary>
		public Texture2D texture
		{
			get
			{
				var b = bytes;
				bool png = b != null && b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				int w = png ? (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19] : 8;
				int h = png ? (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23] : 8;
				return new Texture2D(w, h);
			}
		}

		public override bool keepWaiting { get { return !isDone; } }

		/// <summary>Host names mapped to "address:port" on this machine by the settings file hosts.json (src/Resources).</summary>
		static readonly Lazy<Dictionary<string, string>> hosts = new Lazy<Dictionary<string, string>>(() =>
		{
			var asset = Resources.Load<TextAsset>("hosts");
			return asset != null ? JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text) : new Dictionary<string, string>();
		});

		/// <summary>The address on this machine for the url's host, or null when hosts.json maps none.</summary>
		static string Redirect(string url)
		{
			Uri uri;
			string to;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !hosts.Value.TryGetValue(uri.Host, out to)) return null;
			return uri.Scheme + "://" + to + uri.PathAndQuery;
		}

		public void Dispose() { }
	}

	public class WWWForm
	{
		readonly List<string> fields = new List<string>();

		public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
	}
}
