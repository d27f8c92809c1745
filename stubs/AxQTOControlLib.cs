// Stand-in for Apple's QuickTime ActiveX player control (Windows-only COM): a plain WinForms
// Control that draws nothing and opens its URL as a movie through QTOLibrary's stand-in.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using QTOControlLib;
using QTOLibrary;

namespace AxQTOControlLib
{
    public class AxQTControl : Control, ISupportInitialize
    {
        private string _url = "";
        private QTQuickTime _quickTime;

        public AxHost.State OcxState { get; set; }
        public QTFullScreenSizingModeEnum FullScreenSizing { get; set; }
        public QTSizingModeEnum Sizing { get; set; }
        public bool MovieControllerVisible { get; set; }
        public bool FullScreen { get; set; }

        /// <summary>
        /// The open movie; null when no URL is set or the file can't be opened.
        /// </summary>
        public IQTMovie Movie { get; private set; }

        public QTQuickTime QuickTime => _quickTime ?? (_quickTime = new QTQuickTime());

        /// <summary>
        /// Setting it opens that file as Movie.
        /// </summary>
        public string URL
        {
            get => _url;
            set
            {
                _url = value;
                try
                {
                    Movie = new QTMovieClass(value);
                }
                catch (Exception)
                {
                    Movie = null;
                }
            }
        }

        /// <summary>
        /// Closes the open movie.
        /// </summary>
        public void QuickTimeTerminate()
        {
            Movie?.Disconnect();
            Movie = null;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
