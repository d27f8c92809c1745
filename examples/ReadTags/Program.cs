using System;
using System.Globalization;
using System.Windows.Forms;
using Evrefen.Common;
using ID3Lib.ID3.Quicktime;

namespace ReadTags
{
    /// <summary>
    /// ReadTags FILE prints the file's tags; ReadTags FILE START END OUT also exports the span
    /// from START to END seconds to OUT as AAC.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1 && args.Length != 4)
            {
                Console.Error.WriteLine("usage: ReadTags FILE [START END OUT]");
                return 2;
            }

            var frame = new Frame();
            using (var reader = new QTReader(frame, args[0], true))
            {
                Console.WriteLine($"Title: {reader.Title}");
                Console.WriteLine($"Artist: {reader.Artist}");
                Console.WriteLine($"Album: {reader.Album}");
                Console.WriteLine($"AlbumArtist: {reader.AlbumArtist}");
                Console.WriteLine($"Composer: {reader.Composer}");
                Console.WriteLine($"Genre: {reader.Genre}");
                Console.WriteLine($"Comment: {reader.Comment}");
                Console.WriteLine($"TotalTime_Milliseconds: {reader.TotalTime_Milliseconds?.TotalMilliseconds}");
                if (args.Length == 4)
                {
                    reader.SaveAs(args[3], Seconds(args[1]), Seconds(args[2]));
                }
            }
            frame.Form.Dispose();
            return 0;
        }

        private static TimeSpan Seconds(string text)
        {
            return TimeSpan.FromSeconds(double.Parse(text, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The application frame that the reader hosts its player in.
        /// </summary>
        private class Frame : IFrameBase
        {
            public Form Form { get; } = new Form();
        }
    }
}
