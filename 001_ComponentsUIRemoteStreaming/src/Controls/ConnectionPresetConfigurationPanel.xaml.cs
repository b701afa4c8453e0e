/*
 * Code-behind for a panel that edits a connection preset and checks a typed recording directory.
 * When not in the designer, OnInitialized tries to load a custom cursor from another assembly into
 * the DatalinkCursor dependency property. It then picks a fallback directory by product type and
 * keeps it in _default_path. When a directory TextBox loses focus, a path that does not exist is
 * replaced with a fallback and a message dialog is shown. Only an existing path is pushed to the
 * binding source.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Components.UI.Config;
using Components.UI.RemoteStreaming.ViewModels;
using Framework.UI;

namespace Components.UI.RemoteStreaming.Controls
{
    /// <summary>
    /// Interaction logic for ConnectionPresetConfigurationPanel.xaml
    /// </summary>
    public partial class ConnectionPresetConfigurationPanel : UserControl
    {
        /// <summary>
        /// Fallback directory chosen in OnInitialized; it is used when the text box is empty or the
        /// DataContext is not a StreamConnectionPreset.
        /// </summary>
        private string _default_path;

        #region Constructors

        static ConnectionPresetConfigurationPanel()
        {
            // The metadata default is the IBeam cursor, so DatalinkCursor still has a value if the
            // custom cursor never loads.
            DatalinkCursorProperty = DependencyProperty.Register(nameof(DatalinkCursor), typeof(Cursor), typeof(ConnectionPresetConfigurationPanel), new PropertyMetadata(Cursors.IBeam));
        }

        public ConnectionPresetConfigurationPanel()
        {
            InitializeComponent();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // ALL assemblies have their own set of resources
                // If we do not direct the URI to be relative to the current assembly then we will fail to load any resources that exist in other assemblies or we have to store everything in one huge assembly
                try
                {
                    var streamInfo = System.Windows.Application.GetResourceStream(new Uri(@"pack://application:,,,/Components.UI.VideoControls;component/Resources/DataLink.cur", UriKind.RelativeOrAbsolute));

                    // The cursor is built from the stream only when both the resource info and its
                    // stream are non-null; otherwise DatalinkCursor keeps its default.
                    if (streamInfo?.Stream != null)
                    {
                        this.DatalinkCursor = new Cursor(streamInfo.Stream);
                    }
                }
                catch (Exception )
                {
                    // ignore and keep the default cursor
                }
            }

            // The Hub product type gets a fixed subfolder of the user's Videos folder, made
            // absolute by GetFullPath; other product types take the configured saved-streams
            // directory.
            if (FrameWork.Versions.CLR.Access.ProductType() == FrameWork.Versions.Base.CLR.ProductType.Hub)
            {
                this._default_path = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), "ZennoNia"));
            }
            else
            {
              this._default_path = Components.UI.Config.DirectoryProperties.GetSavedStreamsDirectory();
            }
        }

        #endregion Constructors

        #region DependencyProperties

        public static readonly DependencyProperty DatalinkCursorProperty;

        /// <summary>
        /// Gets or sets the data link cursor.
        /// </summary>
        public Cursor DatalinkCursor
        {
            get { return  (Cursor)this.GetValue(DatalinkCursorProperty); }
            set { this.SetValue(DatalinkCursorProperty, value); }
        }
        #endregion DependencyProperties

        #region Private Events

        /// <summary>
        /// Runs when the directory text box loses focus and rejects any text that Directory.Exists
        /// reports as missing.
        /// </summary>
        private void OnRecordDirectoryLostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox textbox)
            {
                var context = this.DataContext as StreamConnectionPreset;
                // The restore target is the preset's current RecordPath when the DataContext is a
                // StreamConnectionPreset, and _default_path otherwise.
                string defaultPath = context != null ? context.RecordPath : this._default_path;
                if (!Directory.Exists(textbox.Text))
                {
                    // Empty text also fails Directory.Exists and gets _default_path. Example: with
                    // text "C:\nope" and a preset whose RecordPath is "D:\Rec", the box is reset
                    // to "D:\Rec".
                    textbox.Text = (string.IsNullOrEmpty(textbox.Text) == false) ? defaultPath : this._default_path;

                    DialogModel.OpenDialog(new MessageBox { Message = "The selected file path is invalid; the default path has been restored." }, System.Windows.Application.Current.MainWindow);

                    return;
                }

                try
                {
                    // The binding source is written only after the path has been checked, so this
                    // handler never pushes a missing directory to the bound property. Exceptions
                    // from the update are swallowed.
                    textbox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                }
                catch ( Exception )
                {
                }
            }

            return;
        }

        #endregion Private Events
    }
}
