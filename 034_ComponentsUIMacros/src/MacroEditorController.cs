using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;

using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Shortcuts;

using Framework.UI;
using Framework.UI.Graphics;


namespace Components.UI.Macros
{
    /// <summary>
    /// Class used to model a "macro engine argument". Arguments have a key and a value each.
    /// </summary>
    public sealed class ShortcutArg : BaseNotifier
    {
        string _Key;
        string _Value;


        /// <summary>
        /// Getter/setter for the Key associated to the ShortcutArg.
        /// </summary>
        public string Key
        {
            get
            {
                string result = String.Empty;
                lock ( SyncObject )
                {
                    result = _Key;
                }
                return ( result );
            }
            set
            {
                // The old value is read through the locking getter before the write, so the
                // comparison below sees a consistent snapshot; the notification itself is raised
                // outside the lock.
                string oldValue = this.Key;

                lock ( SyncObject )
                {
                    _Key = value;
                }

                if ( ForceNotification || this.Key != oldValue )
                {
                    NotifyPropertyChanged( "Key" );
                }
            }
        }

        /// <summary>
        /// Getter/setter for the Value associated to the ShortcutArg.
        /// </summary>
        public string Value
        {
            get
            {
                string result = String.Empty;
                lock ( SyncObject )
                {
                    result = _Value;
                }
                return ( result );
            }
            set
            {
                // The comparison below is made against the fixed-up value, so assigning a string
                // that differs only in stripped control characters raises no notification unless
                // ForceNotification is set.
                string oldValue = this.Value;

                lock ( SyncObject )
                {
                    _Value = PerformValueFixup( value );
                }

                if ( ForceNotification || this.Value != oldValue )
                {
                    NotifyPropertyChanged( "Value" );
                }
            }
        }


        /// <summary>
        /// Default constructor for this class.
        /// </summary>
        public ShortcutArg()
            : this( String.Empty, String.Empty )
        {
        }

        /// <summary>
        /// Constructor for this class with the key specified.
        /// </summary>
        /// <param name="key">Key to be associated to the ShortcutArg.</param>
        public ShortcutArg( string key )
            : this( key, String.Empty )
        {
        }

        /// <summary>
        /// Constructor for this class with the key and the value specified.
        /// </summary>
        /// <param name="key">Key to be associated to the ShortcutArg.</param>
        /// <param name="value">Value to be associated to the ShortcutArg.</param>
        public ShortcutArg( string key, string value )
        {
            // The constructor writes the fields directly, so no change notification is raised and
            // the value is not fixed up: a value passed here may still hold control characters.
            _Key   = key;
            _Value = value;
        }

        /// <summary>
        /// Null and empty input both become String.Empty. Control characters are dropped except CR
        /// and LF, so multi-line values survive; for example "a\tb\r\nc" becomes "ab\r\nc".
        /// </summary>
        string PerformValueFixup( string newValue )
        {
            StringBuilder fixup;

            if ( String.IsNullOrEmpty( newValue ) )
            {
                return ( String.Empty );
            }

            // Clean up the new value so it can't contain non-printable characters.

            fixup = new StringBuilder( newValue.Length + 1 );
            lock ( SyncObject )
            {
                foreach ( char ch in newValue )
                {
                    if ( Char.IsControl( ch ) && ch != '\r' && ch != '\n' )
                    {
                        continue;
                    }

                    fixup.Append( ch );
                }
            }

            return ( fixup.ToString() );
        }
    }


    /// <summary>
    /// Class used to model a macro editor.
    /// </summary>
    public sealed class MacroEditorController : BaseNotifier
    {
        #region Events

        /// <summary>
        /// Notify observers that the playing state has been modified.
        /// </summary>
        public event EventHandler IsPlayingChanged;

        /// <summary>
        /// Notify observers that the recording state has been modified.
        /// </summary>
        public event EventHandler IsRecordingChanged;

        #endregion


        private string _Title;
        private bool _IsApplyEnabled = false;

        private System.Windows.Visibility _Visibility;


        /// <summary>
        /// Getter/setter for the title of the editor.
        /// </summary>
        public string Title
        {
            get
            {
                string result = String.Empty;
                lock ( SyncObject )
                {
                    result = _Title;
                }
                return ( result );
            }
            set
            {
                string oldValue = this.Title;

                lock ( SyncObject )
                {
                    _Title = value;
                }

                // The title always notifies, even when unchanged, unlike the other properties,
                // which compare against the old value.
                NotifyPropertyChanged( "Title" );
            }
        }


