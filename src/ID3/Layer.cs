namespace ID3Lib.ID3
{
    /// <summary>
    /// Explicit values 0 to 3, where 3 is Reserved.
    /// </summary>
    public enum Layer : byte
    {
        I = 0,
        II = 1,
        III = 2,
        Reserved = 3
    }
}
