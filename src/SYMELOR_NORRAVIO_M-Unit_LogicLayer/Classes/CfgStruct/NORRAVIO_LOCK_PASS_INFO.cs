/*
 * Serializes a 75-byte pass record for one lock. It opens with the lock index, level, time-group
 * number, a not-set flag, a ushort PassValid and the pass type. Eight four-byte NORRAVIO_PASS_TIME
 * windows follow (global, then Sunday through Saturday), then a group flag and a group count.
 * Sixteen two-byte NORRAVIO_EPASS_GRP entries and a stored checksum byte close it. CheckSum adds
 * the same bytes except the checksum byte.
 */
using System.IO;

namespace TorvaLor
{
	class NORRAVIO_LOCK_PASS_INFO : CfgStruct
	{
		/// <summary>
		/// All sixteen entries are written and summed whatever ExpNumberOfGRP holds, so unused
		/// entries go out with their current values, zero by default.
		/// </summary>
		const int EPGROUPSize =16;
		public ushort LockIndex;
		public byte LockLevel;
		public byte PassTimeGroupNumber;
		public bool PassOperationTimeNotSet;
		public ushort PassValid;
		public byte ubPassType;
		
		public NORRAVIO_PASS_TIME PassGlobal;
		public NORRAVIO_PASS_TIME PassSunday;
		public NORRAVIO_PASS_TIME PassMonday;
		public NORRAVIO_PASS_TIME PassTuesday;
		public NORRAVIO_PASS_TIME PassWednesday;
		public NORRAVIO_PASS_TIME PassThursday;
		public NORRAVIO_PASS_TIME PassFriday;
		public NORRAVIO_PASS_TIME PassSaturday;
		public bool boEPGROUP;        
		public byte ExpNumberOfGRP;
		public NORRAVIO_EPASS_GRP[] EPGROUP ;
		public byte ubChecksumOfStruct;

		public NORRAVIO_LOCK_PASS_INFO()
		{
			LockIndex = 0;
			LockLevel = 0;
			PassTimeGroupNumber = 0;
			PassOperationTimeNotSet = false;
			PassValid = 0;
			ubPassType = 0;			
			PassGlobal = new NORRAVIO_PASS_TIME();
			PassSunday = new NORRAVIO_PASS_TIME();
			PassMonday = new NORRAVIO_PASS_TIME();
			PassTuesday = new NORRAVIO_PASS_TIME();
			PassWednesday = new NORRAVIO_PASS_TIME();
			PassThursday = new NORRAVIO_PASS_TIME();
			PassFriday = new NORRAVIO_PASS_TIME();
			PassSaturday = new NORRAVIO_PASS_TIME();
			boEPGROUP = false;
			ExpNumberOfGRP = 0;
			EPGROUP = new NORRAVIO_EPASS_GRP[EPGROUPSize];
			for (int i = 0; i < EPGROUPSize; i++)
			{
				EPGROUP[i] = new NORRAVIO_EPASS_GRP();
			}
			ubChecksumOfStruct = 0;
		}

		public int WriteToMemStream( ref MemoryStream ms)
		{
			int i = 0;

			i += WriteToMemStream(ref ms, this.LockIndex);
			i += WriteToMemStream(ref ms, this.LockLevel);
			i += WriteToMemStream(ref ms, this.PassTimeGroupNumber);
			i += WriteToMemStream(ref ms, this.PassOperationTimeNotSet);
			i += WriteToMemStream(ref ms, this.PassValid);
			i += WriteToMemStream(ref ms, this.ubPassType);
			// This order fixes the window offsets: PassGlobal at 8, then 4 bytes per day, up to
			// PassSaturday at 36.
			i += PassGlobal.WriteToMemStream(ref ms);
			i += PassSunday.WriteToMemStream(ref ms);
			i += PassMonday.WriteToMemStream(ref ms);
			i += PassTuesday.WriteToMemStream(ref ms);
			i += PassWednesday.WriteToMemStream(ref ms);
			i += PassThursday.WriteToMemStream(ref ms);
			i += PassFriday.WriteToMemStream(ref ms);
			i += PassSaturday.WriteToMemStream(ref ms);
			i += WriteToMemStream(ref ms, this.boEPGROUP);
			i += WriteToMemStream(ref ms, this.ExpNumberOfGRP);

			// The group entries occupy offsets 42 through 73, leaving the checksum at offset 74.
			for (int loopCounter = 0; loopCounter < EPGROUPSize; loopCounter++)
			{
				i += EPGROUP[loopCounter].WriteToMemStream(ref ms);
			}
			
			i += WriteToMemStream(ref ms, this.ubChecksumOfStruct);
			return i;
		}

		public byte CheckSum()
		{
			byte bChecksum = 0;
			bChecksum += this.CheckSum(this.LockIndex);
			bChecksum += this.LockLevel;
			bChecksum += this.PassTimeGroupNumber;

			// Adding one when true matches the 1 that WriteToMemStream(bool) writes, the same
			// result as CheckSum(bool).
			if (this.PassOperationTimeNotSet)
			{
				bChecksum++;
			}

			bChecksum += this.CheckSum(this.PassValid);
			bChecksum += this.ubPassType;
			bChecksum += this.PassGlobal.CheckSum();
			bChecksum += this.PassSunday.CheckSum();
			bChecksum += this.PassMonday.CheckSum();
			bChecksum += this.PassTuesday.CheckSum();
			bChecksum += this.PassWednesday.CheckSum();
			bChecksum += this.PassThursday.CheckSum();
			bChecksum += this.PassFriday.CheckSum();
			bChecksum += this.PassSaturday.CheckSum();

			// Same rule for the group flag: a true value adds the 1 byte that the write emits.
			if(this.boEPGROUP)
			{
				bChecksum++;
			}

			bChecksum += this.ExpNumberOfGRP;

			for(int loopCounter = 0; loopCounter < EPGROUPSize; loopCounter++)
			{
				bChecksum += EPGROUP[loopCounter].CheckSum();
			}

			return bChecksum;
		}
	}
}
