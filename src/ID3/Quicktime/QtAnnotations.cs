namespace ID3Lib.ID3.Quicktime
{
    /// <summary>
    /// QuickTime's annotation codes: four characters read as one big-endian int.
    /// </summary>
    public enum QtAnnotations
    {
        kQTAnnotation_Artist = 0x61727473,   // 'arts'
        kQTAnnotation_Album = 0x616C626D,    // 'albm'
        kQTAnnotation_FullName = 0x6E616D65, // 'name'
        kQTAnnotation_Comment = 0x636D6D74,  // 'cmmt'
        kQTAnnotation_Composer = 0x636F6D70, // 'comp'
        kQTAnnotation_Genre = 0x67656E72     // 'genr'
    }
}
