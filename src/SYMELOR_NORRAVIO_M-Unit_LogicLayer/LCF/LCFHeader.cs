/*
 * Reads a configuration file header from a file or byte buffer. It first checks that enough bytes
 * exist for the marshaled FILE_HEADER plus CMD_NORRAVIO_CONFIGURATION structures. LoadFromFile
 * fills the buf field and passes it to LoadFromBuffer, which parses the header at offset 0 and
 * runs the header checksum computation.
 */
using System;
using System.Runtime.InteropServices;
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;

namespace TorvaLor
{
    public class llLCFHeader // CFG File Header and Header Checksum
    {
        private boLCFHeader LCFHeader;
        private byte[] buf;

        /// <summary>
        /// Sum of the two structures' Marshal.SizeOf sizes. Both load paths throw on anything
        /// shorter.
        /// </summary>
        public static int MinimumLcfHeaderSize()
        {
            return System.Runtime.InteropServices.Marshal.SizeOf(typeof(boLCFHeader.FILE_HEADER))
                +
                System.Runtime.InteropServices.Marshal.SizeOf(typeof(boLCFHeader.CMD_NORRAVIO_CONFIGURATION));
        }

        public int LoadFromFile(string file, int maxLength)
        {
            int wantedLen;

            System.IO.FileStream fs = new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            // -1 and 0 both mean the whole file. A short read throws rather than returning a
            // partial buffer.
            if (maxLength == -1 || maxLength == 0)
                wantedLen = (int)fs.Length;
            else
                wantedLen = maxLength;
            if (wantedLen < MinimumLcfHeaderSize())
            {
                fs.Close();
                throw (new System.Exception("LoadFromFile: The buffer size requested is smaller then the minimun buffers size needed to read header"));
            }

            buf = new byte[wantedLen];

            fs.Position = 0;
            if (fs.Read(buf, 0, wantedLen) < wantedLen)
            {
                fs.Close();
                throw (new System.Exception("LoadFromFile: The buffer read from the file is smaller thant the header and configuration section of the file"));
            }
            else
            {
                fs.Close();
            }
            return LoadFromBuffer(ref buf);
        }

        public int LoadFromFile(string file)
        {
            return LoadFromFile(file, -1);
        }
        public int LoadFromBuffer(ref byte[] buf)  // returns 0 if No Error
        {
            // conditions check to include all LCF sections inc config to perform this calc
            if (buf.Length < MinimumLcfHeaderSize())
            {
                throw (new System.Exception("LoadFromBuffer: The buffer size is to small "));
            }
            int offset = 0;

            // The checksum then covers the header from offset 4 up to one byte before its end. For
            // a 64-byte header that is bytes 4 through 62, or 59 bytes.
            LCFHeader.Header = new boLCFHeader.FILE_HEADER(ref buf, offset);

            // Calculate Checksums of File read from LCF file and compare against LCF File Checksum
            LCFHeader.ComputeChecksum(buf, offset + 4, Marshal.SizeOf(LCFHeader.Header) - 5);

            // Returned on every path that does not throw.
            return (int)boLCFHeader.DB_SCT.NO_ERROR;
        }

    }
}
