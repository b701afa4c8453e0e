using System.Windows;
using System.Windows.Controls;

namespace Components.UI.Controls
{
    /// <summary>
    /// Interaction logic for GearStyleHierarchicalCombo.xaml
    /// </summary>
    public partial class GearStyleHierarchicalCombo : UserControl
    {
        #region DEPENDENCY PROPERTIES
        /// <summary>
        /// The content style
        /// </summary>
        public static readonly DependencyProperty ContentStyleProperty;

        
        /// <summary>
        /// Show Gear In Blue
        /// </summary>
        public static readonly DependencyProperty ShowGearInBlueProperty;

        #endregion

        /// <summary>
        /// Occurs when IsPopupOpenedChanged.
        /// </summary>
        public event System.EventHandler IsPopupOpenedChanged
        {
            // These events forward to the inner combo, so subscribers are stored there, not on
            // this control.
            add { combo.IsPopupOpenedChanged += value; }
            remove { combo.IsPopupOpenedChanged -= value; }
        }
        /// <summary>
        /// Occurs when SelectedItemChanged.
        /// </summary>
        public event System.EventHandler SelectedItemChanged
        {
            add { combo.SelectedItemChanged += value;}
            remove { combo.SelectedItemChanged -= value; }
        }
        /// <summary>
        /// Occurs when ChecksChanged.
        /// </summary>
        public event System.EventHandler ChecksChanged
        {
            add{combo.ChecksChanged += value;}
            remove{combo.ChecksChanged -= value;}
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow deselect].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow deselect]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowDeselect
        {
            // These are plain pass-throughs rather than dependency properties, so they cannot be
            // binding targets. The values live on the inner combo.
            get { return this.Combo.AllowDeselect; }
            set { this.Combo.AllowDeselect = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [multi selection].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [multi selection]; otherwise, <c>false</c>.
        /// </value>
        public bool MultiSelection
        {
            get { return this.Combo.MultiSelection; }
            set { this.Combo.MultiSelection = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show gear in blue].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show gear in blue]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowGearInBlue
        {
            get { return (bool)GetValue(ShowGearInBlueProperty); }
            set { SetValue(ShowGearInBlueProperty, value); }
        }

        /// <summary>
        /// Exposes the inner HierarchicalCombo for settings this wrapper does not forward.
        /// </summary>
        public HierarchicalCombo Combo
        {
            get { return combo; }
        }

        public Style ContentStyle
        {
            get { return (Style)GetValue(ContentStyleProperty); }
            set { SetValue(ContentStyleProperty, value); }
        }

        static GearStyleHierarchicalCombo()
        {
            ContentStyleProperty = DependencyProperty.Register("ContentStyle", typeof(Style), typeof(GearStyleHierarchicalCombo), new UIPropertyMetadata(null));
            ShowGearInBlueProperty = DependencyProperty.Register("ShowGearInBlue", typeof(bool), typeof(GearStyleHierarchicalCombo), new PropertyMetadata(false));
        }
        public GearStyleHierarchicalCombo()
        {
            //prevent binding errors at design time.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                // Outside design mode only: in the designer the gear buttons get no click handler.
                Initialized += OnControlInitialized;
            }
            InitializeComponent();   
        }

        /// <summary>
        /// Called when [control initialized].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnControlInitialized(object sender, System.EventArgs e)
        {
            // Both gears share one handler. Each click flips the combo's toggle button: true
            // becomes false, and false or null becomes true.
            this.OnyxButton_Alternate.Click += ToggleButton_CheckChanged;
            this.OnyxButton_Blue.Click += ToggleButton_CheckChanged;
        }

        /// <summary>
        /// Called when [toggle button check changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void ToggleButton_CheckChanged(object sender, RoutedEventArgs e)
        {
            //if the combo box is collapsed the gear will not show the checkmark
            //so we need to make sure it does.
            this.Combo.TheToggleButton.IsChecked = (this.Combo.TheToggleButton.IsChecked != true);
        }
    }
}
