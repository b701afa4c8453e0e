/*
 * Tracks one border preset file for a bindable list. Setting Path clears the loading and error
 * flags, derives Title from the file name and calls CheckStream. CheckStream looks in the file for
 * an alternate stream whose name starts with DefaultBorderFilename. If none is found yet, it sets
 * IsLoading and polls once a second on a one-shot Timer until the stream appears or the retries
 * run out, which sets HasError. Only the timer held in _isLoadingTimer may change state, so a
 * newer Path or CheckStream call silently retires an older poll.
 */
using System;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Threading;
using System.Windows.Controls;
using Framework.UI;
using static Framework.UI.AlternateStreams;
using System.Windows.Controls.Primitives;

namespace Components.UI.VideoControls
{
    public class BorderPreset
        : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only by OnSet, carrying the popup passed to it.
        /// </summary>
        public event EventHandler<SetEventArgs> Set;

        string _path;
        bool _isSelected;
        bool _isLoading;
        string _title;
        bool _hasError;
        int _number;
        /// <summary>
        /// The one pending retry timer, or null. Timer callbacks compare themselves against it to
        /// tell whether they are still current.
        /// </summary>
        Timer _isLoadingTimer;

        public class SetEventArgs
            : EventArgs
        {
            public Popup Popup { get; set; }
        }

        public BorderPreset()
        {
        }

        public string Path
        {
            get { return _path; }
            set
            {
                // nothing to do when the path is unchanged
                if (_path == value)
                {
                    return;
                }

                // Retire any poll for the old path first, so that its late result is ignored
                // instead of flagging the new path.
                if (_isLoadingTimer != null)
                {
                    _isLoadingTimer.Dispose();
                    _isLoadingTimer = null;
                }
                IsLoading = false;
                HasError = false;
                
                _path = value;
                OnPropertyChanged("Path");

                try
                {
                    // For example, a path ending in gold.png gives the title gold. A null or empty
                    // path gives an empty title.
                    Title = string.IsNullOrEmpty(value) ? "" : System.IO.Path.GetFileNameWithoutExtension(value);
                }
                catch
                {
                    // GetFileNameWithoutExtension can throw on a malformed path; the title then
                    // falls back to empty instead of the setter failing.
                    Title = "";
                }
                CheckStream();
            }
        }

        public static string DefaultBorderFilename { get; set; }

        /// <summary>
        /// Returns true when any alternate stream name of the file starts with
        /// DefaultBorderFilename. A null stream list, a null DefaultBorderFilename (StartsWith
        /// throws on it) or any error while reading streams yields false.
        /// </summary>
        bool FindStream(string path)
        {
            try
            {
                var streams = FileStreamSearcher.GetStreams(path);
                if (streams != null)
                {
                    if (streams.Any(x => x.StartsWith(DefaultBorderFilename)))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Is currently scanning to see if the designated file has a stream in it.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                if (_isLoading == value)
                {
                    return;
                }
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        public bool HasError
        {
            get
            {
                return _hasError;
            }
            set
            {
                if (_hasError == value)
                {
                    return;
                }
                _hasError = value;
                OnPropertyChanged("HasError");
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title == value)
                {
                    return;
                }
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public int Number
        {
            get
            {
                return _number;
            }
            set
            {
                if (_number == value)
                {
                    return;
                }
                _number = value;
                OnPropertyChanged("Number");
            }
        }

        /// <summary>
        /// Check the file for a stream and update the IsLoading and HasError properties.
        /// </summary>
        public void CheckStream()
        {
            if (_isLoadingTimer != null)
            {
                _isLoadingTimer.Dispose();
                _isLoadingTimer = null;
            }
            IsLoading = false;
            HasError = false;

            var value = Path;
            // An empty path or a missing file leaves both flags false, so the preset shows neither
            // loading nor error.
            if (!string.IsNullOrEmpty(value) && File.Exists(value))
            {
                if (!FindStream(value))
                {
                    // The stream may not be there yet, so poll for it instead of reporting an
                    // error at once.
                    IsLoading = true;

                    // Counts failed timer checks. It is captured by the callback, which is the
                    // only code that changes it after this point.
                    int loadTry = 0;
                    Timer timer = null;
                    // A period of Infinite makes each tick one-shot, and the callback re-arms it,
                    // so ticks do not overlap. timer is declared before the lambda so the lambda
                    // can refer to this instance.
                    timer = new Timer((d) =>
                    {
                        var hasStream = FindStream(value);
                        if (hasStream)
                        {
                            NetUtilities.InvokeIfNecessary(() =>
                            {
                                if (_isLoadingTimer != timer)
                                {
                                    return;
                                }
                                timer.Dispose();
                                _isLoadingTimer = null;
                                IsLoading = false;
                            });
                            return;
                        }
                        
                        loadTry++;
                        // After the initial check, 16 failed ticks (about 16 seconds) end in
                        // HasError, because loadTry first exceeds 15 on the sixteenth miss.
                        if (loadTry > 15)
                        {
                            NetUtilities.InvokeIfNecessary(() =>
                            {
                                if (_isLoadingTimer != timer)
                                {
                                    return;
                                }
                                timer.Dispose();
                                _isLoadingTimer = null;
                                IsLoading = false;
                                HasError = true;
                            });
                            return;
                        }
                        
                        NetUtilities.InvokeIfNecessary(() =>
                        {
                            // Re-arm only while this timer is still current; a retired timer
                            // simply stops firing.
                            if (_isLoadingTimer == timer)
                            {
                                timer.Change(1000, Timeout.Infinite);
                            }
                        });
                    }, null, 1000, Timeout.Infinite);
                    _isLoadingTimer = timer;
                }
               
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged == null)
            {
                return;
            }
            PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Listeners receive this preset as sender and the popup in SetEventArgs; with no
        /// subscribers nothing happens.
        /// </summary>
        public void OnSet(Popup popup)
        {
            if (Set != null)
            {
                Set(this, new SetEventArgs() { Popup = popup });
            }
        }
    }
}
