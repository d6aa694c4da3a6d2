// Stand-in for Unity's NetworkWriter: writes numbers into a byte buffer, 16-bit ones in two bytes and packed ones in seven-bit groups.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public class NetworkWriter
	{
		readonly List<byte> buffer = new List<byte>();

		public void Write(UInt16 value)
		{
			buffer.Add((byte)value);
			buffer.Add((byte)(value >> 8));
		}

		/// <summary>Seven bits a byte, lowest first; the top bit says another byte follows.</summary>
		public void WritePackedUInt32(UInt32 value)
		{
			while (value >= 0x80)
			{
				buffer.Add((byte)(value | 0x80));
				value >>= 7;
			}
			buffer.Add((byte)value);
		}
	}
}
