/*
 * Holds DST settings written as 16 bytes. They are the state, the mode, ReversedFlag as 0 or 1,
 * and the year offset, then the begin and end M_UNIT_DST_DATETIME of six bytes each. CheckSum adds
 * the same values, and the zero last byte of each nested part leaves the sum unchanged.
 */
using System.IO;

namespace TorvaLor
{
	class M_UNIT_DST : CfgStruct
	{
		public byte State;
		public byte Mode;
		public bool ReversedFlag;
		public byte YearOffset;
		public M_UNIT_DST_DATETIME DST_Begin;
		public M_UNIT_DST_DATETIME DST_End;

		public M_UNIT_DST()
			: base()
		{
			State = 0;
			Mode = 0;
			ReversedFlag = false;
			YearOffset = 0;
			DST_Begin = new M_UNIT_DST_DATETIME();
			DST_End = new M_UNIT_DST_DATETIME();
		}

		public byte CheckSum()
		{
			byte bChecksumValue = 0;

			bChecksumValue += State;
			bChecksumValue += Mode;
			bChecksumValue += CheckSum(ReversedFlag);
			bChecksumValue += YearOffset;
			bChecksumValue += DST_Begin.CheckSum();
			bChecksumValue += DST_End.CheckSum();
			return bChecksumValue;
		}

		public int WriteToMemStream(ref MemoryStream ms)
		{
			int i = 0;

			i += this.WriteToMemStream(ref ms, this.State);
			i += this.WriteToMemStream(ref ms, this.Mode);
			i += this.WriteToMemStream(ref ms, this.ReversedFlag);
			i += this.WriteToMemStream(ref ms, this.YearOffset);
			i += this.DST_Begin.WriteToMemStream(ref ms);
			i += this.DST_End.WriteToMemStream(ref ms);
			return i;
		}
	}
}
