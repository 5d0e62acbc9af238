using System;

using System.Threading;
using System.Diagnostics;

namespace TorvaLor
{
    /// <summary>
    /// Entry points for tracing the low level PCMU communication; tracing is currently disabled
    /// </summary>
    public static class PCMUDebugTrace
    {
        private static Mutex mut = null;
        /// <summary>
        /// Resolved once, when the class is first used. ApplicationData is the current user's
        /// roaming folder, so each user gets a separate trace file.
        /// </summary>
        private static string strPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        /// <summary>
        /// The backslash separator ties this path to Windows.
        /// </summary>
        private static string m_TraceFileName = strPath + @"\PCMUTrace.txt";

        /// <summary>
        /// Clears the trace (does nothing while tracing is disabled)
        /// </summary>
        public static void Clear()
        {
        }

        /// <summary>
        /// The timetrace method
        /// </summary>
        /// <param name="str">The string to write to the trace</param>
        public static void TimeTrace(string str)
        {
            // Local time with four fractional digits, e.g. 13:05:07.1234. The trailing space
            // separates the stamp from the message. The stamp is still built on every call, even
            // though Append ignores it.
            string timestr = DateTime.Now.ToString("yyyy-MM-dd,HH:mm:ss.ffff ");
            Append(timestr + str + "");
        }

        /// <summary>
        /// Appends the string (does nothing while tracing is disabled)
        /// </summary>
        /// <param name="str">The string to append</param>
        public static void Append(string str)
        {
        }
        /// <summary>
        /// Appends the byte array with a specified length (does nothing while tracing is disabled)
        /// </summary>
        /// <param name="buf">The byte array to dislay</param>
        /// <param name="Count">amount of bytes </param>
        public static void Append(byte[] buf, int Count)
        {
        }

        /// <summary>
        /// Appends the byte array (does nothing while tracing is disabled)
        /// </summary>
        /// <param name="buf">The byte array to be displayed</param>
        public static void Append(byte[] buf)
        {
        }


        private static void Trace(string str, bool Append)
        {
        }
    }
}
