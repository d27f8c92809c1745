/*
 * Flag bits 0x80, 0x40 and 0x20 for an ID3v2 tag header, combinable with OR.
 */
using System;

namespace ID3Lib.ID3
{
    [Flags()]
    public enum ID3v2HeaderFlags : int
    {
        Unsynchronisation = 0x80,
        ExtendedHeader = 0x40,
        Experimental = 0x20
    }
}
