/*
 * Callbacks given the store and record id on add, change or delete.
 */
namespace javax.microedition.rms
{
    public interface RecordListener
    {
        void recordAdded(RecordStore recordStore, int recordId);
        void recordChanged(RecordStore recordStore, int recordId);
        void recordDeleted(RecordStore recordStore, int recordId);
    }
}
