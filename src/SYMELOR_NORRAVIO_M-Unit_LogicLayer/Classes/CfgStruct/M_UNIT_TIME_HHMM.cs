/*
 * Holds an hour and a minute written as two bytes, hour first; CheckSum is their wrapping sum.
 */
using System;
using System.IO;

namespace TorvaLor
{
	class M_UNIT_TIME_HHMM : CfgStruct
	{
		public byte Hour;
		public byte Minute;

		public M_UNIT_TIME_HHMM()
			: base()
		{
			Hour = 0;
			Minute = 0;
		}

		public M_UNIT_TIME_HHMM(int hr, int min)
			: base()
		{
			// Convert.ToByte throws OverflowException for values below 0 or above 255. Nothing
			// checks that the pair forms a valid time of day.
			Hour = Convert.ToByte(hr);
			Minute = Convert.ToByte(min);
		}

		public M_UNIT_TIME_HHMM(byte hr, byte min)
			: base()
		{
			Hour = hr;
			Minute = min;
		}

		public int WriteToMemStream(ref MemoryStream ms)
		{
			ms.WriteByte(this.Hour);
			ms.WriteByte(this.Minute);

			return 2;
		}

		public byte CheckSum()
		{
			byte bChecksumValue = 0;

			bChecksumValue += Hour;
			bChecksumValue += Minute;

			return bChecksumValue;
		}
	}
}
