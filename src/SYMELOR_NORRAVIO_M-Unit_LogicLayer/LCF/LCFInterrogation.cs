using System;

namespace TorvaLor
{
    /// <summary>
    /// Serializable: field names and types are part of the stored form, so renaming or retyping
    /// them breaks reading saved data.
    /// </summary>
    [Serializable]
    class LPX_INFO
    {
        public UInt32 ulStartPos = 0; // start position of ROM/RAM On Slider
        /// <summary>
        /// 16-bit length, so at most 65535 bytes per transfer entry.
        /// </summary>
        public UInt16 uwLengthOfLPX = 0;    // number bytes to transfer
    }

    /// <summary>
    /// Interrogation settings and results. DateTime.MinValue and zero mark values not yet set.
    /// </summary>
    [Serializable]
    class INTERROGATION_HEADER
    {


        // LPI Interrogation File uses LPIFILESTATUS as Version Number
        public byte ubUpdateTime;
        public byte ubDSTFlags;
        public byte LPIVER_MM;
        public byte LPIVER_DD;
        public byte LPIVER_YY;

        // Everything else can be stored here
        public UInt32 	ulCRC32 = 0;	// CRC32
        public byte		ubFileStatus = 0;	// see defines
        public byte		ubFileType = 0;
        public UInt16	uwPropertyID = 0;
        public UInt16	uwLockIndex = 0;	// LockIndex

        /// <summary>
        /// Ten slots that start out null. Each entry must be created before use.
        /// </summary>
        public LPX_INFO[]   infoOfLPX = new LPX_INFO[10]; 
        public byte		LPIErr = 0;		// LPI Error Code: 0 Okay, 1 Socket, 2 NoComm, 3 TooMuchData, 4 BadChecksum, 5 DBFull, 6 ?, 7 none - used for slave LPI-s 
        public byte[]    ubUnused = new byte[10];

        public DateTime dtFileCreationTime = DateTime.MinValue;    // Archive Time
        public String strLockName = "";

        // LPI-II History Retrevial Header
        public byte bEPROM_RAM = 0;    // Checked if we are to read the EPROM and/or RAM
        public byte bEEROM = 0;    // Checked if we are to read the EEROM 
        public byte bAutolatch = 0;    // Checked if we are to read the Autolatch  
        public byte bProgramGroup = 0;    // Checked if we are to read the Program groups  
        public byte bLPILogInterrogation = 0;    // Checked if we are to read the LPI-Log-Interrogation 
        public byte bLPILogOverflow = 0;    // Checked if we are to read the LPI-Log-Overflow
		public byte bTotalEepromDump = 0;	// Selected Dump The EEROM bank
		public byte bLEDdiagnostics = 0;	// Led diagnostics
		public DateTime dtLPIhandheldCurrentDate = DateTime.MinValue;
		public byte bDST_LPIhandheldCurrent = 0;
		public DateTime dtLPIhandheldInterrogate = DateTime.MinValue;
        public byte bDST_LPIhandheldInterrogate = 0;
        public DateTime dtLockInterrogate = DateTime.MinValue;
        public byte bDST_LockInterrogate = 0;
        public byte bPPK = 0;		// perform Lock PPK check
		public byte bSPK = 0;		// perform Lock SPK check
    }
}
