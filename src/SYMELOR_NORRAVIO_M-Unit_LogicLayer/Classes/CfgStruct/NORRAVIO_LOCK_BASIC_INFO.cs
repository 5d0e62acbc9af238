/*
 * Serializes a 49-byte lock basic-information record. It starts with a ushort LockIndex and eight
 * one-byte mode and option fields, then an 8-byte LockID and a 15-byte LockName. Two groups
 * follow, each a record number plus three ushort combinations, then a settings byte and the stored
 * checksum byte. Every ushort goes out low byte first. CheckSum adds the same bytes in the same
 * order but leaves out ubChecksumOfStruct, which WriteToMemStream writes as it stands.
 */
using System.IO;
using CSUtilities.Converter;

namespace TorvaLor
{
	class NORRAVIO_LOCK_BASIC_INFO : CfgStruct
	{
		/// <summary>
		/// These are the fixed widths written for LockID and LockName, and the constructor
		/// allocates exactly these sizes. A shorter replacement array makes the write throw. A
		/// longer one has its extra bytes summed by CheckSum but not written.
		/// </summary>
		const int LockIDLength = 8;
		const int LockNameLength = 15;
		
		public ushort LockIndex;
		public byte rxCommMode;
		public byte txCommMode;
		public byte KnobSwitchMode;
		public byte MotorSwitchMode;
		public byte PPKShiftOperationNoTime;
		public byte PPKInvalidDaysNoTime;
		public byte DontRelatchWhendDeadboltEngaged;
		public byte IgnoreLockID;		
		public byte[] LockID;
		public byte[] LockName;
		public byte SPKRecordNumber;
		public ushort SPKComb1;
		public ushort SPKComb2;
		public ushort SPKComb3;
		public byte PPKRecordNumber;
		public ushort PPKComb1;
		public ushort PPKComb2;
		public ushort PPKComb3;
		public byte LockSettings;
		public byte ubChecksumOfStruct;

		public NORRAVIO_LOCK_BASIC_INFO():base()
		{
			this.LockIndex = 0;
			this.rxCommMode = 0;
			this.txCommMode = 0;
			this.KnobSwitchMode = 0;
			this.MotorSwitchMode = 0;
			this.PPKShiftOperationNoTime = 0;
			this.PPKInvalidDaysNoTime = 0;
			this.DontRelatchWhendDeadboltEngaged = 0;
			this.IgnoreLockID = 0;		

			// InitializeByteArray takes each field by ref and assigns it a new zeroed array, so
			// both start as all zero bytes.
			InitializeByteArray(ref this.LockID, LockIDLength);
			InitializeByteArray(ref this.LockName, LockNameLength);
			this.SPKRecordNumber = 0;
			this.SPKComb1 = 0;
			this.SPKComb2 = 0;
			this.SPKComb3 = 0;
			this.PPKRecordNumber = 0;
			this.PPKComb1 = 0;
			this.PPKComb2 = 0;
			this.PPKComb3 = 0;
			this.LockSettings = 0;
			this.ubChecksumOfStruct = 0;
		}

		public byte CheckSum()
		{
			byte bChecksum = 0;
			
			bChecksum += CheckSum(this.LockIndex);
			bChecksum += this.rxCommMode;
			bChecksum += this.txCommMode;
			bChecksum += this.KnobSwitchMode;
			bChecksum += this.MotorSwitchMode;
			bChecksum += this.PPKShiftOperationNoTime;
			bChecksum += this.PPKInvalidDaysNoTime;
			bChecksum += this.DontRelatchWhendDeadboltEngaged;
			bChecksum += this.IgnoreLockID;
			// SumByteArray gives the same wrapping sum over the whole array as CheckSum(byte[]).
			bChecksum += this.SumByteArray(this.LockID);
			bChecksum += this.SumByteArray(this.LockName);
			bChecksum += this.SPKRecordNumber;
			// Each combination contributes both of its bytes; 4660 adds 52 + 18 = 70.
			bChecksum += CheckSum(this.SPKComb1);
			bChecksum += CheckSum(this.SPKComb2);
			bChecksum += CheckSum(this.SPKComb3);
			bChecksum += this.PPKRecordNumber;
			bChecksum += CheckSum(this.PPKComb1);
			bChecksum += CheckSum(this.PPKComb2);
			bChecksum += CheckSum(this.PPKComb3);
			bChecksum += this.LockSettings;
			return bChecksum;
		}

		public int WriteToMemStream(ref MemoryStream ms)
		{
			int i = 0;
		
			i += this.WriteToMemStream(ref ms, this.LockIndex);
			i += this.WriteToMemStream(ref ms, this.rxCommMode);
			i += this.WriteToMemStream(ref ms, this.txCommMode);
			i += this.WriteToMemStream(ref ms, this.KnobSwitchMode);
			i += this.WriteToMemStream(ref ms, this.MotorSwitchMode);
			i += this.WriteToMemStream(ref ms, this.PPKShiftOperationNoTime);
			i += this.WriteToMemStream(ref ms, this.PPKInvalidDaysNoTime);
			i += this.WriteToMemStream(ref ms, this.DontRelatchWhendDeadboltEngaged);
			i += this.WriteToMemStream(ref ms, this.IgnoreLockID);
			// Each array is written from index 0 for its declared width, placing LockID at offset
			// 10 and LockName at offset 18.
			i += this.WriteToMemStream(ref ms, this.LockID, 0, LockIDLength);
			i += this.WriteToMemStream(ref ms, this.LockName, 0, LockNameLength);
			i += this.WriteToMemStream(ref ms, this.SPKRecordNumber);
			i += this.WriteToMemStream(ref ms, this.SPKComb1);
			i += this.WriteToMemStream(ref ms, this.SPKComb2);
			i += this.WriteToMemStream(ref ms, this.SPKComb3);
			i += this.WriteToMemStream(ref ms, this.PPKRecordNumber);
			i += this.WriteToMemStream(ref ms, this.PPKComb1);
			i += this.WriteToMemStream(ref ms, this.PPKComb2);
			i += this.WriteToMemStream(ref ms, this.PPKComb3);
			i += this.WriteToMemStream(ref ms, this.LockSettings);
			// Written as stored and not recomputed here.
			i += this.WriteToMemStream(ref ms, this.ubChecksumOfStruct);
			return i;
		}
		
	}
}
