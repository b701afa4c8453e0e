/*
 * Samples the screen color under the mouse pointer while the button holds mouse capture, and
 * exposes it through two color properties. A mouse-down starts a session that captures the mouse
 * and swaps the cursor. Each move reads the pointer position and the pixel under it through Win32
 * calls, and mouse-up releases everything. EyeDropColor follows the pointer live, while
 * SelectedColor only takes the sampled color when the session ends. Outside a session the two
 * property callbacks keep the colors in step, gated by IsColorPicking.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Components.UI.Controls
{
    /// <summary>
    /// Interaction logic for EyeDropperButton.xaml
    /// </summary>
    [TemplatePart(Name = "PART_Button", Type = typeof(Button))]
    public partial class EyeDropperButton : UserControl
    {
        #region Native Win32 functions

        /// <summary>
        /// Laid out as two 32-bit integers in declaration order, so GetCursorPos can fill it
        /// directly with screen coordinates.
        /// </summary>
        private struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("gdi32")]
        private static extern int GetPixel(int hdc, int nXPos, int nYPos);

        [DllImport("user32")]
        private static extern int GetWindowDC(int hwnd);

        [DllImport("user32")]
        private static extern int GetCursorPos(out POINT lpPoint);

        [DllImport("user32")]
        private static extern int ReleaseDC(int hWnd, int hDC);

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads one pixel from the screen device context, so the point must be in screen
        /// coordinates, which is what ProcessEyeDropper passes.
        /// </summary>
        private static System.Windows.Media.Color GetPixelColor(Point point)
        {

            // A window handle of 0 gives the device context of the whole screen, and it is
            // released right after the single read.
            int hdc = GetWindowDC(0);
            int color;

            // Retrieve the RGB color of the selected pixel 
            color = GetPixel(hdc, (int)point.X, (int)point.Y); // Get the Color at the defined position

            // Don't forget release the DC 
            ReleaseDC(0, hdc);

            // Because of the RGB the values will be inverted. Therefor extract the values and manipulate them before you convert them to the Color. 
            byte tempBlue = (Byte)((color >> 16) & 0xFF);
            // A COLORREF keeps red in the lowest byte and blue in bits 16 to 23; for example
            // 0x00FF8000 yields blue 255, green 128 and red 0.
            byte tempGreen = (Byte)((color >> 8) & 0xFF);
            byte tempRed = (Byte)(color & 0xFF);

            return System.Windows.Media.Color.FromRgb(tempRed, tempGreen, tempBlue);

        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// True only between StartEyeDropper and FinishEyeDropper; OnEyeDropColorChanged reads it
        /// to keep SelectedColor unchanged while the pointer moves.
        /// </summary>
        public bool IsColorPicking
        {
            get { return (bool)GetValue(IsColorPickingProperty); }
            set { SetValue(IsColorPickingProperty, value); }
        }
        public static readonly DependencyProperty IsColorPickingProperty =
            DependencyProperty.Register("IsColorPicking", typeof(bool), typeof(EyeDropperButton), new UIPropertyMetadata(false));


        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(EyeDropperButton), new UIPropertyMetadata(new Color(), OnSelectedColorChanged));

        public Color EyeDropColor
        {
            get { return (Color)GetValue(EyeDropColorProperty); }
            set { SetValue(EyeDropColorProperty, value); }
        }

        public static DependencyProperty EyeDropColorProperty =
             DependencyProperty.Register(
                name: "EyeDropColor",
                propertyType: typeof(Color),
                ownerType: typeof(EyeDropperButton),
                typeMetadata: new PropertyMetadata(
                    defaultValue: new Color(),
                    propertyChangedCallback: OnEyeDropColorChanged));


        #endregion

        #region Constructors

        public EyeDropperButton()
        {
            InitializeComponent();
            
         }

        #endregion

        #region Dependency Property Callbacks

        /// <summary>
        /// Pushes an outside change of SelectedColor into EyeDropColor. That assignment re-enters
        /// OnEyeDropColorChanged, which writes the same value back, and the loop stops because WPF
        /// only raises the callback when the value actually changes.
        /// </summary>
        protected static void OnSelectedColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as EyeDropperButton).EyeDropColor = (sender as EyeDropperButton).SelectedColor;
        }

        /// <summary>
        /// While a session is running, live samples stay in EyeDropColor only; otherwise any
        /// EyeDropColor change is copied to SelectedColor.
        /// </summary>
        protected static void OnEyeDropColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if(!(sender as EyeDropperButton).IsColorPicking)
                (sender as EyeDropperButton).SelectedColor = (sender as EyeDropperButton).EyeDropColor;
        }


        #endregion

        #region Event Handlers

        public void EyeDropperOnMouseDown(object sender, MouseEventArgs e)
        {
            StartEyeDropper();
        }

        public void EyeDropperOnMouseUp(object sender, MouseEventArgs e)
        {
            FinishEyeDropper();
        }

        public void EyeDropperOnMouseMove(object sender, MouseEventArgs e)
        {
            ProcessEyeDropper();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The capture is what ProcessEyeDropper checks, so moves only sample after this runs; the
        /// cursor is built from the eyedrop.cur pack resource on every start.
        /// </summary>
        private void StartEyeDropper()
        {
            // Enable the color picker
            IsColorPicking = true;

            // Capture events at the root of the application
            Mouse.Capture(this, CaptureMode.Element);

            // Override the cursor to display the Eye Drop
            Mouse.OverrideCursor = new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/Components.UI.Controls;component/Resources/eyedrop.cur", UriKind.RelativeOrAbsolute)).Stream);
        }

        /// <summary>
        /// GetCursorPos gives screen coordinates, matching the screen device context that
        /// GetPixelColor reads from, so the sample is taken wherever the pointer is, even outside
        /// the application.
        /// </summary>
        public void ProcessEyeDropper()
        {
            // Determine if the Eye drop is active
            if (this == Mouse.Captured)
            {
                POINT mousePoint;
                GetCursorPos(out mousePoint);

                Point point = new Point(mousePoint.X, mousePoint.Y);

                EyeDropColor = GetPixelColor(point);
            }
        }

        /// <summary>
        /// Releasing capture and clearing the override cursor come first. IsColorPicking is cleared
        /// before SelectedColor is assigned, and the copy back into EyeDropColor that this
        /// assignment triggers writes the same value.
        /// </summary>
        public void FinishEyeDropper()
        {
            Mouse.Capture(this, CaptureMode.None);
            Mouse.OverrideCursor = null;

            IsColorPicking = false;

            SelectedColor = EyeDropColor;
        }

        #endregion
         
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

    }
}
