/*
 * Writes the 8-byte goToRelayDefinition followed by the stored checksum byte, 9 bytes in all.
 * CheckSum sums the definition only.
 */
using System.IO;

namespace TorvaLor
{
	class NORRAVIO_LOCK_GOTO_RELAY_INFO : CfgStruct
	{
		/// <summary>
		/// The write always emits this many bytes from goToRelayDefinition, which throws if the
		/// array is replaced by a shorter one.
		/// </summary>
		public const short goToRelay_Len = 8; 
		public byte[] goToRelayDefinition;
		public byte ubChecksumOfStruct;

		public NORRAVIO_LOCK_GOTO_RELAY_INFO()
		{
			goToRelayDefinition = new byte[goToRelay_Len];
			ubChecksumOfStruct = 0;
		}

		public int WriteToMemStream(ref MemoryStream ms)
		{
			int i = 0; 
			i += this.WriteToMemStream(ref ms, this.goToRelayDefinition, 0, goToRelay_Len);
			i += this.WriteToMemStream(ref ms, this.ubChecksumOfStruct);
			return i;
		}

		public byte CheckSum()
		{
			byte bChecksum = 0;
			bChecksum += this.CheckSum(this.goToRelayDefinition);
			return bChecksum;
		}
	}
}
