/*
 * A user control that raises a single Click event, and ClickMode chooses what triggers it: the
 * mouse entering (Hover), the left button being pressed (Press) or the left button being released
 * (Release). Each of the three mouse overrides does nothing extra in design mode. Otherwise it
 * builds a new MouseButtonEventArgs from the incoming event's device and timestamp, invokes Click,
 * and copies the subscriber's Handled flag back onto the original event. It then always calls the
 * base method. Fill is a brush property with an opaque solid default.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Components.UI.Macros
{
    /// <summary>
    /// Interaction logic for ConflictLabel.xaml
    /// </summary>
    public partial class ConflictLabel : UserControl
    {
        /// <summary>
        /// Press is the default, so a label with no ClickMode set fires Click on the preview of the
        /// left button going down.
        /// </summary>
        public static readonly DependencyProperty ClickModeProperty =
            DependencyProperty.Register("ClickMode", typeof(ClickMode), typeof(ConflictLabel), new UIPropertyMetadata(ClickMode.Press));
        
        public ClickMode ClickMode
        {
            get
            {
                return (ClickMode)GetValue(ClickModeProperty);
            }
            set
            {
                SetValue(ClickModeProperty, value);
            }
        }
        
        /// <summary>
        /// The default brush is a single object created in the metadata, shared by every
        /// ConflictLabel that does not set Fill.
        /// </summary>
        public static readonly DependencyProperty FillProperty =
            DependencyProperty.Register("Fill", typeof(Brush), typeof(ConflictLabel),
                                   new UIPropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 144, 41, 11))));
        
        public Brush Fill
        {
            get
            {
                return (Brush)GetValue(FillProperty);
            }
            set
            {
                SetValue(FillProperty, value);
            }
        }
        
        public event MouseButtonEventHandler Click;
        
        /// <summary>
        /// Captured once in the constructor and checked by all three mouse overrides, so the
        /// designer never raises Click.
        /// </summary>
        private bool IsInDesignerMode;

        public ConflictLabel()
        {
            IsInDesignerMode = DesignerProperties.GetIsInDesignMode(this);

            this.InitializeComponent();
        }
        
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            if (!IsInDesignerMode)
            {
                if (Click != null && ClickMode == ClickMode.Hover)
                {
                    // The args always report MouseButton.Middle, even on hover where no button is
                    // involved, so subscribers cannot use ChangedButton to tell which trigger
                    // fired.
                    var args = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Middle);
                    
                    Click(this, args);
                    
                    // Copying Handled back lets a subscriber stop the original event, but the base
                    // method below still runs either way.
                    e.Handled = args.Handled;
                }
            }
            
            base.OnMouseEnter(e);
        }
        
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (!IsInDesignerMode)
            {
                if (Click != null && ClickMode == ClickMode.Press)
                {
                    var args = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Middle);
                    
                    Click(this, args);
                    
                    e.Handled = args.Handled;
                }
            }

            base.OnPreviewMouseLeftButtonDown(e);
        }
        
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (!IsInDesignerMode)
            {
                if (Click != null && ClickMode == ClickMode.Release)
                {
                    var args = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Middle);
                    
                    Click(this, args);
                    
                    e.Handled = args.Handled;
                }
            }
            
            base.OnPreviewMouseLeftButtonUp(e);
        }
    }
}
