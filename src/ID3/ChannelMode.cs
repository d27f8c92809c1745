/*
 * Byte enum of audio channel modes numbered 0 to 3, plus Unknown.
 */
namespace ID3Lib.ID3
{
    public enum ChannelMode : byte
    {
        Stereo,
        JointStereo,
        Mono2Channels,
        Mono,
        Unknown
    }
}
