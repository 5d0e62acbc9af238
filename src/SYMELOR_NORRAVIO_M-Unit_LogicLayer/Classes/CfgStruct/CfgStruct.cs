/*
 * Supplies the serialization and checksum primitives that every record class builds on. Each
 * WriteToMemStream overload appends one value to a MemoryStream and returns the byte count it
 * wrote. Each CheckSum overload returns the wrapping byte sum of those same bytes. Record classes
 * chain the helpers in a fixed order and add up the returned counts to get the record length.
 */
using System;
using System.IO;
using CSUtilities.Converter;

namespace TorvaLor
{
    abstract class CfgStruct
    {
        /// <summary>
        /// A bool contributes 1 or 0, the same byte that WriteToMemStream(bool) emits.
        /// </summary>
        public byte CheckSum(bool val)
        {
            byte res = 0;
            if (val)
            {
                res = 0x01;
            }
            else
            {
                res = 0x00;
            }
            return res;
        }

        /// <summary>
        /// Sums the low and high bytes; 4660 (0x1234) gives 52 + 18 = 70.
        /// </summary>
        public byte CheckSum(ushort val)
        {
            byte res = 0;

            res += Convert.ToByte(val % 256);
            res += Convert.ToByte(val / 256);

            return res;
        }

        /// <summary>
        /// Sums all four bytes, so the result does not depend on the order they are written in;
        /// 0x01020304 gives 4 + 3 + 2 + 1 = 10.
        /// </summary>
        public byte CheckSum(uint val)
        {
            byte res = 0;

            res += Convert.ToByte(val / 1 % 256);
            res += Convert.ToByte(val / 256 % 256);
            res += Convert.ToByte(val / 65536 % 256);
            res += Convert.ToByte(val / 16777216 % 256);

            return res;
        }

        /// <summary>
        /// An empty array gives 0; the sum wraps past 255 like the other overloads.
        /// </summary>
        public byte CheckSum(byte[] buf)
        {
            byte res = 0;

            for (int i = 0; i < buf.Length; i++)
            {
                res += buf[i];
            }

            return res;
        }

        /// <summary>
        /// MemoryStream.Write throws if offset + length exceeds buf.Length. The returned count is
        /// the requested length, not a value measured from the stream.
        /// </summary>
        public int WriteToMemStream(ref MemoryStream ms, byte[] buf, int offset, int length)
        {
            ms.Write(buf, offset, length);
            return length;
        }

        public int WriteToMemStream(ref MemoryStream ms, byte val)
        {
            ms.WriteByte(val);

            return 1;
        }

        public int WriteToMemStream(ref MemoryStream ms, ushort val)
        {
            // Low byte first: 4660 is written as 0x34 then 0x12.
            ms.WriteByte(Convert.ToByte(val % 256));
            ms.WriteByte(Convert.ToByte(val / 256));

            return 2;
        }

        public int WriteToMemStream(ref MemoryStream ms, uint val)
        {
            // The default order is least significant byte first, matching the ushort overload.
            return WriteToMemStream(ref ms, val, false);
        }

        public int WriteToMemStream(ref MemoryStream ms, uint val, bool WriteHighSignificanceFirst)
        {
            // Both branches emit the same four bytes, so only their position in the stream
            // changes, not any CheckSum result.
            if (WriteHighSignificanceFirst)
            {
                ms.WriteByte(Convert.ToByte(val / 16777216 % 256));
                ms.WriteByte(Convert.ToByte(val / 65536 % 256));
                ms.WriteByte(Convert.ToByte(val / 256 % 256));
                ms.WriteByte(Convert.ToByte(val / 1 % 256));
            }
            else
            {
                ms.WriteByte(Convert.ToByte(val / 1 % 256));
                ms.WriteByte(Convert.ToByte(val / 256 % 256));
                ms.WriteByte(Convert.ToByte(val / 65536 % 256));
                ms.WriteByte(Convert.ToByte(val / 16777216 % 256));
            }

            return 4;
        }

        public int WriteToMemStream(ref MemoryStream ms, bool val)
        {
            if (val)
            {
                ms.WriteByte(0x01);
            }
            else
            {
                ms.WriteByte(0x00);
            }

            return 1;
        }

		/// <summary>
		/// Replaces whatever the reference held with a new array of the given length, all zero;
		/// earlier contents are not kept.
		/// </summary>
		public void InitializeByteArray(ref byte[] ByteArray, int length)
		{
			ByteArray = new byte[length];
			for (int i = 0; i < ByteArray.Length; i++)
			{
				ByteArray[i] = 0;
			}
		}

		/// <summary>
		/// Gives the same wrapping sum as CheckSum(byte[]); the explicit cast truncates to the low
		/// byte on each step.
		/// </summary>
		public byte SumByteArray(byte[] ByteArray)
		{
			byte ubSum = 0;
			
			for(int i = 0; i<ByteArray.Length;i++)
			{
				ubSum = (byte)(ubSum + ByteArray[i]);
			}

			return ubSum;

		}
	}
}
