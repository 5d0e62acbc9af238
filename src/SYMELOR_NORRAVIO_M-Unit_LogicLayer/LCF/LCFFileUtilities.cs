/*
 * Wraps Win32 and .NET file operations. It copies files through native CopyFileEx, with one
 * delete-and-retry when the first copy fails, and writes a MemoryStream to disk in chunks with
 * progress events. It deletes files with progress, either through FileActionEvent on a worker
 * thread or through a BackgroundWorker, and adds small directory, drive and file-read helpers.
 * Progress leaves through FileActionHandler delegates: the FileActionEvent event for writes and
 * deletes, and a per-call callback for copies that FileProgressData adapts to the CopyFileEx
 * progress signature. The _state field is shared: CopyFile stores its caller state there, while
 * the State property reads and writes it as the FileActionEnum that the chunked write polls.
 */
using System;
using System.IO;
using System.ComponentModel;
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;
using System.Security;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Threading;

namespace TorvaLor
{
    public class FileUtilities
    {
        private string _source;
        private string _destination;
        private CopyFileOptions _options;
        private FileActionHandler _callback;
        private Thread FileThread = null;
        /// <summary>
        /// Carries the list from DeleteFiles to DeleteFilesThread. A later DeleteFiles call with a
        /// subscriber replaces it.
        /// </summary>
        private FileInfo[] FileList = null;

        /// <summary>
        /// Holds either the CopyFile caller state or the FileActionEnum used by State. When it
        /// holds a value of another type, or null, the State getter throws on the cast.
        /// </summary>
        object _state;
        /// <summary>
        /// DeleteFilesWithProgress uses this and ebgDoWorkEventArgs without null checks, so both
        /// must be set before it is called.
        /// </summary>
        public BackgroundWorker bgWorker = null;
        public DoWorkEventArgs ebgDoWorkEventArgs = null;
        #region DllImports
        /// <summary>
        /// Native copy. The cancel bool is passed by reference as the abort flag, and dwCopyFlags
        /// receives the CopyFileOptions value unchanged.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
        [SuppressUnmanagedCodeSecurity]
		private static extern bool CopyFileEx(
            [MarshalAs(UnmanagedType.LPTStr)] string lpExistingFileName,
            [MarshalAs(UnmanagedType.LPTStr)] string lpNewFileName,
            [MarshalAs(UnmanagedType.FunctionPtr)] FileProgressRoutine lpProgressRoutine,
            IntPtr lpData,
            [MarshalAs(UnmanagedType.Bool)] ref bool pbCancel,
            int dwCopyFlags);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
        [SuppressUnmanagedCodeSecurity]        
        public static extern bool DeleteFile([MarshalAs(UnmanagedType.LPTStr)] string lpFileName);

        #endregion

        /// <summary>
        /// Each shorter overload fills a default (no flags, then no callback, then no state) and
        /// forwards, ending in the five-argument form.
        /// </summary>
        public void CopyFile(string source, string destination)
        {
            CopyFile(source, destination, CopyFileOptions.None);
        }

        public void CopyFile(string source, string destination, CopyFileOptions options)
        {
            CopyFile(source, destination, options, null);
        }

        public void CopyFile(string source, string destination, CopyFileOptions options, FileActionHandler callback)
        {
            CopyFile(source, destination, options, callback, null);
        }

