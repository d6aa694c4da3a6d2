// Stand-in for Unity's image encoder: writes pixels as a real PNG file.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine.Hosting
{
	internal static class Png
	{
		static uint[] crcTable;

		/// <summary>Encodes RGBA pixels (bottom row first, as textures hold them) into PNG bytes.</summary>
		internal static byte[] Encode(int width, int height, Color32[] pixels)
		{
			width = Math.Max(1, width);
			height = Math.Max(1, height);
			var raw = new byte[height * (width * 4 + 1)];
			for (int y = 0; y < height; y++)
			{
				int row = y * (width * 4 + 1);
				for (int x = 0; x < width; x++)
				{
					int src = (height - 1 - y) * width + x;
					var c = pixels != null && src < pixels.Length ? pixels[src] : new Color32();
					int o = row + 1 + x * 4;
					raw[o] = c.r; raw[o + 1] = c.g; raw[o + 2] = c.b; raw[o + 3] = c.a;
				}
			}
			var data = new MemoryStream();
			using (var z = new ZLibStream(data, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);

			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			WriteInt(header, 0, (uint)width);
			WriteInt(header, 4, (uint)height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] body)
		{
			var head = new byte[8];
			WriteInt(head, 0, (uint)body.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(body, 0, body.Length);
			uint crc = Crc(Crc(0xFFFFFFFFu, head, 4, 4), body, 0, body.Length) ^ 0xFFFFFFFFu;
			var tail = new byte[4];
			WriteInt(tail, 0, crc);
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte[] bytes, int start, int count)
		{
			if (crcTable == null)
			{
				crcTable = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					crcTable[n] = c;
				}
			}
			for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ bytes[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}

		static void WriteInt(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}
	}
}
