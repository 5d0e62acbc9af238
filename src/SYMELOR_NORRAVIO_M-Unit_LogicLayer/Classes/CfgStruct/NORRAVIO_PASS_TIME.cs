/*
 * Holds a start and a stop M_UNIT_TIME_HHMM, written as four bytes: start hour, start minute, stop
 * hour, stop minute. CheckSum is the wrapping sum of those four bytes.
 */
using System.IO;

namespace TorvaLor
{
	class NORRAVIO_PASS_TIME : CfgStruct
	{
		public M_UNIT_TIME_HHMM PassStartTime;
		public M_UNIT_TIME_HHMM PassStopTime;

		public NORRAVIO_PASS_TIME()
			: base()
		{
			PassStartTime = new M_UNIT_TIME_HHMM();
			PassStopTime = new M_UNIT_TIME_HHMM();
		}

		public int WriteToMemStream(ref MemoryStream ms)
		{
			int iRetVal = 0;

			iRetVal += PassStartTime.WriteToMemStream(ref ms);
			iRetVal += PassStopTime.WriteToMemStream(ref ms);

			return iRetVal;
		}

		public byte CheckSum()
		{
			byte bChecksumValue = 0;

			bChecksumValue += PassStartTime.CheckSum();
			bChecksumValue += PassStopTime.CheckSum();

			return bChecksumValue;
		}
	}
}
