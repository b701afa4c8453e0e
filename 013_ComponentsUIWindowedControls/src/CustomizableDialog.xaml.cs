/*
 * Dialog window with a bindable alignment, an optional border and optional mouse dragging. Setting
 * BorderVisibility runs a callback that derives MarginForBorder from it, and MarginForBorder can
 * only be set inside the class. AllowDrag controls whether the drag handler moves the window.
 */
namespace Components.UI.WindowedControls
{    
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class CustomizableDialog : Window
    {
        public static readonly DependencyProperty DialogAlignmentProperty = DependencyProperty.Register("DialogAlignment", 
            typeof(HorizontalAlignment),
            typeof(CustomizableDialog),
            new PropertyMetadata(HorizontalAlignment.Center));                   

        public static readonly DependencyProperty BorderVisibilityProperty = DependencyProperty.Register("BorderVisibility",
            typeof(Visibility),
            typeof(CustomizableDialog),
            new UIPropertyMetadata(Visibility.Collapsed, OnBorderVisibilityChanged));

        /// <summary>
        /// Static initializers run in textual order, so ms_ZeroThickness is read here before its
        /// own initializer runs; it then holds default(Thickness), which is also zero on every
        /// side.
        /// </summary>
        public static readonly DependencyProperty MarginForBorderProperty = DependencyProperty.Register("MarginForBorder",
            typeof(Thickness),
            typeof(CustomizableDialog),
            new PropertyMetadata(ms_ZeroThickness));

        public static readonly Thickness ms_ZeroThickness = new Thickness(0);        

        public CustomizableDialog()
        {
            this.InitializeComponent();
        }

        public HorizontalAlignment DialogAlignment
        {
            get => (HorizontalAlignment)GetValue(DialogAlignmentProperty);
            set => SetValue(DialogAlignmentProperty, value);
        }   

        public Visibility BorderVisibility
        {
            get => (Visibility)GetValue(BorderVisibilityProperty);
            set => SetValue(BorderVisibilityProperty, value);
        }

        /// <summary>
        /// Visible reads VisibleBorderThickness from the dialog's own Resources, and a missing key
        /// or a non-Thickness value falls back to 1 on every side. Any other visibility gives zero.
        /// The callback fires only on change, so the default Collapsed keeps the zero default.
        /// </summary>
        static void OnBorderVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dialog = d as CustomizableDialog;

            if (dialog.BorderVisibility == Visibility.Visible)
            {                
                dialog.MarginForBorder = (dialog.Resources["VisibleBorderThickness"] as System.Nullable<Thickness>) ?? new Thickness(1);
            }
            else
            {
                dialog.MarginForBorder = ms_ZeroThickness;
            }
        }

        public Thickness MarginForBorder
        {
            get { return (Thickness)GetValue(MarginForBorderProperty); }
            private set { SetValue(MarginForBorderProperty, value); }
        }

        private bool m_doDrag = true;
        public bool AllowDrag { get => m_doDrag; set => m_doDrag = value; }

        private void WindowMove_DragHandler(object sender, MouseButtonEventArgs e)
        {
            if (!m_doDrag)
            {
                return;
            }
            // DragMove works only while the left button is down, so it is called only then.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    } // class CustomizableDialog
} // namespace Components.UI.WindowedControls
