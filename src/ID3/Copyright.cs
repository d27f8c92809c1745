namespace ID3Lib.ID3
{
    public enum Copyright : byte
    {
        Copyrighted,
        NotCopyrighted
    }
}
