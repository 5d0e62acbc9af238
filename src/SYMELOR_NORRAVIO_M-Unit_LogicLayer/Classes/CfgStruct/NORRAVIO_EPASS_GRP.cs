/*
 * Holds one two-byte entry, group number then pass data. NORRAVIO_LOCK_PASS_INFO keeps sixteen of
 * these, and CheckSum is the wrapping sum of both bytes.
 */
using System.IO;

namespace TorvaLor
{
	class NORRAVIO_EPASS_GRP : CfgStruct
	{
		public byte GROUPNUMBER;
		public byte PASSDATA;

		public NORRAVIO_EPASS_GRP()
			: base()
		{
			GROUPNUMBER = 0;
			PASSDATA = 0;
		}

		public int WriteToMemStream(ref MemoryStream ms)
		{
			ms.WriteByte(this.GROUPNUMBER);
			ms.WriteByte(this.PASSDATA);

			return 2;
		}

		public byte CheckSum()
		{
			byte bChecksumValue = 0;

			bChecksumValue += GROUPNUMBER;
			bChecksumValue += PASSDATA;

			return bChecksumValue;
		}
	}
}
