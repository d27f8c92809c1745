// Stand-in for Apple's QuickTime type library (Windows-only COM): only the members that ID3Lib
// calls. A movie's tag is read and written through TagLibSharp, and an export is encoded by
// ffmpeg run as a process.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace QTOLibrary
{
    public interface IQTMovie
    {
        bool AutoClose { get; set; }
        bool AutoPlay { get; set; }
        bool AutoQuit { get; set; }
        bool HotspotsVisible { get; set; }
        int Duration { get; }
        int TimeScale { get; }
        string get_Annotation(int annotationId);
        void Save(string fileName, object flags);
        void Disconnect();
    }

    /// <summary>
    /// A movie opened from a file. Made with no file, or once disconnected, it is unconnected and
    /// reading from it throws COMException.
    /// </summary>
    public class QTMovieClass : IQTMovie
    {
        internal const int E_FAIL = unchecked((int)0x80004005);
        private const int MillisecondsTimeScale = 1000;

        private TagLib.File _file;

        public QTMovieClass()
        {
        }

        internal QTMovieClass(string fileName)
        {
            _file = TagLib.File.Create(fileName);
        }

        public bool AutoClose { get; set; }
        public bool AutoPlay { get; set; }
        public bool AutoQuit { get; set; }
        public bool HotspotsVisible { get; set; }

        /// <summary>
        /// The length in TimeScale units.
        /// </summary>
        public int Duration => (int)Math.Round(Connected().Properties.Duration.TotalMilliseconds);

        public int TimeScale
        {
            get
            {
                Connected();
                return MillisecondsTimeScale;
            }
        }

        internal string FileName => Connected().Name;

        /// <summary>
        /// The tag field for the annotation code, four characters such as 'arts' read as one int.
        /// </summary>
        public string get_Annotation(int annotationId)
        {
            var tag = Connected().Tag;
            var code = new string(new[] { (char)(annotationId >> 24 & 0xFF), (char)(annotationId >> 16 & 0xFF), (char)(annotationId >> 8 & 0xFF), (char)(annotationId & 0xFF) });
            switch (code)
            {
                case "arts": return tag.FirstPerformer;
                case "albm": return tag.Album;
                case "name": return tag.Title;
                case "cmmt": return tag.Comment;
                case "comp": return tag.FirstComposer;
                case "genr": return tag.FirstGenre;
                default: throw new COMException($"No annotation '{code}'.", E_FAIL);
            }
        }

        /// <summary>
        /// Writes the tag to the movie's own file, then copies that file to fileName when it is
        /// another one.
        /// </summary>
        public void Save(string fileName, object flags)
        {
            var file = Connected();
            file.Save();
            if (!string.Equals(Path.GetFullPath(fileName), Path.GetFullPath(file.Name), StringComparison.OrdinalIgnoreCase))
            {
                File.Copy(file.Name, fileName, true);
            }
        }

        public void Disconnect()
        {
            _file?.Dispose();
            _file = null;
        }

        private TagLib.File Connected()
        {
            return _file ?? throw new COMException("The movie is not connected.", E_FAIL);
        }
    }

    public class QTQuickTime
    {
        public QTExporters Exporters { get; } = new QTExporters();
    }

    /// <summary>
    /// Indexed from 1.
    /// </summary>
    public class QTExporters
    {
        private readonly List<QTExporter> _exporters = new List<QTExporter>();

        public int Count => _exporters.Count;

        public QTExporter this[int index] => _exporters[index - 1];

        public void Add()
        {
            _exporters.Add(new QTExporter());
        }
    }

    public class QTExporter
    {
        private object _dataSource;

        /// <summary>
        /// Not read: the container follows DestinationFileName's extension.
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// Where the span starts, in the data source's time scale.
        /// </summary>
        public long StartTime { get; set; }

        /// <summary>
        /// The span's length, in the data source's time scale.
        /// </summary>
        public long EndTime { get; set; }

        /// <summary>
        /// A property list whose Codec and BitRate keys give the audio encoding.
        /// </summary>
        public CFObject Settings { get; set; }

        public string DestinationFileName { get; set; }
        public bool ShowProgressDialog { get; set; }

        public void SetDataSource(object dataSource)
        {
            _dataSource = dataSource;
        }

        /// <summary>
        /// Encodes the span with ffmpeg and returns once it is written; a failure throws
        /// COMException.
        /// </summary>
        public void BeginExport()
        {
            var movie = _dataSource as QTMovieClass ?? throw new COMException("No movie to export.", QTMovieClass.E_FAIL);
            var settings = XDocument.Parse(Settings.XML).Root.Element("dict").Elements("key")
                .ToDictionary(key => key.Value, key => key.ElementsAfterSelf().First().Value);
            double timeScale = movie.TimeScale;
            var arguments = string.Format(CultureInfo.InvariantCulture, "-y -v error -ss {0} -t {1} -i \"{2}\" -vn -c:a {3} -b:a {4} \"{5}\"",
                StartTime / timeScale, EndTime / timeScale, movie.FileName, settings["Codec"], settings["BitRate"], DestinationFileName);
            var startInfo = new ProcessStartInfo("ffmpeg", arguments) { UseShellExecute = false, RedirectStandardError = true };
            using (var ffmpeg = Process.Start(startInfo))
            {
                var error = ffmpeg.StandardError.ReadToEnd();
                ffmpeg.WaitForExit();
                if (ffmpeg.ExitCode != 0)
                {
                    throw new COMException($"ffmpeg could not export: {error}", QTMovieClass.E_FAIL);
                }
            }
        }
    }

    public interface CFObject
    {
        string XML { get; set; }
    }

    public class CFObjectClass : CFObject
    {
        public string XML { get; set; }
    }
}
