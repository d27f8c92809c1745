/*
 * Byte enum of MPEG versions 1, 2 and 2.5, with value 3 named Reserved.
 */
namespace ID3Lib.ID3
{
    public enum MPEGVersion : byte
    {
        MPEG_1 = 0,
        MPEG_2 = 1,
        MPEG_2_5 = 2,
        Reserved = 3
    }
}
