/*
 * Edits one media item's clip range and preview frame. It takes a MediaInfo from DataContext,
 * drives a scrubber's in point, out point and value from it, and writes the user's changes back. A
 * MediaContentReader decodes frame images off the UI thread, and copies of them reach MediaInfo on
 * the UI thread through Dispatcher.Invoke. While the user scrubs, the wanted position is stored
 * under a lock, and a background loop keeps decoding until it reaches the latest position. The
 * close button, Escape, or a click outside the panel caught by a static Window handler all make a
 * thumbnail, raise Closed and close click-away popups.
 */
using Components.UI.Controls;
using Components.UI.Publishing.Data;
using Framework.Publishing.Descriptors;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Publishing
{
    /// <summary>
    /// Interaction logic for MediaClippingPanel.
    /// </summary>
    public partial class MediaClippingPanel : UserControl
    {
        /// <summary>
        /// Set while the code itself moves the scrubber, so OnScrubberValueChanged returns early
        /// for those changes.
        /// </summary>
        private bool IgnoreUpdates = false;
        /// <summary>
        /// Latest position asked for by scrubbing; it is used only through the locked accessors at
        /// the end, because the frame loop reads it on a worker thread.
        /// </summary>
        private float CachedPosition = 0;

        /// <summary>
        /// The item being edited, taken from DataContext; null until a MediaInfo becomes the
        /// DataContext.
        /// </summary>
        private MediaInfo MediaInfo;
        /// <summary>
        /// Created on a worker thread in SetMediaInfo, so it can still be null or stale just after
        /// a context change.
        /// </summary>
        private MediaContentReader ContentReader;

        /// <summary>
        /// Raised from SetThumbnail, which every close path passes through.
        /// </summary>
        public event EventHandler Closed;

        #region TimeRemainingProperty

        /// <summary>
        /// Distance between the scrubber value and the in point, always stored unsigned through
        /// Math.Abs.
        /// </summary>
        public double TimeRemaining
        {
            get { return (double)GetValue(TimeRemainingProperty); }
            set { SetValue(TimeRemainingProperty, value); }
        }

        public static readonly DependencyProperty TimeRemainingProperty =
                DependencyProperty.Register
                ("TimeRemaining",
                typeof(double),
                typeof(MediaClippingPanel),
                new PropertyMetadata(0d));

        #endregion TimeRemainingProperty

        #region CurrentTimeProperty

        /// <summary>
        /// Clip length as out point minus in point, for example in 2 and out 10 give 8.
        /// </summary>
        public double CurrentTime
        {
            get { return (double)GetValue(CurrentTimeProperty); }
            set { SetValue(CurrentTimeProperty, value); }
        }

        public static readonly DependencyProperty CurrentTimeProperty =
                DependencyProperty.Register
                ("CurrentTime",
                typeof(double),
                typeof(MediaClippingPanel),
                new PropertyMetadata(0d));

        #endregion CurrentTimePropert

        #region NegitiveVisibilityProperty

        /// <summary>
        /// Visible only while the scrubber value lies before the in point, since TimeRemaining
        /// itself carries no sign.
        /// </summary>
        public Visibility NegitiveVisibility
        {
            get { return (Visibility)GetValue(NegitiveVisibilityProperty); }
            set { SetValue(NegitiveVisibilityProperty, value); }
        }

        public static readonly DependencyProperty NegitiveVisibilityProperty =
            DependencyProperty.Register
            ("NegitiveVisibility",
            typeof(Visibility),
            typeof(MediaClippingPanel),
            new PropertyMetadata(Visibility.Hidden));

        #endregion NegitiveVisibilityProperty

        /// <summary>
        /// Panels that are loaded now. The one class handler on Window passes each click to them,
        /// so an unloaded panel is not held by it.
        /// </summary>
        private static readonly HashSet<MediaClippingPanel> LoadedPanels = new HashSet<MediaClippingPanel>();

        static MediaClippingPanel()
        {
            // A class handler on every Window that also gets handled events, so any click outside
            // a loaded panel closes it. It is registered once, for all panels.
            EventManager.RegisterClassHandler(typeof(Window), Mouse.MouseDownEvent,
                new MouseButtonEventHandler(OnAnyWindowMouseDown), true);
        }

        private static void OnAnyWindowMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A copy is walked, as closing a panel unloads it and takes it out of the set.
            foreach (var panel in new List<MediaClippingPanel>(LoadedPanels))
                panel.OnWindowLostFocus(sender, e);
        }

        public MediaClippingPanel()
        {
            // Required to initialize variables
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this) == false)
            {
                Loaded += OnLoaded;
                // Unlike OnLoaded, these handlers stay attached, so a panel that is unloaded and
                // shown again rejoins the set and receives clicks again.
                Loaded += (sender, e) => LoadedPanels.Add(this);
                Unloaded += (sender, e) => LoadedPanels.Remove(this);
            }

            InitializeComponent();
        }

        /// <summary>
        /// Queues a thumbnail at the current frame position when an item is set, then raises Closed
        /// at once without waiting for that task.
        /// </summary>
        public void SetThumbnail()
        {
            if (MediaInfo != null)
            {
                SetThumnailFromReader();
            }

            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;

            DataContextChanged += OnDataContextChanged;
            Close_btn.Click += OnCloseButtonClicked;
            Scrubber_sb.ValueChangedByUser += OnScrubberValueChanged;
            SetInputButton_btn.Click += OnSetInpointButtonClicked;
            SetOutpointButton_btn.Click += OnSetOutpointButtonClicked;

            StillFrame_cb.Checked += OnStillFrameChanged;
            StillFrame_cb.Unchecked += OnStillFrameChanged;

            PreviewKeyDown += OnPreviewKeyDown;

            // Also covers a DataContext set before loading, because OnDataContextChanged is
            // attached only now.
            SetMediaInfo();
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only a bare Escape closes the panel; with a modifier held, the key passes on.
            if (e.Key == Key.Escape && Keyboard.Modifiers == ModifierKeys.None)
            {
                OnCloseButtonClicked(sender, e);
                e.Handled = true;
            }
        }

        private void OnSetInpointButtonClicked(object sender, RoutedEventArgs e)
        {
            // In still mode the range is fixed to the whole duration, so setting a point does
            // nothing.
            if (MediaInfo.ClipAsStill == false)
            {
                // The point is saved on MediaInfo and shown on the scrubber, and the readouts are
                // recomputed; for example value 4 and out 10 give in 4, CurrentTime 6 and
                // TimeRemaining 0.
                MediaInfo.Inpoint = Scrubber_sb.Value;

                Scrubber_sb.InPoint = Scrubber_sb.Value;
                CurrentTime = Scrubber_sb.OutPoint - Scrubber_sb.InPoint;
                TimeRemaining = Math.Abs(Scrubber_sb.Value - Scrubber_sb.InPoint);
                NegitiveVisibility = (Scrubber_sb.Value < Scrubber_sb.InPoint) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        private void OnSetOutpointButtonClicked(object sender, RoutedEventArgs e)
        {
            if (MediaInfo.ClipAsStill == false)
            {
                MediaInfo.Outpoint = Scrubber_sb.Value;

                // For example in 2 and value 7 give out 7, CurrentTime 5, TimeRemaining 5, with
                // NegitiveVisibility hidden.
                Scrubber_sb.OutPoint = Scrubber_sb.Value;
                CurrentTime = Scrubber_sb.OutPoint - Scrubber_sb.InPoint;
                TimeRemaining = Math.Abs(Scrubber_sb.Value - Scrubber_sb.InPoint);
                NegitiveVisibility = (Scrubber_sb.Value < Scrubber_sb.InPoint) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// If the user clicks away from the panel, close everything
        /// </summary>
        private void OnWindowLostFocus(object sender, MouseButtonEventArgs e)
        {
            // A hidden panel ignores clicks.
            if (IsVisible)
            {
                // The position is relative to this panel, so the bounds test below covers the
                // rectangle from (0,0) to RenderSize.
                Point position = Mouse.GetPosition(this);

                // Definitly don't close if mouse is whithin the panel
                if (position.X >= 0 && position.X <= RenderSize.Width)
                {
                    if (position.Y >= 0 && position.Y <= RenderSize.Height)
                    {
                        return;
                    }
                }

                // Any other point, such as x = -5 or y beyond RenderSize.Height, closes the panel
                // as if Close had been clicked.
                OnCloseButtonClicked(sender, e);
            }
        }

        /// <summary>
        /// Flipping IsChecked raises Checked or Unchecked, so once the panel is loaded
        /// OnStillFrameChanged runs before ResetInOutpoints; MediaInfo must already be set.
        /// </summary>
        private void OnSelectorPreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            StillFrame_cb.IsChecked = !StillFrame_cb.IsChecked.Value;
            ResetInOutpoints(StillFrame_cb.IsChecked == true);

            e.Handled = true;
        }

        private void OnCloseButtonClicked(object sender, RoutedEventArgs e)
        {
            // The thumbnail and Closed happen even for a hidden panel; only closing the popups
            // depends on visibility.
            SetThumbnail();

            if (IsVisible)
            {
                PopupCloser.CloseAllClickAwayPopups();
            }
        }

        private void OnScrubberValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Returns while SetMediaInfo or OnStillFrameChanged move the scrubber themselves.
            if (IgnoreUpdates)
            {
                return;
            }

            if (MediaInfo != null)
            {
                // For example in 2, out 10 and new value 1 give CurrentTime 8 and TimeRemaining 1,
                // with NegitiveVisibility visible.
                CurrentTime = Scrubber_sb.OutPoint - Scrubber_sb.InPoint;
                TimeRemaining = Math.Abs(e.NewValue - Scrubber_sb.InPoint);
                NegitiveVisibility = (Scrubber_sb.Value < Scrubber_sb.InPoint) ? Visibility.Visible : Visibility.Hidden;

                // Stored before UpdateCurrentFrame, which reads Frameposition to pick the frame to
                // decode.
                MediaInfo.Frameposition = e.NewValue;
                UpdateCurrentFrame();
            }
        }

        private void OnStillFrameChanged(object sender, RoutedEventArgs e)
        {
            // The flag stays raised through all three scrubber writes, so none of them starts a
            // frame update.
            IgnoreUpdates = true;

            if (MediaInfo != null)
            {
                // Still mode spans 0 to Duration; clip mode restores the saved in and out points.
                // Both keep the current frame position as the scrubber value.
                double newInpoint = 0;
                double newOutpoint = MediaInfo.Duration;
                double newValue = MediaInfo.Frameposition;

                MediaInfo.ClipAsStill = StillFrame_cb.IsChecked.Value;

                if (MediaInfo.ClipAsStill == false)
                {
                    newInpoint = MediaInfo.Inpoint;
                    newOutpoint = MediaInfo.Outpoint;
                }

                Scrubber_sb.InPoint = newInpoint;
                Scrubber_sb.OutPoint = newOutpoint;
                Scrubber_sb.Value = newValue;
            }

            IgnoreUpdates = false;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetMediaInfo();
        }

        private void SetMediaInfo()
        {
            // The previous reader's resources are freed before a new item replaces it.
            if (MediaInfo != null && ContentReader != null)
            {
                ContentReader.ReleaseResources();
            }

            // A DataContext that is not a MediaInfo leaves MediaInfo and the scrubber as they
            // were.
            if (DataContext != null && DataContext is MediaInfo)
            {
                MediaInfo = DataContext as MediaInfo;

                IgnoreUpdates = true;

                Scrubber_sb.Maximum = MediaInfo.Duration;

                StillFrame_cb.IsChecked = MediaInfo.ClipAsStill;
                ResetInOutpoints(MediaInfo.ClipAsStill);
                Scrubber_sb.Value = MediaInfo.Frameposition;

                // Readouts are computed directly here, because scrubber updates are being ignored.
                CurrentTime = Scrubber_sb.OutPoint - Scrubber_sb.InPoint;
                TimeRemaining = Math.Abs(Scrubber_sb.Value - Scrubber_sb.InPoint);
                NegitiveVisibility = (Scrubber_sb.Value < Scrubber_sb.InPoint) ? Visibility.Visible : Visibility.Hidden;

                IgnoreUpdates = false;

                // Opening the source on a low-priority background thread keeps the UI responsive
                // and does not hold the process open at exit.
                Thread t = new Thread(() =>
                {
                    ContentReader = new MediaContentReader(MediaInfo.SourceLocation);
                    ContentReader.UpdateCurrentFrame((float)MediaInfo.Frameposition);

                    if (ContentReader != null && ContentReader.CurrentFrameSource != null)
                    {
                        // Runs on the UI thread and stores a copy of the reader's current image in
                        // MediaInfo.CurrentFrame.
                        Dispatcher.Invoke(() => { return MediaInfo.CurrentFrame = ContentReader.CurrentFrameSource.CloneCurrentValue(); });
                    }
                });

                t.IsBackground = true;
                t.Priority = ThreadPriority.Lowest;
                t.Start();
            }
        }

        private void ResetInOutpoints(bool asStill)
        {
            // Still mode uses 0 to Duration. Clip mode uses the saved points, and a negative out
            // point means unset and becomes Duration: with Duration 30 and Outpoint -1, the range
            // ends at 30.
            Scrubber_sb.InPoint = asStill ? 0 : MediaInfo.Inpoint;

            Scrubber_sb.OutPoint = asStill ? MediaInfo.Duration : ((MediaInfo.Outpoint < 0) ? MediaInfo.Duration : MediaInfo.Outpoint);
            // Writing the resolved out point back replaces an unset value, and in still mode it
            // stores Duration.
            MediaInfo.Outpoint = Scrubber_sb.OutPoint;
        }

        private void UpdateCurrentFrame()
        {
            // The newest position is stored even while a loop is running, and that loop picks it
            // up on its next check.
            SetCachedPosition((float)MediaInfo.Frameposition);

            if (ContentReader != null && !ContentReader.IsReadingFrame)
            {
                float cachedPosition = 0;
                // Starts at -1, so the loop decodes at least once for any non-negative position.
                float currentPosition = -1;

                // Update the current viewed image in a background thread to allow  
                // UI Thread to remain responsive if scrubbing around
                Task.Run(() =>
                {
                    // For example, with 5 cached the loop decodes 5; if scrubbing moved the
                    // position to 8 meanwhile, it decodes 8 and then stops.
                    while (currentPosition != GetCachedPosition() && ContentReader != null)
                    {
                        cachedPosition = GetCachedPosition();
                        ContentReader.UpdateCurrentFrame(cachedPosition);

                        // Invoke waits for the UI thread to take the frame, so the next decode
                        // does not start before then.
                        Dispatcher.Invoke(() => { return MediaInfo.CurrentFrame = ContentReader.CurrentFrameSource.CloneCurrentValue(); });

                        currentPosition = cachedPosition;
                    }
                }).ConfigureAwait(false);
            }
        }

        private void SetThumnailFromReader()
        {
            // Create the thumbnail in a background thread to allow
            // UI Thread to remain responsive
            Task.Run(() =>
            {
                // Takes the thumbnail at the current frame position, then copies it into
                // MediaInfo.Thumbnail on the UI thread.
                ContentReader.SetThumbnail((float)MediaInfo.Frameposition);

                if (ContentReader != null && ContentReader.ThumbnailSource != null)
                {
                    Dispatcher.Invoke(() => { return MediaInfo.Thumbnail = ContentReader.ThumbnailSource.CloneCurrentValue(); });
                }
            }).ConfigureAwait(false);
        }

        #region Position time. Requires to be thread safe as it's used in different thread to update the display

        /// <summary>
        /// Guards CachedPosition between the UI thread, which writes it, and the frame loop, which
        /// reads it.
        /// </summary>
        private object PositionLock = new object(); // lock object for position

        /// <summary>
        /// Set the desired position of the video thread to seek to
        /// </summary>
        /// <param name="value"></param>
        private void SetCachedPosition(float value)
        {
            lock (PositionLock)
            {
                CachedPosition = value;
            }
        }

        /// <summary>
        /// Get the cached position state
        /// </summary>
        /// <returns></returns>
        private float GetCachedPosition()
        {
            float cachedPosition = 0;

            lock (PositionLock)
            {
                cachedPosition = CachedPosition;
            }

            return cachedPosition;
        }

        #endregion
    }
}
