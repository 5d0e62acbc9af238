/*
 * Serializes a 27-byte record: a ushort LockIndex low byte first, a 7-byte expiry date-time, a
 * 17-byte opening key and the stored checksum byte. CheckSum sums every byte except that last one,
 * and WriteToMemStream writes ubChecksumOfStruct without computing it.
 */
using System.IO;
using CSUtilities.Converter;

namespace TorvaLor
{
	class NORRAVIO_ELPS_INFO : CfgStruct
	{
		const int ubOpeningKeySize = 17;
		public ushort LockIndex;
		public M_UNIT_DATETIME ELPSExpiredDateTime;
		public byte[] ubOpeningKey;
		public byte ubChecksumOfStruct;

		public NORRAVIO_ELPS_INFO():base()
		{
			this.LockIndex = 0;
			this.ELPSExpiredDateTime = new M_UNIT_DATETIME();

			this.ubOpeningKey = new byte[ubOpeningKeySize];
			for (int i = 0; i < ubOpeningKeySize; i++)
			{
				this.ubOpeningKey[i] = 0;
			}

			this.ubChecksumOfStruct = 0;
		}

		public byte CheckSum()
		{
			byte bChecksum = 0;

			bChecksum += CheckSum(LockIndex);
			bChecksum += ELPSExpiredDateTime.CheckSum();
			// The whole key array is summed; the write below emits only its first 17 bytes.
			bChecksum += CheckSum(ubOpeningKey);
			return bChecksum;
		}

		public int WriteToMemStream(ref MemoryStream ms)
		{
			int i = 0;

			i += WriteToMemStream(ref ms, LockIndex);
			i += ELPSExpiredDateTime.WriteToMemStream(ref ms);
			i += WriteToMemStream(ref ms, ubOpeningKey, 0, ubOpeningKeySize);
			i += WriteToMemStream(ref ms, this.ubChecksumOfStruct);

			return i;
		}


	}
}
