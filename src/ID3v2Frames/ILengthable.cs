/*
 * Contract for objects that expose a read-only integer Length.
 */
namespace ID3Lib.ID3v2Frames
{
    public interface ILengthable
    {
        int Length { get; }

    }
}