        /// <summary>
        /// Stores the arguments in instance fields that CopyFileThread reads, then runs the copy on
        /// the caller's thread.
        /// </summary>
        public void CopyFile(string src, string dest, CopyFileOptions options, FileActionHandler callback, object state)
        {
            this._source = src;
            this._destination = dest;
            this._options = options;
            this._callback = callback;
            this._state = state;
            CopyFileThread();
        }
        public void CopyFileThread()
        {
            FileInfo source = new FileInfo(_source);
            FileInfo destination = new FileInfo(_destination);
            if (source == null) throw new ArgumentNullException("source");
            if (destination == null) throw new ArgumentNullException("destination");
            // Only the three named flags are accepted. Options of 4, or 16 combined with any flag,
            // throw ArgumentOutOfRangeException, while All (11) passes.
            if ((_options & ~(CopyFileOptions.FailIfDestinationExists | CopyFileOptions.Restartable |
                CopyFileOptions.AllowDecryptedDestination)) != 0) throw new ArgumentOutOfRangeException("options");

            // Code-access permission demands for reading the source and writing the destination,
            // made before any native call.
            new FileIOPermission(FileIOPermissionAccess.Read, source.FullName).Demand();
            new FileIOPermission(FileIOPermissionAccess.Write, destination.FullName).Demand();
            // With no callback a null routine is passed and CopyFileEx reports no progress.
            // Otherwise FileProgressData forwards each progress call to the user callback.
            FileProgressRoutine fpr = _callback == null ? null : new FileProgressRoutine(new FileProgressData(source, destination, _callback, _state).CallbackHandler);
            bool cancel = false;
            if (!CopyFileEx(source.FullName, destination.FullName, fpr, IntPtr.Zero, ref cancel, (int)_options))
            {
                // Get Exception
                Win32Exception winEx = new Win32Exception();

                // Try and Delete File first, unless the source is missing or the destination is to be kept
                bool bRetryFailed = !source.Exists || (_options & CopyFileOptions.FailIfDestinationExists) != 0;
                // An exception thrown by DeleteFile or by the second CopyFileEx is swallowed and
                // counts as a failed retry. The retry reuses the same routine, cancel flag and
                // flags.
                if (!bRetryFailed) try
                {
                    bRetryFailed = !DeleteFile(destination.FullName);
                    // Try Retry if Delete Was successful
                    if (!bRetryFailed)
                    {
                        bRetryFailed = !CopyFileEx(source.FullName, destination.FullName, fpr, IntPtr.Zero, ref cancel, (int)_options);
                    }
                }
                catch
                {
                    bRetryFailed = true;
                }

                // Error Retry Copy
                if (bRetryFailed)
                {
                    // The message comes from the Win32Exception built right after the first
                    // failure. It captures that call's last error before the delete or retry can
                    // change it.
                    throw new IOException("An error occurred while trying to write to the device: " + winEx.Message);
                }
             }
        }

        /// <summary>
        /// Polled by the chunked write loop. Setting it to anything but Ready, from an event
        /// handler or another thread, stops that loop after the current chunk.
        /// </summary>
        public FileActionEnum State
        {
            get { return (FileActionEnum)_state; }
            set { _state = value; }
        }

