/*
 * Defines three lock configuration records for autolatch schedule, lock level and key programming,
 * plus the per-entry autolatch record; all four derive from CfgStruct. Each record's
 * WriteToMemStream appends its fields to a shared MemoryStream in declaration order and returns
 * the sum of the byte counts reported by the base helpers. Its CheckSum adds field values into a
 * byte that wraps modulo 256. Nested members, the autolatch records and the M_UNIT_DATETIME
 * values, serialize and checksum themselves, so the outer record only adds up their results. The
 * write order is the byte layout.
 */
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;
using System.IO;

namespace TorvaLor
{
    internal class NORRAVIO_LOCK_AUTOLATCH_INFO : CfgStruct
    {
        /// <summary>
        /// Fixed number of autolatch entries. The constructor fills all 16 slots, and both
        /// WriteToMemStream and CheckSum walk all 16 whatever numberRecords holds.
        /// </summary>
        const int RecordArraySize = 16;

        public ushort LockIndex;
        public byte autolatchGrp;
        /// <summary>
        /// Written and checksummed as a plain byte. No method here uses it to limit how many
        /// records are serialized.
        /// </summary>
        public byte numberRecords;

        /// <summary>
        /// Holds 16 non-null entries after construction. Replacing one with null would make
        /// WriteToMemStream and CheckSum throw.
        /// </summary>
        public AUTOLATCH_RECORD[] record;
        /// <summary>
        /// Written last but not added in CheckSum, so storing CheckSum() here before writing leaves
        /// the sum unchanged.
        /// </summary>
        public byte ubChecksumOfStruct; 

        public NORRAVIO_LOCK_AUTOLATCH_INFO()
        {
            LockIndex = 0;
            autolatchGrp = 0;
            numberRecords = 0;
            record = new AUTOLATCH_RECORD[RecordArraySize];
            for (int i = 0; i < RecordArraySize; i++)
                record[i] = new AUTOLATCH_RECORD();
        }
        /// <summary>
        /// Appends LockIndex, autolatchGrp and numberRecords, then all 16 records, then
        /// ubChecksumOfStruct. The returned size includes whatever each record reports for itself.
        /// </summary>
        public int WriteToMemStream(ref MemoryStream ms)
        {
            int Recordsize = 0;
            Recordsize += WriteToMemStream(ref ms, LockIndex);
            Recordsize += WriteToMemStream(ref ms, autolatchGrp);
            Recordsize += WriteToMemStream(ref ms, numberRecords);
            // add records
            for (int i = 0; i < RecordArraySize; i++)
                Recordsize += record[i].WriteToMemStream(ref ms);

            Recordsize += WriteToMemStream(ref ms, ubChecksumOfStruct);
            return Recordsize;
        }
        /// <summary>
        /// Byte addition wraps: autolatchGrp 200 plus numberRecords 100 adds 44, not 300. LockIndex
        /// goes through the base CheckSum overload because it is a ushort.
        /// </summary>
        public byte CheckSum()
        {
            byte checksum = 0;
            checksum += CheckSum(LockIndex);
            checksum += (autolatchGrp);
            checksum += (numberRecords);
            for (int i = 0; i < RecordArraySize; i++)
                checksum += (record[i].CheckSum());
    
            return checksum;
        }
    }
 
  /// <summary>
  /// One unlatch/latch time pair with no checksum field of its own. It is written and summed inside
  /// NORRAVIO_LOCK_AUTOLATCH_INFO's record loops.
  /// </summary>
  internal class AUTOLATCH_RECORD : CfgStruct
   {
        public byte unlatch_day_of_week;
        public byte unlatch_hour_of_day;
        public bool  unlatch_half_of_hour;
        public byte latch_day_of_week;
        public byte latch_hour_of_day;
        public bool latch_half_of_hour;
    
        public AUTOLATCH_RECORD()
        {
            unlatch_day_of_week = 0;
            unlatch_hour_of_day = 0;
            unlatch_half_of_hour = false;
            latch_day_of_week = 0;
            latch_hour_of_day = 0;
            latch_half_of_hour = false;
        }
        /// <summary>
        /// Writes the six fields in declaration order, unlatch fields first. The two bools use the
        /// base bool overload, so their width is whatever that helper writes.
        /// </summary>
        public int WriteToMemStream(ref MemoryStream ms)
        {
            int Recordsize = 0;
			Recordsize += WriteToMemStream(ref ms, unlatch_day_of_week);
			Recordsize += WriteToMemStream(ref ms, unlatch_hour_of_day);
			 Recordsize += WriteToMemStream(ref ms, unlatch_half_of_hour);
			 Recordsize += WriteToMemStream(ref ms, latch_day_of_week);
			 Recordsize += WriteToMemStream(ref ms, latch_hour_of_day);
			  Recordsize += WriteToMemStream(ref ms, latch_half_of_hour);            
                    return Recordsize;
        }
      /// <summary>
      /// The two bools are converted by the base CheckSum helper. The four bytes are added
      /// directly, with the total wrapping modulo 256.
      /// </summary>
      public byte CheckSum()
        {
            byte checksum = 0;
            checksum += (unlatch_day_of_week);
            checksum += (unlatch_hour_of_day);
            checksum += CheckSum(unlatch_half_of_hour);
            checksum += (latch_day_of_week);
            checksum += (latch_hour_of_day);
            checksum += CheckSum(latch_half_of_hour);
            return checksum;
        }
}


