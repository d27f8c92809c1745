/*
 * Flag values for frame header bits: three in the third flags byte (0x8000 to 0x2000) and three in
 * the fourth (0x20 to 0x80).
 */
using System;

namespace ID3Lib
{
    [Flags()]
    public enum FrameFlags : int
    {
        // 3. byte
        TagAlterPreservation = 0x8000,
        FileAlterPreservation = 0x4000,
        ReadOnly = 0x2000,

        // 4. byte
        GroupingIdentity = 0x20,
        Compression = 0x80,
        Encryption = 0x40
    }
}
