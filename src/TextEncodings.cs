/*
 * Four text encodings numbered 0 to 3: ASCII, two UTF-16 forms, UTF-8.
 */
namespace ID3Lib
{
    public enum TextEncodings
    {
        Ascii,
        UTF_16,
        UTF_16BE,
        UTF8
    }
}
