using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Cursor = System.Windows.Forms.Cursor;
using Point = System.Windows.Point;
using System.Linq;

namespace Components.UI.LiveSetControls
{
    /// <summary>
    /// Interaction logic for HolosetPanAndZoomControl.xaml
    /// </summary>
    public partial class HolosetPanAndZoomControl : UserControl
    {
        /// <summary>
        /// PAN_RANGE and TILT_RANGE are not read by this class.
        /// </summary>
        public const double PAN_RANGE = 2.5;
        public const double TILT_RANGE = 1.5;

        /// <summary>
        /// store which mouse button is currently being moved for the holoset preview
        /// </summary>
        private MouseButton? m_mouseDown = null;

        /// <summary>
        /// preview rendering area
        /// </summary>
        private WriteableBitmap m_previewBitmapSource;

        #region sizing box support

        /// <summary>
        /// The desktop point the cursor is snapped back to after every move, so the drag never runs
        /// out of screen.
        /// </summary>
        private System.Drawing.Point m_cursorPosition;
        private DateTime m_lastRender;

        private DispatcherTimer m_previewTimer;
        private bool m_newMove = false;

        #endregion


        /// <summary>
        /// event is triggered when changes occur
        /// </summary>
        public event System.EventHandler PositionChanged;

        /// <summary>
        /// event is triggered when changes occur
        /// </summary>
        public event System.EventHandler PositionChangeDone;

        /// <summary>
        /// event is triggered when changes occur
        /// </summary>
        public event System.EventHandler ZoomChanged;

        /// <summary>
        /// event is trigggered when changes occur
        /// </summary>
        public event System.EventHandler ZoomChangeDone;

        /// <summary>
        /// instantiates a holoset pan and zoom user control
        /// </summary>
        public HolosetPanAndZoomControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// attached holosetpreview object
        /// </summary>
        public HolosetPreview HolosetPreview
        {
            get { return (HolosetPreview)GetValue(HolosetPreviewProperty); }
            set { SetValue(HolosetPreviewProperty, value); }
        }

        /// <summary>
        /// representing the preview offset
        /// </summary>
        private Point _previewOffset;
        public Point PreviewOffset
        {
            get { return _previewOffset; }
            // Any write marks the view dirty for the 30 ms render timer and for BeginUpdate.
            set { _previewOffset=value; m_newMove = true; }
        }

        /// <summary>
        /// representing the wheel scroll value
        /// </summary>
        private double _previewScale;
        public double PreviewScale
        {
            get { return _previewScale; }
            set { _previewScale = value; m_newMove = true; }
        }

        #region position / zoom sensing

        /// <summary>
        /// callback for the global even wiring for preview mouse down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HolosetPreviewMouseDown(object sender, MouseButtonEventArgs e)
            {
            //if already being manipulated then dont re-enter
            if (m_mouseDown != null)
                return;

            //check for left or right
            if (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right)
            {
                //grab the writeable bitmap source that was most recently used to speed up block overwrites
                m_previewBitmapSource = holosetPreviewImage.Source as WriteableBitmap;

                //store the changing button
                m_mouseDown = e.ChangedButton;

                //grab the cursor position on the desktop
                m_cursorPosition = System.Windows.Forms.Cursor.Position;

                //captrue the mouse so moves outside of the canvas dont lose mouseover events
                holosetPreviewImage.CaptureMouse();

                //hide the cursor
                System.Windows.Forms.Cursor.Hide();

                //store timestamp
                m_lastRender = DateTime.Now;

                //create preview timer
                m_previewTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(30), DispatcherPriority.Normal,
                    (d, s) =>
                        {
                            // Renders at most once every 30 ms whatever the rate of mouse moves.
                            if (m_newMove)
                            {
                                m_newMove = false;
                                UpdateHolosetPreview(PreviewScale, PreviewOffset);
                                m_lastRender = DateTime.Now;
                            }
                        }, Dispatcher);
            }
        }

        /// <summary>
        /// mouse up event handling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HolosetPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            //check dragging state
            if (m_mouseDown != e.ChangedButton)
                return;