    /// <summary>
    /// Lock level and programming options. Every field is a byte except the ushort LockIndex and
    /// the nested date-time, which serializes and checksums itself.
    /// </summary>
    internal class NORRAVIO_LOCK_LEVEL_INFO : CfgStruct
    {
        public ushort LockIndex;
        public byte LockLevel;
        public byte ProgramGroup;
        public byte ProgOperation;
        public byte ProgFunction;
        public byte ProgSubFunction;
        public byte ProgAddlFunction;
        public byte AffectedElLockOut2;
        public byte AffectedElLockOut1;
        public byte ValidKeyTime;
        public byte ExpirationWithoutDateSet;
        public byte ShiftOperationWithoutTimeSet;
        public byte InvalidDayOpWithoutDateSet;
        public byte LogNonOpeningKeys;
        public byte LogIntoOverflowArea;
        public byte LogCriteria;
        public byte OverrideDeadBolt;
        public byte InvalidDays;
        public byte SkipSequenceNumber;
        public byte LowBatteryHassle;
        public byte ClockSetHassle;
        public byte SupportCancelIDs;
        public byte NumberOfRandomKeyBlocks;
        public M_UNIT_DATETIME NewRandomSessionDateTime;
        public byte ubChecksumOfStruct;

        public NORRAVIO_LOCK_LEVEL_INFO()
        {
            LockIndex = 0;
            LockLevel = 0;
            ProgramGroup = 0;
            ProgOperation = 0;
            ProgFunction = 0;
            ProgSubFunction = 0;
            ProgAddlFunction = 0;
            AffectedElLockOut2 = 0;
            AffectedElLockOut1 = 0;
            ValidKeyTime = 0;
            ExpirationWithoutDateSet = 0;
            ShiftOperationWithoutTimeSet = 0;
            InvalidDayOpWithoutDateSet = 0;
            LogNonOpeningKeys = 0;
            LogIntoOverflowArea = 0;
            LogCriteria = 0;
            OverrideDeadBolt = 0;
            InvalidDays = 0;
            SkipSequenceNumber = 0;
            LowBatteryHassle = 0;
            ClockSetHassle = 0;
            SupportCancelIDs = 0;
            NumberOfRandomKeyBlocks = 0;
            NewRandomSessionDateTime = new M_UNIT_DATETIME();
            ubChecksumOfStruct = 0;
        }
        /// <summary>
        /// Field order sets the layout: LockIndex first, then the 22 single-byte fields, then the
        /// date-time block, with ubChecksumOfStruct last.
        /// </summary>
        public int WriteToMemStream(ref MemoryStream ms)
        {
            int memsize = 0;
            memsize = WriteToMemStream(ref ms, LockIndex);
            memsize += WriteToMemStream(ref ms, LockLevel);
            memsize += WriteToMemStream(ref ms, ProgramGroup);
            memsize += WriteToMemStream(ref ms, ProgOperation);
            memsize += WriteToMemStream(ref ms, ProgFunction);
            memsize += WriteToMemStream(ref ms, ProgSubFunction);
            memsize += WriteToMemStream(ref ms, ProgAddlFunction);
            memsize += WriteToMemStream(ref ms, AffectedElLockOut2);
            memsize += WriteToMemStream(ref ms, AffectedElLockOut1);
            memsize += WriteToMemStream(ref ms, ValidKeyTime);
            memsize += WriteToMemStream(ref ms, ExpirationWithoutDateSet);
            memsize += WriteToMemStream(ref ms, ShiftOperationWithoutTimeSet);
            memsize += WriteToMemStream(ref ms, InvalidDayOpWithoutDateSet);
            memsize += WriteToMemStream(ref ms, LogNonOpeningKeys);
            memsize += WriteToMemStream(ref ms, LogIntoOverflowArea);
            memsize += WriteToMemStream(ref ms, LogCriteria);
            memsize += WriteToMemStream(ref ms, OverrideDeadBolt);
            memsize += WriteToMemStream(ref ms, InvalidDays);
            memsize += WriteToMemStream(ref ms, SkipSequenceNumber);
            memsize += WriteToMemStream(ref ms, LowBatteryHassle);
            memsize += WriteToMemStream(ref ms, ClockSetHassle);
            memsize += WriteToMemStream(ref ms, SupportCancelIDs);
            memsize += WriteToMemStream(ref ms, NumberOfRandomKeyBlocks);
            memsize += NewRandomSessionDateTime.WriteToMemStream(ref ms);
            memsize += WriteToMemStream(ref ms, ubChecksumOfStruct);
            return memsize;
        }

