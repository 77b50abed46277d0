/*
 * Checks RecordStore: records kept in a file under /Documents, ids that getRecord answers with the
 * stored bytes, persistence across close and reopen, and the rms exceptions for a bad id, an
 * out-of-range slice, a closed store and a missing store.
 */
using System.IO;
using javax.microedition.rms;
using Xunit;

namespace WingWarriors.Tests
{
    public class RecordStoreTests
    {
        [Fact]
        public void StoreKeepsRecordsUnderTheIdsItHandsOut()
        {
            // Deleting the file first makes the store start empty, so the count is exactly the two
            // records added.
            File.Delete("/Documents/RSTEST1");
            RecordStore vStore = RecordStore.openRecordStore("RSTEST1", true);
            Assert.True(File.Exists("/Documents/RSTEST1"));
            int iFirst = vStore.addRecord(new byte[] { 1, 2, 3 }, 0, 3);
            // Offset 1 and length 2 store only the bytes 8 and 7.
            int iSecond = vStore.addRecord(new byte[] { 9, 8, 7, 6 }, 1, 2);
            Assert.Equal(new byte[] { 1, 2, 3 }, vStore.getRecord(iFirst));
            Assert.Equal(new byte[] { 8, 7 }, vStore.getRecord(iSecond));
            Assert.Equal(2, vStore.getNumRecords());
            vStore.closeRecordStore();
            // Closed, the store opens again from its file with the same records.
            vStore = RecordStore.openRecordStore("RSTEST1", false);
            Assert.Equal(2, vStore.getNumRecords());
            Assert.Equal(new byte[] { 8, 7 }, vStore.getRecord(iSecond));
            vStore.closeRecordStore();
        }

        [Fact]
        public void BadIdAndClosedStoreRaiseTheirErrors()
        {
            RecordStore vStore = RecordStore.openRecordStore("RSTEST2", true);
            Assert.Throws<InvalidRecordIDException>(() => vStore.getRecord(-1));
            // A slice of length 2 from a one-byte array runs past its end and raises
            // RecordStoreException.
            Assert.Throws<RecordStoreException>(() => vStore.addRecord(new byte[] { 1 }, 0, 2));
            vStore.closeRecordStore();
            Assert.Throws<RecordStoreNotOpenException>(() => vStore.getRecord(0));
            Assert.Throws<RecordStoreNotOpenException>(() => vStore.addRecord(new byte[] { 1 }, 0, 1));
            // Opening with create set to false on a name that has no store raises
            // RecordStoreNotFoundException.
            Assert.Throws<RecordStoreNotFoundException>(() => RecordStore.openRecordStore("RSTEST_NONE", false));
        }
    }
}
