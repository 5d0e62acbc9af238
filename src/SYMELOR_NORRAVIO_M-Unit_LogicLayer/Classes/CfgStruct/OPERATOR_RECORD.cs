/*
 * Serializes a 41-byte operator record: a four-byte ulOperatorID low byte first, a ushort
 * uwRightLevel, fixed 17-byte login-name and password fields, and the stored checksum byte.
 * CheckSum sums every byte written before the checksum.
 */
using System.IO;

namespace TorvaLor
{
	class OPERATOR_RECORD : CfgStruct
	{
		/// <summary>
		/// These byte constants widen to int for both the array sizes and the write lengths, so
		/// each array is written at exactly 17 bytes.
		/// </summary>
		const byte lenOperatorName = 17;
        const byte lenPassword = 17;
	
        /// <summary>
        /// ulOperatorID and uwRightLevel are not set in the constructor, so they start at the field
        /// default of 0.
        /// </summary>
        public uint ulOperatorID;
		public ushort uwRightLevel;
        public byte[] ubLoginName;
		public byte[] ubPassword;
		public byte ubChecksumOfStruct;

		public OPERATOR_RECORD() : base()
		{
			this.ubLoginName = new byte[lenOperatorName];
			this.ubPassword = new byte[lenPassword];

			for (int i = 0; i < lenOperatorName; i++)
			{
				this.ubLoginName[i] = 0;
			}

			for (int i = 0; i < lenPassword; i++)
			{
				this.ubPassword[i] = 0;
			}

			ubChecksumOfStruct = 0;
		}

		public int WriteToMemStream(ref MemoryStream ms)
		{
			int i = 0;

			i += this.WriteToMemStream(ref ms, this.ulOperatorID);
			i += this.WriteToMemStream(ref ms, this.uwRightLevel);
			// The login name goes out at offset 6 and the password at offset 23; a shorter
			// replacement array makes MemoryStream.Write throw.
			i += this.WriteToMemStream(ref ms, this.ubLoginName, 0, lenOperatorName);
			i += this.WriteToMemStream(ref ms, this.ubPassword, 0, lenPassword);
			i += this.WriteToMemStream(ref ms, this.ubChecksumOfStruct);
			return i;
		}

		public byte CheckSum()
		{
            byte bChecksum = 0;
			bChecksum += this.CheckSum(this.ulOperatorID);
			bChecksum += this.CheckSum(this.uwRightLevel);
			bChecksum += this.CheckSum(this.ubLoginName);
			bChecksum += this.CheckSum(this.ubPassword);
			return bChecksum;
		}

	}
}
