/*
 * Internal byte enum giving fixed indexes 0 through 12 to thirteen named collection kinds, with
 * Unknown last.
 */
using System.Diagnostics.CodeAnalysis;

namespace ID3Lib.ID3
{
    internal enum CollectionIndex : byte
    {
        Text = 0,
        UserText = 1,
        Private = 2,
        TextWithLanguage = 3,
        SynchronisedText = 4,
        AttachedPicture = 5,
        EncapsulatedObject = 6,
        Popularimeter = 7,
        AudioEncryption = 8,
        Link = 9,
        TermOfUse = 10,
        DataWithSymbol = 11,
        Unknown = 12
    }
}
