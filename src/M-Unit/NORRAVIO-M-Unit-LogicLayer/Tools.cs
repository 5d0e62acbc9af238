using System;

using System.Runtime.InteropServices;
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;
using GenericToolBox.Files;

namespace TorvaLor
{
    /// <summary>
    /// This static class hold the file paths used in the application
    /// </summary>
    public static class Tools
    {
        public static class FilePaths
        {
            /// <summary>
            /// The application data path
            /// </summary>
            public static string AppDataDirectory
            {
                // The per-user application data folder plus a fixed subfolder. The other two paths
                // build the same root themselves, so renaming the folder here does not move them.
                get { return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SAFLOK"); }
            }

            /// <summary>
            /// The configuration file path
            /// </summary>
            public static string CfgFileDirectory
            {
                get { return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SAFLOK", "CONFIG"); }
            }

            /// <summary>
            /// The audit file path
            /// </summary>
            public static string AuditFileDirectory
            {
                get { return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SAFLOK", "AUDITS"); }
            }
        }

        /// <summary>
        /// Conversion tools
        /// </summary>
        public static class Convert
        {

            /// <summary>
            /// Each pair of hex characters becomes one byte, so "0A1F" gives { 0x0A, 0x1F }. An odd
            /// length makes the last Substring throw. A non-hex character makes ToByte throw
            /// FormatException.
            /// </summary>
            public static byte[] HexStringToByteArray(string hex)
            {
                int NumberChars = hex.Length;
                byte[] bytes = new byte[NumberChars / 2];
                for (int i = 0; i < NumberChars; i += 2)
                    bytes[i / 2] = System.Convert.ToByte(hex.Substring(i, 2), 16);
                return bytes;
            }


            /// <summary>
            /// Converts a string to a Byte Array for the Packet layer. 
            /// 
            /// </summary>
            /// <param name="ByteArray">The Byte Array</param>
            /// <param name="strVal">The string to convert</param>
            /// <param name="TrailingSpaces">Determines if the unused bytes are of value 0 or space (' ')</param>
            /// <returns>true if succesful, false on error</returns>
            public static bool ToByteArray(ref byte[] ByteArray, string strVal, bool TrailingSpaces)
            {
                try
                {
                    int j = 0;
                    for (int i = 0; i < strVal.Length; i++, j++)
                    {
                        ByteArray[j] = System.Convert.ToByte(strVal[i]);
                    }
                    // Pads the rest of the array. For example, "AB" into four bytes with spaces
                    // gives { 0x41, 0x42, 0x20, 0x20 }.
                    for (; j <= ByteArray.Length - 1; j++)
                    {
                        if (TrailingSpaces)
                        {
                            ByteArray[j] = System.Convert.ToByte(' ');
                        }
                        else
                        {
                            ByteArray[j] = 0;
                        }
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    return false;
                }
                return true;

            }
            /// <summary>
            /// Stores each decimal digit of val as its character code, right-aligned, with the
            /// leading bytes set to zero. For example, 123 into five bytes gives { 0, 0, 0x31,
            /// 0x32, 0x33 }. More digits than bytes drives j below zero and returns false, with the
            /// low digits already written.
            /// </summary>
            public static bool ToBCD(ref byte[] ByteArray, UInt32 val)
            {
                try
                {
                    string strVal = System.Convert.ToString(val);

                    int i = strVal.Length - 1;
                    int j = ByteArray.Length - 1;

                    for (; i >= 0; i--, j--)
                    {
                        ByteArray[j] = System.Convert.ToByte(strVal[i]);
                    }
                    for (; j >= 0; j--)
                    {
                        ByteArray[j] = 0;
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    return false;
                }


                return true;
            }



        }

        /// <summary>
        /// Methods to encrypt
        /// </summary>
        public static class NORRAVIOEncryption
        {
            /// <summary>
            /// The xxTea native function
            /// </summary>
            /// <param name="block2decrypt">The pointer to the given data block to be decrypted</param>
            /// <param name="Len">The length of the data block (should be 16 bytes)</param>
            /// <param name="key">The pointer for the key (Should be 16 bytes)</param>
            /// <returns>Zero on success, otherwise failure</returns>
            [DllImport("xxTEA.dll")]
            private static extern int xxTEA_Decode(int[] block2decrypt,
                                                    int Len,
                                                    int[] key);

            /// <summary>
            /// The xxTeaNative Function
            /// </summary>
            /// <param name="block2encrypt">The pointer to the given data to encrypt</param>
            /// <param name="Len">The length of the data block (should be 16 bytes)</param>
            /// <param name="key">The pointer for the key (Should be 16 bytes)</param>
            /// <returns>Zero on success, otherwise failure</returns>
            [DllImport("xxTEA.dll")]
            private static extern int xxTEA_Encode(int[] block2encrypt,
                                                    int Len,
                                                    int[] key);

            /// <summary>
            /// Converts a Byte Array to an Integer Array
            /// </summary>
            /// <param name="Bytes">The byte array</param>
            /// <param name="Ints">The int array</param>
            /// <returns>returns true on success or false on fail</returns> 
            private static bool ByteArrayToIntArray(byte[] Bytes, out int[] Ints)
            {
                Ints = new int[Bytes.Length / 4];
                if ((Bytes.Length) % 4 != 0) return false;

                for (int i = 0; i < Ints.Length; i++)
                {
                    for (int j = (4 * i) + 3; j >= 4 * i; j--)
                    {
                        Ints[i] <<= 8;
                        Ints[i] |= Bytes[j];
                    }
                }
                return true;
            }

            /// <summary>
            /// Converts an Int Array to a Byte Array
            /// </summary>
            /// <param name="intArray">The int array</param>
            /// <param name="byteArray">The byte array</param>
            /// <returns>returns true on success or false on fail</returns> 
            private static bool IntArrayToByteArray(int[] intArray, out byte[] byteArray)
            {
                // This is the inverse of ByteArrayToIntArray and writes the low byte first.
                byteArray = new byte[intArray.Length * 4];
                for (int i = 0; i < intArray.Length; i++)
                {
                    // The mask is a uint literal, so the AND is done in long. A negative int is
                    // sign-extended, but the mask keeps only bits 24 to 31, and the shift leaves
                    // 0..255 for ToByte. For example, -1 gives { 0xFF, 0xFF, 0xFF, 0xFF }.
                    long lTemp = (intArray[i] & 0xFF000000);
                    lTemp >>= 24;
                    byteArray[i * 4 + 3] = System.Convert.ToByte(lTemp);
                    lTemp = (intArray[i] & 0x00FF0000);
                    lTemp >>= 16;
                    byteArray[i * 4 + 2] = System.Convert.ToByte(lTemp);
                    lTemp = (intArray[i] & 0x0000FF00);
                    lTemp >>= 8;
                    byteArray[i * 4 + 1] = System.Convert.ToByte(lTemp);
                    lTemp = (intArray[i] & 0x000000FF);
                    byteArray[i * 4] = System.Convert.ToByte(lTemp);
                }
                return true;
            }

            /// <summary>
            /// Encrypts the Message using the key and the xxTEA algorithm
            /// </summary>
            /// <param name="ByteKey">The encryption key, should be 16 bytes</param>
            /// <param name="Message">The message to encrypt, should be 16 bytes</param>
            /// <param name="OutBlock">The destination where the encrypted message will be stored, 16 bytes</param>
            /// <returns>returns true on success or false on fail</returns>            
            public static bool Encrypt(byte[] ByteKey, byte[] Message, ref byte[] OutBlock)
            {
                if (ByteKey.Length != 16) return false;
                if (Message.Length != 16) return false;

                int[] Key;
                if (!ByteArrayToIntArray(ByteKey, out Key)) return false;


                int[] Msg;
                if (!ByteArrayToIntArray(Message, out Msg)) return false;

                // Msg is encrypted in place. The length passed is the byte count, 16, while Msg
                // holds four ints. Any non-zero result counts as failure.
                if (0 != xxTEA_Encode(Msg, Message.Length, Key)) return false;

                if (!IntArrayToByteArray(Msg, out OutBlock)) return false;

                return true;

            }


        }
    }
}