        /// <summary>
        /// Getter/setter for whether the editor has been enabled.
        /// </summary>
        public bool IsApplyEnabled
        {
            get
            {
                bool result = false;
                lock ( SyncObject )
                {
                    result = _IsApplyEnabled;
                }
                return ( result );
            }
            set
            {
                bool oldValue = this.IsApplyEnabled;

                lock ( SyncObject )
                {
                    _IsApplyEnabled = value;
                }

                if ( ForceNotification || this.IsApplyEnabled != oldValue )
                {
                    NotifyPropertyChanged( "IsApplyEnabled" );
                }
            }
        }


        /// <summary>
        /// Getter/setter for the top coordinate of the editor in the application.
        /// </summary>
        public double Top
        {
            get;
            set;
        }

        /// <summary>
        /// Getter/setter for the left coordinate of the editor in the application.
        /// </summary>
        public double Left
        {
            get;
            set;
        }

        /// <summary>
        /// Getter/setter for the width of the application.
        /// </summary>
        public double Width
        {
            get;
            set;
        }

        /// <summary>
        /// Getter/setter for the height of the application.
        /// </summary>
        public double Height
        {
            get;
            set;
        }


        /// <summary>
        /// Getter/setter for the visibility of the application.
        /// </summary>
        public System.Windows.Visibility Visibility
        {
            get
            {
                System.Windows.Visibility result = System.Windows.Visibility.Collapsed;
                lock ( SyncObject )
                {
                    result = _Visibility;
                }
                return ( result );
            }
            set
            {
                System.Windows.Visibility oldValue = this.Visibility;

                lock ( SyncObject )
                {
                    _Visibility = value;
                }

                // Collapsing the editor detaches its handlers from the reference macro, so a
                // hidden editor stops mirroring commands and forwarding play and record state.
                if ( ForceNotification || this.Visibility != oldValue )
                {
                    NotifyPropertyChanged( "Visibility" );

                    // Clear the current references to any registered / controlled collections.

                    if ( this.Visibility == System.Windows.Visibility.Collapsed )
                    {
                        // Only the handlers are removed here; Reference itself is kept, so a later
                        // ReferenceCollectionChange can reattach them.
                        this.ClearReferences();
                    }
                }
            }
        }

        /// <summary>
        /// Getter/setter for the startup location of the application.
        /// </summary>
        public System.Windows.WindowStartupLocation StartLocation
        {
            get;
            set;
        }

        /// <summary>
        /// Getter/setter for the reference collection of this class.
        /// </summary>
        public MacroController Reference
        {
            get;
            private set;
        }

        /// <summary>
        /// Getter/setter for the currently worked-on commands.
        /// </summary>
        public ObservableCollection< ShortcutEntry > Commands
        {
            get;
            private set;
        }

        /// <summary>
        /// Getter/setter for the untouched original commands.
        /// </summary>
        public ObservableCollection< ShortcutEntry > OriginalCommands
        {
            get;
            private set;
        }


        /// <summary>
        /// Convenience property for accessing the transport (playback/recording) control associated with this class.
        /// </summary>
        public TransportController TransportControl
        {
            get
            {
                return ( ConfigurationManager.TransportController );
            }
        }


        /// <summary>
        /// Default constructor for this class.
        /// </summary>
        public MacroEditorController()
        {
            // Top, Left, Width and Height are plain auto-properties and raise no change
            // notification; bindings only see values set before they read them.
            this.Top                            = 0.0;
            this.Left                           = 0.0;
            this.Width                          = 0.0;
            this.Height                         = 0.0;

            this.Title                          = String.Empty;
            this.IsApplyEnabled                 = false;
            // Starting collapsed makes a new editor hidden until Show is called.
            this.Visibility                     = System.Windows.Visibility.Collapsed;

            this.Commands                       = new ObservableCollection< ShortcutEntry >();
            this.OriginalCommands               = new ObservableCollection< ShortcutEntry >();
        }


