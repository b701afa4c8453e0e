using System;
using System.Collections.ObjectModel;
using System.Windows;

using Components.UI.Controls;


namespace Components.UI.Macros
{
    /// <summary>
    /// Class used to model a macro explorer.
    /// </summary>
    public sealed class MacroExplorerController : BaseNotifier
    {
        private double _Top;
        private double _Left;

        private double _Width;
        private double _Height;

        private bool _EnableEditor;
        private bool _EditorVisible;

        private System.Windows.Visibility _Visibility;


        /// <summary>
        /// Getter/setter for the left coordinate of the explorer window.
        /// </summary>
        public double X
        {
            get
            {
                // NaN is only the initial value of the local; the field is always returned.
                double result = Double.NaN;
                lock ( SyncObject )
                {
                    result = _Left;
                }
                return ( result );
            }
            set
            {
                double oldValue = this.X;

                lock ( SyncObject )
                {
                    _Left = value;
                }

                if ( ForceNotification || this.X != oldValue )
                {
                    NotifyPropertyChanged( "X" );
                }
            }
        }

        /// <summary>
        /// Getter/setter for the top coordinate of the explorer window.
        /// </summary>
        public double Y
        {
            get
            {
                double result = Double.NaN;
                lock ( SyncObject )
                {
                    result = _Top;
                }
                return ( result );
            }
            set
            {
                double oldValue = this.Y;

                lock ( SyncObject )
                {
                    _Top = value;
                }

                if ( ForceNotification || this.Y != oldValue )
                {
                    NotifyPropertyChanged( "Y" );
                }
            }
        }


        /// <summary>
        /// Getter/setter for the width of the explorer window.
        /// </summary>
        public double Width
        {
            get
            {
                double result = Double.NaN;
                lock ( SyncObject )
                {
                    result = _Width;
                }
                return ( result );
            }
            set
            {
                double oldValue = this.Width;

                lock ( SyncObject )
                {
                    _Width = value;
                }

                if ( ForceNotification || this.Width != oldValue )
                {
                    NotifyPropertyChanged( "Width" );
                }
            }
        }

        /// <summary>
        /// Getter/setter for the height of the explorer window.
        /// </summary>
        public double Height
        {
            get
            {
                double result = Double.NaN;
                lock ( SyncObject )
                {
                    result = _Height;
                }
                return ( result );
            }
            set
            {
                double oldValue = this.Height;

                lock ( SyncObject )
                {
                    _Height = value;
                }

                if ( ForceNotification || this.Height != oldValue )
                {
                    NotifyPropertyChanged( "Height" );
                }
            }
        }


        /// <summary>
        /// Getter/setter for whether the editor is visible (inside an explorer window).
        /// </summary>
        public bool IsEditorVisible
        {
            get
            {
                bool result = false;
                lock ( SyncObject )
                {
                    result = _EditorVisible;
                }
                return ( result );
            }
            set
            {
                bool oldValue = this.IsEditorVisible;

                lock ( SyncObject )
                {
                    _EditorVisible = value;
                }

                if ( ForceNotification || this.IsEditorVisible != oldValue )
                {
                    NotifyPropertyChanged( "IsEditorVisible" );
                }
            }
        }

        /// <summary>
        /// Getter/setter for whether the editor is enabled (inside an explorer window).
        /// </summary>
        public bool EnableEditor
        {
            get
            {
                bool result = false;
                lock ( SyncObject )
                {
                    result = _EnableEditor;
                }
                return ( result );
            }
            set
            {
                bool oldValue = this.EnableEditor;

                lock ( SyncObject )
                {
                    _EnableEditor = value;
                }

                if ( ForceNotification || this.EnableEditor != oldValue )
                {
                    NotifyPropertyChanged( "EnableEditor" );
                }
            }
        }


        /// <summary>
        /// Getter/setter for the visibility of an explorer window.
        /// </summary>
        public System.Windows.Visibility Visibility
        {
            get
            {
                System.Windows.Visibility result = System.Windows.Visibility.Visible;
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

                if ( ForceNotification || this.Visibility != oldValue )
                {
                    NotifyPropertyChanged( "Visibility" );
                }
            }
        }

        /// <summary>
        /// Getter/setter for the transport controller for this class.
        /// </summary>
        public TransportController TransportControl
        {
            get
            {
                return ( ConfigurationManager.TransportController );
            }
        }

        /// <summary>
        /// Getter/setter for the currently selected folder for this class.
        /// </summary>
        public MacroController SelectedFolder
        {
            get
            {
                return ( ConfigurationManager.SelectedFolder );
            }
            set
            {
            }
        }

        /// <summary>
        /// Getter/setter for the collection of entry sets being serviced by this class.
        /// </summary>
        public ObservableCollection< MacroController > Folders
        {
            get;
            private set;
        }

        /// <summary>
        /// Getter/setter for the items and controllers being serviced by this class.
        /// </summary>
        public ObservableCollection< MacroController > Items
        {
            get
            {
                return ( ConfigurationManager.Controllers );
            }
        }


        /// <summary>
        /// Default constructor for this class.
        /// </summary>
        public MacroExplorerController()
        {
            // These defaults place a new explorer at 100,100 with a size of 596 by 496, visible
            // from the start.
            this.X          = 100.0;
            this.Y          = 100.0;

            this.Width      = 596.0;
            this.Height     = 496.0;
            this.Visibility = System.Windows.Visibility.Visible;

            // The anonymous handler cannot be removed, so ConfigurationManager's event keeps every
            // explorer reachable for as long as the manager exists.
            ConfigurationManager.SelectedFolderChanged += delegate ( object sender, EventArgs args ) { this.NotifyPropertyChanged( "SelectedFolder" ); };

            // This registers the explorer with ConfigurationManager once the window state above
            // has been set.
            ConfigurationManager.AddEditor( this );
        }
    }
}
