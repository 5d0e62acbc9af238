/*
 * Round-trips a configuration file through llLCFHeader. A NORRAVIO_CONFIGURATION with its header
 * and configuration checksums set is written with FileUtilities.WriteFileFromMemStream and then
 * loaded from the file or from a buffer. A load answers 0 on success and throws on failure. The
 * tests also cover a default record, a changed header byte, and inputs shorter than the header.
 */
using System;
using System.IO;
using Xunit;

namespace TorvaLor.Tests
{
    public class LCFHeaderTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "lcfheader-" + Guid.NewGuid().ToString("N"));

        public LCFHeaderTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // A configuration as the programmer writes it: header and configuration with their checksums set
        internal static byte[] WriteConfiguration(string file)
        {
            DateTime now = new DateTime(2026, 12, 10, 14, 30, 45);
            NORRAVIO_CONFIGURATION cfg = new NORRAVIO_CONFIGURATION();
            cfg.fileHeader = new FILE_HEADER();
            cfg.fileHeader.ubFileType = (byte)CmdFileTypes.CONFIG;
            cfg.fileHeader.dateOfFile = new M_UNIT_DATE(now);
            cfg.fileHeader.timeOfFile = new M_UNIT_TIME_HHMMSS(now);
            // 300 does not fit in a byte, so the 2-byte door count uses both of its bytes.
            cfg.fileHeader.uwNumberOfDoors = 300;
            cfg.fileHeader.ubChecksumOfStruct = cfg.fileHeader.CheckSum();
            cfg.NorravioConfig = new CMD_NORRAVIO_CONFIGURATION();
            cfg.NorravioConfig.propertyID = 4321;
            cfg.NorravioConfig.dtDateTime = new M_UNIT_DATETIME(now);
            cfg.NorravioConfig.Dst = new M_UNIT_DST();
            cfg.NorravioConfig.expirationDate = new M_UNIT_DATETIME(now.AddYears(1));
            cfg.NorravioConfig.ubChecksumOfStruct = cfg.NorravioConfig.CheckSum();

            MemoryStream ms = new MemoryStream();
            cfg.WriteToMemStream(ref ms);
            Assert.Equal(string.Empty, FileUtilities.WriteFileFromMemStream(ms, file));
            return ms.ToArray();
        }

        [Fact]
        public void AWrittenConfigurationLoadsBackWithoutError()
        {
            string file = Path.Combine(dir, "config.lcf");
            WriteConfiguration(file);

            // 82 bytes are the 30-byte FILE_HEADER plus the 52-byte configuration, and the written
            // file is exactly that long.
            Assert.Equal(82, llLCFHeader.MinimumLcfHeaderSize());
            Assert.Equal(llLCFHeader.MinimumLcfHeaderSize(), new FileInfo(file).Length);
            Assert.Equal(0, new llLCFHeader().LoadFromFile(file));

            // a configuration file that may only be read
            File.SetAttributes(file, FileAttributes.ReadOnly);
            Assert.Equal(0, new llLCFHeader().LoadFromFile(file));
            File.SetAttributes(file, FileAttributes.Normal);
        }

        [Fact]
        public void ADefaultConfigurationWritesItsZeroDatesAndLoadsBack()
        {
            NORRAVIO_CONFIGURATION cfg = new NORRAVIO_CONFIGURATION();
            // The checksums are still set on the default record, so loading it back does not fail
            // on them. Its date fields keep their zero defaults.
            cfg.fileHeader.ubChecksumOfStruct = cfg.fileHeader.CheckSum();
            cfg.NorravioConfig.ubChecksumOfStruct = cfg.NorravioConfig.CheckSum();

            MemoryStream ms = new MemoryStream();
            Assert.Equal(82, cfg.WriteToMemStream(ref ms));
            byte[] buf = ms.ToArray();
            Assert.Equal(0, new llLCFHeader().LoadFromBuffer(ref buf));
        }

        [Fact]
        public void AChangedHeaderByteFailsTheChecksum()
        {
            byte[] buf = WriteConfiguration(Path.Combine(dir, "config.lcf"));
            // Byte 10 is the high byte of the header's little-endian Year, which sits at offsets 9
            // and 10. Changing it without updating ubChecksumOfStruct makes the sum disagree with
            // the stored checksum.
            buf[10]++;

            // Assert.Throws<Exception> matches only the exact System.Exception type, which is what
            // the checksum check raises.
            Assert.Throws<Exception>(() => new llLCFHeader().LoadFromBuffer(ref buf));
        }

        [Fact]
        public void TooShortAFileOrBufferIsRefused()
        {
            string file = Path.Combine(dir, "config.lcf");
            byte[] buf = WriteConfiguration(file);

            // the whole file asked for beyond its end
            Assert.Throws<Exception>(() => new llLCFHeader().LoadFromFile(file, buf.Length + 1));

            // a file, and a buffer, shorter than the header and configuration
            File.WriteAllBytes(file, buf[..^1]);
            // buf[..^1] drops the last byte, leaving 81 bytes, one short of the header and
            // configuration.
            Assert.Throws<Exception>(() => new llLCFHeader().LoadFromFile(file));
            byte[] shortBuf = buf[..^1];
            Assert.Throws<Exception>(() => new llLCFHeader().LoadFromBuffer(ref shortBuf));
        }
    }
}