        /// <summary>
        /// Writes data to filename in 4096-byte chunks, raising FileActionEvent before the first
        /// chunk, after each chunk and on completion. Without a subscriber, create and write errors
        /// are rethrown instead of reported, and handler return values are ignored here.
        /// </summary>
        public void WriteFileFromMemStreamWithProgressOutput(MemoryStream data, string filename)
        {
            State = FileActionEnum.Ready;
            if (File.Exists(filename))
            {
                // An existing file is removed before the permission demand and the create.
                File.Delete(filename);
            }
            new FileIOPermission(FileIOPermissionAccess.Write, filename).Demand();
            FileStream file = null;
            try
            {
                // WriteThrough asks the OS to pass writes through its cache straight to the
                // device.
                file = File.Create(filename, 4096, FileOptions.WriteThrough);
            }
            catch (Exception ex)
            {
                if (file != null) file.Close();
                if (FileActionEvent != null)
                {
                    FileActionEvent(FileActionEnum.ERROR, 0, 0, ex.Message);
                    return;
                }
                else
                    throw ex;
            }

            BinaryWriter writer = new BinaryWriter(file);

            long totalfilesize = data.Length;
            long bytestransferred = 0;
            // For 10000 bytes: 10000/4096 is 2, plus 1 gives 3 steps, so stepsize is 100/3 = 33
            // and progress reads 33, 66, 99. From 409,600 bytes up there are more than 100 steps,
            // integer division makes stepsize 0, and reported progress stays 0.
            int numberofsteps = Convert.ToInt32(totalfilesize / 4096) + 1;
            long stepsize = 100 / numberofsteps;
            long totalpct = 0;

            if (FileActionEvent != null)
            {
                // The first event passes stepsize rather than 0 as progress. For empty data that
                // is 100, and the loop below is skipped.
                FileActionEvent(State, 100, stepsize, "");
            }
            while (bytestransferred < totalfilesize && State == FileActionEnum.Ready)
            {
                try
                {
                    // GetBuffer returns the stream's underlying array, which can be longer than
                    // Length, so the count is bounded by the bytes left. The last chunk of 10000
                    // bytes is 10000 - 8192 = 1808.
                    writer.Write(data.GetBuffer(), Convert.ToInt32(bytestransferred), 
                        System.Math.Min(Convert.ToInt32(totalfilesize - bytestransferred), 4096));
                }
                catch (Exception ex)
                {
                    if (file != null) file.Close();
                    if (writer != null) writer.Close();
                    if (FileActionEvent != null)
                    {
                        State = FileActionEnum.ERROR;
                        FileActionEvent(State, 100, totalpct, ex.Message);
                        return;
                    }
                    else
                        throw ex;
                }

                // Advances by a full chunk even after a short final write; the overshoot only ends
                // the loop.
                bytestransferred += 4096;
                totalpct += stepsize;
                if (FileActionEvent != null )
                {
                    FileActionEvent( State, 100, totalpct, "");
                }
            }
            // Reached when all data is written and also when State left Ready early. Either way
            // the file is closed and State becomes Completed.
            file.Close();
            writer.Close();
            State = FileActionEnum.Completed;
            if (FileActionEvent != null )
            {
                FileActionEvent(State, 100, totalpct, "");
            }
        }

		/// <summary>
		/// Single write with no events or progress. Returns an empty string on success or the
		/// caught exception's message on failure.
		/// </summary>
		public static string WriteFileFromMemStream(MemoryStream data, string filename)
		{
			FileStream	file = null;
			BinaryWriter writer = null;
			string ErrorMsg = string.Empty;
			try
			{
				if (File.Exists(filename))
				{
					File.Delete(filename);
				}
				new FileIOPermission(FileIOPermissionAccess.Write, filename).Demand();
				file = File.Create(filename, 1024, FileOptions.WriteThrough);

				writer = new BinaryWriter(file);

				// Writes all Length bytes of the underlying buffer in one call.
				writer.Write(data.GetBuffer(), 0, Convert.ToInt32(data.Length));

			} catch (Exception ex) { ErrorMsg = ex.Message; }

			if (file!= null) file.Close();
			if (writer != null) writer.Close();

			return ErrorMsg;
		}


