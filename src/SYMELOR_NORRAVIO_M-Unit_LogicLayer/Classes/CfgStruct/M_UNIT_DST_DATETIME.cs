/*
 * Writes one six-byte DST transition point: week, month, DOW, day, hour and a final zero byte.
 * CheckSum adds the first five of those bytes.
 */
using System.IO;

namespace TorvaLor
{
	class M_UNIT_DST_DATETIME : CfgStruct
	{
		/// <summary>
		/// A compile-time constant rather than an instance field. The last byte WriteToMemStream
		/// writes is a literal 0, equal to this value, and adding zero would not change CheckSum.
		/// </summary>
		public const byte Minute = 0;
		public byte Week;
		public byte Month;
		public byte DOW;
		public byte Day;
		public byte Hour;

		public M_UNIT_DST_DATETIME()
			: base()
		{
			Week = 0;
			Month = 0;
			DOW = 0;
			Day = 0;
			Hour = 0;
		}

		public byte CheckSum()
		{
			byte ubChecksum = 0;

			ubChecksum += Week;
			ubChecksum += Month;
			ubChecksum += DOW;
			ubChecksum += Day;
			ubChecksum += Hour;

			return ubChecksum;
		}

		public int WriteToMemStream(ref MemoryStream ms)
		{
			ms.WriteByte(this.Week);
			ms.WriteByte(this.Month);
			ms.WriteByte(this.DOW);
			ms.WriteByte(this.Day);
			ms.WriteByte(this.Hour);
			ms.WriteByte(0);
			return 6;
		}
	}
}
