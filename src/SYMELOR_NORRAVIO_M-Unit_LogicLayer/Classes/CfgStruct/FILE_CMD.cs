/*
 * Builds the 43-byte command file header. It holds a CRC slot, a file type, a fixed version of 1,
 * the ASCII signature "CMD" and a command byte, then the file date, file time, DST settings and
 * ten zero bytes. The type has no checksum method. WriteToMemStream writes ulCRC32 as it stands,
 * so computing the CRC is left to the caller.
 */
using System;
using System.IO;

namespace TorvaLor
{
    class FILE_CMD : CfgStruct
    {
        const int ubUnusedSize = 10;
        public uint ulCRC32;
        public byte ubFileType;
        /// <summary>
        /// Readonly and set to 1 in the constructor, so every instance writes version 1.
        /// </summary>
        public readonly byte ubVersion;
        /// <summary>
        /// Only the array reference is readonly; its three elements can still be changed after
        /// construction.
        /// </summary>
        public readonly byte[] CMDSig;
        public byte ubCMD;
        public M_UNIT_DATE dateOfFile;
        public M_UNIT_TIME_HHMMSS timeOfFile;
        public M_UNIT_DST Dst;
        public byte[] ubUnused;

        public FILE_CMD():base()
        {
            this.ulCRC32 = 0;
            this.ubFileType = 0;
            this.ubVersion = 1;
            this.CMDSig = new byte[3];
            this.CMDSig[0] = Convert.ToByte('C');
            this.CMDSig[1] = Convert.ToByte('M');
            this.CMDSig[2] = Convert.ToByte('D');
            this.ubCMD = 0;
            this.dateOfFile = new M_UNIT_DATE();
            this.timeOfFile = new M_UNIT_TIME_HHMMSS();
            this.Dst = new M_UNIT_DST();
            this.ubUnused = new byte[ubUnusedSize];
            for (int i = 0; i < ubUnusedSize; i++)
            {
                this.ubUnused[i] = 0;
            }            
        }

        public int WriteToMemStream(ref MemoryStream ms)
        {
            int len = 0;

            // Four bytes, least significant first, through the default uint overload of CfgStruct.
            len += this.WriteToMemStream(ref ms, this.ulCRC32);
            ms.WriteByte(this.ubFileType);
            len++;
            ms.WriteByte(this.ubVersion);
            len++;
            ms.WriteByte(this.CMDSig[0]);
            len++;
            ms.WriteByte(this.CMDSig[1]);
            len++;
            ms.WriteByte(this.CMDSig[2]);
            len++;
            ms.WriteByte(this.ubCMD);
            len++;
            len += this.dateOfFile.WriteToMemStream(ref ms);
            len += this.timeOfFile.WriteToMemStream(ref ms);
            len += this.Dst.WriteToMemStream(ref ms);
            // Writes exactly ubUnusedSize bytes. If ubUnused is replaced by an array shorter than
            // ten, MemoryStream.Write throws.
            ms.Write(ubUnused,0,ubUnusedSize);
            len += ubUnusedSize;
            return len;
          
        }
    }
}
