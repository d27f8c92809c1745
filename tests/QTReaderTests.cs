/*
 * Integration tests for QTReader, run against a real AAC file that ffmpeg makes for each test in
 * its own temporary folder. The reader hosts its player either in a bare Control or in an
 * IFrameBase's Form. The tests check tag reading, trimming, reloading, saving, exporting a time
 * span, logged failures and disposal. Logged hooks the process-wide Trace listeners, so a test can
 * assert on what QTReader traced rather than on a thrown exception.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Evrefen.Common;
using ID3Lib.ID3.Quicktime;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ID3Lib.Tests
{
    public class QTReaderTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Control _host = new Control();
        private readonly string _sample;

        /// <summary>
        /// Makes a tagged 3.5 s AAC file; the title and comment carry spaces that the reader trims.
        /// </summary>
        public QTReaderTests()
        {
            Directory.CreateDirectory(_folder);
            _sample = Path.Combine(_folder, "sample.m4a");
            // The lavfi sine source makes 3.5 s of tone. Title and comment carry padding spaces,
            // so an exact match in the asserts shows the reader trimmed them.
            var arguments = "-y -v error -f lavfi -i sine=duration=3.5 -c:a aac -metadata title=\"  Title \" -metadata artist=Artist"
                + " -metadata album=Album -metadata composer=Composer -metadata genre=Genre -metadata comment=\" Comment  \" \"" + _sample + "\"";
            using (var ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", arguments) { UseShellExecute = false }))
            {
                ffmpeg.WaitForExit();
                // A missing ffmpeg or a failed encode stops every test here, before any reader is
                // made.
                Assert.Equal(0, ffmpeg.ExitCode);
            }
        }

        public void Dispose()
        {
            _host.Dispose();
            // Deletes the whole folder, including any files that exports added.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ReadsTagsThroughPlayerHostedInControl()
        {
            using (var reader = new QTReader(_host, _sample, true))
            {
                IID3 tags = reader;
                Assert.True(reader.HaveTag);
                Assert.Equal("Title", tags.Title);
                Assert.Equal("Artist", tags.Artist);
                Assert.Equal("Album", tags.Album);
                // No album_artist metadata is written to the file, yet AlbumArtist is expected to
                // equal the artist.
                Assert.Equal("Artist", tags.AlbumArtist);
                Assert.Equal("Composer", reader.Composer);
                Assert.Equal("Genre", tags.Genre);
                Assert.Equal("Comment", tags.Comment);
                // The 3.5 s source is allowed 50 ms either way, to absorb encoder padding and
                // rounding.
                Assert.InRange(tags.TotalTime_Milliseconds.Value.TotalMilliseconds, 3450, 3550);
            }
        }

        [Fact]
        public void HostsPlayerInFrameForm()
        {
            var frame = new Frame();
            using (var reader = new QTReader(frame, _sample, true))
            {
                // The frame's Form starts empty, so exactly one control means the reader added
                // just its player.
                Assert.Single(frame.Form.Controls);
                Assert.Equal("Title", reader.Title);
            }
            frame.Form.Dispose();
        }

        [Fact]
        public void LoadReadsTagsForReaderMadeWithoutData()
        {
            // With false, nothing is read at construction, so HaveTag stays false and Title null
            // until Load.
            using (var reader = new QTReader(_host, _sample, false))
            {
                Assert.False(reader.HaveTag);
                Assert.Null(reader.Title);
                reader.Load();
                Assert.True(reader.HaveTag);
                Assert.Equal("Title", reader.Title);
            }
        }

        [Fact]
        public void SaveWritesMovieBackToItsFile()
        {
            // An old timestamp lets the later assert prove that Save rewrote the file.
            File.SetLastWriteTimeUtc(_sample, new DateTime(2000, 1, 1));
            using (var reader = new QTReader(_host, _sample, true))
            {
                reader.Save();
            }
            Assert.NotEqual(2000, File.GetLastWriteTimeUtc(_sample).Year);
            using (var reader = new QTReader(_host, _sample, true))
            {
                Assert.Equal("Title", reader.Title);
                Assert.Equal("Comment", reader.Comment);
                Assert.InRange(reader.TotalTime_Milliseconds.Value.TotalMilliseconds, 3450, 3550);
            }
        }

        [Fact]
        public void SaveAsExportsTheSpan()
        {
            var cut = Path.Combine(_folder, "cut.m4a");
            using (var reader = new QTReader(_host, _sample, true))
            {
                reader.SaveAs(cut, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2.5));
            }
            using (var reader = new QTReader(_host, cut, true))
            {
                // The span from 1 s to 2.5 s should last 2.5 − 1 = 1.5 s, checked within 50 ms.
                Assert.InRange(reader.TotalTime_Milliseconds.Value.TotalMilliseconds, 1450, 1550);
            }
        }

        [Fact]
        public void FailedExportIsLoggedAndNotThrown()
        {
            using (var reader = new QTReader(_host, _sample, true))
            {
                // The "missing" folder is never created, so the export cannot write its output;
                // the failure must reach the trace and not the caller.
                var log = Logged(() => reader.SaveAs(Path.Combine(_folder, "missing", "cut.m4a"), TimeSpan.Zero, TimeSpan.FromSeconds(1)));
                Assert.Contains("Quicktime AAC converting error code", log);
            }
        }

        [Fact]
        public void DisposeRemovesPlayerAndClosesMovie()
        {
            var reader = new QTReader(_host, _sample, true);
            var movie = reader.QtMovie;
            reader.Dispose();
            Assert.Empty(_host.Controls);
            // Once the movie is closed, reading from it throws COMException.
            Assert.Throws<COMException>(() => movie.Duration);
            // A second Dispose must not throw.
            reader.Dispose();
        }

        [Fact]
        public void NullHostOrUnreadableFileThrows()
        {
            Assert.Throws<ArgumentNullException>(() => new QTReader((Control)null, _sample, true));

            using (var reader = new QTReader(_host, Path.Combine(_folder, "missing.m4a"), false))
            {
                // LoadData rethrows the COMException for the missing file after tracing it at the
                // Error level.
                var log = Logged(() => Assert.Throws<COMException>(() => reader.LoadData()));
                Assert.Contains("Error", log);
                Assert.False(reader.HaveTag);
            }
        }

        /// <summary>
        /// Runs the action while a listener copies all Trace output into a string, and returns that
        /// text.
        /// </summary>
        private static string Logged(Action action)
        {
            var log = new StringWriter();
            var listener = new TextWriterTraceListener(log);
            System.Diagnostics.Trace.Listeners.Add(listener);
            try
            {
                action();
            }
            finally
            {
                // Removing the listener in finally keeps it from lingering when the action or an
                // assert inside it throws.
                System.Diagnostics.Trace.Listeners.Remove(listener);
            }
            return log.ToString();
        }

        private class Frame : IFrameBase
        {
            public Form Form { get; } = new Form();
        }
    }
}
