/*
 * Runs a WPF window that lists macros and folders and passes the user's actions to the static
 * ConfigurationManager. The constructor creates a MacroExplorerController as the DataContext and
 * binds the window's Visibility two-way to it, so hiding the controller hides the window.
 * OnInitialized starts loading the configuration on a background task, creates a hidden macro
 * editor, wires the buttons and keyboard, centres the window and builds the list's context menu.
 * OnActivated adds the focus and deactivation handlers, and OnDeactivated removes them again.
 * Context menu items are looked up by their header text, and their state is reset each time the
 * menu opens.
 */
namespace Components.UI.Macros
{
    using FrameWork.Versions.CLR;
    using Framework.UI.Graphics;
    using Framework.UI;

    using System.Linq;
    using System;

    using System.Windows.Interop;
    using System.Windows.Controls;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Input;
    using System.ComponentModel;
    using System.Collections.Generic;

    /// <summary>
    /// MacrosExplorer window.
    /// </summary>
    public partial class MacrosExplorer : Window
    {
        /// <summary>
        /// Gets or sets a value indicating whether the window is closing.
        /// </summary>
        /// <value><c>true</c> if is closing; otherwise, <c>false</c>.</value>
        public static bool IsClosing { get; set; }

        /// <summary>
        /// Keys that OnPreviewKeyDown treats as list navigation or commands. Left and Right are
        /// included, so they are marked handled even though no action is taken for them.
        /// </summary>
        private Key[] InputKeys = new Key[] {
            Key.Up,
            Key.Down,
            Key.Left,
            Key.Right,
            Key.PageDown,
            Key.PageUp,
            Key.Home,
            Key.End,
            Key.Delete,
            Key.Escape,
        };

        private Key[] InputModifierKeys = new[] {
            Key.LeftAlt,
            Key.LeftCtrl,
            Key.LeftShift,
            Key.RightAlt,
            Key.RightCtrl,
            Key.RightShift,
            Key.LWin,
            Key.RWin,
        };

        /// <summary>
        /// Filled on the first call to GetScrollViewer and reused after that.
        /// </summary>
        private ScrollViewer _ScrollViewer;
        private MacroExplorerController Controller;
        /// <summary>
        /// Created on the first activation and posted to the dispatcher again on each later one.
        /// </summary>
        private Action SetFocusOnThis;
        private MacroEditor MacroEditor;
        private MacroEditorController MacroEditorController;

        private List<Separator> Separators = new List<Separator>();
        /// <summary>
        /// Keyed by header text. AddContextMenuItem uses Dictionary.Add, so registering the same
        /// name twice throws ArgumentException.
        /// </summary>
        private Dictionary<string, MenuItem> MenuItems = new Dictionary<string, MenuItem>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public MacrosExplorer()
        {
            // In the designer no controller is created and no Loaded handler is attached. Only the
            // bindings and the template are set up.
            if (!DesignerProperties.GetIsInDesignMode(this)) {
                Controller = new MacroExplorerController();
                Controller.X = -10000.0d;
                Controller.Y = -10000.0d;
                Width  = 100.0d;
                Height = 100.0d;
                // The editor is enabled only when the setting equals the exact string "true".
                // Values such as "True" or an empty value leave it disabled.
                Controller.EnableEditor = Access.Setting("/features/macro_editor").Equals("true");
                this.DataContext = Controller;
                this.Loaded += OnLoaded;
            }

            InitializeComponent();
            // The window shows and hides with its controller's Visibility, which
            // ConfigurationManager.SetVisibility and the close button set.
            SetBinding(VisibilityProperty, new System.Windows.Data.Binding("Visibility") { Mode = System.Windows.Data.BindingMode.TwoWay });
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The handler returns early when the main window is in design mode. In that case it
            // stays subscribed to Loaded.
            if ((Application.Current != null) && (Application.Current.MainWindow != null) && DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow)) {
                return;
            }
            
            // The Source is set explicitly to the controller's Items, so this binding does not
            // depend on the DataContext.
            FolderItems.SetBinding(ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding() {
                Source = this.Controller.Items
            });

            // Unsubscribing means the ItemsSource binding is set only once, even if the window is
            // loaded again.
            this.Loaded -= OnLoaded;
        }

        /// <summary>
        /// Raises the initialized event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnInitialized(EventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode (this)) {
                // The Load call is not awaited, so the rest of this setup runs while the
                // configuration may still be loading. Any exception from Load is not observed
                // here.
                Task.Run(() => {
                    ConfigurationManager.Load();
                }).ConfigureAwait (false);

