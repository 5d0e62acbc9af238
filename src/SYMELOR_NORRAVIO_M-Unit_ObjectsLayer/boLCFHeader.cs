using System;
using System.Buffers.Binary;
using System.Runtime.InteropServices;

namespace SYMELOR_NORRAVIO_M_Unit_ObjectsLayer
{
    /// <summary>
    /// The header of an LCF file as read back from the file: its FILE_HEADER and
    /// CMD_NORRAVIO_CONFIGURATION, laid out byte for byte as the CfgStruct records write them
    /// </summary>
    public struct boLCFHeader
    {
        public enum DB_SCT
        {
            NO_ERROR = 0
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FILE_HEADER
        {
            public uint ulCRC32;
            public byte ubFileType;
            public byte ubVersion;
            public byte ubSubVersion;
            public byte Month;
            public byte Day;
            public ushort Year;
            public byte Hour;
            public byte Minute;
            public byte Second;
            public ushort uwNumberOfDoors;
            public byte boEmerOpenningKeyInfo;
            public ushort uwValidOperatorQte;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public byte[] ubUnused;
            public byte ubChecksumOfStruct;

            /// <summary>
            /// Reads the header from buf at offset (little-endian)
            /// </summary>
            public FILE_HEADER(ref byte[] buf, int offset)
            {
                ulCRC32 = BinaryPrimitives.ReadUInt32LittleEndian(buf.AsSpan(offset));
                ubFileType = buf[offset + 4];
                ubVersion = buf[offset + 5];
                ubSubVersion = buf[offset + 6];
                Month = buf[offset + 7];
                Day = buf[offset + 8];
                Year = BinaryPrimitives.ReadUInt16LittleEndian(buf.AsSpan(offset + 9));
                Hour = buf[offset + 11];
                Minute = buf[offset + 12];
                Second = buf[offset + 13];
                uwNumberOfDoors = BinaryPrimitives.ReadUInt16LittleEndian(buf.AsSpan(offset + 14));
                boEmerOpenningKeyInfo = buf[offset + 16];
                uwValidOperatorQte = BinaryPrimitives.ReadUInt16LittleEndian(buf.AsSpan(offset + 17));
                ubUnused = new byte[10];
                Array.Copy(buf, offset + 19, ubUnused, 0, 10);
                ubChecksumOfStruct = buf[offset + 29];
            }
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CMD_NORRAVIO_CONFIGURATION
        {
            public ushort userNumber;
            public ushort propertyID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public byte[] dtDateTime;       // M_UNIT_DATETIME: Month, Day, Year, Hour, Minute, Second
            public byte ClockResetInterval;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Dst;              // M_UNIT_DST: State, Mode, ReversedFlag, YearOffset, DST_Begin, DST_End
            public byte AllowGenClockUpdate;
            public byte AllowGenInterrogation;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public byte[] expirationDate;   // M_UNIT_DATETIME
            public byte ProbeType;
            public byte ExpandedMemory;
            public byte AllowNonLockDevice;
            public byte EscapeReturnTimeout;
            public byte ubRFIDSecurityLevel;
            public byte ubMiFarePlusKeyType;
            public byte ubUltraLightCKeyType;
            public byte ubDESFireKeyType;
            public byte ubTamperSupervisionLevel;
            public uint BlueChipProjectID;  // written high byte first
            public byte ubUnused;
            public byte ubChecksumOfStruct;
        }

        public FILE_HEADER Header;

        /// <summary>
        /// Sums length bytes of buf from offset, as FILE_HEADER.CheckSum does, and compares
        /// the sum against the checksum of the header
        /// </summary>
        /// <returns>The checksum</returns>
        public byte ComputeChecksum(byte[] buf, int offset, int length)
        {
            byte ubChecksum = 0;
            for (int i = offset; i < offset + length; i++)
            {
                ubChecksum += buf[i];
            }
            if (ubChecksum != Header.ubChecksumOfStruct)
            {
                throw (new System.Exception("ComputeChecksum: The checksum of the header does not match the checksum read from the file"));
            }
            return ubChecksum;
        }
    }
}
