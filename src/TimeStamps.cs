/*
 * Timestamp units: MPEG frames as 1, milliseconds as 2.
 */
namespace ID3Lib
{
    public enum TimeStamps
    {
        MpegFrame = 1,
        Milliseconds = 2
    }
}
