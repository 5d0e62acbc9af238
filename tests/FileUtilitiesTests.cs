/*
 * Covers the rest of FileUtilities: writing a MemoryStream to a file with and without progress
 * events, and deleting files directly, through FileActionEvent or inside a BackgroundWorker. It
 * also covers listing a folder, checking that it exists, reading a file's leading bytes and sizing
 * a volume. Each test gets a fresh temporary folder, which Dispose deletes recursively. The
 * progress handlers record the FileActionEnum passed in as state, along with the counts, and
 * answer Ready or Cancel. Deletions that finish off the calling thread are awaited with
 * ManualResetEventSlim or SpinWait, with a ten-second limit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;
using Xunit;

namespace TorvaLor.Tests
{
    public class FileUtilitiesTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "fileutilities-" + Guid.NewGuid().ToString("N"));

        public FileUtilitiesTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Seeding Random with the length gives the same bytes for the same size. Filling the
        /// stream through Write leaves an expandable MemoryStream whose buffer can be reached,
        /// unlike the array-backed stream in the failed-write test.
        /// </summary>
        private static MemoryStream Stream(int length)
        {
            byte[] data = new byte[length];
            new Random(length).NextBytes(data);
            MemoryStream ms = new MemoryStream();
            ms.Write(data, 0, length);
            return ms;
        }

        /// <summary>
        /// Creates count one-byte files named file0.lcf, file1.lcf and so on in the test folder.
        /// </summary>
        private FileInfo[] Files(int count)
        {
            FileInfo[] files = new FileInfo[count];
            for (int i = 0; i < count; i++)
            {
                files[i] = new FileInfo(Path.Combine(dir, "file" + i + ".lcf"));
                File.WriteAllText(files[i].FullName, "x");
            }
            return files;
        }

        [Fact]
        public void WriteFileFromMemStreamWritesTheBytesOrAnswersTheError()
        {
            string file = Path.Combine(dir, "out.lcf");
            // The 5000-byte file already in place checks that the 300-byte write replaces it
            // entirely rather than overwriting only its start.
            File.WriteAllBytes(file, new byte[5000]);
            MemoryStream ms = Stream(300);

            Assert.Equal(string.Empty, FileUtilities.WriteFileFromMemStream(ms, file));
            Assert.Equal(ms.ToArray(), File.ReadAllBytes(file));

            // A folder that does not exist gives a non-empty error string instead of an exception.
            Assert.NotEqual(string.Empty, FileUtilities.WriteFileFromMemStream(ms, Path.Combine(dir, "missing", "out.lcf")));
        }

        [Fact]
        public void WriteWithProgressOutputRaisesReadyStepsThenCompleted()
        {
            string file = Path.Combine(dir, "out.lcf");
            MemoryStream ms = Stream(10000);
            List<FileActionEnum> states = new List<FileActionEnum>();
            List<long> steps = new List<long>();
            FileUtilities fu = new FileUtilities();
            fu.FileActionEvent += (state, total, done, msg) =>
            {
                states.Add((FileActionEnum)state);
                steps.Add(done);
                return FileActionEnum.Ready;
            };

            fu.WriteFileFromMemStreamWithProgressOutput(ms, file);

            // a first step, one a 4096-byte chunk, then Completed
            Assert.Equal(new[] { FileActionEnum.Ready, FileActionEnum.Ready, FileActionEnum.Ready, FileActionEnum.Ready, FileActionEnum.Completed }, states);
            // 10000 bytes make three chunks of at most 4096 (4096 + 4096 + 1808). The counts rise
            // by 33 per chunk and stop at 99, not 100, and Completed repeats the last count.
            Assert.Equal(new long[] { 33, 33, 66, 99, 99 }, steps);
            Assert.Equal(ms.ToArray(), File.ReadAllBytes(file));
        }

        [Fact]
        public void WriteWithProgressOutputReportsAFileItCannotCreate()
        {
            List<FileActionEnum> states = new List<FileActionEnum>();
            List<string> messages = new List<string>();
            FileUtilities fu = new FileUtilities();
            fu.FileActionEvent += (state, total, done, msg) =>
            {
                states.Add((FileActionEnum)state);
                messages.Add(msg);
                return FileActionEnum.Ready;
            };

            fu.WriteFileFromMemStreamWithProgressOutput(Stream(100), Path.Combine(dir, "missing", "out.lcf"));

            // When the file cannot be created, the only event is ERROR, with a non-empty message
            // and no Ready step before it.
            Assert.Equal(new[] { FileActionEnum.ERROR }, states);
            Assert.NotEqual(string.Empty, messages[0]);
        }

        [Fact]
        public void WriteWithProgressOutputEndsWithTheErrorOfAFailedWrite()
        {
            List<FileActionEnum> states = new List<FileActionEnum>();
            FileUtilities fu = new FileUtilities();
            fu.FileActionEvent += (state, total, done, msg) =>
            {
                states.Add((FileActionEnum)state);
                return FileActionEnum.Ready;
            };

            // a stream over an array, whose buffer the write loop cannot get
            fu.WriteFileFromMemStreamWithProgressOutput(new MemoryStream(new byte[100]), Path.Combine(dir, "out.lcf"));

            // A MemoryStream built over an array does not expose its buffer. The write therefore
            // raises its first Ready step and then fails, and ERROR is both the last event and the
            // State left on the instance.
            Assert.Equal(new[] { FileActionEnum.Ready, FileActionEnum.ERROR }, states);
            Assert.Equal(FileActionEnum.ERROR, fu.State);
        }

        [Fact]
        public void DeleteFilesWithoutAnEventDeletesAtOnce()
        {
            FileInfo[] files = Files(3);

            // With no subscriber, DeleteFiles finishes before it returns, so the folder can be
            // checked at once.
            new FileUtilities().DeleteFiles(files);

            Assert.Empty(Directory.GetFiles(dir));
        }

        [Fact]
        public void DeleteFilesWithAnEventCountsUpThenCompletes()
        {
            FileInfo[] files = Files(3);
            List<string> events = new List<string>();
            ManualResetEventSlim completed = new ManualResetEventSlim();
            FileUtilities fu = new FileUtilities();
            fu.FileActionEvent += (state, total, done, msg) =>
            {
                events.Add(state + " " + done + "/" + total + " " + msg);
                if ((FileActionEnum)state == FileActionEnum.Completed)
                    completed.Set();
                return FileActionEnum.Ready;
            };

            fu.DeleteFiles(files);

            // With a subscriber, the deletion completes off the calling thread, so the test waits
            // for the Completed event.
            Assert.True(completed.Wait(TimeSpan.FromSeconds(10)));
            // Each Ready event carries the number of files done so far and the total, with an
            // empty message. Only Completed has text.
            Assert.Equal(new[] { "Ready 1/3 ", "Ready 2/3 ", "Ready 3/3 ", "Completed 3/3 File Deletion Completed" }, events);
            Assert.Empty(Directory.GetFiles(dir));
        }

        [Fact]
        public void DeleteFilesStopsWhenTheEventAnswersCancel()
        {
            FileInfo[] files = Files(3);
            int calls = 0;
            ManualResetEventSlim called = new ManualResetEventSlim();
            FileUtilities fu = new FileUtilities();
            fu.FileActionEvent += (state, total, done, msg) =>
            {
                Interlocked.Increment(ref calls);
                called.Set();
                return FileActionEnum.Cancel;
            };

            fu.DeleteFiles(files);

            Assert.True(called.Wait(TimeSpan.FromSeconds(10)));
            // The pause gives any further event time to arrive before the call count is checked.
            Thread.Sleep(200);
            Assert.Equal(1, calls);
            // Cancel from the first event stops the loop once one file is gone, leaving two of the
            // three.
            Assert.Equal(2, Directory.GetFiles(dir).Length);
        }

        /// <summary>
        /// Runs DeleteFilesWithProgress inside a BackgroundWorker's DoWork, after handing the
        /// worker and its DoWorkEventArgs to the instance. When asked, it requests cancellation
        /// before the deletion starts. It returns whether RunWorkerCompleted saw the run as
        /// cancelled.
        /// </summary>
        private static bool RunDeleteWithProgress(FileInfo[] files, bool cancel, ConcurrentQueue<int> percentages)
        {
            FileUtilities fu = new FileUtilities();
            BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            bool cancelled = false;
            ManualResetEventSlim done = new ManualResetEventSlim();
            worker.DoWork += (s, e) =>
            {
                fu.bgWorker = worker;
                fu.ebgDoWorkEventArgs = e;
                if (cancel)
                    worker.CancelAsync();
                fu.DeleteFilesWithProgress(files);
            };
            // ProgressChanged may run on another thread, so the percentages go into a
            // ConcurrentQueue.
            worker.ProgressChanged += (s, e) => percentages.Enqueue(e.ProgressPercentage);
            worker.RunWorkerCompleted += (s, e) => { cancelled = e.Cancelled; done.Set(); };

            worker.RunWorkerAsync();
            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            return cancelled;
        }

        [Fact]
        public void DeleteFilesWithProgressReportsUpTo100()
        {
            ConcurrentQueue<int> percentages = new ConcurrentQueue<int>();

            Assert.False(RunDeleteWithProgress(Files(3), false, percentages));

            // Progress reports may still arrive after RunWorkerCompleted, so the test waits for
            // all three and sorts them. Files 1, 2 and 3 of 3 give 33, 66 and 100.
            Assert.True(SpinWait.SpinUntil(() => percentages.Count == 3, TimeSpan.FromSeconds(10)));
            Assert.Equal(new[] { 33, 66, 100 }, percentages.OrderBy(p => p));
            Assert.Empty(Directory.GetFiles(dir));
        }

        [Fact]
        public void DeleteFilesWithProgressStopsWhenCancellationIsPending()
        {
            ConcurrentQueue<int> percentages = new ConcurrentQueue<int>();

            Assert.True(RunDeleteWithProgress(Files(3), true, percentages));

            // With cancellation already pending, no progress is reported, and only one of the
            // three files is deleted before the run stops.
            Assert.Empty(percentages);
            Assert.Equal(2, Directory.GetFiles(dir).Length);
        }

        [Fact]
        public void GetDirectoryFileNamesMatchesThePatternWithOrWithoutSubfolders()
        {
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "a.lcf"), "a");
            File.WriteAllText(Path.Combine(dir, "b.txt"), "b");
            File.WriteAllText(Path.Combine(dir, "sub", "c.lcf"), "c");

            Assert.Equal(new[] { "a.lcf" }, FileUtilities.GetDirectoryFileNames(dir, "*.lcf", false).Select(f => f.Name));
            // Without the recursive flag only the top folder is searched; with it, c.lcf in sub is
            // found too. b.txt never matches the pattern.
            Assert.Equal(new[] { "a.lcf", "c.lcf" }, FileUtilities.GetDirectoryFileNames(dir, "*.lcf", true).Select(f => f.Name).OrderBy(n => n));
        }

        [Fact]
        public void GetDirectoryExistTellsWhetherTheFolderIsThere()
        {
            Assert.True(FileUtilities.GetDirectoryExist(dir));
            Assert.False(FileUtilities.GetDirectoryExist(Path.Combine(dir, "missing")));
        }

        [Fact]
        public void LoadFromFileReadsAllTheFirstOrNoBytes()
        {
            string file = Path.Combine(dir, "in.lcf");
            byte[] data = Stream(50).ToArray();
            File.WriteAllBytes(file, data);
            FileUtilities fu = new FileUtilities();

            // -1 asks for the whole file and a positive count for that many leading bytes. A count
            // past the 50-byte length gives an empty array rather than an exception.
            Assert.Equal(data, fu.LoadFromFile(file, -1));
            Assert.Equal(data[..20], fu.LoadFromFile(file, 20));
            Assert.Empty(fu.LoadFromFile(file, 51));

            // A read-only file can still be loaded.
            File.SetAttributes(file, FileAttributes.ReadOnly);
            Assert.Equal(data, fu.LoadFromFile(file, -1));
            File.SetAttributes(file, FileAttributes.Normal);
        }

        [Fact]
        public void GetVolumeSizeOfTheRootOrOfNoDrive()
        {
            Assert.True(FileUtilities.GetVolumeSize("/") > 0);
            // A name that is no drive answers 0 instead of throwing.
            Assert.Equal(0, FileUtilities.GetVolumeSize("no-such-drive"));
        }
    }
}
