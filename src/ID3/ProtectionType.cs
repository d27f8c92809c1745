/*
 * Byte enum with two values telling whether CRC protection is present.
 */
namespace ID3Lib.ID3
{
    public enum ProtectionType : byte
    {
        ProtectedByCRC,
        NotProtected
    }
}
