/*
 * Checks Tools.NORRAVIOEncryption.Encrypt against an XXTEA reference written in the test. Both
 * treat the 16-byte key and the 16-byte block as little-endian 32-bit words, and Encrypt answers
 * false for a key or block of the wrong length.
 */
using System;
using System.Buffers.Binary;
using Xunit;

namespace TorvaLor.Tests
{
    public class NORRAVIOEncryptionTests
    {
        // Reference XXTEA encryption (Wheeler and Needham's corrected Block TEA), written apart from the stand-in
        private static uint[] ReferenceXxtea(uint[] block, uint[] key)
        {
            // Works on a copy, so the caller's block stays unchanged.
            uint[] v = (uint[])block.Clone();
            int n = v.Length;
            uint sum = 0, z = v[n - 1], y;
            // The round count is 6 + 52 / n: 32 rounds for the 2-word vector and 19 for a 4-word,
            // 16-byte block.
            for (int rounds = 6 + 52 / n; rounds > 0; rounds--)
            {
                sum += 0x9E3779B9;
                // e and the low two bits of p pick which of the four key words each step mixes in.
                uint e = (sum >> 2) & 3;
                int p;
                for (p = 0; p < n - 1; p++)
                {
                    y = v[p + 1];
                    v[p] += (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (key[(p & 3) ^ (int)e] ^ z));
                    z = v[p];
                }
                // The last word takes v[0] as its neighbour, so the mixing wraps around the block.
                y = v[0];
                v[p] += (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (key[(p & 3) ^ (int)e] ^ z));
                z = v[p];
            }
            return v;
        }

        private static uint[] Words(byte[] bytes)
        {
            uint[] words = new uint[bytes.Length / 4];
            for (int i = 0; i < words.Length; i++)
                words[i] = BinaryPrimitives.ReadUInt32LittleEndian(bytes.AsSpan(4 * i));
            return words;
        }

        [Fact]
        public void EncryptGivesTheXxteaBlock()
        {
            // the reference against the published vector: zero key, zero 64-bit block
            Assert.Equal(new uint[] { 0x053704AB, 0x575D8C80 }, ReferenceXxtea(new uint[2], new uint[4]));

            byte[] key = Tools.Convert.HexStringToByteArray("000102030405060708090A0B0C0D0E0F");
            byte[] message = Tools.Convert.HexStringToByteArray("FFEEDDCCBBAA99887766554433221100");
            byte[] outBlock = null;

            Assert.True(Tools.NORRAVIOEncryption.Encrypt(key, message, ref outBlock));
            // Comparing word arrays checks that the output uses the same little-endian word order
            // as the input.
            Assert.Equal(ReferenceXxtea(Words(message), Words(key)), Words(outBlock));
        }

        [Fact]
        public void EncryptRefusesAKeyOrBlockOfTheWrongLength()
        {
            byte[] outBlock = null;
            Assert.False(Tools.NORRAVIOEncryption.Encrypt(new byte[15], new byte[16], ref outBlock));
            Assert.False(Tools.NORRAVIOEncryption.Encrypt(new byte[16], new byte[17], ref outBlock));
            // A refused call leaves outBlock untouched.
            Assert.Null(outBlock);
        }
    }
}
