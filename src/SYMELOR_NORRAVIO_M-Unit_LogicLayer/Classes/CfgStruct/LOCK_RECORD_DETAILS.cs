/*
 * Serializes a 133-byte lock record. It holds the two ASCII bytes "LH", a four-byte little-endian
 * lockIndex, the autolatch flag and the level count. Thirty LEVEL_INFO_STRUCT entries of four
 * bytes each follow, then the relay flag, three spare bytes and a trailing checksum byte. CheckSum
 * sums every byte written before the checksum, including the signature.
 */
using System;
using System.IO;

namespace TorvaLor
{
	class LOCK_RECORD_DETAILS : CfgStruct
	{
		const int ubUnused_Len = 3;
		/// <summary>
		/// Fixes the number of level entries. The write loop uses this constant while CheckSum
		/// walks levelInfo.Length, so both cover the same entries only while the array keeps length
		/// 30.
		/// </summary>
		const int levelInfo_Len = 30;

		public byte[] headerSig;
		public uint lockIndex;
		public bool autolatchEnabled;
		public byte lockLevelNumber;

		public LEVEL_INFO_STRUCT[] levelInfo;
		public byte bGoToRelayFlag;
		public byte[] ubUnused;
		public byte ubChecksumOfStruct;

		public LOCK_RECORD_DETAILS()
		{
			headerSig = new byte[2];
			headerSig[0] = Convert.ToByte('L');
			headerSig[1] = Convert.ToByte('H');

			lockIndex = 0;
			autolatchEnabled = false;
			lockLevelNumber = 0;
			// Every slot is filled below, so the write and checksum loops never meet a null entry
			// on a freshly built record.
			levelInfo = new LEVEL_INFO_STRUCT[levelInfo_Len];

			for (int i = 0; i < levelInfo_Len; i++)
			{
				levelInfo[i] = new LEVEL_INFO_STRUCT();
			}

			bGoToRelayFlag = 0;
			// Passing the field by ref lets InitializeByteArray assign it a new three-byte zeroed
			// array.
			InitializeByteArray(ref ubUnused, ubUnused_Len);
			ubChecksumOfStruct = 0;
		}

		public int WriteToMemStream(ref MemoryStream ms)
		{
			int i = 0;
			i += this.WriteToMemStream(ref ms, this.headerSig[0]);
			i += this.WriteToMemStream(ref ms, this.headerSig[1]);
			i += this.WriteToMemStream(ref ms, this.lockIndex);
			i += this.WriteToMemStream(ref ms, this.autolatchEnabled);
			i += this.WriteToMemStream(ref ms, this.lockLevelNumber);

			// Each entry adds 4 bytes, 120 in all, placed after the 8 leading bytes.
			for (int loopCounter = 0; loopCounter < levelInfo_Len; loopCounter++)
			{
				i += this.levelInfo[loopCounter].WriteToMemStream(ref ms);
			}

			i += this.WriteToMemStream(ref ms, this.bGoToRelayFlag);
			i += this.WriteToMemStream(ref ms, this.ubUnused, 0, ubUnused_Len);
			i += this.WriteToMemStream(ref ms, this.ubChecksumOfStruct);
			return i;
		}

		public byte CheckSum()
		{
			byte bChecksum = 0;
			// The signature bytes 'L' and 'H' are part of the sum, unlike in FILE_CMD, which has
			// no checksum.
			bChecksum += CheckSum(this.headerSig);
			bChecksum += CheckSum(this.lockIndex);
			bChecksum += CheckSum(this.autolatchEnabled);
			bChecksum += this.lockLevelNumber;

			for (int loopCounter = 0; loopCounter < this.levelInfo.Length; loopCounter++)
			{
				bChecksum += this.levelInfo[loopCounter].CheckSum();
			}

			bChecksum += this.bGoToRelayFlag;
			bChecksum += CheckSum(this.ubUnused);
			return bChecksum;
		}
	}
}
