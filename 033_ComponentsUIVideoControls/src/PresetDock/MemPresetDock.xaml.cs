/*
 * Code-behind for a WPF dock of memory presets that slides on and off with the "SlideOn" and
 * "SlideOff" storyboards. Pointer movement, two delay timers and whether a rename text box or
 * context menu is open decide when the dock moves. m_AnimatingState and the timer fields are
 * shared by every open and close path, so a pending open or slide-off is cancelled or reused
 * rather than stacked. Click handlers take the MemPreset from the clicked element's DataContext
 * and forward it to the MemPresetDockModel held in the control's DataContext, which a change of
 * Model sets.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Components.UI.Controls;
using Framework.UI;

namespace Components.UI.VideoControls.PresetDock
{
    public partial class MemPresetDock
    {
        /// <summary>
        /// Registers Model with OnModelChanged as its change callback, so assigning a model also
        /// replaces the control's DataContext.
        /// </summary>
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register( "Model", typeof( MemPresetDockModel ), typeof( MemPresetDock ), new PropertyMetadata( null, OnModelChanged ) );

        public MemPresetDockModel Model
        {
            get { return (MemPresetDockModel) GetValue( ModelProperty ); }
            set { SetValue( ModelProperty, value ); }
        }

        /// <summary>
        /// Raised only from OpenDock, and only when a slide-on actually starts; sliding off raises
        /// nothing.
        /// </summary>
        public event EventHandler DockOpenChanged;

        #region constructors

        public MemPresetDock()
        {
            InitializeComponent();
        }

         #endregion

        #region public variables

        /// <summary>
        /// Defaults to 3 and has no change callback in this code.
        /// </summary>
        public static readonly DependencyProperty NumRowsProperty = DependencyProperty.Register(
            "NumRows",
            typeof(int),
            typeof(MemPresetDock),
            new PropertyMetadata( 3 ) );

        public static readonly DependencyProperty NumColumnsProperty = DependencyProperty.Register(
            "NumColumns",
            typeof(int),
            typeof(MemPresetDock),
            new PropertyMetadata( 3 ) );

        public static readonly DependencyProperty HasContextMenuProperty = DependencyProperty.Register(
            "HasContextMenu",
            typeof(bool),
            typeof(MemPresetDock),
            new PropertyMetadata( true ) );

        public static readonly DependencyProperty HasGearProperty = DependencyProperty.Register(
            "HasGear",
            typeof(bool),
            typeof(MemPresetDock),
            new PropertyMetadata( false ) );

        public int NumRows
        {
            get { return (int)GetValue( NumRowsProperty ); }
            set { SetValue( NumRowsProperty, value ); }
        }

        public int NumColumns
        {
            get { return (int)GetValue( NumColumnsProperty ); }
            set { SetValue( NumColumnsProperty, value ); }
        }

        public bool HasContextMenu
        {
            get { return (bool)GetValue( HasContextMenuProperty ); }
            set { SetValue( HasContextMenuProperty, value ); }
        }

        public bool HasGear
        {
            get { return (bool)GetValue( HasGearProperty ); }
            set { SetValue( HasGearProperty, value ); }
        }

        #endregion

        #region animations

        /// <summary>
        /// CloseDelay is the wait before a requested slide-off runs; OpenDelay is the wait between
        /// the first pointer move over the bin and opening.
        /// </summary>
        public static readonly TimeSpan CloseDelay = TimeSpan.FromMilliseconds( 300 );
        public static readonly TimeSpan OpenDelay = TimeSpan.FromMilliseconds( 150 );
        /// <summary>
        /// Records which storyboard was last started, so OpenDock and the slide-off paths can skip
        /// a move that is already in effect.
        /// </summary>
        private AnimatingState m_AnimatingState = AnimatingState.NotAnimating;
        /// <summary>
        /// MouseOverSpace compares the absolute X offset from Preset_Dock against this value, so
        /// the zone covers 310 units on both sides of the dock's left edge.
        /// </summary>
        public const double SlidingPresetsTriggerDistance = 310;
        private DispatcherTimer m_OpenTimer;
        private DispatcherTimer m_OpenTimerForContextMenu;
        private DispatcherTimer m_SlideOffTimer;

        /// <summary>
        /// m_IsComboBoxOpen holds the state for IsContextMenuOpen; IsSubControlOpen is true while
        /// either flag is set.
        /// </summary>
        private bool m_IsTextBoxOpen;
        private bool m_IsComboBoxOpen;
        public bool IsSubControlOpen { get { return m_IsTextBoxOpen || m_IsComboBoxOpen; } }
        public bool IsTextBoxOpen
        {
            get { return m_IsTextBoxOpen; }
            set
            {
                // Compares the combined state before and after, so the dock reacts only when the
                // OR changes: opening the text box while a menu is already open leaves it true and
                // returns.
                var wasOpen = IsSubControlOpen;
                m_IsTextBoxOpen = value;
                if (wasOpen == IsSubControlOpen)
                {
                    return; // no change
                }

                if (IsSubControlOpen)
                {
                    OpenDock();
                }
                else
                {
                    ClearDockAnim();
                }
            }
        }
        public bool IsContextMenuOpen
        {
            get { return m_IsComboBoxOpen; }
            set
            {
                var wasOpen = IsSubControlOpen;
                m_IsComboBoxOpen = value;
                if (wasOpen == IsSubControlOpen)
                {
                    return; // no change
                }

                if (IsSubControlOpen)
                {
                    OpenDock();
                }
                else if (!IsMouseOver)
                {
                    // Unlike the text box setter, closing the menu starts a slide-off only when
                    // the pointer is outside the control, so the dock stays out while the user is
                    // still over it.
                    ClearDockAnim();
                }
            }
        }

        public void OpenDock()
        {
            // A pending slide-off is cancelled first, so reopening within CloseDelay keeps the
            // dock out even when it is already On.
            if (m_SlideOffTimer != null)
            {
                m_SlideOffTimer.Stop();
                m_SlideOffTimer = null;
            }
            // Already On means the storyboard is not restarted and DockOpenChanged is not raised
            // again.
            if (m_AnimatingState == AnimatingState.On)
            {
                return;
            }

            var sb = FindResource( "SlideOn" ) as Storyboard;
            if (sb != null)
            {
                sb.Begin();
            }

            m_AnimatingState = AnimatingState.On;
            OnDockOpenChanged(EventArgs.Empty);
        }

        private void OnDockOpenChanged(EventArgs e)
        {
            // Handlers receive a new EventArgs, not the argument passed in.
            var handler = DockOpenChanged;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        public void ClearDockAnim()
        {
            // Stopping a pending open first means leaving before OpenDelay elapses prevents the
            // dock from opening at all.
            if (m_OpenTimer != null)
            {
                m_OpenTimer.Stop();
                m_OpenTimer = null;
            }

            // Returns while a sub-control is open, when a slide-off is already scheduled, or when
            // already Off. Otherwise ProcessClearDock runs after CloseDelay, for example 300 ms
            // after the pointer leaves.
            if (IsSubControlOpen || m_SlideOffTimer != null || m_AnimatingState == AnimatingState.Off)
            {
                return; // already handled or not needed
            }

            m_SlideOffTimer = new DispatcherTimer { Interval = CloseDelay };
            m_SlideOffTimer.Tick += ( sndr, ee ) =>
                {
                    // Rechecked on the tick because a text box or menu may have opened during the
                    // delay.
                    if (!IsSubControlOpen)
                    {
                        ProcessClearDock();
                    }
                    ((DispatcherTimer)sndr).Stop(); // This is a "one-time" timer.
                    // Clearing the field lets a later ClearDockAnim schedule a new slide-off.
                    m_SlideOffTimer = null;
                };
            m_SlideOffTimer.Start();
        }

        private void ProcessClearDock()
        {
            // Also declines while the pointer is over Preset_Dock, so a tick that fires after the
            // pointer came back does nothing.
            if (m_AnimatingState == AnimatingState.Off || IsSubControlOpen || Preset_Dock.IsMouseOver)
            {
                return;
            }

            var sb = FindResource( "SlideOff" ) as Storyboard;
            if (sb != null)
            {
                sb.Begin();
            }

            m_AnimatingState = AnimatingState.Off;
        }

        public void MouseOverSpace( object sender, MouseEventArgs e )
        {
            // For example, X = -200 gives 200 < 310 and opens the dock; X = 400 requests a
            // slide-off unless a text box or menu is open.
            if (Math.Abs( e.GetPosition( Preset_Dock ).X ) < SlidingPresetsTriggerDistance
                || IsSubControlOpen)
            {
                OpenDock();
            }
            else
            {
                ClearDockAnim();
            }
        }

        public void OnPresetBinMouseMove( object sender, MouseEventArgs e )
        {
            // Starts the timer only when none is pending, so repeated moves do not push the open
            // back; the dock opens 150 ms after the first move unless ClearDockAnim cancels it.
            if (m_OpenTimer == null)
            {
                m_OpenTimer = new DispatcherTimer { Interval = OpenDelay };
                m_OpenTimer.Tick += ( timerSender, timerArgs ) =>
                    {
                        OpenDock();
                        // The field may already be null if ClearDockAnim ran, so it is checked
                        // before stopping.
                        if (m_OpenTimer != null)
                        {
                            m_OpenTimer.Stop(); // This is a "one-time" timer.
                        }
                        m_OpenTimer = null;
                    };
                m_OpenTimer.Start();
            }
        }

        private void OnPresetBinMouseLeave(object sender, MouseEventArgs e)
        {
            ClearDockAnim();
        }
        #endregion

        #region handle responses to the saved presets

        private void OnSaveClicked( object sender, RoutedEventArgs e )
        {
            // The preset comes from the button's DataContext; the cast gives null for any other
            // item type, and that null is still forwarded to the model. The event is marked
            // handled so it stops bubbling.
            var memPreset = ((FrameworkElement)sender).DataContext as MemPreset;
            ((MemPresetDockModel)DataContext).ProcessSaveRequested( memPreset );
            e.Handled = true;
        }

        private void OnGearClicked( object sender, RoutedEventArgs e )
        {
            var memPreset = ((FrameworkElement)sender).DataContext as MemPreset;
            ((MemPresetDockModel)DataContext).ProcessGearRequested( memPreset );
            e.Handled = true;
        }

        private void OnDefaultPresetClicked( object sender, RoutedEventArgs e )
        {
            var memPreset = ((FrameworkElement)sender).DataContext as MemPreset;
            ((MemPresetDockModel)DataContext).ProcessDefaultRequested( memPreset );
            e.Handled = true;
        }

        private void OnImportPresetClicked( object sender, RoutedEventArgs e )
        {
            var memPreset = ((FrameworkElement)sender).DataContext as MemPreset;
            ((MemPresetDockModel)DataContext).ProcessImportRequested( memPreset );
            e.Handled = true;
        }

        private void OnExportPresetClicked( object sender, RoutedEventArgs e )
        {
            var memPreset = ((FrameworkElement)sender).DataContext as MemPreset;
            ((MemPresetDockModel)DataContext).ProcessExportRequested( memPreset );
            e.Handled = true;
        }

        private void OnClearPresetClicked( object sender, RoutedEventArgs e )
        {
            var memPreset = ((FrameworkElement)sender).DataContext as MemPreset;
            ((MemPresetDockModel)DataContext).ProcessClearRequested( memPreset );
            e.Handled = true;
        }

        private void OnMemPresetMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A left press loads the preset when its saved XML file exists; otherwise it saves
            // into that slot. A null preset forwards nothing, but the event is still handled.
            var memPreset = ((FrameworkElement)sender).DataContext as MemPreset;
            if (memPreset != null)
            {
                if (File.Exists( memPreset.SavedXmlFilename ))
                {
                    ((MemPresetDockModel)DataContext).ProcessLoadRequested( memPreset );
                }
                else
                {
                    ((MemPresetDockModel)DataContext).ProcessSaveRequested( memPreset );
                }
            }
            e.Handled = true;
        }

         private void OnMemPresetRightMouseDown( object sender, MouseButtonEventArgs e )
         {
             var memPreset = ((FrameworkElement)sender).DataContext as MemPreset;
             // Sets the dock's own menu flag, which opens the dock on transition, and also marks
             // the preset itself as having its menu open.
             IsContextMenuOpen = true; // "opening" event
             memPreset.IsContextMenuOpen = true;
             e.Handled = true;
         }

         // Renaming a preset
         private void OnRenamePresetClicked(object sender, RoutedEventArgs e)
         {
             // Finds the preset's text box. If its container is not generated, it returns without
             // marking the event handled. Otherwise it shows the box, flags it open so the dock
             // stays out, and sets both logical and keyboard focus.
             var memPreset = ((FrameworkElement)sender).DataContext as MemPreset;
             var textBox = GetClickAwayTextBoxForMemPreset(memPreset);
             if (textBox == null)
             {
                 return;
             }

             textBox.Visibility = Visibility.Visible;
             IsTextBoxOpen = true;
             textBox.Focus();
             System.Windows.Input.Keyboard.Focus(textBox);
             // When the box loses focus, the model's SpoofRenameShortcut is called with the preset
             // being renamed.
             textBox.LostFocus += ( lostFocusSender, lostFocusArgs ) =>
                 {
                     Model.SpoofRenameShortcut(memPreset);
                 };


             e.Handled = true;
         }

          private void OnContextMenuOpened( object sender, RoutedEventArgs e )
         {
             // Marks the menu open at once, then starts a one-shot 200 ms timer. The timer sets
             // the flag again and opens the dock, so a close that arrives within that window is
             // overridden.
             IsContextMenuOpen = true; // "opening" event
             // Stopping any earlier timer prevents a second pending tick from the same handler.
             if (m_OpenTimerForContextMenu != null)
             {
                 m_OpenTimerForContextMenu.Stop();
             }
             m_OpenTimerForContextMenu = new DispatcherTimer();
             m_OpenTimerForContextMenu.Interval = TimeSpan.FromMilliseconds( 200 );
             m_OpenTimerForContextMenu.Tick += ((sndr, ee) =>
                 {
                     IsContextMenuOpen = true; // "opening" event
                     OpenDock();
                     m_OpenTimerForContextMenu.Stop(); // This is a "one-time" timer.
                 });
             m_OpenTimerForContextMenu.Start();
         }

         private void OnContextMenuClosed( object sender, RoutedEventArgs e )
         {
             // Closing clears the menu flag; the dock slides off only if the text box is also
             // closed and the pointer is outside.
             IsContextMenuOpen = false; // "closed" event
         }

         private ClickAwayTextBox GetClickAwayTextBoxForMemPreset(MemPreset memPreset)
         {
             ClickAwayTextBox textBox = null;
             // ContainerFromItem returns null when the item's container has not been generated,
             // giving a null result.
             var itemsControlChild = TheItemsControl.ItemContainerGenerator.ContainerFromItem( memPreset ) as ContentPresenter;
             if (itemsControlChild != null)
             {
                 // Takes the first ClickAwayTextBox among the container's visual descendants.
                 var textBoxList = WpfUtilities.FindVisualChildren<ClickAwayTextBox>( itemsControlChild );
                 if (textBoxList.Count() > 0)
                 {
                     textBox = textBoxList.First();
                 }
             }
             return textBox;
         }

         public void OnTextEntryFinishedEditing(object sender, FinishedEditingEventArgs e)
         {
             // Hides the finished text box and clears the text box flag, which lets the dock slide
             // off if no menu is open.
             if (!(sender is ClickAwayTextBox)) return;
             (sender as ClickAwayTextBox).Visibility = Visibility.Collapsed;
             IsTextBoxOpen = false;
         }

        #endregion

        /// <summary>
        /// Copies Model into DataContext, so bindings and the click handlers' casts use the new
        /// model; a null Model sets DataContext to null.
        /// </summary>
        private static void OnModelChanged( object sender, DependencyPropertyChangedEventArgs e )
        {
            ( sender as MemPresetDock ).DataContext = ( sender as MemPresetDock ).Model;
        }
    }
}
