/*
 * Contract for stepping forward and backward through records, by content or id, with reset,
 * rebuild, update tracking and disposal.
 */
namespace javax.microedition.rms
{
    public interface RecordEnumeration
    {
        int numRecords();
        byte[] nextRecord();
        int nextRecordId();
        byte[] previousRecord();
        int previousRecordId();
        bool hasNextElement();
        bool hasPreviousElement();
        void reset();
        void rebuild();
        void keepUpdated(bool keepUpdated);
        bool isKeptUpdated();
        void destroy();
    }
}