		//*************************************************
		/// Start region Win32 File realted API's
		//*************************************************
		// get driver volume size.
		// @parameter: driver letter i.e. "c:"
		// @return   : Size in bytes
		//*************************************************
		public static long GetVolumeSize(string driveLetter)
		{
			try
			{
				DriveInfo[] di = DriveInfo.GetDrives();

				foreach (DriveInfo d in di)
				{
					// Trailing backslashes are trimmed and case is ignored, so "c:" and "C:\" both
					// match drive C:\.
					if (string.Equals(d.Name.TrimEnd('\\'), driveLetter.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
						return d.TotalSize;
				}
			} 
			catch (DriveNotFoundException) {}

			// Returned when no drive name matches or DriveNotFoundException is caught.
			return 0;
		}

		public static FileInfo[] GetDirectoryFileNames(string dirname, string searchPattern,bool subDirectories)
		{
			FileInfo[] names = null;
			try 
			{
				// Normalizes the path to one trailing separator. Any failure below is rethrown as
				// IOException carrying the text of the last Win32 error.
				dirname = dirname.TrimEnd('\\') + Path.DirectorySeparatorChar;
				DirectoryInfo dir = new DirectoryInfo(dirname);
				SearchOption searchOption = subDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
				names = dir.GetFiles(searchPattern, searchOption);
			}
			catch 
			{
				throw new IOException (new Win32Exception().Message);
			}
			return names;
		}
		public static bool GetDirectoryExist(string dirname)
		{
			try 
			{
				// Same normalization and error wrapping as GetDirectoryFileNames; returns whether
				// the directory exists.
				dirname = dirname.TrimEnd('\\') + Path.DirectorySeparatorChar;
				DirectoryInfo dir = new DirectoryInfo(dirname);
				return dir.Exists;
			}
			catch 
			{
				throw new IOException (new Win32Exception().Message);
			}
		}


        /// <summary>
        /// With no subscriber, files are deleted on the caller's thread and exceptions reach the
        /// caller. With one, the list goes to a new thread and this method returns at once, so
        /// progress, completion and errors arrive only through FileActionEvent.
        /// </summary>
        public void DeleteFiles(FileInfo[] fileNames)
        {
            State = FileActionEnum.Ready;
            if (FileActionEvent == null)
            {
                foreach (FileInfo fi in fileNames)
                    File.Delete(fi.FullName);
            }
            else
            {
                FileList = fileNames;
                FileThread = new Thread(new ThreadStart(DeleteFilesThread));
                FileThread.Start();
            }
        }

        /// <summary>
        /// Runs on the thread started by DeleteFiles, so every FileActionEvent raised here is
        /// invoked on that thread.
        /// </summary>
        private void DeleteFilesThread()
        {

            long maxPct = FileList.Length;
            long Pct = 0;
            try
            {
                foreach (FileInfo fi in FileList)
                {   // is deletion call back for progress output 
                    File.Delete(fi.FullName);
                    Pct++;
                    // Progress is files deleted out of the list length, for example 3 of 8. A
                    // handler returning Cancel ends the loop after the current file is already
                    // deleted, and no Completed event follows.
                    FileActionEnum eRtn = FileActionEvent(FileActionEnum.Ready, maxPct, Pct, string.Empty);
                    if (eRtn == FileActionEnum.Cancel)
                        return;
                }
            }
            catch (Exception e)
            {
                if (FileActionEvent != null)
                {
                    FileActionEvent(FileActionEnum.ERROR, 0, 0, e.Message);
                    return;
                }
                else throw e;
            }
            // Raised only after every file was deleted with no cancel and no error.
            FileActionEvent(FileActionEnum.Completed, maxPct, Pct, "File Deletion Completed");
        }

        /// <summary>
        /// Runs as a BackgroundWorker DoWork body. Cancellation is checked after each deletion and
        /// sets ebgDoWorkEventArgs.Cancel. Progress is Pct*100/count, so 3 of 8 files reports 37.
        /// </summary>
        public void DeleteFilesWithProgress(FileInfo[] fileNames)
        {
            long maxPct = fileNames.Length;
            long Pct = 0;
            try
            {
                foreach (FileInfo fi in fileNames)
                {   // backroundworker callback for progress output
                    File.Delete(fi.FullName);
                    Pct++;
                    if (bgWorker.CancellationPending)
                    {
                        ebgDoWorkEventArgs.Cancel = true;
                        return;
                    }
                    int Perc = Convert.ToInt16((Pct * 100) / fileNames.Length);
                    bgWorker.ReportProgress(Perc);
                }
            }
            catch ( Exception ex )
            {
                // The first failure ends the loop and is reported as progress 0 with the message
                // as user state; nothing is rethrown.
                bgWorker.ReportProgress(0, ex.Message);
            }
        }
        // Progress Action with callback output
        public event FileActionHandler FileActionEvent;

		//**************************************************
		// LoadFromFile
		// @param  : file path & name
		//         : maxLength of reading
		//         : -1 read all
		//         : >0 wanted len
		// @return :   error return empty buffer
		//**************************************************
		public byte[] LoadFromFile(string file, int maxLength)
		{
            int wantedLen;
			
            FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);
			// Both -1 and 0 read the whole file; a positive value reads that many bytes from the
			// start.
			if (maxLength == -1 || maxLength == 0 )
				wantedLen = (int) fs.Length;
			else
				wantedLen = maxLength;

			byte[] outBuffer = new byte[wantedLen];

			fs.Position = 0;
			// One Read must return the full count. A file shorter than the wanted length yields an
			// empty array rather than a partial one.
			if (fs.Read(outBuffer, 0, wantedLen) < wantedLen)
			{
				fs.Close();
				return new byte[]{};
			}
			else
			{
				fs.Close();
			}
		
			return outBuffer;
		}

		public int LoadFromFile(string file)
		{
            return (0);
		}

		/// <summary>
		/// Local FileTransferEvent call back, if you use this property you should declare the event on client object
		/// </summary>
		/// <param name="state"></param>
		/// <param name="totalFileSize"></param>
		/// <param name="totalBytesTransferred"></param>
		/// <param name="strStatusMsg"></param>
		/// <returns></returns>
		private FileActionEnum FileTransferEvent(
			object state,
			long totalFileSize, 
			long totalBytesTransferred, 
			string strStatusMsg)
		{
			FileActionEnum eState = (FileActionEnum)state;
			return eState;
		}

        /// <summary>
        /// Values equal the CopyFileEx flags COPY_FILE_FAIL_IF_EXISTS (1), COPY_FILE_RESTARTABLE
        /// (2) and COPY_FILE_ALLOW_DECRYPTED_DESTINATION (8), which is why the enum is cast
        /// straight to dwCopyFlags.
        /// </summary>
        [Flags]
        public enum CopyFileOptions : int
        {
            None = 0,
            FailIfDestinationExists = 1,
            Restartable = 2,
            AllowDecryptedDestination = 8,
            All = FailIfDestinationExists | Restartable | AllowDecryptedDestination,
        }

        // Callback for use with CopyFileEx
        // returns PROGRESS_CONTINUE if the copy should continue
        private delegate int FileProgressRoutine(long totalFileSize,
            long totalBytesTransferred,
            long streamSize,
            long streamBytesTransferred,
            int streamNumber,
            int callbackReason,
            IntPtr sourceFile,
            IntPtr destinationFile,
            IntPtr data);

        /// <summary>
        /// Class to contain data for the file progress callback routine. This mostly invloves taking the
        /// relevent info from this class and using it to invoke the user's callback provided to FileUtilities.CopyFile.
        /// </summary>
        private class FileProgressData
        {
            private FileInfo _source = null;
            private FileInfo _destination = null;
            private FileActionHandler _callback = null;
            private object _state = null;

            /// <summary>
            /// Captures the FileInfo pair, user callback and state once per copy call.
            /// </summary>
            public FileProgressData(FileInfo source, FileInfo destination, FileActionHandler callback, object state)
            {
                _source = source;
                _destination = destination;
                _callback = callback;
                _state = state;
            }

            // This is the note of interest! This is the implementation of _PROGRESS_ROUTINE declared by the Win32 API
            // CopyFileEx.
            public int CallbackHandler(long totalFileSize,
                long totalBytesTransferred,
                long streamSize,
                long streamBytesTransferred,
                int streamNumber,
                int callbackReason,
                IntPtr sourceFile,
                IntPtr destinationFile,
                IntPtr data)
            {
                // Only the state and the two totals reach the user callback, with an empty
                // message. Its FileActionEnum result is cast to int and returned to CopyFileEx as
                // the progress routine's code, which decides whether the copy continues.
                return (int)
                    _callback(_state,
                    totalFileSize,
                    totalBytesTransferred,
                    "");
            }
        }
    }
}
