/*
 * Models one configuration command record as a fixed 52-byte layout. WriteToMemStream appends it
 * to a shared MemoryStream field by field, in declaration order. Nested date, time and DST parts
 * write and sum themselves; scalar fields go through the CfgStruct helpers. CheckSum adds every
 * field except ubChecksumOfStruct into a wrapping byte. WriteToMemStream writes ubChecksumOfStruct
 * as stored and does not compute it, so a caller wanting the two to agree assigns it from
 * CheckSum() first.
 */
using System.IO;

namespace TorvaLor
{
	class CMD_NORRAVIO_CONFIGURATION : CfgStruct
	{
		/// <summary>
		/// Sets the length of ubUnused in the constructor and the count of bytes the write emits
		/// from it. If ubUnused is later replaced by a longer array, the write still emits only
		/// this many bytes, while CheckSum sums the whole array.
		/// </summary>
		const int NumberOfUnusedBuyes = 1;

		public ushort userNumber;
		public ushort propertyID;        
		public M_UNIT_DATETIME dtDateTime;
		public byte ClockResetInterval;
		public M_UNIT_DST Dst;
		public bool AllowGenClockUpdate;
		public bool AllowGenInterrogation;        
		public M_UNIT_DATETIME expirationDate;
		public byte ProbeType;
		public bool ExpandedMemory;
		public bool AllowNonLockDevice;
		public byte EscapeReturnTimeout;
		public byte ubRFIDSecurityLevel;
		public byte ubMiFarePlusKeyType;
		public byte ubUltraLightCKeyType;
		public byte ubDESFireKeyType;
		public byte ubTamperSupervisionLevel;
		public uint BlueChipProjectID;
		public byte[] ubUnused;
		public byte ubChecksumOfStruct;

		public CMD_NORRAVIO_CONFIGURATION():base()
		{
			dtDateTime = new M_UNIT_DATETIME();
			Dst = new M_UNIT_DST();
			expirationDate = new M_UNIT_DATETIME();
			ubUnused = new byte[NumberOfUnusedBuyes];
		}

		public byte CheckSum()
		{
			// Byte compound additions wrap modulo 256, so the result is the low byte of the true
			// total; fields adding up to 300 give 44.
			byte bChecksum = 0;
			bChecksum += this.CheckSum(this.userNumber);
			bChecksum += this.CheckSum(this.propertyID);
			bChecksum += this.dtDateTime.CheckSum();
			bChecksum += this.ClockResetInterval;
			bChecksum += this.Dst.CheckSum();
			bChecksum += this.CheckSum(this.AllowGenClockUpdate);
			bChecksum += this.CheckSum(this.AllowGenInterrogation);
			bChecksum += this.expirationDate.CheckSum();
			bChecksum += this.ProbeType;
			bChecksum += this.CheckSum(this.ExpandedMemory);
			bChecksum += this.CheckSum(this.AllowNonLockDevice);
			bChecksum += this.EscapeReturnTimeout;
			bChecksum += this.ubRFIDSecurityLevel;
			bChecksum += this.ubMiFarePlusKeyType;
			bChecksum += this.ubUltraLightCKeyType;
			bChecksum += this.ubDESFireKeyType;
			bChecksum += this.ubTamperSupervisionLevel;
			// A plain byte sum ignores byte order, so it still matches the most-significant-first
			// write of BlueChipProjectID below.
			bChecksum += this.CheckSum(this.BlueChipProjectID);		
			bChecksum += this.CheckSum(this.ubUnused);
			return bChecksum;
		}

		public int WriteToMemStream(ref MemoryStream ms)
		{
			int i = 0;

			i += this.WriteToMemStream(ref ms, this.userNumber);
			i += this.WriteToMemStream(ref ms, this.propertyID);
			i += this.dtDateTime.WriteToMemStream(ref ms);
			i += this.WriteToMemStream(ref ms, this.ClockResetInterval);
			i += this.Dst.WriteToMemStream(ref ms);
			i += this.WriteToMemStream(ref ms, this.AllowGenClockUpdate);
			i += this.WriteToMemStream(ref ms, this.AllowGenInterrogation);
			i += this.expirationDate.WriteToMemStream(ref ms);
			i += this.WriteToMemStream(ref ms, this.ProbeType);
			i += this.WriteToMemStream(ref ms, this.ExpandedMemory);
			i += this.WriteToMemStream(ref ms, this.AllowNonLockDevice);
			i += this.WriteToMemStream(ref ms, this.EscapeReturnTimeout);
			i += this.WriteToMemStream(ref ms, this.ubRFIDSecurityLevel);
			i += this.WriteToMemStream(ref ms, this.ubMiFarePlusKeyType);
			i += this.WriteToMemStream(ref ms, this.ubUltraLightCKeyType);
			i += this.WriteToMemStream(ref ms, this.ubDESFireKeyType);
			i += this.WriteToMemStream(ref ms, this.ubTamperSupervisionLevel);
			// true selects most significant byte first, so 0x01020304 goes out as 01 02 03 04.
			// Every other multi-byte field in this record goes out low byte first.
			i += this.WriteToMemStream(ref ms, this.BlueChipProjectID, true);
			i += this.WriteToMemStream(ref ms, this.ubUnused, 0, NumberOfUnusedBuyes);
			// This is the last of the 52 bytes; its value is whatever the field holds at this
			// point.
			i += this.WriteToMemStream(ref ms, this.ubChecksumOfStruct);
			return i;
		}
	}
}