                // The editor controller starts hidden. OnEditorButtonClicked is the place in this
                // class that shows it.
                MacroEditorController = new MacroEditorController() {
                    Visibility = Visibility.Hidden
                };
                
                MacroEditor = new MacroEditor(MacroEditorController);
                MacroEditor.IsVisibleChanged += OnMacroEditorVisibilityChanged;

                Add_Macro_Button.Click += OnMacroButtonClicked;
                Add_Folder_Button.Click += OnFolderButtonClicked;
                Edit_Macro_Button.Click += OnEditorButtonClicked;
                Import_Button.Click += OnMacroImportButtonClicked;
                CloseButton.Click += OnCloseButtonClicked;
                PreviewKeyDown += OnPreviewKeyDown;

                // The window is centred using MinWidth and MinHeight rather than its actual size.
                // For example, a display at Left 0 and Width 1920 with MinWidth 400 gives Left =
                // (1920 - 400) * 0.5 = 760.
                var d = DisplayManager.PrimaryDisplay.CurrentDisplayMode;
                Left = d.Left + ((d.Width - MinWidth) * 0.5);
                Top  = d.Top +  ((d.Height - MinHeight) * 0.5);
                
                Closing   += OnWindowClosing;
                Activated += OnActivated;
                ConfigurationManager.ScrollRequest += OnConfigurationScrollRequest;
                CreateContextMenu();
                MacroItems.ContextMenuOpening += OnMacrosItemContextMenuOpening;
            }

            base.OnInitialized(e);
        }

        private void OnMacrosItemContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // When the pointer is within 17 units of the list's right edge, the menu items are not
            // refreshed and IsOpen is not set here.
            if (Mouse.GetPosition(MacroItems).X > MacroItems.RenderSize.Width - 17.0) {
                return;
            }

            // Visibility and enabled state are reset before each opening, so the Paste state
            // reflects the current clipboard and folder.
            InitializeContextMenu();

            if (MacroItems.ContextMenu != null) {
                MacroItems.ContextMenu.IsOpen = true;
                MacroItems.ContextMenu.Visibility = Visibility.Visible;
            }
        }

        private void OnMacroImportButtonClicked(object sender, RoutedEventArgs e)
        {
            ConfigurationManager.ImportConfiguration();
            e.Handled = true;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var system_key = Key.None;
            bool alt_key_down = false;

            var key_modifier = Keyboard.Modifiers;

            // With only Alt held, Alt+Space and Alt+F4 are marked handled. Otherwise F10 is marked
            // handled. alt_key_down records this, so these combos are still passed to InputHandler
            // at the end.
            if (e.Key == Key.System) {
                system_key = e.SystemKey;

                if (key_modifier == ModifierKeys.Alt) {
                    e.Handled = (system_key == Key.Space) || (system_key == Key.F4);
                } else {
                    e.Handled = system_key == Key.F10;
                }

                alt_key_down = e.Handled;
            }

            // The type check is exact, so subclasses of TextBox do not match. When a TextBox or
            // TextBlock has focus, the method returns before any shortcut runs, and InputHandler
            // is not called either.
            var control_type = Keyboard.FocusedElement?.GetType();
            
            if (control_type != null) {
                if ((control_type == typeof(TextBox)) || (control_type == typeof(TextBlock))) {
                    return;
                }
            }

            // While any gesture is being recorded, only Escape is acted on here, and it cancels
            // every recording that is active. Other keys stay unhandled and fall through to
            // InputHandler.
            if (Controller.TransportControl.IsRecordingAlternateGesture ||
                Controller.TransportControl.IsRecordingPrimaryGesture   ||
                Controller.TransportControl.IsRecordingSecondAlternateGesture ||
                Controller.TransportControl.IsRecordingSecondaryGesture) {
                if (e.Key == Key.Escape) {
                    if (Controller.TransportControl.IsRecordingAlternateGesture) {
                        ConfigurationManager.CancelOrResetAlternateGesture();
                    }

                    if (Controller.TransportControl.IsRecordingPrimaryGesture) {
                        ConfigurationManager.CancelOrResetPrimaryGesture();
                    }

                    if (Controller.TransportControl.IsRecordingSecondAlternateGesture) {
                        ConfigurationManager.CancelOrResetSecondAlternateGesture();
                    }

                    if (Controller.TransportControl.IsRecordingSecondaryGesture) {
                        ConfigurationManager.CancelOrResetSecondaryGesture();
                    }

                    e.Handled = true;
                }
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control) {
                // Only Ctrl alone matches, so Ctrl+Shift+A does not. Ctrl+A selects all items,
                // while Ctrl+C and Ctrl+V are marked handled with no action taken here.
                if ((e.Key == Key.A) || (e.Key == Key.C) || (e.Key == Key.V)) {
                    switch (e.Key)
                    {
                        case Key.A: ConfigurationManager.SelectAll();       break;
                    }

                    e.Handled = true;
                }
            }
            else if (InputKeys.Contains(e.Key)) {
                // The scroll viewer is needed only by the two paging cases, which pass its current
                // offset and viewport height.
                var view = GetScrollViewer();

                switch (e.Key)
                {
                    case Key.Down:     ConfigurationManager.SelectNextItem();     break;
                    case Key.Up:       ConfigurationManager.SelectPreviousItem(); break;
                    case Key.Home:     ConfigurationManager.SelectFirstItem();    break;
                    case Key.End:      ConfigurationManager.SelectLastItem();     break;
                    case Key.PageDown: ConfigurationManager.SelectNextPage(view.VerticalOffset, view.ViewportHeight);     break;
                    case Key.PageUp:   ConfigurationManager.SelectPreviousPage(view.VerticalOffset, view.ViewportHeight); break;
                    case Key.Delete:   ConfigurationManager.DeleteSelections(this); break;

                    // Escape hides the window through the bound controller Visibility and then
                    // saves the configuration.
                    case Key.Escape:
                        Controller.Visibility = Visibility.Collapsed;
                        ConfigurationManager.Save();
                        break;

                    case Key.Right:
                    case Key.Left:
                        break;
                }

                e.Handled = true;
            }

            // A positive result from ProcessKeyCombo marks the key handled. For an Alt combo that
            // was already handled, a result of 0 sets Handled back to false.
            if (!e.Handled || alt_key_down) {
                e.Handled = Macros.InputHandler.ProcessKeyCombo(e) > 0;
            }
        }

        private void OnMacroEditorVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Focus moves to the main window only when the editor becomes hidden. Nothing happens
            // here when it becomes visible.
            Controller.IsEditorVisible = MacroEditor.IsVisible;

            if (Controller.IsEditorVisible == false) {
                // When the editor itself holds focus, it is briefly made non-focusable while focus
                // moves to the main window, then made focusable again.
                if ((Keyboard.FocusedElement != null) && (Keyboard.FocusedElement == MacroEditor)) {
                    MacroEditor.Focusable = false;
                    Keyboard.Focus(Application.Current.MainWindow);
                    MacroEditor.Focusable = true;
                }
                else {
                    Keyboard.Focus(Application.Current.MainWindow);
                }
            }
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // While the static IsClosing is false, the window closes and also closes the editor if
            // the editor was initialised. While it is true, every close attempt is cancelled.
            if (!IsClosing) {
                if ((MacroEditor != null) && MacroEditor.IsInitialized) {
                    MacroEditor.Close();
                }
            }
            else {
                e.Cancel = true;
            }
        }

        private void OnEditorButtonClicked(object sender, RoutedEventArgs e)
        {
            if (MacroEditor.Owner != this) {
                MacroEditor.Owner = this;
            }

            // Only the first selected item is opened in the editor, and only when that item is not
            // playing.
            if (ConfigurationManager.SelectedItems.Count > 0) {
                var controller = ConfigurationManager.SelectedItems.FirstOrDefault();

                if ((controller != null) && !controller.IsPlaying) {
                    MacroEditorController.Show(controller);
                    MacroEditor.Visibility = Visibility.Visible;
                }
            }

            e.Handled = true;
        }

        private void OnCloseButtonClicked(object sender, RoutedEventArgs e)
        {
            // The close button hides the window rather than closing it. It clears all four
            // gesture-recording flags before updating the transport controls and saving.
            Controller.Visibility = Visibility.Collapsed;
            Controller.TransportControl.IsRecordingAlternateGesture = false;
            Controller.TransportControl.IsRecordingPrimaryGesture   = false;
            Controller.TransportControl.IsRecordingSecondAlternateGesture = false;
            Controller.TransportControl.IsRecordingSecondaryGesture = false;

            ConfigurationManager.UpdateTransportControls();
            ConfigurationManager.Save();

            // Focus is cleared only when this window itself holds it, using the same Focusable
            // toggle as the editor handler.
            if ((Keyboard.FocusedElement != null) && (Keyboard.FocusedElement == this)) {
                Focusable = false;
                Keyboard.Focus(null);
                Focusable = true;
            }

            if (Owner != null) {
                Owner.Activate();
            }

            e.Handled = true;
        }

        private void OnMacroButtonClicked(object sender, RoutedEventArgs e)
        {
            ConfigurationManager.CreateNewMacro("Untitled Macro");
        }

        private void OnFolderButtonClicked(object sender, RoutedEventArgs e)
        {
            ConfigurationManager.CreateNewFolder("Untitled Folder");
        }

        /// <summary>
        /// Each activation adds the two handlers that OnDeactivated removes. The focus call is
        /// queued with BeginInvoke, so it runs after the activation handling has finished.
        /// </summary>
        private void OnActivated(object sender, EventArgs e)
        {
            if (SetFocusOnThis == null) {
                SetFocusOnThis = () => {
                    Keyboard.Focus(this);
                };
            }

            LostKeyboardFocus += OnKeyboardLostFocus;
            Deactivated       += OnDeactivated;
            Dispatcher.BeginInvoke(SetFocusOnThis);
        }

        private void OnPositionerPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Bounds are checked before the window is clamped to the display. For example, on a
            // display 0–1920 wide with Width 400 and Left 1700, 2100 > 1920 moves Left to 1520,
            // and the drag starts only on the next press.
            var d = DisplayManager.PrimaryDisplay.CurrentDisplayMode;
            bool within_bounds = ((Top >= d.Top) && ((Top + this.Height) <= d.Bottom) && 
                                  (Left >= d.Left) && ((Left + this.Width) <= d.Right));

            if (Top < d.Top) {
                Top = d.Top;
            }

            if (Left < d.Left) {
                Left = d.Left;
            }

            if ((Left + this.Width) > d.Right) {
                Left = d.Right - this.Width;
            }

            if ((Top + this.Height) > d.Bottom) {
                Top = d.Bottom - this.Height;
            }

            if (within_bounds) {
                DragMove();
            }

            e.Handled = true;
        }

        private void OnDeactivated(object sender, EventArgs e)
        {
            // Any gesture recording in progress is cancelled when the window loses activation, so
            // recording does not continue in the background.
            var transport_control = ConfigurationManager.TransportController;

            if (transport_control.IsRecordingAlternateGesture || transport_control.IsRecordingPrimaryGesture || 
                transport_control.IsRecordingSecondAlternateGesture || transport_control.IsRecordingSecondaryGesture) {
                if (transport_control.IsRecordingPrimaryGesture) {
                    ConfigurationManager.CancelOrResetPrimaryGesture();
                }

                if (transport_control.IsRecordingAlternateGesture) {
                    ConfigurationManager.CancelOrResetAlternateGesture();
                }

                if (transport_control.IsRecordingSecondaryGesture) {
                    ConfigurationManager.CancelOrResetSecondaryGesture();
                }

                if (transport_control.IsRecordingSecondAlternateGesture) {
                    ConfigurationManager.CancelOrResetSecondAlternateGesture();
                }
            }

            // Removes the handlers added in OnActivated.
            LostKeyboardFocus -= OnKeyboardLostFocus;
            Deactivated       -= OnDeactivated;
        }

        private void OnKeyboardLostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // When keyboard focus goes to no element at all, it is sent to the main window.
            if (Keyboard.FocusedElement == null) {
                Keyboard.ClearFocus();
                Keyboard.Focus(Application.Current.MainWindow);
            }
        }

        private void OnConfigurationScrollRequest(object sender, EventArgs e)
        {
            // The request's sender carries the target position as a double, and other sender types
            // are ignored. For example, with ViewportHeight 10 and VerticalOffset 5, v_max is 15:
            // an origin of 15 scrolls to 6, 20 scrolls to the end, 3 scrolls to 3, and 5–14 leaves
            // the view as it is.
            if (sender is double) {
                var origin = (double)sender;
                var view   = GetScrollViewer();

                if (view != null) {
                    double v_max = view.ViewportHeight + view.VerticalOffset;

                    // A request for the last index scrolls straight to that position, whatever the
                    // viewport shows.
                    if (origin == MacroItems.Items.Count - 1) {
                        view.ScrollToVerticalOffset(origin);
                    }
                    else if (origin == v_max) {
                        view.ScrollToVerticalOffset(view.VerticalOffset + 1);
                    }
                    else if (origin > v_max) {
                        view.ScrollToEnd();
                    }
                    else if (origin < view.VerticalOffset) {
                        view.ScrollToVerticalOffset(origin);
                    }
                }
            }
        }

        private ScrollViewer GetScrollViewer()
        {
            // Kind a cheesy, but ListView doesn't expose this property,
            // so we have to do this:
            if (_ScrollViewer == null) {
                // Assumes the ScrollViewer is the first child of the list's first visual child. If
                // the cast gives null, the field stays null and the lookup is tried again on the
                // next call.
                DependencyObject d = VisualTreeHelper.GetChild(MacroItems, 0);
                _ScrollViewer = VisualTreeHelper.GetChild(d, 0) as ScrollViewer;
            }

            return _ScrollViewer;
        } // End of the GetScrollViewer method.

        private void CreateContextMenu()
        {
            // The menu is built once, and later openings only change the visibility and enabled
            // state of these items.
            MacroItems.ContextMenu = new ContextMenu();

            AddContextMenuItem("Create New Macro", (object sender, RoutedEventArgs args) => {
                ConfigurationManager.CreateNewMacro("Untitled Macro");
            });

            AddContextMenuSeparator();
            AddContextMenuItem("Paste", (object sender, RoutedEventArgs args) => {
                // The click is marked handled before pasting, so it does not travel further up the
                // element tree.
                args.Handled = true;
                ConfigurationManager.Paste();
            });

            AddContextMenuItem("Import", (object sender, RoutedEventArgs args) => {
                ConfigurationManager.ImportConfiguration();
            });

            AddContextMenuItem("Reset Shortcuts", (object sender, RoutedEventArgs args) => {
                ConfigurationManager.ResetShortcuts();
            });
        }

        private void InitializeContextMenu()
        {
            ShowAllContextMenuItems(true);
            EnableAllContextMenuItems(true);

            // Paste is enabled only when there is something to paste and the selected folder is
            // not read-only. Every other item stays enabled.
            EnableMenuItem("Paste", ConfigurationManager.CanPaste && !Controller.SelectedFolder.IsReadOnly);
        }

        private void AddContextMenuSeparator()
        {
            // The separator is not hit-testable, so clicks on it do nothing.
            var separator = new Separator()
            {
                IsHitTestVisible = false,
            };

            Separators.Add(separator);
            MacroItems.ContextMenu?.Items.Add(separator);
        }

        private void AddContextMenuItem(string name, RoutedEventHandler handler)
        {
            var item = new MenuItem() { Header = name };
            if (handler != null) item.Click += handler;
            // The item is registered by name even when the list has no context menu yet, so the
            // lookups by name still find it.
            MenuItems.Add(name, item);

            if ((MacroItems != null) && (MacroItems.ContextMenu != null)) {
                MacroItems.ContextMenu.Items.Add(item);
            }
        }

        /// <summary>
        /// Names that are not registered are ignored.
        /// </summary>
        private void RemoveContextMenuHandler(string name, RoutedEventHandler handler)
        {
            if (MenuItems.ContainsKey(name)) {
                MenuItems[name].Click -= handler;
            }
        }

        private void EnableMenuItem(string name, bool isEnabled)
        {
            // Unknown names and null entries are ignored.
            if (MenuItems.ContainsKey (name) && (MenuItems [name] != null)) {
                MenuItems [name].IsEnabled = isEnabled;
            }
        }

        private void ShowMenuItem(string name, bool isVisible)
        {
            var visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
            // Unknown names are ignored.
            if (MenuItems.ContainsKey(name)) {
                MenuItems[name].Visibility = visibility;
            }
        }

        private void ShowAllContextMenuItems(bool isVisible)
        {
            var visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
            foreach (var menu_item in MenuItems) {
                menu_item.Value.Visibility = visibility;
            }

            // Separators are shown or hidden along with the items, but EnableAllContextMenuItems
            // changes menu items only.
            foreach (var separator in Separators) {
                separator.Visibility = visibility;
            }
        }

        private void EnableAllContextMenuItems(bool isEnabled)
        {
            foreach (var menu_item in MenuItems) {
                menu_item.Value.IsEnabled = isEnabled;
            }
        }
    }
}
