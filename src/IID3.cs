/*
 * Contract for the tag fields a reader exposes: text fields plus a nullable track number, year and
 * play time, each readable and settable.
 */
using System;

namespace ID3Lib
{
    public interface IID3
    {
        string Album { get; set; }
        string Artist { get; set; }
        string AlbumArtist { get; set; }
        string Title { get; set; }
        byte? TrackNumber { get; set; }
        string Genre { get; set; }
        TimeSpan? TotalTime_Milliseconds { get; set; }
        int? Year { get; set; }
        string Comment { get; set; }

    }
}
