/*
 * Checks that the configuration records write their fields in a fixed byte order and end with a
 * one-byte checksum. Each test fills a record, stores CheckSum() in ubChecksumOfStruct, writes the
 * record to a MemoryStream, and compares the returned length and the bytes with an array built by
 * hand. Each expected checksum is the sum of every byte before it, wrapped to a byte. This works
 * because ubChecksumOfStruct is still zero when CheckSum() runs.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace TorvaLor.Tests
{
    public class CfgStructTests
    {
        /// <summary>
        /// Year 2026 is 0x07EA, so WhenBytes holds it as EA 07. The bytes of WhenBytes sum to 12 +
        /// 10 + 234 + 7 + 14 + 30 + 45 = 352, and the checksum traces below use that sum.
        /// </summary>
        private static readonly DateTime When = new DateTime(2026, 12, 10, 14, 30, 45);
        // M_UNIT_DATETIME of When: Month, Day, Year (little-endian), Hour, Minute, Second
        private static readonly byte[] WhenBytes = { 12, 10, 0xEA, 0x07, 14, 30, 45 };

        [Fact]
        public void LockKeyProgWritesItsFieldsLittleEndianAndSumsThem()
        {
            NORRAVIO_LOCK_KEY_PROG rec = new NORRAVIO_LOCK_KEY_PROG();
            rec.LockIndex = 0x0102;
            rec.LockLevel = 3;
            rec.KeyIndex = 0x0405;
            rec.KeyCombination = 0x0607;
            rec.KeySequence = 0x0809;
            rec.KeyNewDateTime = new M_UNIT_DATETIME(When);
            rec.DontInhibitKey = 1;
            rec.CancelID[0] = 0xAA;
            rec.CancelID[31] = 0x55;
            // CheckSum has to run after every other field is set, or the stored sum no longer
            // matches the bytes that get written.
            rec.ubChecksumOfStruct = rec.CheckSum();

            MemoryStream ms = new MemoryStream();
            // 50 bytes: four ushorts plus LockLevel take 9, then come the 7-byte date-time,
            // DontInhibitKey, the 32-byte CancelID and the checksum.
            Assert.Equal(50, rec.WriteToMemStream(ref ms));

            byte[] expected = new byte[] { 0x02, 0x01, 3, 0x05, 0x04, 0x07, 0x06, 0x09, 0x08 }
                .Concat(WhenBytes)
                .Concat(new byte[] { 1, 0xAA }).Concat(new byte[30]).Concat(new byte[] { 0x55, 0x8D })
                .ToArray();
            // Trace: the nine index bytes sum to 45 and WhenBytes to 352, and 1 + 0xAA + 0x55 =
            // 256. So the total is 653, and 653 mod 256 = 141 = 0x8D.
            Assert.Equal(0x8D, rec.ubChecksumOfStruct);
            Assert.Equal(expected, ms.ToArray());
        }

        [Fact]
        public void LockRecordDetailsWritesItsLevelInfoArray()
        {
            LOCK_RECORD_DETAILS rec = new LOCK_RECORD_DETAILS();
            rec.lockIndex = 0x01020304;
            rec.autolatchEnabled = true;
            rec.lockLevelNumber = 2;
            rec.levelInfo[0].lockLevel = 1;
            rec.levelInfo[0].passLevelEnabled = true;
            rec.levelInfo[0].keyMasteringNumber = 0x1234;
            rec.levelInfo[29].lockLevel = 7;
            rec.bGoToRelayFlag = 1;
            rec.ubChecksumOfStruct = rec.CheckSum();

            MemoryStream ms = new MemoryStream();
            // 133 bytes: the letters L and H, the 4-byte lockIndex, the autolatch and level-number
            // bytes, and thirty 4-byte levelInfo entries. Each entry is lockLevel,
            // passLevelEnabled and keyMasteringNumber little-endian. Then come the relay flag,
            // three zero bytes and the checksum.
            Assert.Equal(133, rec.WriteToMemStream(ref ms));

            byte[] expected = new byte[] { (byte)'L', (byte)'H', 0x04, 0x03, 0x02, 0x01, 1, 2, 1, 1, 0x34, 0x12 }
                .Concat(new byte[28 * 4])
                .Concat(new byte[] { 7, 0, 0, 0, 1, 0, 0, 0, 0xF1 })
                .ToArray();
            // 76 + 72 + 10 + 1 + 2 + (1 + 1 + 0x34 + 0x12) + 7 + 1 = 241 = 0xF1, which stays below
            // 256, so there is no wrap.
            Assert.Equal(0xF1, rec.ubChecksumOfStruct);
            Assert.Equal(expected, ms.ToArray());
        }

        [Fact]
        public void AutolatchInfoWritesItsSixteenRecords()
        {
            NORRAVIO_LOCK_AUTOLATCH_INFO rec = new NORRAVIO_LOCK_AUTOLATCH_INFO();
            rec.LockIndex = 0x0A0B;
            rec.autolatchGrp = 5;
            rec.numberRecords = 1;
            rec.record[0].unlatch_day_of_week = 1;
            rec.record[0].unlatch_hour_of_day = 8;
            rec.record[0].unlatch_half_of_hour = true;
            rec.record[0].latch_day_of_week = 1;
            rec.record[0].latch_hour_of_day = 18;
            rec.ubChecksumOfStruct = rec.CheckSum();

            MemoryStream ms = new MemoryStream();
            // 101 bytes: LockIndex, the group and the record count take 4 bytes. Then all sixteen
            // 6-byte records are written, even though numberRecords is 1, and the checksum
            // follows.
            Assert.Equal(101, rec.WriteToMemStream(ref ms));

            // Each record is the unlatch day, hour and half-hour flag, then the latch day, hour
            // and half-hour flag. The checksum is 11 + 10 + 5 + 1 + 1 + 8 + 1 + 1 + 18 = 56 =
            // 0x38.
            byte[] expected = new byte[] { 0x0B, 0x0A, 5, 1, 1, 8, 1, 1, 18, 0 }
                .Concat(new byte[15 * 6])
                .Concat(new byte[] { 0x38 })
                .ToArray();
            Assert.Equal(expected, ms.ToArray());
        }

        [Fact]
        public void ConfigurationWritesBlueChipProjectIDHighByteFirst()
        {
            CMD_NORRAVIO_CONFIGURATION rec = new CMD_NORRAVIO_CONFIGURATION();
            rec.dtDateTime = new M_UNIT_DATETIME(When);
            rec.Dst = new M_UNIT_DST();
            rec.expirationDate = new M_UNIT_DATETIME(When);
            rec.BlueChipProjectID = 0x12345678;
            rec.ubChecksumOfStruct = rec.CheckSum();

            MemoryStream ms = new MemoryStream();
            // 52 bytes. BlueChipProjectID sits at offsets 46 to 49, after the two ushorts, the two
            // 7-byte date-times, the 16-byte Dst block and twelve single-byte fields.
            Assert.Equal(52, rec.WriteToMemStream(ref ms));

            byte[] buf = ms.ToArray();
            // The project ID is written big-endian, unlike the little-endian ushorts of the other
            // records.
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, buf[46..50]);
            // both date-times and the project ID: 2 * 352 + 0x12 + 0x34 + 0x56 + 0x78 = 980
            Assert.Equal((byte)(980 % 256), buf[51]);
        }

        [Fact]
        public void LockPassInfoWritesItsPassTimesAndGroups()
        {
            NORRAVIO_LOCK_PASS_INFO rec = new NORRAVIO_LOCK_PASS_INFO();
            rec.LockIndex = 0x0203;
            rec.LockLevel = 4;
            rec.PassTimeGroupNumber = 5;
            rec.PassOperationTimeNotSet = true;
            rec.PassValid = 0x0607;
            rec.ubPassType = 8;
            rec.PassGlobal.PassStartTime = new M_UNIT_TIME_HHMM(9, 0);
            rec.PassGlobal.PassStopTime = new M_UNIT_TIME_HHMM(17, 30);
            rec.boEPGROUP = true;
            rec.ExpNumberOfGRP = 1;
            rec.EPGROUP[0].GROUPNUMBER = 3;
            rec.EPGROUP[0].PASSDATA = 0x40;
            rec.EPGROUP[15].GROUPNUMBER = 0x10;
            rec.EPGROUP[15].PASSDATA = 1;
            rec.ubChecksumOfStruct = rec.CheckSum();

            MemoryStream ms = new MemoryStream();
            // 75 bytes: 8 bytes of index, level, group, flag, PassValid and type; the 4 PassGlobal
            // bytes (start and stop hour and minute); 28 zero bytes; the EPGROUP flag and count;
            // sixteen 2-byte EPGROUP entries; and the checksum.
            Assert.Equal(75, rec.WriteToMemStream(ref ms));

            byte[] expected = new byte[] { 0x03, 0x02, 4, 5, 1, 0x07, 0x06, 8, 9, 0, 17, 30 }
                .Concat(new byte[7 * 4])
                .Concat(new byte[] { 1, 1, 3, 0x40 })
                .Concat(new byte[14 * 2])
                .Concat(new byte[] { 0x10, 1, 0xB2 })
                .ToArray();
            // 3 + 2 + 4 + 5 + 1 + 7 + 6 + 8 + 9 + 17 + 30 + 1 + 1 + 3 + 0x40 + 0x10 + 1 = 178 =
            // 0xB2.
            Assert.Equal(0xB2, rec.ubChecksumOfStruct);
            Assert.Equal(expected, ms.ToArray());
        }
    }
}
