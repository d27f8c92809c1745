/*
 * Byte enum ranking problems as Warning, Repaired or Error, numbered 0 to 2.
 */
namespace ID3Lib
{
    public enum ExceptionLevel : byte
    {
        Warning,
        Repaired,
        Error
    }
}
