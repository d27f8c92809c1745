/*
 * Flag bits 0x80, 0x40 and 0x20 for ID3v2 header options.
 */
using System;

namespace ID3Lib
{
    [Flags()]
    public enum ID3v2Flags : int
    {
        Unsynchronisation = 0x80,
        ExtendedHeader = 0x40,
        Expremential = 0x20
    }
}