        /// <summary>
        /// This sum also adds ubChecksumOfStruct, so its result depends on the value stored there
        /// at the time of the call.
        /// </summary>
        public byte CheckSum()
        {
            byte checksum = 0;
            checksum += CheckSum(LockIndex);
            checksum += LockLevel;
            checksum += ProgramGroup;
            checksum += ProgOperation;
            checksum += ProgFunction;
            checksum += ProgSubFunction;
            checksum += ProgAddlFunction;
            checksum += AffectedElLockOut2;
            checksum += AffectedElLockOut1;
            checksum += ValidKeyTime;
            checksum += ExpirationWithoutDateSet;
            checksum += ShiftOperationWithoutTimeSet;
            checksum += InvalidDayOpWithoutDateSet;
            checksum += LogNonOpeningKeys;
            checksum += LogIntoOverflowArea;
            checksum += LogCriteria;
            checksum += OverrideDeadBolt;
            checksum += InvalidDays;
            checksum += SkipSequenceNumber;
            checksum += LowBatteryHassle;
            checksum += ClockSetHassle;
            checksum += SupportCancelIDs;
            checksum += NumberOfRandomKeyBlocks;
            // The nested date-time contributes its own wrapped byte sum.
            checksum += NewRandomSessionDateTime.CheckSum();
            checksum += ubChecksumOfStruct;
            return checksum;
        }
    }

/// <summary>
/// Key programming record: lock and key identity, combination, sequence, a new date-time, an
/// inhibit byte and a fixed-length cancel ID.
/// </summary>
internal class NORRAVIO_LOCK_KEY_PROG : CfgStruct
{
    const int CancelIDLength = 32;
    public ushort LockIndex;
    public byte LockLevel;
    public ushort KeyIndex;
    public ushort KeyCombination;
    public ushort KeySequence;
    public M_UNIT_DATETIME KeyNewDateTime;
    public byte	DontInhibitKey;
    public byte[] CancelID;
    public byte ubChecksumOfStruct;

    public NORRAVIO_LOCK_KEY_PROG()
    {
        LockIndex = 0;
        LockLevel = 0;
        KeyIndex = 0;
        KeyCombination = 0;
        KeySequence = 0;
        KeyNewDateTime = new M_UNIT_DATETIME();
        DontInhibitKey = 0;
        // The base helper sizes CancelID to CancelIDLength (32) bytes. WriteToMemStream always
        // writes exactly that many bytes from index 0, so the array must stay at least that long.
        InitializeByteArray(ref CancelID, CancelIDLength);
        ubChecksumOfStruct = 0;
    }

    public int WriteToMemStream(ref MemoryStream ms)
    {
        int memsize = 0;
        memsize = WriteToMemStream(ref ms, LockIndex);
        memsize += WriteToMemStream(ref ms, LockLevel);
        memsize += WriteToMemStream(ref ms, KeyIndex);
        memsize += WriteToMemStream(ref ms, KeyCombination);
        memsize += WriteToMemStream(ref ms, KeySequence);
        memsize += KeyNewDateTime.WriteToMemStream(ref ms);
        memsize += WriteToMemStream(ref ms, DontInhibitKey);
        memsize += WriteToMemStream(ref ms, CancelID, 0,  CancelIDLength);
        memsize += WriteToMemStream(ref ms, ubChecksumOfStruct);
        return memsize;
    }

    /// <summary>
    /// Sums every field except ubChecksumOfStruct. The ushort fields and the CancelID array are
    /// folded by base CheckSum overloads before being added.
    /// </summary>
    public byte CheckSum()
    {
        byte checksum = 0;
        checksum += CheckSum(LockIndex);
        checksum += LockLevel;
        checksum += CheckSum(KeyIndex);
        checksum += CheckSum(KeyCombination);
        checksum += CheckSum(KeySequence);
        checksum += KeyNewDateTime.CheckSum();
        checksum += DontInhibitKey;
        checksum += CheckSum(CancelID);
        return checksum;
    }
}
}
