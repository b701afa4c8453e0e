using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Components.UI.Controls
{
    /// <summary>
    /// Interaction logic for ZennoniaCheckbox.xaml
    /// </summary>
    public partial class ZennoniaCheckbox
    {
        #region DEPENDENCY PROPERTIES
        /// <summary>
        /// The disabled brush
        /// </summary>
        public static readonly DependencyProperty DisabledBrushProperty;

        /// <summary>
        /// The is checked
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty;

        
        /// <summary>
        /// The is disabled
        /// </summary>
        public static readonly DependencyProperty IsDisabledProperty;

        #endregion

        /// <summary>
        /// Occurs when SelectedStateChanged.
        /// </summary>
        public event System.EventHandler SelectedStateChanged;

        /// <summary>
        /// Gets or sets the checkbox disabled brush.
        /// </summary>
        /// <value>
        /// The disabled brush.
        /// </value>
        [System.ComponentModel.Category("Brushes")]
        [System.ComponentModel.DisplayName("Disabled Brush")]
        public Brush DisabledBrush
        {
            get { return (Brush)GetValue(DisabledBrushProperty); }
            set { SetValue(DisabledBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is disabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is disabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisabled
        {
            get { return (bool)GetValue(IsDisabledProperty); }
            set { SetValue(IsDisabledProperty, value); }
        }

        [SuppressMessage( "Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline" )]
        static ZennoniaCheckbox()
        {            
            // The default brush is one instance shared by every checkbox that does not set its
            // own.
            DisabledBrushProperty = DependencyProperty.Register("DisabledBrush", typeof(Brush), typeof(ZennoniaCheckbox), new UIPropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 24, 24, 24)))); //NeutralsBlueWarmBlack
            // IsChecked defaults to true. Both change callbacks recompute the overlay from
            // IsChecked and IsDisabled.
            IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(ZennoniaCheckbox), new UIPropertyMetadata(true, OnIsCheckedPropertyChanged));
            IsDisabledProperty = DependencyProperty.Register("IsDisabled", typeof(bool), typeof(ZennoniaCheckbox), new UIPropertyMetadata(false, OnIsDisabledPropertyChanged));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoniaCheckbox"/> class.
        /// </summary>
        public ZennoniaCheckbox()
        {
            //So that binding does not fail during designer.
            IsChecked = true;
            // Both values equal the registered defaults, so neither change callback runs here.
            // This matters because Disabled_Overlay does not exist until InitializeComponent.
            IsDisabled = false;
            //prevent binding errors at design time.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                Initialized += OnInitialized;
                Unloaded += OnUnloaded;
            }
            InitializeComponent();   
        }

        /// <summary>
        /// Called when [initialized].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnInitialized(object sender, System.EventArgs e)
        {
            // One-shot, because the handler detaches itself. The overlay shows only when the box
            // is both checked and disabled; every other pair collapses it.
            Initialized -= OnInitialized;
            //the disabled overlay covers the checkmark. If the checkmark is collapsed
            //then do NOT show the overlay b/c it will cause no mouseclicks to ever be
            //read b/c it will be the thing at the top of the Zorder.
            this.Disabled_Overlay.Visibility = (IsChecked && IsDisabled) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Called when [unloaded].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Initialized is normally already detached by now, and removing a handler that is not
            // attached does nothing.
            Initialized -= OnInitialized;
            Unloaded -= OnUnloaded;
        }

        /// <summary>
        /// The wait cursor blocks toggling. SelectedStateChanged fires only for clicks, after
        /// IsChecked flips, so handlers read the new value. Setting IsChecked in code does not
        /// raise it.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Cursor == Cursors.Wait)
            {
                return;
            }

            IsChecked = !IsChecked;
                        
            if (SelectedStateChanged != null)
            {
                SelectedStateChanged.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when [selected state changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnIsCheckedPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs only when the effective value changes. It must apply the same overlay rule as
            // OnInitialized and OnIsDisabledPropertyChanged.
            ZennoniaCheckbox chkbox = sender as ZennoniaCheckbox;
            if (chkbox != null)
            {
                //the disabled overlay covers the checkmark. If the checkmark is collapsed
                //then do NOT show the overlay b/c it will cause no mouseclicks to ever be
                //read b/c it will be the thing at the top of the Zorder.
                chkbox.Disabled_Overlay.Visibility = (chkbox.IsChecked && chkbox.IsDisabled) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Called when [selected state changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnIsDisabledPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {            
            // Same overlay rule as the IsChecked callback, so a change to either property updates
            // the overlay.
            ZennoniaCheckbox chkbox = sender as ZennoniaCheckbox;
            if (chkbox != null)
            {
                //the disabled overlay covers the checkmark. If the checkmark is collapsed
                //then do NOT show the overlay b/c it will cause no mouseclicks to ever be
                //read b/c it will be the thing at the top of the Zorder.
                chkbox.Disabled_Overlay.Visibility = (chkbox.IsChecked && chkbox.IsDisabled) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
