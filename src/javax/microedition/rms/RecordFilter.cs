/*
 * Contract that decides from raw bytes whether a candidate record matches.
 */
namespace javax.microedition.rms
{
    public interface RecordFilter
    {
        bool matches(byte[] candidate);
    }
}
