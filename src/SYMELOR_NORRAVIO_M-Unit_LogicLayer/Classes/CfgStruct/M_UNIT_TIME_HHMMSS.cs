/*
 * Stores a time of day written as three bytes: hour, minute, second. CheckSum adds the same three
 * bytes. An instance is built either zeroed or from a DateTime.
 */
using System;
using System.IO;

namespace TorvaLor
{
    class M_UNIT_TIME_HHMMSS : CfgStruct
    {
        public byte Hour;
        public byte Minute;
        public byte Second;

        public M_UNIT_TIME_HHMMSS() : base()
        {
            Hour = 0;
            Minute = 0;
            Second = 0;
        }

        public M_UNIT_TIME_HHMMSS(DateTime dtVal) : base()
        {
            // DateTime supplies hours 0-23 and minutes and seconds 0-59, so these conversions
            // cannot overflow. Milliseconds are dropped.
            Hour = Convert.ToByte(dtVal.Hour);
            Minute = Convert.ToByte(dtVal.Minute);
            Second = Convert.ToByte(dtVal.Second);
        }

        public byte CheckSum()
        {
            byte bCheksumValue = 0;

            bCheksumValue += Hour;
            bCheksumValue += Minute;
            bCheksumValue += Second;

            return bCheksumValue;
        }

        public int WriteToMemStream(ref MemoryStream ms)
        {
            ms.WriteByte(this.Hour);
            ms.WriteByte(this.Minute);
            ms.WriteByte(this.Second);

            return 3;
        }
    }
}