            //if left or right, then delta drag
            if (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right)
            {
                //grab mouse button 
                m_mouseDown = null;

                //stop timer
                m_previewTimer.Stop();

                //update with high res bitmap
                UpdateHolosetPreview(PreviewScale, PreviewOffset, m_previewBitmapSource, false);
                // Puts the drag bitmap back if the image source was replaced during the drag.
                if (holosetPreviewImage.Source != m_previewBitmapSource)
                {
                    holosetPreviewImage.Source = m_previewBitmapSource;
                }

                //release capture
                holosetPreviewImage.ReleaseMouseCapture();

                //show cursor
                System.Windows.Forms.Cursor.Show();

                //destroy timer
                m_previewTimer = null;

                //triger holoset offset changed
                if (e.ChangedButton == MouseButton.Left)
                {
                    // Left drag pans and right drag zooms, so each one reports its own finished
                    // event.
                    OnPositionChangeDone();
                }
                else
                {
                    OnZoomChangeDone();
                }
            }
        }

        /// <summary>
        /// mouse move event, used mostly for delta moves
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HolosetPreviewDragDelta(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var po = PreviewOffset;
            var ps = PreviewScale; 
            // Copies into locals because properties cannot be passed by ref; the updated values
            // are written back.
            DragDelta(m_mouseDown, m_cursorPosition, HolosetPreview, ref po, ref ps, OnPositionChanged, OnZoomChanged, () => { m_newMove = true; }, BoundRect);
            PreviewOffset = po;
            PreviewScale = ps;
        }

        /// <summary>
        /// handler that runs a drag event on a holoset 
        /// </summary>
        /// <param name="m_mouseDown"></param>
        /// <param name="m_cursorPosition"></param>
        /// <param name="HolosetPreview"></param>
        /// <param name="PreviewOffset"></param>
        /// <param name="PreviewScale"></param>
        /// <param name="OnPositionChanged"></param>
        /// <param name="OnZoomChanged"></param>
        /// <param name="Updated"></param>
        public static void DragDelta(MouseButton? m_mouseDown, System.Drawing.Point m_cursorPosition, HolosetPreview HolosetPreview, ref Point PreviewOffset, ref double PreviewScale, Action OnPositionChanged, Action OnZoomChanged, Action Updated)
        {
            // Same as the bounded overload with no bound rect, so panning is not clamped.
            HolosetPanAndZoomControl.DragDelta(m_mouseDown, m_cursorPosition, HolosetPreview, ref PreviewOffset, ref PreviewScale, OnPositionChanged, OnZoomChanged, Updated, null);
        }

        /// <summary>
        /// handler that runs a drag event on a holoset 
        /// </summary>
        /// <param name="m_mouseDown"></param>
        /// <param name="m_cursorPosition"></param>
        /// <param name="HolosetPreview"></param>
        /// <param name="PreviewOffset"></param>
        /// <param name="PreviewScale"></param>
        /// <param name="OnPositionChanged"></param>
        /// <param name="OnZoomChanged"></param>
        /// <param name="Updated"></param>
        /// <param name="boundRect">the bounding rect that all boundaries are relative to, such as a shape overlay</param>
        public static void DragDelta(MouseButton? m_mouseDown, System.Drawing.Point m_cursorPosition, HolosetPreview HolosetPreview, ref Point PreviewOffset, ref double PreviewScale, Action OnPositionChanged, Action OnZoomChanged, Action Updated, Rect? boundRect)
        {
            // A move with no button held does nothing, so the cursor is only pinned during a drag.
            if (m_mouseDown == null)
                    return;
                //calculate cursor delta
            double deltax = System.Windows.Forms.Cursor.Position.X - m_cursorPosition.X;
                // Deltas are in desktop pixels, measured from the fixed snap-back point, so each
                // move is a fresh delta.
                double deltay = System.Windows.Forms.Cursor.Position.Y - m_cursorPosition.Y;

                //set cursor position if anything changed
                if (deltax != 0 || deltay != 0)
                {
                //pan
                if (m_mouseDown == MouseButton.Left)
                    {
                    //apply damping and pan
                    deltax /= 500.0 * (1 + PreviewScale * 2);
                    // Higher scale damps panning more. At scale 0 a 10 px move pans 0.02; at scale
                    // 1 it pans 10/1500 ≈ 0.0067.
                    deltay /= 500.0 * (1 + PreviewScale * 2);

                    // Subtracted, so dragging right moves the offset toward lower X.
                    PreviewOffset = new Point(PreviewOffset.X - deltax, PreviewOffset.Y - deltay);

                    if (boundRect != null)
                    {
                        // The offset is the negated rect origin, so X stays between -X-Width and
                        // -X.
                        var btop = -boundRect.Value.Y;                        
                        var bbottom = btop - boundRect.Value.Height;

                        var bleft = -boundRect.Value.X;
                        var bright = bleft - boundRect.Value.Width;

                        // The order keeps the result in range even when the bounds are inverted;
                        // Max wins last.
                        PreviewOffset.X = Math.Max(bright, Math.Min(bleft, PreviewOffset.X));
                        PreviewOffset.Y = Math.Max(bbottom, Math.Min(btop, PreviewOffset.Y));
                    }

                        if (OnPositionChanged != null)
                            OnPositionChanged();


                        if (Updated != null)
                            Updated();
                    }
                else if (m_mouseDown == MouseButton.Right)
                    {
                    //apply damping for scale and tilt
                    deltax /= 1000.0 / (1 + PreviewScale * 2);
                    // This divisor shrinks as scale grows, so zoom speeds up with scale. At scale
                    // 0 a 10 px move changes it by 0.01, at scale 1 by 0.03.
                    deltay /= 1000.0 / (1 + PreviewScale * 2);

                    //atually apply scale
                    PreviewScale = Math.Max(0, Math.Min(1, PreviewScale - (deltay)));

                    if (OnZoomChanged != null)
                        OnZoomChanged();

                        // Unbounded zoom still goes through the same dirty flag as panning.
                        if (Updated != null)
                            Updated();
                    }
                }

                //snap cursor back
                System.Windows.Forms.Cursor.Position = m_cursorPosition;
            }

        /// <summary>
        /// Position changed fire
        /// </summary>
        protected void OnPositionChanged()
        {
            if (PositionChanged != null)
                PositionChanged(this, new EventArgs());
        }

        /// <summary>
        /// zoom changed event
        /// </summary>
        protected void OnZoomChanged()
        {
            if (ZoomChanged != null)
                ZoomChanged(this, new EventArgs());
        }

        /// <summary>
        /// fired when the position has changed
        /// </summary>
        protected void OnPositionChangeDone()
        {
            if (PositionChangeDone != null)
                PositionChangeDone(this, new EventArgs());
        }

        /// <summary>
        /// fired when the zoom has changed
        /// </summary>
        protected void OnZoomChangeDone()
        {
            if (ZoomChangeDone != null)
                ZoomChangeDone(this, new EventArgs());
        }

        /// <summary>
        /// mouse wheel scroll used to scroll the preview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void holosetPreviewImage_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            //apply a damper to the delta scroll and clamp it to a minimum of 0
            PreviewScale = Math.Max(0, PreviewScale + (e.Delta / (30000.0 / (1 + (PreviewScale * 3)))));

            //update the source if null
            if (m_previewBitmapSource == null)
            {
                // Lets the wheel work before any drag has captured a bitmap.
                m_previewBitmapSource = holosetPreviewImage.Source as WriteableBitmap;
            }

            //update the holoset preview
            UpdateHolosetPreview(PreviewScale, PreviewOffset, m_previewBitmapSource, false);

            //update the source in the control
            if (holosetPreviewImage.Source != m_previewBitmapSource)
            {
                holosetPreviewImage.Source = m_previewBitmapSource;
            }

            //fire event
            OnZoomChanged();
            // A wheel step is both the change and its end, so both events fire together.
            OnZoomChangeDone();
        }
        #endregion
        #region preview

        /// <summary>
        /// macro for UpdateHolosetPreview(scale, offset, false)
        /// </summary>
        /// <param name="scale"></param>
        /// <param name="offset"></param>
        private void UpdateHolosetPreview(double scale, Point offset)
        {
            UpdateHolosetPreview(scale, offset, false);
        }

        private void UpdateHolosetPreview(double scale, Point offset, bool lowres)
        {
            UpdateHolosetPreview(scale, offset, holosetPreviewImage.Source as WriteableBitmap, lowres);
        }

        /// <summary>
        /// updates the holoset preview image
        /// </summary>
        /// <param name="scale"></param>
        /// <param name="offset"></param>
        /// <param name="wb"></param>
        /// <param name="lowres"></param>
        private void UpdateHolosetPreview(double scale, Point offset, WriteableBitmap wb, bool lowres)
        {
            // The low resolution path is always overridden, so only the "preview" state is ever
            // rendered.
            lowres = false;
            if (HolosetPreview == null || wb == null)
                return;
            // Output states are looked up by tag; an unregistered tag silently skips the render.
            var state = HolosetPreview.GetOutputState(lowres ? "preview_low" : "preview");
            if (state == null)
                return;

            HolosetPreview.Update(scale, offset, state, wb, !lowres);
        }
        #endregion
        /// <summary>
        /// if the item values have been changed then this updates the holoset
        /// </summary>
        public void Update()
        {
            UpdateHolosetPreview(PreviewScale, PreviewOffset);
        }

        /// <summary>
        /// performs repeated updates to the holoset over the specified time window in milliseconds
        /// </summary>
        public void BeginUpdate(int intervals, int timeout)
        {
            // Each call moves the timeout window forward; a second call while running only extends
            // it and keeps the first interval.
            _lastUpdate = DateTime.Now;
            if (_lastUpdateTimer == null)
            {
                _lastUpdateTimer = new System.Threading.Timer(mte => {
                    // Paused while running so ticks cannot overlap on the thread pool.
                    _lastUpdateTimer.Change(-1, -1);


                    if (m_newMove)
                    {
                        // Runs on a worker thread, so the render has to be marshaled to the UI
                        // thread.
                        Framework.UI.NetUtilities.InvokeIfNecessary(() => { Update(); });
                    }

                // After the timeout passes with no further BeginUpdate call, the timer is torn
                // down so the next call makes a new one.
                if ((DateTime.Now - _lastUpdate).TotalMilliseconds >= timeout )
                    {
                        _lastUpdateTimer.Dispose();
                        _lastUpdateTimer = null;
                    }
                    else
                    {
                        // Re-armed as one-shot so the interval counts from the end of this tick.
                        _lastUpdateTimer.Change(intervals, -1);
                    }
                }, null, intervals, -1);
            }
        }
        /// <summary>
        /// representing the last update time
        /// </summary>
        DateTime _lastUpdate;

        /// <summary>
        /// representing the last update timer
        /// </summary>
        System.Threading.Timer _lastUpdateTimer = null;

        /// <summary>
        /// representing the holoset preview dependency property
        /// </summary>
        public static readonly DependencyProperty HolosetPreviewProperty = DependencyProperty.Register("HolosetPreview", typeof(HolosetPreview), typeof(HolosetPanAndZoomControl), new PropertyMetadata(DP_HolosetPreviewChanged));

        /// <summary>
        /// representing the holoset preview has changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void DP_HolosetPreviewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var self = (HolosetPanAndZoomControl)d;

            //check preview first
            if (self.HolosetPreview == null)
                return;

            //grab the preview output state
            var state = self.HolosetPreview.GetOutputState("preview");
            if (state == null)
                return;

            //create a source if not previously set
            if (self.holosetPreviewImage.Source == null)
            {
                // Created only once, sized from the "preview" state, so a later preview with
                // another size reuses the old bitmap.
                self.holosetPreviewImage.Source = new WriteableBitmap(state.Width, state.Height, 96.0, 96.0, System.Windows.Media.PixelFormats.Bgra32, null);
            }

            //update the holoset preview
            self.UpdateHolosetPreview(self.PreviewScale, self.PreviewOffset);
        }

        /// <summary>
        /// tells the caller if the holoset is actively changing
        /// </summary>
        public bool IsChanging
        {
            get
            {
                return m_mouseDown != null;
            }
        }

        /// <summary>
        /// used to bound the dragging around panning content (if you were overlaying on an image then you'd want the XY drag ranges defined by the image
        /// </summary>
        public Rect? BoundRect { get; set; }
    }
}
