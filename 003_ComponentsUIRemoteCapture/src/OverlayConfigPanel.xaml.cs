/*
 * Configures one overlay input. It binds the crop, live-matte and playback-player settings for the
 * selected switcher input and handles the actions of the source menu. When the data context
 * becomes an OverlayConfigViewModel, the input index from its source controller picks the matching
 * entries in the app's input and playback settings. The menu can start the external NDI source
 * manager, or open a media browser, add the chosen file as the current external source and keep
 * the list of file sources trimmed.
 */
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.WindowedControls;
using Framework.Win32Utilities;
using FrameWork.Win32Utilities.CLR;
using Components.UI.Ext.Controls;
using Framework.UI;
using Framework.UI.Input;
using Framework.UI.Localization;
using Framework.UI.Port5.ViewModels;
using Framework.UI.Video;
using Framework.UI.Video.Audio;
using Framework.UI.Video.Playback;
using Components.UI.FileBrowsers;
using Components.UI.Ext;
using Utilities.CLRAudio;
using Framework.Versions;
using System;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
namespace Components.UI.RemoteCapture
{
    public partial class OverlayConfigPanel : UserControl
    {
        protected RemoteCaptureApp m_App;
        protected MediaBrowser m_MediaBrowser;

        public OverlayConfigPanel()
        {
            // Do not load your code at design time.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            m_App = Application.Current as RemoteCaptureApp;
            InitializeComponent();
            DataContextChanged += new DependencyPropertyChangedEventHandler(OverlayConfigPanel_DataContextChanged);
        }
        
        static OverlayConfigPanel()
        {
            PropertyMetadata player = new UIPropertyMetadata(null);
            // Player is registered in the static constructor with a null default, and
            // DataContextChanged assigns it later.
            PlayerProperty = DependencyProperty.Register("Player", typeof(Player), typeof(OverlayConfigPanel), player);
        }
        public RemoteCaptureApp theApp
        {
            get {return m_App;}
        }
        public Popup OverlayConfigPopup
        {
            get { return OverlayConfig_Popup; }
        }
        public Player Player
        {
            get { return (Player)GetValue(PlayerProperty); }
            set { SetValue(PlayerProperty, value); }
        }
        public static readonly DependencyProperty PlayerProperty;
       
        private void OnClosePopupClicked(object sender, RoutedEventArgs e)
        {
            DependencyObject source = sender as DependencyObject;
            if (source != null)
            {
                UiUtils.CloseParentPopup(source);
            }
        }

        private void OnBrowseMediaClicked(object sender, ComboActionEventArgs e)
        {
            if (e.Action == ComboAction.OPEN_SOURCE_MANAGER)
            {
                // Open NDI Source Manager
                try
                {
                    // Starts the source manager as a separate process. A background task waits for
                    // it so the UI thread is not blocked, and only exit code 0 posts the restart
                    // notice. A failure to start is swallowed.
                    System.Diagnostics.Process sourceManager = System.Diagnostics.Process.Start("Application.ndiSourceManager.exe");
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        if (sourceManager != null)
                        {
                            sourceManager.WaitForExit();
                            if (sourceManager.ExitCode == 0)
                            {
                                NotificationSystem.Instance.AddMessage("For settings to apply, please restart the application.");
                            }
                        }
                    });
                }
                catch { }
            }
            else if (e.Action == ComboAction.BROWSE_IMG)
            {
                var extMenu = sender as ExtSourcesMenu;
                if (extMenu == null)
                    return;

                var extSourceController = extMenu.DataContext as ExternalInputSourceController;
                if (extSourceController == null)
                    return;

                //-----------------------------------------------------------------------------
                // Media browser
                if (m_MediaBrowser != null) return;
                // A non-null m_MediaBrowser means a browser is already open, which blocks a second
                // one. The field is reset to null after Show returns, so the next click can open a
                // new browser.
                m_MediaBrowser = new MediaBrowser(m_App.Window);
                m_MediaBrowser.AllowMultiple = false;
                m_MediaBrowser.Clips = true;
                m_MediaBrowser.Stills = true;
                
                // Show returns whether OK was pressed, and only the first selected clip is used.
                bool okPressed = m_MediaBrowser.Show();

                if (okPressed && m_MediaBrowser.SelectedClips.Count > 0)
                {
                    var selectedFile = m_MediaBrowser.SelectedClips[0] as string;
                    if (extSourceController.ExternalSources == null)
                        return;

                    var clipSettings= m_App.PlaybackSettings.Players[extSourceController.SwitcherIn];
                    extSourceController.ExternalSources.Add(new MediaFileModel(selectedFile));

                    
                    //switching to file.
                    if (extSourceController.ExternalSources.Last() is MediaFileModel)
                    {
                        // The new file becomes the current source before trimming. Because the
                        // file was added at the end of the list, the oldest file entry is the one
                        // removed, not the new one.
                        extSourceController.CurrentExternalSource = extSourceController.ExternalSources.Last();
                        RemoveMediaFileIfNecessary(extSourceController.ExternalSources);
                    }

                }
                m_MediaBrowser = null;
            }
        }
        protected void RemoveMediaFileIfNecessary(ThreadSafeObservableCollection<ExternalSourceModel> extSources)
        {
            //Find all extSources that are MediaFileModels
            // if count > 4 , remove extSources at idx[0].


            var mediaFileIdxs  = extSources.Where(x => x != null && x.InputSourceType == InputSourceType.File && x.IsFollow == false).ToList();
            // Collects the non-follow file sources once. When there are more than four, the first
            // MediaFileModel whose name matches the earliest of them is removed: with five files A
            // to E, A goes and four remain. At most one entry is removed per call.
            for (int i = 0; i < extSources.Count && mediaFileIdxs.Count > 4; ++i)
            {
                if (extSources[i].GetType() == typeof(MediaFileModel))
                {
                    var mediaFile = extSources[i] as MediaFileModel;

                    if (((MediaFileModel)mediaFileIdxs[0]).Name == mediaFile.Name)
                    {
                        extSources.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
           
        }
        private void RestoreCropDefaults(object sender, RoutedEventArgs e)
        {
            if (TheCropControl.Crop != null)
            {
                // Resets the crop held in the bound input settings, and does nothing before a data
                // context has supplied one.
                TheCropControl.Crop.RestoreDefaults(false);
            }
        }

        private void OverlayConfigPanel_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var dataContext = DataContext as OverlayConfigViewModel;
            if (dataContext == null)
                return;

            // The switcher input of the overlay's source controller picks the live matte, crop and
            // player entries, so all three follow the same input.
            int index = dataContext.OverlayVideoSourceController.SwitcherIn;
            TheLivematteControl.LiveMatte = m_App.SwitcherInputSettings.PhysicalInputs[index].Matte;
            TheCropControl.Crop = m_App.SwitcherInputSettings.PhysicalInputs[index].Crop;
            Player = m_App.PlaybackSettings.Players[index];
        }
    }
}
