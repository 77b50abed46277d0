/*
 * Contract for comparing two records' raw bytes, yielding an integer result.
 */
namespace javax.microedition.rms
{
    public interface RecordComparator
    {
        int compare(byte[] rec1, byte[] rec2);
    }
}
