/*
 * Two-value enum choosing decrement (0) or increment (1).
 */
namespace ID3Lib
{
    public enum IncrementDecrement
    {
        Dcrement,
        Increment
    }
}
