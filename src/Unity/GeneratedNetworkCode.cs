/*
 * Serialises int arrays for Unity networking as a 16-bit count followed by each element packed as
 * an unsigned 32-bit value, and the reader reads them back in that order. A null array is written
 * as count zero and reads back as an empty array, not null.
 */
namespace Unity
{
	using System;
	using System.Runtime.InteropServices;
	using UnityEngine;
	using UnityEngine.Networking;
	
	[StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
	public class GeneratedNetworkCode
	{
        public static void _WriteArrayInt32_None(UnityEngine.Networking.NetworkWriter writer, int[] value)
        {
            if (value == null)
            {
                writer.Write((UInt16)0);
            }
            else
            {
                // The count is cast to UInt16, so it can only hold lengths from 0 to 65535.
                writer.Write((UInt16)value.Length);
                for (UInt16 i = 0; i < value.Length; i++)
                {
                    // Negative ints become large unsigned values and the reader's cast back
                    // restores them, e.g. -1 is written as 4294967295 and read back as -1.
                    writer.WritePackedUInt32((UInt32)value[i]);
                }
            }
        }
        
		public static int[] _ReadArrayInt32_None(UnityEngine.Networking.NetworkReader reader)
		{
            UInt16 num = reader.ReadUInt16();
            if (num == 0) return new int[0];
			int[] inArray = new int[num];
			for (int i = 0; i < num; i++)
			{
				inArray[i] = (int) reader.ReadPackedUInt32();
			}
			return inArray;
		}
	}
}
