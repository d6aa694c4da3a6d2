// Stand-in for Unity's NetworkReader: reads back what NetworkWriter wrote.
using System;

namespace UnityEngine.Networking
{
	public class NetworkReader
	{
		readonly byte[] buffer;
		int position;

		public NetworkReader(byte[] buffer)
		{
			this.buffer = buffer;
		}

		public UInt16 ReadUInt16()
		{
			UInt16 value = (UInt16)(buffer[position] | buffer[position + 1] << 8);
			position += 2;
			return value;
		}

		/// <summary>
		/// Unlike Unity's packed format, this reads seven-bit groups.
		/// </summary>
		public UInt32 ReadPackedUInt32()
		{
			UInt32 value = 0;
			for (int shift = 0; ; shift += 7)
			{
				byte b = buffer[position++];
				value |= (UInt32)(b & 0x7f) << shift;
				if (b < 0x80) return value;
			}
		}
	}
}
