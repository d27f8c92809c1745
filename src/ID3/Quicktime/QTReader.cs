/*
 * Reads and writes audio metadata through a QuickTime ActiveX control hosted invisibly on a
 * Windows Forms control supplied by the caller. The control and its movie are created lazily:
 * QtMovie reaches QTControl, which builds the control on first use via InitQuicktime, adds it to
 * the host, and reopens it whenever its URL differs from FilePath. LoadData copies movie
 * annotations and duration into trimmed fields, Save writes the movie back, and SaveAs exports a
 * time range of it using settings from an embedded plist resource. Dispose detaches and tears down
 * both movie and control, so a later access builds them afresh.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Evrefen.Common;
using AxQTOControlLib;
using QTOControlLib;
using QTOLibrary;
using Trace = Evrefen.Common.Trace;

namespace ID3Lib.ID3.Quicktime
{
    public class QTReader : ID3Base, IDisposable
    {
        /// <summary>
        /// Movie opened by the control; kept until Dispose, and built in the QtMovie getter only
        /// while it is null.
        /// </summary>
        private IQTMovie _qtMovie;

        private AxQTOControlLib.AxQTControl _axQTControl;

        /// <summary>
        /// Host the ActiveX control is added to; set once in the constructor, which rejects null.
        /// </summary>
        private readonly Control _control;

        private string _title;
        private string _artist;
        private string _album;
        private string _albumArtist;
        private string _yearAsString;
        private string _comment;
        private string _genre;
        private string _composer;

        /// <summary>
        /// Every read rechecks the URL, so changing FilePath makes the next access reopen the
        /// control on the new file.
        /// </summary>
        private AxQTControl QTControl
        {
            get
            {
                // On first access InitQuicktime creates the control and stores it in _axQTControl
                // before it is added to the host.
                if (_axQTControl == null && _control != null)
                {
                    _control.Controls.Add(InitQuicktime());
                }

                if (_axQTControl != null && !_axQTControl.URL.Equals(FilePath))
                {
                    try
                    {
                        // QuickTime Control has a problem to open two files after one another, terminating QT control solves the problem
                        _axQTControl.QuickTimeTerminate();
                        if (_qtMovie != null)
                        {
                            _qtMovie.Disconnect();
                        }

                        _axQTControl.URL = FilePath;
                    }
                    catch (AccessViolationException)
                    {
                        // On an access violation the whole control is torn down and rebuilt; the
                        // new instance's URL still differs from FilePath, so the next access sets
                        // it.
                        Dispose();
                        _control?.Controls.Add(InitQuicktime());
                    }
                }

                return _axQTControl;
            }
        }

        public IQTMovie QtMovie
        {
            get
            {
                // Configured once: auto play, auto close and the controller are switched off and
                // the control is shrunk to zero size so nothing shows on the host.
                if (_qtMovie == null && _control != null)
                {
                    // Falls back to a new QTMovieClass when the control's Movie is null.
                    _qtMovie = QTControl.Movie ?? new QTMovieClass();
                    _qtMovie.AutoClose = false;
                    _qtMovie.AutoPlay = false;
                    _qtMovie.AutoQuit = false;
                    _qtMovie.HotspotsVisible = false;
                    QTControl.SendToBack();
                    QTControl.FullScreenSizing = QTFullScreenSizingModeEnum.qtFullScreenStretch;
                    QTControl.Sizing = QTSizingModeEnum.mvAspect;
                    QTControl.MovieControllerVisible = false;
                    QTControl.FullScreen = false;
                    QTControl.Size = new System.Drawing.Size(0, 0);
                }

                return _qtMovie;
            }
        }

        #region properties from IId3 interface

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public override string Title
        {
            // Trimmed on both set and get; null stays null, so readers never see surrounding white
            // space.
            get => _title?.Trim();
            set => _title = value?.Trim();
        }

        /// <summary>
        /// Gets or sets the artist.
        /// </summary>
        /// <value>The artist.</value>
        public override string Artist
        {
            get => _artist?.Trim();
            set => _artist = value?.Trim();
        }

        /// <summary>
        /// Gets or sets the album.
        /// </summary>
        /// <value>The album.</value>
        public override string Album
        {
            get => _album?.Trim();
            set => _album = value?.Trim();
        }

        /// <summary>
        /// Gets or sets the album artist.
        /// </summary>
        /// <value>The album artist.</value>
        public override string AlbumArtist
        {
            get => _albumArtist?.Trim();
            set => _albumArtist = value?.Trim();
        }

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        /// <value>The year.</value>
        public override string YearAsString
        {
            get => _yearAsString?.Trim();
            set => _yearAsString = value?.Trim();
        }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>The comment.</value>
        public override string Comment
        {
            get => _comment?.Trim();
            set => _comment = value?.Trim();
        }

        /// <summary>
        /// Gets or sets the track number.
        /// </summary>
        /// <value>The track number.</value>
        public override byte? TrackNumber { get; set; }

        /// <summary>
        /// Gets or sets the genre.
        /// </summary>
        /// <value>The genre.</value>
        public override string Genre
        {
            get => _genre?.Trim();
            set => _genre = value?.Trim();
        }

        public string Composer
        {
            get => _composer?.Trim();
            set => _composer = value?.Trim();
        }

        /// <summary>
        /// Gets or sets the total time.
        /// </summary>
        /// <value>The total time.</value>
        public override TimeSpan? TotalTime_Milliseconds { get; set; }

        #endregion

        /// <summary>
        /// Passes the frame's Form as host; a null frame throws before the other constructor runs.
        /// </summary>
        public QTReader(IFrameBase frame, string filePath, bool loadData) : this ((frame ?? throw new ArgumentNullException("frame", "The argument 'frame' can not be null.")).Form, filePath, loadData)
        {
        }

        /// <summary>
        /// With loadData false only the host is stored; no QuickTime object is created until a
        /// property, Load or LoadData needs it.
        /// </summary>
        public QTReader(Control control, string filePath, bool loadData): base(filePath)
        {
            if (control == null) throw new ArgumentNullException("control", "The argument 'control' can not be null.");

            _control = control;

            if (loadData)
            {
                LoadData();
            }
        }

        /// <summary>
        /// Order matters: the control leaves the host first, then the movie is disconnected before
        /// QuickTime is terminated and the control disposed. Fields are nulled so the lazy getters
        /// rebuild them, and any exception is swallowed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_control != null && _axQTControl != null && _control.Controls.Contains(_axQTControl))
                {
                    _control.Controls.Remove(_axQTControl);
                }

                if (_qtMovie != null)
                {
                    _qtMovie.Disconnect();
                }
                _qtMovie = null;

                if (_axQTControl != null)
                {
                    _axQTControl.QuickTimeTerminate();
                    _axQTControl.Dispose();
                }
                _axQTControl = null;
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Builds the ActiveX control from the OcxState stored in AxHelperForm's resources under
        /// the key axQTControl1.OcxState, disabled, zero-sized and matching the host's background,
        /// with all settings made between BeginInit and EndInit.
        /// </summary>
        private AxQTControl InitQuicktime()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AxHelperForm));
            _axQTControl = new AxQTOControlLib.AxQTControl();
            ((System.ComponentModel.ISupportInitialize)(_axQTControl)).BeginInit();

            _axQTControl.Enabled = false;
            _axQTControl.Location = new System.Drawing.Point(10, 10);
            _axQTControl.Name = "axQTControl1";
            _axQTControl.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axQTControl1.OcxState")));
            _axQTControl.Size = new System.Drawing.Size(0, 0);
            _axQTControl.TabIndex = 0;
            _axQTControl.BackColor = _control.BackColor;

            ((System.ComponentModel.ISupportInitialize)(_axQTControl)).EndInit();
            return _axQTControl;
        }

        /// <summary>
        /// Fills the fields from QuickTime annotations; AlbumArtist is read from the same artist
        /// annotation as Artist. On any failure HaveTag becomes false and the exception is logged
        /// and rethrown.
        /// </summary>
        public void LoadData()
        {
            try
            {
                Artist = QtMovie.get_Annotation((int)QtAnnotations.kQTAnnotation_Artist);
                Album = QtMovie.get_Annotation((int)QtAnnotations.kQTAnnotation_Album);
                Title = QtMovie.get_Annotation((int)QtAnnotations.kQTAnnotation_FullName);
                Comment = QtMovie.get_Annotation((int)QtAnnotations.kQTAnnotation_Comment);
                AlbumArtist = QtMovie.get_Annotation((int)QtAnnotations.kQTAnnotation_Artist);
                Composer = QtMovie.get_Annotation((int)QtAnnotations.kQTAnnotation_Composer);
                Genre = QtMovie.get_Annotation((int)QtAnnotations.kQTAnnotation_Genre);
                var timeScale = QtMovie.TimeScale;
                // Guards the division below; Duration is in time-scale units, so 1200 units at a
                // scale of 600 gives 1200 / 600 * 1000 = 2000 ms.
                if (timeScale == 0)
                {
                    timeScale = 1;
                }

                TotalTime_Milliseconds = TimeSpan.FromMilliseconds(QtMovie.Duration / (double)timeScale * 1000);
                HaveTag = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(null, TraceLevel.Error, ex);
                HaveTag = false;
                throw;
            }
        }

        /// <summary>
        /// Runs the base load first, then reads the QuickTime data.
        /// </summary>
        public override void Load()
        {
            base.Load();
            LoadData();
        }

        public override void Save()
        {
            // Writes the movie back to its own path; this may be the first access that opens the
            // control on FilePath.
            QtMovie.Save(FilePath, null);
        }

        /// <summary>
        /// Exports the range from cutStartPosition to cutEndPosition into newFilePath. Errors are
        /// logged and not thrown, so callers get no failure signal.
        /// </summary>
        public void SaveAs(string newFilePath, TimeSpan cutStartPosition, TimeSpan cutEndPosition)
        {
            try
            {
                QTQuickTime qt = this.QTControl.QuickTime;

                // Makes sure an exporter exists before index 1 is read.
                if (qt.Exporters.Count == 0)
                {
                    qt.Exporters.Add();
                }

                QTExporter exp = qt.Exporters[1];
                exp.TypeName = "QuickTime Movie";

                // Cut points become a share of the total time, then of Duration: with a total of
                // 200000 ms, Duration 1000 and cuts at 50000 and 150000 ms, StartTime is 250 and
                // EndTime is 750 - 250 = 500, the length of the range.
                var startPercentage = cutStartPosition.TotalMilliseconds * 100 / (TotalTime_Milliseconds.HasValue ? TotalTime_Milliseconds.Value.TotalMilliseconds : 1);
                exp.StartTime = Convert.ToInt32(QtMovie.Duration * startPercentage / 100);
                var endPercentage = cutEndPosition.TotalMilliseconds*100 / (TotalTime_Milliseconds.HasValue ? TotalTime_Milliseconds.Value.TotalMilliseconds : 1);
                exp.EndTime = Convert.ToInt32(QtMovie.Duration * endPercentage / 100) - exp.StartTime;
                exp.SetDataSource(QTControl.Movie);

                Trace.WriteLine(null, TraceLevel.Verbose, "AAC.plist file loading ->");

                var asm = Assembly.GetExecutingAssembly();
                // Export settings come from the embedded plist; a missing resource throws, and the
                // general catch below logs it.
                var stream = asm.GetManifestResourceStream("ID3Lib.Resources.AAC_Quicktime_Exportfile.plist");

                if (stream == null)
                {
                    throw new FileNotFoundException("ID3Lib.Resources.AAC_Quicktime_Exportfile.plist");
                }

                using (var sr = new StreamReader(stream))
                {
                    exp.Settings = new CFObjectClass { XML = sr.ReadToEnd() };
                }
                Trace.WriteLine(null, TraceLevel.Verbose, "AAC.plist file loaded <-");
                exp.DestinationFileName = newFilePath;

                exp.ShowProgressDialog = false;

                exp.BeginExport();
            }
            catch (COMException comEx)
            {
                // This one COM error code is passed over silently; any other is logged as a
                // warning with its code in hex.
                if (comEx.ErrorCode != -2147156096)
                {
                    Trace.WriteLine(null, TraceLevel.Warning, comEx, $"Quicktime AAC converting error code {comEx.ErrorCode:X}");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(null, TraceLevel.Error, ex, "Quicktime AAC converting unknown error");
            }
        }
    }
}
