/*
 * Turns horizontal mouse drags into jog or shuttle events. Once a drag starts, the cursor is
 * hidden and the mouse captured. After each counted movement the cursor is moved back to the press
 * point, so a drag can go on without limit. In jogging mode each movement raises JogEvent with the
 * notches passed. In shuttling mode the drag moves a signed position along the speeds parsed from
 * ShuttleSpeeds, raises ShuttleEvent when that position changes, and snaps back to centre on
 * release. Rectangles collected from the "Marks" panel are shown or hidden so the visible notches
 * slide with the drag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;

namespace Modules2.Replay.WPF
{

    /// <summary>
    /// Interaction logic for JogShuttleWheel.xaml
    /// </summary>
    public partial class JogShuttleWheel : UserControl
    {
        // Interface
        public delegate void JogEventHandler(object sender, JogEventArgs e);
        public delegate void ShuttleEventHandler(object sender, ShuttleEventArgs e);

        public event JogEventHandler JogEvent;
        public event ShuttleEventHandler ShuttleEvent;

        // Dependency Properites
        public static readonly DependencyProperty WheelStateProperty = DependencyProperty.Register("WheelState", typeof(WheelStates), typeof(JogShuttleWheel),
                                                                                            new FrameworkPropertyMetadata(WheelStates.Jogging, new PropertyChangedCallback(WheelStateChangedCallback)));
        public WheelStates WheelState { get { return (WheelStates)GetValue(WheelStateProperty); } set { SetValue(WheelStateProperty, value); } }

        /// <summary>
        /// A comma-separated list of integers such as "0,1,2,4". Entry 0 is sent on release, and
        /// entry k is the magnitude at shuttle position +k or -k.
        /// </summary>
        public static readonly DependencyProperty ShuttleSpeedsProperty = DependencyProperty.Register("ShuttleSpeeds", typeof(string), typeof(JogShuttleWheel),
                                                                                            new FrameworkPropertyMetadata("", new PropertyChangedCallback(ShuttleSpeedsChangedCallback)));
        public string ShuttleSpeeds { get { return (string)GetValue(ShuttleSpeedsProperty); } set { SetValue(ShuttleSpeedsProperty, value); } }



        /// <summary>
        /// Pixels of horizontal movement that count as one step.
        /// </summary>
        private double          m_MouseThreshold = 8;
        private Point           m_MouseDownPoint;
        private bool            m_MouseDownTriggered;

        private List<Rectangle> m_Rects = new List<Rectangle>();
        private List<int>       m_ShuttleSpeeds = new List<int>();
        private bool            m_IsDragging;
        /// <summary>
        /// Steps not yet adding up to a whole notch, carried between moves; kept smaller than
        /// m_NotchSpacing in magnitude.
        /// </summary>
        private int             m_CenterNotchOffset;
        private readonly int    m_JogNotchSpacing = 1;
        /// <summary>
        /// Four steps make one notch while shuttling, against one step per notch while jogging.
        /// </summary>
        private readonly int    m_ShuttleNotchSpacing = 4;
        private int             m_NotchSpacing;
        /// <summary>
        /// Signed index into m_ShuttleSpeeds, clamped to ±(Count - 1); 0 is the centre.
        /// </summary>
        private int             m_ShuttleNotchPos;


        public JogShuttleWheel()
        {
            InitializeComponent();

            // The property callback runs only on a change, so the spacing for the default state is
            // set here.
            if (WheelState == WheelStates.Jogging)
            {
                m_NotchSpacing = m_JogNotchSpacing;
            }
            else if (WheelState == WheelStates.Shuttling)
            {
                m_NotchSpacing = m_ShuttleNotchSpacing;
            }
        }


        // Handle finding the notch rectangles.  Will be created visually after the ctor is done
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once; once rectangles are collected they are not collected
            // again.
            if (m_Rects.Count > 0)
            {
                return;
            }

            var panel = FindName("Marks") as DependencyObject;

            // Panel is not valid
            if(panel == null)
            {
                return;
            }

            // Only Rectangle children of the panel become notches; other children are skipped.
            int rectCount = VisualTreeHelper.GetChildrenCount(panel);
            for (int ix = 0; ix < rectCount; ++ix)
            {
                Rectangle rect = VisualTreeHelper.GetChild(panel, ix) as Rectangle;
                if (rect != null)
                {
                    m_Rects.Add(rect);
                }
            }

            SetupNotches();
        }

        // Start processing the wheel movement
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_MouseDownPoint = e.GetPosition(this);
            m_MouseDownTriggered = true;
            m_IsDragging = false;
        }

        // Process the jog and shuttle events
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            UIElement element = sender as UIElement;

            // Sender is not valid
            if(element == null)
            {
                return;
            }

            // Only process if the mouse has been pressed, and left button is currently down
            if (!m_MouseDownTriggered || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            Point currloc = e.GetPosition(this);
            Vector diffdist = m_MouseDownPoint - currloc;

            if (!m_IsDragging)
            {
                // In the rare event that the user clicks without moving, just ignore the action
                if (Math.Abs(diffdist.X) == 0 && Math.Abs(diffdist.Y) == 0)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.None;
                element.CaptureMouse();

                // The first real movement only starts the drag: the press point moves to the
                // cursor, so the delta below is 0 and the method returns.
                m_MouseDownPoint = currloc;
                m_IsDragging = true;
                diffdist = m_MouseDownPoint - currloc;
            }

            // Get the notches moved
            int delta = (int)((currloc.X - m_MouseDownPoint.X) / m_MouseThreshold);
            // Moves below the threshold return without moving the cursor back, so small moves add
            // up until they reach a whole step.
            if (delta == 0)
            {
                return;
            }

            // Check if a notch has been passed
            int notchmoved = (m_CenterNotchOffset + delta) / m_NotchSpacing;

            if (WheelState == WheelStates.Jogging)
            {
                AdjustNotches(delta);

                if (notchmoved != 0)
                {
                    JogEvent(this, new JogEventArgs(notchmoved));
                }
            }
            else if (WheelState == WheelStates.Shuttling && m_ShuttleSpeeds.Count > 0)
            {
                int notchcurr = m_ShuttleNotchPos + notchmoved;
                int prevnotch = m_ShuttleNotchPos;


                // The notches animate only while both the old and the new position lie inside the
                // speed list, so the wheel stops moving visually at either end.
                if (Math.Abs(m_ShuttleNotchPos) + 1 < m_ShuttleSpeeds.Count &&
                    Math.Abs(notchcurr) + 1 < m_ShuttleSpeeds.Count)
                {
                    AdjustNotches(delta);
                }
                    

                // With four speeds the position stays within -3..3.
                m_ShuttleNotchPos = Math.Max(-m_ShuttleSpeeds.Count + 1, Math.Min(notchcurr, m_ShuttleSpeeds.Count - 1));
                if (prevnotch != m_ShuttleNotchPos)
                {
                    // Send the fwd/rev value w/ the magnitude of the speed
                    ShuttleEvent(this, new ShuttleEventArgs(Math.Sign(m_ShuttleNotchPos) * m_ShuttleSpeeds[Math.Abs(m_ShuttleNotchPos)]));
                }

            }

            m_CenterNotchOffset = (m_CenterNotchOffset + delta) % m_NotchSpacing;

            // Move the Mouse back to the point it was clicked at
            Point screenmousecorr = PointToScreen(m_MouseDownPoint);
            // SetCursorPos takes screen coordinates, hence the PointToScreen conversion. Pixels
            // beyond whole steps are dropped when the cursor jumps back.
            NativeMethods.SetCursorPos((int)screenmousecorr.X, (int)screenmousecorr.Y);
        }

        // Handle if the mouse leaves the window area
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            ResetMouseCapture(sender as UIElement);
        }
        // Handle if the mouse releases
        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ResetMouseCapture(sender as UIElement);
        }

        // Cancels the toggle state when one of the toggle buttons are clicked
        private void CancelBoundUntoggle(object sender, RoutedEventArgs e)
        {
            // Re-reading the bound source into IsChecked undoes a click that only unchecked the
            // button. WheelStateConverter.ConvertBack writes nothing back for an uncheck, so the
            // source still holds the checked state.
            ToggleButton button = sender as ToggleButton;
            if (button == null)
            {
                return;
            }

            // Forces the state to rebind
            var bindingExpr = button.GetBindingExpression(ToggleButton.IsCheckedProperty);
            if (bindingExpr == null)
            {
                return;
            }

            bindingExpr.UpdateTarget();
        }

        // Clean up Events and Scrubbing state
        private void ResetMouseCapture(UIElement element)
        {
            // Drag cleanup runs only if a drag actually started; a plain click skips straight to
            // clearing the press state.
            if (m_IsDragging)
            {
                m_IsDragging = false;

                Mouse.OverrideCursor = null;
                if (element != null)
                {
                    element.ReleaseMouseCapture();
                }

                if (WheelState == WheelStates.Shuttling && m_ShuttleSpeeds.Count > 0)
                {
                    // On release while off centre, the speed at entry 0 is sent unsigned and the
                    // position returns to 0.
                    if (m_ShuttleNotchPos != 0)
                    {
                        ShuttleEvent(this, new ShuttleEventArgs(m_ShuttleSpeeds[0]));
                        m_ShuttleNotchPos = 0;
                    }
                    SetupNotches(); // If we are shuttling, put the notches back in the center
                }
            }


            // These resets always run, so the next press starts with no leftover press point or
            // drag flag.
            m_MouseDownPoint = new Point();
            m_MouseDownTriggered = false;
            m_IsDragging = false;
        }

        // Sets the away and in the center a possible
        private void SetupNotches()
        {
            // Centres the pattern on the middle rectangle: with 9 rectangles the centre is 4.
            SetupNotches(m_Rects.Count / 2);
            m_CenterNotchOffset = 0;
        }

        // Add a notch to the requested rectangle
        private void SetupNotches(int notchPos)
        {
            // The spacing is always 4 in both modes. With notchPos 4, rectangles 0, 4 and 8 are
            // visible.
            int spacing = Math.Max(m_ShuttleNotchSpacing, m_JogNotchSpacing);
            for (int ix = 0; ix < m_Rects.Count; ++ix )
            {
                m_Rects[ix].Visibility = (Math.Abs(notchPos - ix) % spacing == 0) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        // Move Notches
        private void AdjustNotches(int offset)
        {
            if (m_Rects.Count == 0)
            {
                return;
            }

            int centernotch = -1;

            // Find the current notch and drive from there
            for (int ix = 0; ix < m_Rects.Count && centernotch == -1; ++ix)
            {
                if (m_Rects[ix].Visibility == Visibility.Visible)
                {
                    centernotch = ix;
                }
            }

            if (centernotch == -1)
            {
                return;
            }

            SetupNotches(centernotch + offset);
        }

        // Split the shuttle speeds
        private void ParseShuttleSpeeds()
        {
            // The old list is cleared first, so an empty or null string leaves no speeds and
            // disables shuttling.
            m_ShuttleSpeeds.Clear();

            if (string.IsNullOrEmpty(ShuttleSpeeds))
            {
                return;
            }

            string[] speeds = ShuttleSpeeds.Split(',');

            foreach (string sspeed in speeds)
            {
                int iSpeed;
                // Entries that are empty or not integers are skipped: "0,a,2" yields [0, 2].
                if (!string.IsNullOrEmpty(sspeed) && int.TryParse(sspeed, out iSpeed))
                {
                    m_ShuttleSpeeds.Add(iSpeed);
                }
            }
        }

        private static void WheelStateChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            JogShuttleWheel control = d as JogShuttleWheel;
            if (control == null)
            {
                return;
            }

            if (control.WheelState == WheelStates.Jogging)
            {
                control.m_NotchSpacing = control.m_JogNotchSpacing;
            }
            else if (control.WheelState == WheelStates.Shuttling)
            {
                control.m_NotchSpacing = control.m_ShuttleNotchSpacing;
            }
        }

        // React to the Shuttle Speeds being changed
        private static void ShuttleSpeedsChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            JogShuttleWheel control = d as JogShuttleWheel;
            if (control == null)
            {
                return;
            }

            control.ParseShuttleSpeeds();
        }
    }


    /// <summary>
    /// The signed number of notches passed; it is positive for a drag to the right.
    /// </summary>
    public class JogEventArgs : EventArgs
    {
        public int NotchesMoved { get ; set; }

        public JogEventArgs(int notchesMoved)
        {
            NotchesMoved = notchesMoved;
        }
    }

    /// <summary>
    /// Signed shuttle speed; a drag to the left of centre makes it negative.
    /// </summary>
    public class ShuttleEventArgs : EventArgs
    {
        public int Speed { get ; set; }

        public ShuttleEventArgs(int speed)
        {
            Speed = speed;
        }
    }
}
