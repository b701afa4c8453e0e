using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Framework.UI.Graphics;


namespace Framework.UI
{
    /// <summary>
    /// Interaction logic for TemplatedDialog.xaml
    /// </summary>
    public partial class TemplatedDialog
    {
        public static readonly DependencyProperty DialogModelProperty = DependencyProperty.Register("DialogModel", typeof(DialogModel), typeof(TemplatedDialog), new UIPropertyMetadata(null));
        protected ClickAwayMode    _clickAwayMode;
        protected Point            _currentPosition = new Point(0, 0);
        protected bool             _TabToFirstItemOnOpen = true;
        
        public TemplatedDialog(ClickAwayMode clickAwayMode, bool tabToFirstItem)
        {
            _TabToFirstItemOnOpen = tabToFirstItem;
            _clickAwayMode = clickAwayMode;
            Activated += OnActivated;
            MouseMove += OnMouseMove;
            MouseDown += OnMouseDown;
            InitializeComponent();

            Loaded += (sender, e) => 
            {
                if (Owner != null)
                {
                    var display = DisplayManager.GetDisplayFromWindow(this);

                    var maxHeight = Math.Min(Owner.ActualHeight, display.CurrentDisplayMode.Bounds.Height);
                    var maxWidth  = Math.Min(Owner.ActualWidth, display.CurrentDisplayMode.Bounds.Width);

                    if (Owner != null && ((ActualHeight + Top) > maxHeight))
                    {
                        Top = maxHeight - ActualHeight;
                    }

                    if (Owner != null && ((ActualWidth + Left) > maxWidth))
                    {
                        Left = maxWidth - ActualWidth;
                    }
                }

                if (_TabToFirstItemOnOpen)
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                foreach (var dragger in WpfUtilities.FindVisualChildren<WindowDragger>(TheContentPresenter))
                {
                    dragger.PreviewDrag         += OnWindowDraggerPreviewDrag;
                    dragger.LostMouseCapture    += OnWindowDraggerLostMouseCapture;
                }
            };
        }

        public TemplatedDialog()
        {
            _clickAwayMode = ClickAwayMode.NotAllowed;
            InitializeComponent();
            
            Loaded += (sender, e) => MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        /// <summary>
        /// Called when [mouse down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_clickAwayMode != ClickAwayMode.NotAllowed)
                {
                    // Check the last known mouse position, if it is not inside the dialog area
                    // the click occurred outside it and leads to dialog closure
                    if (_currentPosition.X < 0 ||
                        _currentPosition.X > this.ActualWidth ||
                        _currentPosition.Y < 0 ||
                        _currentPosition.Y > this.ActualHeight)
                    {
                        // The dialog result will be set to allow to get a value in where the dialog
                        // was opened, thus allowing to react to a "Click away is OK" action
                        DialogResult = ( _clickAwayMode == ClickAwayMode.ClickAwayIsOk ) ? true : false;


                        Close();
                    }
                }
        }

        /// <summary>
        /// Called when [window dragger preview drag].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnWindowDraggerPreviewDrag(object sender, EventArgs e)
        {
            Mouse.Capture(null);
        }

        /// <summary>
        /// Called when [window dragger lost mouse capture].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OnWindowDraggerLostMouseCapture(object sender, RoutedEventArgs e)
        {
            Mouse.Capture(this, CaptureMode.SubTree);
        }

        /// <summary>
        /// Called when [mouse move].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            _currentPosition = e.GetPosition(this);
        }

        /// <summary>
        /// Called when [activated].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnActivated(object sender, EventArgs e)
        {
            Mouse.Capture(this, CaptureMode.SubTree);
        }

        /// <summary>
        /// Gets or sets the dialog model.
        /// </summary>
        /// <value>The dialog model.</value>
        public DialogModel DialogModel
        {
            get { return (DialogModel)GetValue(DialogModelProperty); }
            set { SetValue(DialogModelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the click away mode.
        /// </summary>
        /// <value>The click away mode.</value>
        public ClickAwayMode ClickAwayMode
        {
            get { return _clickAwayMode; }
            set { _clickAwayMode = value; }
        }
    }
}