        /// <summary>
        /// Method is used to show a recording "reference" to this editor.
        /// </summary>
        /// <param name="reference">Reference collection to be displayed.</param>
        public void Show( MacroController reference )
        {
            if ( reference == null )
            {
                return;
            }

            this.Title       = reference.Name;
            // The reference is stopped before its commands are copied, so the snapshot below is
            // not taken while the macro is still playing or recording.
            reference.Stop();

            // Handlers on the previously shown reference are detached before the collections are
            // rebuilt, so its changes cannot add to the new lists.
            this.DereferenceCollectionChange();

            this.Commands.Clear();
            this.OriginalCommands.Clear();

            // Commands receives deep copies, down to each argument, so edits never touch the
            // macro; OriginalCommands keeps the macro's own entries for comparison. Entries with
            // an empty key are skipped in both lists, so the two stay index-aligned.
            foreach ( ShortcutEntry command in reference.Commands )
            {
                ShortcutEntry entry = new ShortcutEntry();
                    entry.TimeCode = command.TimeCode;
                    entry.Key      = command.Key;
                    entry.Value    = command.Value;
                    foreach ( ShortcutArg arg in command.EntryCollection )
                    {
                        entry.EntryCollection.Add( new ShortcutArg( arg.Key, arg.Value ) );
                    }

                    if ( !String.IsNullOrEmpty( entry.Key ) )
                    {
                        this.Commands.Add( entry );
                        this.OriginalCommands.Add( command );
                    }
            }

            // ClearReferences and DereferenceCollectionChange both detach from the old Reference
            // before the new one is assigned; removing a handler that is not attached is harmless.
            this.ClearReferences();
            this.Reference = reference;
            this.ReferenceCollectionChange();

            // Visibility is set last, so the editor only shows once the lists and subscriptions
            // are complete.
            this.Visibility = System.Windows.Visibility.Visible;
        }


        /// <summary>
        /// Method is used to capture the state of this class and store it to an active session handler.
        /// </summary>
        /// <param name="session">SessionHandler object to be used.</param>
        public void Serialize( SessionHandler session )
        {
            if ( session == null )
            {
                return;
            }

            session.SetAttribute

            (
                "WindowTop", FixedConvert.ToString( this.Top ), "CommandEditor_Settings", false
            );

            session.SetAttribute
            (
                "WindowLeft",   FixedConvert.ToString( this.Left ),     "CommandEditor_Settings", false
            );

            session.SetAttribute
            (
                "WindowWidth",  FixedConvert.ToString( this.Width ),    "CommandEditor_Settings", false
            );

            session.SetAttribute
            (
                "WindowHeight", FixedConvert.ToString( this.Height ),    "CommandEditor_Settings", false
            );
        }

        /// <summary>
        /// Method is used to set some default states for this class using the specified session handler.
        /// </summary>
        /// <param name="session">SessionHandler object to be used.</param>
        public void LoadDefaults( SessionHandler session )
        {
            string topValue;
            string leftValue;
            string widthValue;
            string heightValue;

            if ( session == null || DisplayManager.PrimaryDisplay == null )
            {
                return;
            }

            // Try to configure a valid startup position and size for the editor window.

            this.StartLocation = System.Windows.WindowStartupLocation.Manual;

            // The primary display's bounds supply the fallback position and the upper limit for
            // the restored size.
            System.Drawing.Rectangle bounds    = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Bounds;
            double                   top       = bounds.Y;
            double                   left      = bounds.X;
            double                   width     = 640.0;
            double                   height    = 400.0;
            double                   minWidth  = 480.0;
            // Defaults of 640 by 400 apply only when nothing was saved; a saved size is raised to
            // at least 480 by 488 and then cut to the display size, so the minimum height applies
            // to saved values only.
            double                   minHeight = 488.0;

            topValue    = session.GetAttribute( "WindowTop",    "CommandEditor_Settings" );
            leftValue   = session.GetAttribute( "WindowLeft",   "CommandEditor_Settings" );
            widthValue  = session.GetAttribute( "WindowWidth",  "CommandEditor_Settings" );
            heightValue = session.GetAttribute( "WindowHeight", "CommandEditor_Settings" );

            if ( !String.IsNullOrEmpty( topValue ) )
            {
                top = Framework.UI.FixedConvert.ToDouble( topValue );
            }
            if ( !String.IsNullOrEmpty( leftValue ) )
            {
                left = Framework.UI.FixedConvert.ToDouble( leftValue );
            }
            if ( !String.IsNullOrEmpty( widthValue ) )
            {
                width = Math.Max( minWidth, Framework.UI.FixedConvert.ToDouble( widthValue ) );
                // The display size wins over the minimum: on a display narrower than 480, the
                // width ends up equal to the display width.
                width = Math.Min( width, bounds.Width );
            }
            if ( !String.IsNullOrEmpty( heightValue ) )
            {
                height = Math.Max( minHeight, Framework.UI.FixedConvert.ToDouble( heightValue ) );
                height = Math.Min( height, bounds.Height );
            }

            // A position on or before the display's top or left edge, including a missing one, is
            // treated as invalid, and the window is centred. For example, with bounds at 0,0 sized
            // 1920 by 1080 and a 640 by 400 window, top is 340 and left is 640.
            if ( top <= bounds.Y || left <= bounds.X )

            {
                // Adding bounds.Top and bounds.Left before halving centres correctly only when the
                // display origin is at zero; for a non-zero origin the offset is halved too.
                top  = ( bounds.Top + bounds.Height - height ) / 2.0;
                left = ( bounds.Left + bounds.Width - width ) / 2.0;
            }

            this.Top    = top;
            this.Left   = left;

            this.Width  = width;
            this.Height = height;
        }

