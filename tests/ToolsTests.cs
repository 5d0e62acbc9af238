/*
 * Checks the hex parser, the helpers that write text and numbers into fixed-size byte fields, and
 * the folder paths built under the user's application data directory; the tests share no state.
 */
using System;
using System.IO;
using Xunit;

namespace TorvaLor.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void HexStringToByteArrayReadsPairsOfDigits()
        {
            // Mixed letter case shows both cases parse: eight digits give four bytes, one per
            // pair.
            Assert.Equal(new byte[] { 0x00, 0x1F, 0xA0, 0xFF }, Tools.Convert.HexStringToByteArray("001fA0FF"));
        }

        [Fact]
        public void ToByteArrayPadsTheFieldOrRefusesTooLongAText()
        {
            byte[] field = new byte[6];
            // One six-byte field is reused, so the zero-padded call must overwrite the earlier
            // space padding.
            Assert.True(Tools.Convert.ToByteArray(ref field, "AB1", true));
            Assert.Equal(new byte[] { (byte)'A', (byte)'B', (byte)'1', (byte)' ', (byte)' ', (byte)' ' }, field);

            Assert.True(Tools.Convert.ToByteArray(ref field, "AB1", false));
            Assert.Equal(new byte[] { (byte)'A', (byte)'B', (byte)'1', 0, 0, 0 }, field);

            // Seven characters exceed six bytes, so false comes back.
            Assert.False(Tools.Convert.ToByteArray(ref field, "ABCDEFG", true));
        }

        [Fact]
        public void ToBCDRightAlignsTheDigitsOrRefusesTooManyOfThem()
        {
            byte[] field = new byte[5];
            Assert.True(Tools.Convert.ToBCD(ref field, 407));
            // 407 fills the last three bytes as ASCII digits, and the two leading bytes stay zero.
            Assert.Equal(new byte[] { 0, 0, (byte)'4', (byte)'0', (byte)'7' }, field);

            // Six digits cannot fit five bytes.
            Assert.False(Tools.Convert.ToBCD(ref field, 123456));
        }

        [Fact]
        public void FilePathsAreTheSaflokFoldersUnderApplicationData()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string saflok = Path.Combine(appData, "SAFLOK");

            Assert.Equal(saflok, Tools.FilePaths.AppDataDirectory);
            Assert.Equal(Path.Combine(saflok, "CONFIG"), Tools.FilePaths.CfgFileDirectory);
            Assert.Equal(Path.Combine(saflok, "AUDITS"), Tools.FilePaths.AuditFileDirectory);
            Assert.Equal(saflok, Path.GetDirectoryName(Tools.FilePaths.CfgFileDirectory));
        }
    }
}
