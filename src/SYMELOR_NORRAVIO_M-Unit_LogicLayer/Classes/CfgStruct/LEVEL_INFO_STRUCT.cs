/*
 * Holds one 4-byte level entry: the level byte, the enable flag as 0 or 1, and keyMasteringNumber
 * low byte first. LOCK_RECORD_DETAILS holds thirty of these. CheckSum sums the same four bytes,
 * and the entry carries no checksum byte of its own.
 */
using System.IO;

namespace TorvaLor
{
	class LEVEL_INFO_STRUCT : CfgStruct
	{
		public byte lockLevel;
		public bool passLevelEnabled;
		public ushort keyMasteringNumber;

		public LEVEL_INFO_STRUCT() : base()
		{
			lockLevel = 0;
			passLevelEnabled = false;
			keyMasteringNumber = 0;
		}

		public int WriteToMemStream(ref MemoryStream ms)
		{
			int i = 0;

			i += this.WriteToMemStream(ref ms, this.lockLevel);
			i += this.WriteToMemStream(ref ms, this.passLevelEnabled);
			i += this.WriteToMemStream(ref ms, this.keyMasteringNumber);
			return i;
		}

		public byte CheckSum()
		{
			byte bChecksum = 0;
			bChecksum += this.lockLevel;
			bChecksum += this.CheckSum(this.passLevelEnabled);
			bChecksum += this.CheckSum(this.keyMasteringNumber);

			return bChecksum;
		}

	} 
}
