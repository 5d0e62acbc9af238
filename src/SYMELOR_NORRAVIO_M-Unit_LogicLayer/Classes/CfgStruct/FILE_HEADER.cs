/*
 * Lays out a 30-byte file header: a CRC slot, file type, version, subversion, date, time, a door
 * count, a flag, an operator count, ten spare bytes and a checksum byte. CheckSum covers only the
 * fields between ulCRC32 and ubChecksumOfStruct. NORRAVIO_CONFIGURATION writes this header
 * directly before the configuration command record.
 */
using System.IO;
using CSUtilities;

namespace TorvaLor
{
    class FILE_HEADER : CfgStruct
    {
        const int ubUnusedLen = 10;

        public uint ulCRC32;
        public byte ubFileType;
        public byte ubVersion;
        public byte ubSubVersion;
        public M_UNIT_DATE dateOfFile;
        public M_UNIT_TIME_HHMMSS timeOfFile;       
        public ushort uwNumberOfDoors;
        public bool boEmerOpenningKeyInfo;
        public ushort uwValidOperatorQte;
        public byte[] ubUnused;
        public byte ubChecksumOfStruct;

        


        public FILE_HEADER() : base()
        {
            this.dateOfFile = new M_UNIT_DATE();
            this.timeOfFile = new M_UNIT_TIME_HHMMSS();
            this.ubUnused = new byte[ubUnusedLen];
            for (int i = 0; i < ubUnusedLen; i++)
            {
                this.ubUnused[i] = 0;
            }
        }

        /// <summary>
        /// Leaves out both ulCRC32 and ubChecksumOfStruct, and sums ubUnused with whatever it holds
        /// at the moment of the call.
        /// </summary>
        public byte CheckSum()
        {
            byte bCheksumValue = 0;

            bCheksumValue += this.ubFileType;
            bCheksumValue += this.ubVersion;
            bCheksumValue += this.ubSubVersion;
            bCheksumValue += this.dateOfFile.CheckSum();
            bCheksumValue += this.timeOfFile.CheckSum();
            bCheksumValue += this.CheckSum(this.uwNumberOfDoors);
            bCheksumValue += this.CheckSum(this.boEmerOpenningKeyInfo);
            bCheksumValue += this.CheckSum(this.uwValidOperatorQte);
            bCheksumValue += this.CheckSum(this.ubUnused);

            return bCheksumValue;
        }

        public int WriteToMemStream(ref MemoryStream ms)
        {
            int cntr = 0;

            // The CRC is written little-endian as stored; nothing here calculates it.
            cntr += this.WriteToMemStream(ref ms, this.ulCRC32);
            cntr += this.WriteToMemStream(ref ms, this.ubFileType);
            cntr += this.WriteToMemStream(ref ms, this.ubVersion);
            cntr += this.WriteToMemStream(ref ms, this.ubSubVersion);
            cntr += this.dateOfFile.WriteToMemStream(ref ms);
            cntr += this.timeOfFile.WriteToMemStream(ref ms);
            cntr += this.WriteToMemStream(ref ms, this.uwNumberOfDoors);
            cntr += this.WriteToMemStream(ref ms, this.boEmerOpenningKeyInfo);
            cntr += this.WriteToMemStream(ref ms,this.uwValidOperatorQte);
            // ubUnused is zeroed just before being written, so any values placed in it go out as
            // zeros.
            for(int i = 0; i < ubUnusedLen; i++)
                this.ubUnused[i] = 0;
            cntr += this.WriteToMemStream(ref ms, this.ubUnused, 0, ubUnusedLen);
            // Written as stored; it is not recomputed from CheckSum() here.
            cntr += this.WriteToMemStream(ref ms, this.ubChecksumOfStruct);

            return cntr;

        }
    }
}
