/*
 * Checks the per-entry lock table used for connect, disconnect and delete jobs. Lock marks an
 * entry id with a job type, the Has and Contains queries read those marks by flag, and Unlock
 * removes them. A second Lock of the same id blocks until the first is released. Each test builds
 * its own ProcessingEntries, so the class needs no storage collection.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Torvarel.VpnShield.Common.Tools;
using Xunit;

namespace Torvarel.VpnShield.Tests
{
    public class ProcessingEntriesTests
    {
        [Fact]
        public void LockMarksTheEntryAndUnlockClearsIt()
        {
            var entries = new ProcessingEntries();
            var id = Guid.NewGuid();

            entries.Lock(id, ProcessingEntryType.Connect);

            Assert.True(entries.HasConnecting);
            Assert.False(entries.HasDisconnecting);
            Assert.True(entries.HasProcessing);
            Assert.True(entries.Contains(id, ProcessingEntryType.Connect));
            // All matches an entry locked for Connect, while Unknown matches none.
            Assert.True(entries.Contains(id, ProcessingEntryType.All));
            Assert.False(entries.Contains(id, ProcessingEntryType.Disconnect));
            Assert.False(entries.Contains(id, ProcessingEntryType.Unknown));
            Assert.False(entries.Contains(Guid.NewGuid(), ProcessingEntryType.Connect));
            // A mask with Connect among other flags still finds the Connect lock.
            var entry = entries.GetFirstEntry(ProcessingEntryType.Connect | ProcessingEntryType.Delete);
            Assert.Equal(id, entry.Id);
            // An entry built from the id alone equals the locked entry, but the bare Guid does
            // not.
            Assert.Equal(new ProcessingEntry(id), entry);
            Assert.False(entry.Equals(id));
            Assert.NotEqual(new ProcessingEntry(Guid.NewGuid()), entry);
            Assert.Single(entries.GetEntries(ProcessingEntryType.All));

            entries.Unlock(id);

            Assert.False(entries.HasProcessing);
            Assert.False(entries.Contains(id, ProcessingEntryType.All));
            Assert.Null(entries.GetFirstEntry(ProcessingEntryType.All));

            entries.Lock(id, ProcessingEntryType.Disconnect);
            Assert.True(entries.HasDisconnecting);
            Assert.False(entries.HasConnecting);
            entries.Unlock(id);
        }

        [Fact]
        public void SecondLockOfTheSameEntryWaitsForUnlock()
        {
            var entries = new ProcessingEntries();
            var id = Guid.NewGuid();
            entries.Lock(id, ProcessingEntryType.Connect);

            var locked = new ManualResetEventSlim();
            var release = new ManualResetEventSlim();
            // The second Lock runs on another task; the failed 300 ms wait shows that it is
            // blocked behind the first lock.
            var second = Task.Run(() =>
            {
                entries.Lock(id, ProcessingEntryType.Disconnect);
                locked.Set();
                release.Wait();
                entries.Unlock(id);
            });

            Assert.False(second.Wait(300));
            entries.Unlock(id);
            Assert.True(locked.Wait(5000));
            // Once the first lock is released, the entry is held again under the second job's
            // type.
            Assert.True(entries.Contains(id, ProcessingEntryType.Disconnect));
            Assert.True(entries.HasDisconnecting);
            release.Set();
            Assert.True(second.Wait(5000));
        }

        [Fact]
        public void UnlockOfAnUnknownEntryFails()
        {
            // Unlocking an id that was never locked throws instead of doing nothing.
            Assert.Throws<InvalidOperationException>(() => new ProcessingEntries().Unlock(Guid.NewGuid()));
        }
    }
}
