using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows;
using Components.UI.WindowedControls;
using System.Windows.Input;
using System.Windows.Interop;
using static Components.UI.Controls.ControlsHelper;
using System;
namespace Components.UI.VideoControls
{
    // this implements the exact same popup behavior as BinCombo, but we promote the bin to a separate window.
    // the main reason this was done is to fix the destructive behavior when dropping files from explorer on
    // top of a popup - instead of the dropped file being applied to the combo, the combo popup would close.
    // The popup approach closes the popup AND breaks dragging and dropping to the popup while it is open,
    // rather than supporting the correct behavior.
    public class BinComboWindow : BinCombo
    {
        Popup _popup;
        Grid _grid;
        Window _window;

        protected override void OnDropDownOpened(System.EventArgs e)
        {
            base.OnDropDownOpened(e);

            // walk the visual tree to get popup and grid
            // (we need to do the walking instead of FindName as default templates seem to fail at namescoping)
            // Note that we *could* implement our own PopupBase control and specify our own popup template
            // for BinCombo, but this was the first approach that terminated with an ICC.
            if (_grid == null)
            {
                // Looks up the template part named Popup; if the template has none, _grid stays
                // null and the drop-down behaves as a plain popup.
                _popup = Template.FindName("Popup", this) as Popup;
                if (_popup != null)
                {
                    _grid = _popup.Child as Grid;
                }
            }

            // Without the grid there is nothing to move into a window, so the ordinary popup path
            // is left as is.
            if (_grid == null)
                return;

            // Popup has a bug in Capture closure that prevents clicking off (it will set IsOpen=false in the
            // click-capture, and in the other popup IsOpen logic... as a result, setting IsOpen = false at the end
            // of this function teardown, won't actually change anything.
            // Clearing our window content will unparent our popup - ensuring that OnClosed is called and by extension
            // restoration of parenting.
            _popup.IsOpen = true;   // this will end up closing, as we're just closing the popup immediately in this press
            // Closing right after opening leaves the popup shut so only the separate window shows
            // the grid.
            _popup.IsOpen = false;

            // unparent from the popup
            _popup.Child = null;
            // unparent from our grid
            Decorator g = VisualTreeHelper.GetParent(_grid) as Decorator;
            if (g != null)
                g.Child = null;

            // show
            Window.Show(this, _grid, wnd => _window = wnd);

            // Reached only after the modal window closes, since Show blocks in ShowDialog;
            // clearing content releases the grid so it can be put back in the template.
            _window.Content = null;
            // A null _window is what tells CloseWindow, ActivateWindow and selection changes that
            // no window is showing.
            _window = null;

            // reparent the popup and grid in the template, thus restoring heirarchy
            if (g != null)
                g.Child = _grid;

            // Order matters: the grid must be detached from the window before it can be given back
            // to the decorator and popup, as a visual may have only one parent.
            _popup.Child = _grid;
        }

        /// <summary>
        /// Selecting a tile inside the window closes it, ending ShowDialog so OnDropDownOpened can
        /// restore the grid.
        /// </summary>
        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            // close the popup if any items are clicked, this gets called after OnDropDownClosed, if we have a window open
            // we should close it now also

            if (_window != null)
                _window.Close();
        }

        public void CloseWindow()
        {
            if (_window != null)
                _window.Close();
        }

        public void ActivateWindow()
        {
            if (_window == null)
                return;

            // get mouse capture...
            if (!(Mouse.Captured is Window))
                Mouse.Capture(_window, CaptureMode.SubTree);
        }

        /// <summary>
        /// Borderless, taskbar-hidden window that hosts the bin grid while the drop-down is open.
        /// </summary>
        public class Window : ClickAwayWindow
        {
            public Window()
            {
                WindowStyle = WindowStyle.None;
                Background = null;
                Foreground = null;

                ResizeMode = ResizeMode.NoResize;
                ShowInTaskbar = false;
                WindowStartupLocation = WindowStartupLocation.Manual;

                // you gotta master the master control program.
                Owner = Application.Current.MainWindow;
                // it's easy for the itemsControl to own us... but it doesn't. This means the owner window
                // will steal focus on mouse click, thus breaking capture of the main window. To force
                // mouse capture to be central, set our parent handle too...
                IntPtr ownerHandle = IntPtr.Zero;
                IHasSwitcherHwnd hasHwnd = Application.Current.MainWindow as IHasSwitcherHwnd;
                if (hasHwnd != null)
                {
                    // Prefers the handle the main window reports through IHasSwitcherHwnd;
                    // otherwise its own HWND is used, which is zero if the main window has no
                    // handle yet.
                    ownerHandle = hasHwnd.GetSwitcherHandle(); ;
                }
                else
                {
                    ownerHandle = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                }

                // this is insanity - but sadly, it seems to be the *only way* to force updating of the
                // handles property that would otherwise only be updated at show time.
                if (ownerHandle != IntPtr.Zero)
                {
                    // Writes the private owner handle field of System.Windows.Window by
                    // reflection; this depends on that field name existing and fails if the
                    // framework renames it.
                    typeof(System.Windows.Window).InvokeMember("_ownerHandle", System.Reflection.BindingFlags.Instance |
                        System.Reflection.BindingFlags.Public |
                        System.Reflection.BindingFlags.NonPublic |
                        System.Reflection.BindingFlags.SetField, null, this, new object[] { ownerHandle });
                }
            }

            protected override void OnActivated(System.EventArgs e)
            {
                base.OnActivated(e);

                // Capturing the subtree keeps clicks away from the window reported to it so
                // ClickAwayWindow can react to them.
                if (!(Mouse.Captured is Window))
                {
                    Mouse.Capture(this, CaptureMode.SubTree);
                }
            }

            public static void Show(BinComboWindow combo, Grid grid, System.Action<Window> created)
            {
                Window wnd = new Window();

                // Returns before anything is shown, so created is never invoked and the caller's
                // _window stays as it was.
                if (grid == null)
                    return;

                wnd.Content = grid;
                wnd.SizeToContent = SizeToContent.WidthAndHeight;

                Point p = combo.PointToScreen(new Point(0, 0));
                PresentationSource ps = PresentationSource.FromVisual(Application.Current.MainWindow);
                // With no presentation source for the main window nothing is shown, and the grid
                // is still detached from the window at the end.
                if (ps != null)
                {
                    // Screen pixels are converted to device-independent units so DPI scaling does
                    // not misplace the window.
                    Point wp = ps.CompositionTarget.TransformFromDevice.Transform(p);
                    // get bottom left of parent (the actual combo, not the popup)
                    Point newp = new Point()
                    {
                        X = wp.X,
                        Y = wp.Y + combo.ActualHeight
                    };

                    // Takes the combo's bottom-left corner and subtracts the grid size, so the
                    // window sits up and to the left of it; for a 300 by 200 grid the window's
                    // top-left is 300 left and 200 above that corner.
                    wnd.Top = newp.Y - grid.ActualHeight;   // we open bottom left
                    wnd.Left = newp.X - grid.ActualWidth;

                    // Called before ShowDialog because ShowDialog blocks until the window closes,
                    // and the caller needs the reference while it is open.
                    if (created != null)
                        created(wnd);

                    wnd.ShowDialog();
                }

                wnd.Content = null;
            }
        }
    }
}
