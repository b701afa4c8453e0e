/*
 * Code-behind for a monitor control that fulfils IHasIsoBar: it plays named storyboard resources
 * to highlight or darken the bar, opens the root element's context menu and exposes its output
 * configuration panel. It relays preview-loaded and screens-initialized notifications through its
 * own public events, and drops the preview one in the designer. One handler opens a configuration
 * popup and another closes it. Each time it closes, focus goes back to the main window and then to
 * this control.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

using Components.UI.IsoMonitors;

namespace Modules.UI
{
    public partial class OutputIsoMonitor : IHasIsoBar
    {
        #region Constructor
        public OutputIsoMonitor()
        {
            // This must run before LayoutRoot, TheConfigPopup or TheOutputConfigPanel is used,
            // because those named element fields are assigned here.
            InitializeComponent();
        }
        #endregion

        #region Events
        public event EventHandler PreviewLoaded;
        #endregion

        #region Dependency Properties
        /// <summary>
        /// The default is the literal text "OutputIsoMonitorPanelDisplayName", so an unset panel
        /// name shows that text and not an empty string.
        /// </summary>
        public static readonly DependencyProperty PanelDisplayNameProperty =
            DependencyProperty.Register("PanelDisplayName", typeof(string), typeof(OutputIsoMonitor), 
                new UIPropertyMetadata("OutputIsoMonitorPanelDisplayName", PanelDisplayNameChanged));
        public string PanelDisplayName { get { return (string)GetValue(PanelDisplayNameProperty); } set { SetValue(PanelDisplayNameProperty, value); } }

        public static readonly DependencyProperty MonitorDisplayNameProperty = 
            DependencyProperty.Register("MonitorDisplayName", typeof (string), typeof (OutputIsoMonitor), 
                new UIPropertyMetadata(""));
        public string MonitorDisplayName { get {return (string)GetValue(MonitorDisplayNameProperty);} set { SetValue(MonitorDisplayNameProperty, value);} }
        #endregion

        #region IHasIsoBar

        /// <summary>
        /// Output configuration panel.
        /// </summary>
        public OutputConfigPanel OutputConfigPanel { get { return TheOutputConfigPanel; } }

        /// <summary>
        /// Highlights the Iso Bar.
        /// </summary>
        public void HighlightIsoBar()
        {
            // FindResource throws if no "MouseOver" resource exists up the resource tree, and the
            // cast fails if the resource is not a Storyboard.
            var mouseOverStoryboard = (Storyboard)FindResource("MouseOver");
            mouseOverStoryboard.Begin();
        }

        /// <summary>
        /// Darkens the Iso Bar.
        /// </summary>
        public void DarkenIsoBar()
        {
            var mouseOffStoryboard = (Storyboard)FindResource("MouseOff");
            mouseOffStoryboard.Begin();
        }

        /// <summary>
        /// Opens the iso menu.
        /// </summary>
        public void OpenContextMenu(IsoContextMenu menu)
        {
            // This expects a context menu to be already set on LayoutRoot.
            LayoutRoot.ContextMenu.IsOpen = true;
        }
        #endregion

        #region Events

        /// <summary>
        /// Handles the preview loaded event.
        /// </summary>
        private void OnPreviewLoaded(object sender, EventArgs e)
        {
            // At design time the event is not forwarded, so subscribers' runtime logic stays out
            // of the designer.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // The original sender is passed on, not this control.
            if (PreviewLoaded != null)
                PreviewLoaded(sender, e);
        }

        /// <summary>
        /// Mouse handler for iso monitors indicators.
        /// </summary>
        private void IndicatorMouseDown(object sender, MouseButtonEventArgs e)
        {
            var indicator = sender as Rectangle;
            // Only Rectangle senders are handled. Any other sender leaves the event unhandled, so
            // it keeps routing.
            if (indicator != null)
            {
                indicator.Visibility = Visibility.Hidden;
                // Marking it handled stops the mouse-down from bubbling on to ancestor elements.
                e.Handled = true;
            }
        }
        #endregion

        #region DependencyProperty callbacks
        private static void PanelDisplayNameChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region PropertyChanged handlers
        public event EventHandler ScreensInitialized;

        private void OnScreensInitialized(object sender, EventArgs e)
        {
            if (ScreensInitialized != null)
                ScreensInitialized(sender, e);
        }

        void OnConfigClose(object sender, EventArgs e)
        {
            // Closing the popup raises its Closed event, which restores focus.
            TheConfigPopup.IsOpen = false;
        }

        void Configure_Output(object sender, EventArgs e)
        {
            TheConfigPopup.IsOpen = true;
            // Removing the handler before adding it keeps a single subscription when this runs
            // repeatedly, so focus is restored once per close.
            TheConfigPopup.Closed -= OnTheConfigPopupClosed;
            TheConfigPopup.Closed += OnTheConfigPopupClosed;
        }

        void OnTheConfigPopupClosed(object sender, EventArgs e)
        {
            // The main window is activated first so that the following Focus call lands in an
            // active window.
            Application.Current.MainWindow.Activate();
            Focus();
        }
        #endregion
    }
}
