/*
 * Exercises FileUtilities.CopyFile and DeleteFile on a 200000-byte file of seeded random bytes.
 * Each test writes the file fresh into its own temporary folder, and Dispose deletes that folder
 * with everything in it. The tests cover progress reports, a Cancel answered from the callback,
 * refused options and sources, and what happens to an existing destination when a copy fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;
using Xunit;

namespace TorvaLor.Tests
{
    public class CopyFileTests : IDisposable
    {
        /// <summary>
        /// Each instance gets a new Guid. xUnit builds one instance per test, so tests never share
        /// files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "copyfile-" + Guid.NewGuid().ToString("N"));
        private readonly string source;
        private readonly string dest;
        private readonly byte[] data = new byte[200000];

        public CopyFileTests()
        {
            Directory.CreateDirectory(dir);
            source = Path.Combine(dir, "source.lcf");
            dest = Path.Combine(dir, "dest.lcf");
            new Random(7).NextBytes(data);
            File.WriteAllBytes(source, data);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void CopyFileCopiesAndReportsItsProgress()
        {
            object state = new object();
            List<long> transferred = new List<long>();
            FileActionHandler callback = (st, total, done, msg) =>
            {
                Assert.Same(state, st);
                Assert.Equal(data.Length, total);
                transferred.Add(done);
                return FileActionEnum.Ready;
            };

            new FileUtilities().CopyFile(source, dest, FileUtilities.CopyFileOptions.None, callback, state);

            Assert.Equal(data, File.ReadAllBytes(dest));
            // More than one report shows the copy moved in steps. Counts that strictly rise and
            // end at the file length show that every byte was counted exactly once.
            Assert.True(transferred.Count > 1);
            for (int i = 1; i < transferred.Count; i++)
                Assert.True(transferred[i] > transferred[i - 1]);
            Assert.Equal(data.Length, transferred[^1]);
        }

        [Fact]
        public void ACancelledCopyThrowsAndLeavesNoCopy()
        {
            FileActionHandler cancel = (st, total, done, msg) => FileActionEnum.Cancel;

            // Answering Cancel from the callback makes CopyFile throw IOException and leaves no
            // partial destination behind.
            Assert.Throws<IOException>(() => new FileUtilities().CopyFile(source, dest, FileUtilities.CopyFileOptions.None, cancel));
            Assert.False(File.Exists(dest));
        }

        [Fact]
        public void CopyFileRefusesAMissingSourceAndUnknownOptions()
        {
            Assert.Throws<IOException>(() => new FileUtilities().CopyFile(Path.Combine(dir, "missing.lcf"), dest));
            // 4 is not one of the declared CopyFileOptions values, and it is refused without
            // creating a destination file.
            Assert.Throws<ArgumentOutOfRangeException>(() => new FileUtilities().CopyFile(source, dest, (FileUtilities.CopyFileOptions)4));
            Assert.False(File.Exists(dest));
        }

        [Fact]
        public void AFailedCopyKeepsTheDestinationThatWasThere()
        {
            File.WriteAllText(dest, "old");

            // Neither a refused overwrite nor a missing source may truncate or replace the
            // existing destination.
            Assert.Throws<IOException>(() => new FileUtilities().CopyFile(source, dest, FileUtilities.CopyFileOptions.FailIfDestinationExists));
            Assert.Equal("old", File.ReadAllText(dest));

            Assert.Throws<IOException>(() => new FileUtilities().CopyFile(Path.Combine(dir, "missing.lcf"), dest));
            Assert.Equal("old", File.ReadAllText(dest));
        }

        [Fact]
        public void DeleteFileRemovesAFile()
        {
            Assert.True(FileUtilities.DeleteFile(source));
            Assert.False(File.Exists(source));
            // Deleting a file that is already gone answers false rather than throwing.
            Assert.False(FileUtilities.DeleteFile(source));
        }
    }
}
