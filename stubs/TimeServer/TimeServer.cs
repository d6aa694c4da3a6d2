// Stand-in for the game's time server: answers every request on this machine with the current UTC time as "yyyy-MM-dd HH:mm:ss".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Listens at the address that the hosts setting gives for the host the game names. The Player
/// and the tests start it.
/// </summary>
public static class TimeServer
{
	public const string Host = "servertime.example";

	static HttpListener listener;

	/// <summary>Starts answering, once per process; while another process serves the address, that one answers, and the next call tries again.</summary>
	public static void Start()
	{
		if (listener != null) return;
		var hosts = JsonSerializer.Deserialize<Dictionary<string, string>>(Resources.Load<TextAsset>("hosts").text);
		listener = new HttpListener();
		listener.Prefixes.Add("http://" + hosts[Host] + "/");
		try
		{
			listener.Start();
			listener.BeginGetContext(Answer, null);
		}
		catch (HttpListenerException e)
		{
			Debug.Log("Time server not started: " + e.Message);
			listener = null;
		}
	}

	static void Answer(IAsyncResult result)
	{
		HttpListenerContext context;
		try
		{
			context = listener.EndGetContext(result);
			listener.BeginGetContext(Answer, null);
		}
		catch (Exception)
		{
			return;
		}
		byte[] body = Encoding.UTF8.GetBytes(DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}
}
