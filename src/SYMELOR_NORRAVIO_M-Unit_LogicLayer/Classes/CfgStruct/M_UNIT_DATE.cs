/*
 * Stores a calendar date written as 4 bytes: month, day, then the year low byte and high byte.
 * CheckSum sums those same four bytes.
 */
using System;
using System.IO;

namespace TorvaLor
{
	class M_UNIT_DATE : CfgStruct
	{
		public byte Month;
		public byte Day;
		public ushort Year;

		public M_UNIT_DATE()
			: base()
		{
			Day = 0;
			Month = 0;
			Year = 0;
		}

		public M_UNIT_DATE(DateTime dtVal)
			: base()
		{
			// DateTime keeps years within 1 to 9999 and days and months within a byte, so none of
			// these conversions can overflow.
			Day = Convert.ToByte(dtVal.Day);
			Month = Convert.ToByte(dtVal.Month);
			Year = Convert.ToUInt16(dtVal.Year);
		}

		public byte CheckSum()
		{
			byte bCheksumValue = 0;

			bCheksumValue += Month;
			bCheksumValue += Day;

			// Year 2024 (0x07E8) adds 7 + 232 here.
			bCheksumValue += Convert.ToByte(Year / 256);
			bCheksumValue += Convert.ToByte(Year % 256);

			return bCheksumValue;
		}

		public int WriteToMemStream(ref MemoryStream ms)
		{
			int cntr = 0;

			cntr += WriteToMemStream(ref ms, this.Month);
			cntr += WriteToMemStream(ref ms, this.Day);
			cntr += WriteToMemStream(ref ms, this.Year);

			return cntr;
		}
	}
}
