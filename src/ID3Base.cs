using System;

namespace ID3Lib
{
    /// <summary>
    /// Base of the tag readers: keeps the file path and whether a tag was read. The year is
    /// kept as text, and IID3.Year reads and writes that text.
    /// </summary>
    public abstract class ID3Base : IID3
    {
        protected ID3Base(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        /// <summary>
        /// Set by the reader once a tag has been read.
        /// </summary>
        public bool HaveTag { get; protected set; }

        public abstract string Title { get; set; }
        public abstract string Artist { get; set; }
        public abstract string Album { get; set; }
        public abstract string AlbumArtist { get; set; }
        public abstract string YearAsString { get; set; }
        public abstract string Comment { get; set; }
        public abstract byte? TrackNumber { get; set; }
        public abstract string Genre { get; set; }
        public abstract TimeSpan? TotalTime_Milliseconds { get; set; }

        /// <summary>
        /// YearAsString as a number; null when it holds none.
        /// </summary>
        public int? Year
        {
            get => int.TryParse(YearAsString, out var year) ? year : (int?)null;
            set => YearAsString = value?.ToString();
        }

        /// <summary>
        /// The part of a reload that every reader shares: no tag is held until it is read again.
        /// </summary>
        public virtual void Load()
        {
            HaveTag = false;
        }

        public abstract void Save();
    }
}
