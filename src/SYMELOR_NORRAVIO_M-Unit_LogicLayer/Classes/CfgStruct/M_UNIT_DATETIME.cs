/*
 * Pairs an M_UNIT_DATE and an M_UNIT_TIME_HHMMSS into a 7-byte value, date first. It does not
 * derive from CfgStruct. CheckSum and WriteToMemStream just forward to the two parts and add up
 * their results.
 */
using System;
using System.IO;

namespace TorvaLor
{
	class M_UNIT_DATETIME
	{
		public M_UNIT_DATE Date;
		public M_UNIT_TIME_HHMMSS Time;

		public M_UNIT_DATETIME()
		{
			Date = new M_UNIT_DATE();
			Time = new M_UNIT_TIME_HHMMSS();
		}

		public M_UNIT_DATETIME(DateTime dtVal)
		{
			Date = new M_UNIT_DATE(dtVal);
			Time = new M_UNIT_TIME_HHMMSS(dtVal);
		}

		public byte CheckSum()
		{
			byte bChecksumValue = 0;

			bChecksumValue += Date.CheckSum();
			bChecksumValue += Time.CheckSum();

			return bChecksumValue;
		}

		public int WriteToMemStream(ref MemoryStream ms)
		{
			int iRetVal = 0;

			iRetVal += Date.WriteToMemStream(ref ms);
			iRetVal += Time.WriteToMemStream(ref ms);

			return iRetVal;
		}
	}
}