        /// <summary>
        /// Unlike DereferenceCollectionChange, this is private and is called when the editor
        /// collapses as well as from Show.
        /// </summary>
        void ClearReferences()
        {
            if ( this.Reference != null )
            {
                this.Reference.IsPlayingChanged -= OnRefrenceIsPlayingChanged;
                this.Reference.IsRecordingChanged -= OnReferenceIsRecordingChanged;
                this.Reference.Commands.CollectionChanged -= OnReferenceCollectionChanged;
            }
        }

        /// <summary>
        /// Method handles the housekeeping needed when a reference collection is being serviced by this class.
        /// </summary>
        public void ReferenceCollectionChange()
        {
            if ( this.Reference == null )
            {
                return;
            }

            // Detaching first keeps each handler attached only once, even when this method is
            // called repeatedly for the same reference.
            this.DereferenceCollectionChange();

            this.Reference.IsPlayingChanged += OnRefrenceIsPlayingChanged;
            this.Reference.IsRecordingChanged += OnReferenceIsRecordingChanged;
            this.Reference.Commands.CollectionChanged += OnReferenceCollectionChanged;
        }

        /// <summary>
        /// Method handles the housekeeping needed when a reference collection is no longer being serviced by this class.
        /// </summary>
        public void DereferenceCollectionChange()
        {
            if ( this.Reference == null )
            {
                return;
            }

            this.Reference.IsPlayingChanged -= OnRefrenceIsPlayingChanged;
            this.Reference.IsRecordingChanged -= OnReferenceIsRecordingChanged;
            this.Reference.Commands.CollectionChanged -= OnReferenceCollectionChanged;
        }
    

        void OnRefrenceIsPlayingChanged( object sender, EventArgs e )
        {
            // The editor's own event is raised with the editor as sender, so observers never see
            // the reference macro directly. Off the UI thread it is queued to the dispatcher and
            // returns before the handlers run.
            if ( this.IsPlayingChanged != null )
            {
                if ( UIDispatcher.CheckAccess() )
                {
                    this.IsPlayingChanged( this, e );
                }
                else
                {
                    UIDispatcher.BeginInvoke( this.IsPlayingChanged, new object[] { this, e } );
                }
            }
        }

        void OnReferenceIsRecordingChanged( object sender, EventArgs e )
        {
            if ( this.IsRecordingChanged != null )
            {
                if ( UIDispatcher.CheckAccess() )
                {
                    this.IsRecordingChanged( this, e );
                }
                else
                {
                    UIDispatcher.BeginInvoke( this.IsRecordingChanged, new object[] { this, e } );
                }
            }
        }


        void OnReferenceCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            // Additions are copied one by one and appended; any other action (remove, replace,
            // move, reset) rebuilds Commands from the reference, so edits in the working copies
            // are lost. OriginalCommands is not updated by either path.
            if ( e.Action == NotifyCollectionChangedAction.Add )
            {
                foreach ( object obj in e.NewItems )
                {
                    // Items that are not ShortcutEntry objects are ignored, as are entries with an
                    // empty key.
                    if ( obj is ShortcutEntry )
                    {
                        ShortcutEntry entryReference = (ShortcutEntry)obj;
                        ShortcutEntry entry          = new ShortcutEntry();

                        entry.Key      = entryReference.Key;
                        entry.Value    = entryReference.Value;
                        entry.TimeCode = entryReference.TimeCode;
                        foreach ( ShortcutArg arg in entryReference.EntryCollection )
                        {
                            entry.EntryCollection.Add( new ShortcutArg( arg.Key, arg.Value ) );
                        }

                        if ( !String.IsNullOrEmpty( entry.Key ) )
                        {
                            this.Commands.Add( entry );
                        }
                    }
                }
            }

            else
            {
                this.Commands.Clear();
                // This runs on the thread that raised the event; Commands is changed there
                // directly, without going through the dispatcher.
                foreach ( ShortcutEntry command in this.Reference.Commands )
                {
                    ShortcutEntry entryNew = new ShortcutEntry();

                    entryNew.TimeCode = command.TimeCode;
                    entryNew.Key      = command.Key;
                    entryNew.Value    = command.Value;
                    foreach ( ShortcutArg arg in command.EntryCollection )
                    {
                        entryNew.EntryCollection.Add( new ShortcutArg( arg.Key, arg.Value ) );
                    }

                    if ( !String.IsNullOrEmpty( entryNew.Key ) )
                    {
                        this.Commands.Add( entryNew );
                    }
                }
            }
        }
    }
}
