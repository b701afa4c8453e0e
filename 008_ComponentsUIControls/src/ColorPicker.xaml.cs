/*
 * Implements an eyedropper colour picker that samples the screen pixel under the cursor and keeps
 * three colour values in step: SelectedColor, EyeDropColor and the separate R, G and B bytes.
 * Pressing on CurrentColorRect starts a pick: it captures the mouse and swaps the cursor. Each
 * mouse move then reads the pixel under the cursor into EyeDropColor. Releasing the mouse commits
 * EyeDropColor to SelectedColor. Change callbacks copy each colour into the others, and equality
 * checks stop that copying from looping.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
 
namespace Components.UI.Controls
{
    /// <summary>
    /// Interaction logic for ColorPicker.xaml
    /// </summary>
    public partial class ColorPicker : UserControl, INotifyPropertyChanged
    {
        #region DependencyProperty
 
        /// <summary>
        /// Colour currently shown by the picker; its change callback pushes the value into
        /// SelectedColor and the R, G and B bytes.
        /// </summary>
        public static readonly DependencyProperty EyeDropColorProperty = DependencyProperty.Register("EyeDropColor",
                                                                                typeof(Color), typeof(ColorPicker),
                                                                                new UIPropertyMetadata(default(Color),OnEyeDropColorChanged));
        /// <summary>
        /// Committed colour; setting it from outside also copies it into EyeDropColor, and from
        /// there into the R, G and B bytes.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor",
                                                                                typeof(Color), typeof(ColorPicker),
                                                                                new UIPropertyMetadata(default(Color), OnSelectedColorChanged));
        
        /// <summary>
        /// True only between StartEyeDropper and FinishEyeDropper, so that moving the mouse
        /// previews a colour without committing it.
        /// </summary>
        public static readonly DependencyProperty IsColorPickingProperty = DependencyProperty.Register("IsColorPicking",
                                                                                typeof(bool), typeof(ColorPicker),
                                                                                new UIPropertyMetadata(false));
 
        #endregion
 
        #region Structs
        /// <summary>
        /// Sequential layout matches the native POINT that GetCursorPos fills in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X;
            public int Y;
        }
        #endregion
 
        #region Fields
        /// <summary>
        /// Backing values for the R, G and B byte properties, which are plain properties that
        /// report changes through PropertyChanged.
        /// </summary>
        private byte _EyeDropColorR;
        private byte _EyeDropColorG;
        private byte _EyeDropColorB;
 
        #endregion
 
        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
		#endregion
        #region Imports
        /// <summary>
        /// Native calls used by GetPixelColor and ProcessEyeDropper to read one screen pixel at the
        /// cursor position.
        /// </summary>
        [ DllImport( "gdi32" ) ]
        private static extern int GetPixel(int hdc, int nXPos, int nYPos);
        [ DllImport( "user32" ) ]
        private static extern int GetWindowDC(int hwnd);
        [DllImport("user32.dll")]
        private static extern int GetCursorPos(out POINT lpPoint);
        [DllImport("user32.dll")]
        private static extern int ReleaseDC(int hWnd, int hDC);
        #endregion
 
        #region Properties
        public Color EyeDropColor
        {
            get { return (Color)GetValue(EyeDropColorProperty); }
            set { SetValue(EyeDropColorProperty, value); }
        }
        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }
        public bool IsColorPicking
        {
            get { return (bool)GetValue(IsColorPickingProperty); }
            set { SetValue(IsColorPickingProperty, value); }
        }
        
        public byte EyeDropColorR
        {
            get { return _EyeDropColorR; }
            set
            {
                if (_EyeDropColorR == value)
                    return;
                _EyeDropColorR = value;
                // Rebuilds EyeDropColor with the new red, keeps the current green and blue, and
                // forces alpha to 0xFF; the early return above ends the round trip back through
                // OnEyeDropColorChanged.
                EyeDropColor = new Color() { R = value, G = EyeDropColor.G, B = EyeDropColor.B, A = 0xFF };
                NotifyPropertyChanged("EyeDropColorR");
 
            }
        }
        public byte EyeDropColorG
        {
            get { return _EyeDropColorG; }
            set
            {
                if (_EyeDropColorG == value)
                    return;
                _EyeDropColorG = value;
                EyeDropColor = new Color() { G = value, R = EyeDropColor.R, B = EyeDropColor.B, A = 0xFF };
                NotifyPropertyChanged("EyeDropColorG");
            }
        }
        public byte EyeDropColorB
        {
            get { return _EyeDropColorB; }
            set
            {
                if (_EyeDropColorB == value)
                    return;
                _EyeDropColorB = value;
                EyeDropColor = new Color() { B = value, G = EyeDropColor.G, R = EyeDropColor.R, A = 0xFF };
                NotifyPropertyChanged("EyeDropColorB");
            }
        }

        private bool m_HideRGBSlider = false;
        public bool HideRGBSlider
        {
            get
            {
                return m_HideRGBSlider;
            }
            set
            {
                if (m_HideRGBSlider != value)
                {
                    m_HideRGBSlider = value;
                    NotifyPropertyChanged("HideRGBSlider");
                }
            }
        }

        #endregion
 
        #region EventHandler
        public event EventHandler RequestRedDefault;
        public event EventHandler RequestGreenDefault;
        public event EventHandler RequestBlueDefault;
        /// <summary>
        /// Works out which slider raised the request and re-raises the matching public event with
        /// this control as sender; nothing happens if no one has subscribed.
        /// </summary>
        protected void OnSliderRequestDefault(object sender, EventArgs args)
        {
            if( sender == TextSlider_Red && RequestRedDefault != null )
            {
                RequestRedDefault(this, args);
            }
            else if( sender == TestSlider_Green && RequestGreenDefault != null )
            {
                RequestGreenDefault(this, args);
            }
            else if( sender == TextSlider_Blue && RequestBlueDefault != null )
            {
                RequestBlueDefault(this, args);
            }
        }
        /// <summary>
        /// Copies the committed colour into EyeDropColor so the preview and the bytes follow
        /// outside changes.
        /// </summary>
        protected static void OnSelectedColorChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as ColorPicker).EyeDropColor = (sender as ColorPicker).SelectedColor;
        }
        /// <summary>
        /// Outside a pick, any change to EyeDropColor is committed at once; during a pick only the
        /// bytes follow, so SelectedColor keeps its old value until the mouse is released.
        /// </summary>
        protected static void OnEyeDropColorChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if( !(sender as ColorPicker).IsColorPicking )
            {
                (sender as ColorPicker).SelectedColor = (sender as ColorPicker).EyeDropColor;
            }
            (sender as ColorPicker).EyeDropColorR = (sender as ColorPicker).EyeDropColor.R;
            (sender as ColorPicker).EyeDropColorG = (sender as ColorPicker).EyeDropColor.G;
            (sender as ColorPicker).EyeDropColorB = (sender as ColorPicker).EyeDropColor.B;
        }
        #endregion
 
        #region Constructor
        /// <summary>
        /// Gives CurrentColorRect the eyedropper cursor, loaded from a resource embedded in the
        /// assembly.
        /// </summary>
        public ColorPicker()
        {
            InitializeComponent();
			Uri cursorURI = new Uri("pack://application:,,,/Components.UI.Controls;component/Resources/eyedrop.cur", UriKind.RelativeOrAbsolute);
			CurrentColorRect.Cursor = new Cursor(Application.GetResourceStream(cursorURI).Stream);
        }
        #endregion
 
        #region Handler
        public void EyeDropperOnMouseDown(object sender, MouseEventArgs e)
        {
            StartEyeDropper();
        }
        protected void EyeDropperOnMouseUp(object sender, MouseEventArgs e)
        {
            FinishEyeDropper();
        }
        protected void EyeDropperOnMouseMove(object sender, MouseEventArgs e)
        {
            ProcessEyeDropper();
        }
        #endregion
 
        #region Function
        /// <summary>
        /// Order matters: IsColorPicking must be true before the first mouse move samples a colour,
        /// or that sample would be committed at once.
        /// </summary>
        private void StartEyeDropper()
        {
            IsColorPicking = true;
            // Capture keeps move and up events coming to the rectangle even when the cursor leaves
            // the window, so pixels outside the application can be sampled.
            Mouse.Capture(CurrentColorRect, CaptureMode.Element);
			Uri cursorURI = new Uri("pack://application:,,,/Components.UI.Controls;component/Resources/eyedrop.cur", UriKind.RelativeOrAbsolute);
			// OverrideCursor shows the eyedropper across the whole application while the mouse is
			// captured.
			Mouse.OverrideCursor = new Cursor( Application.GetResourceStream( cursorURI ).Stream );
        }
        public void ProcessEyeDropper()
        {
            // The capture check limits sampling to an active pick; a plain hover over the
            // rectangle samples nothing.
            if (CurrentColorRect == Mouse.Captured)
            {
 
                POINT p;
                // GetCursorPos gives screen coordinates, which match the screen-wide device
                // context used in GetPixelColor.
                GetCursorPos(out p);
                Point point = new Point( p.X, p.Y );
                EyeDropColor = GetPixelColor(point);
            }
        }
        public void FinishEyeDropper()
        {
            Mouse.Capture(CurrentColorRect, CaptureMode.None);
            Mouse.OverrideCursor = null;
            // IsColorPicking is cleared first, so the SelectedColor assignment and the callbacks
            // it triggers behave as an ordinary change.
            IsColorPicking = false;
            SelectedColor = EyeDropColor;
        }
        protected void NotifyPropertyChanged(String property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        /// <summary>
        /// Reads one pixel from the screen, converting the native colour value into an opaque
        /// Color.
        /// </summary>
        private static Color GetPixelColor(Point point)
        {
            // A window handle of 0 gives the device context of the whole screen; it is released
            // right after the single read.
            int hdc = GetWindowDC(0);
            int i = GetPixel(hdc, (int)point.X, (int)point.Y);
            ReleaseDC(0, hdc);
            // GetPixel returns red in the low byte, green in bits 8 to 15 and blue in bits 16 to
            // 23, so r here holds blue and g holds green.
            byte r = (byte)(((uint)i >> 8*2) & 0xFF);
            byte g = (byte)(((uint)i >> 8) & 0xFF);
            // For example, 0x00336699 gives R 0x99, G 0x66 and B 0x33.
            return Color.FromRgb((byte)(((uint)i >> 8*0) & 0xFF), g, r);
        }
        #endregion
    }
}
