/*
 * Models one stream connection preset tied to a Plugin. Settings, credentials, selection flags and
 * recording options live in the base class's property store, and UI commands are routed to the
 * Plugin and to StreamingConfiguration. The static CreatePreset overloads build presets: they run
 * the private constructor, let the plugin initialize the preset, and can restore it from XML
 * through LoadState. LoadState and SaveState round-trip a "connection" element whose children and
 * attributes mirror the properties, while SaveSelectionState writes only the selection flags. Main
 * and aux selection exclude each other unless the plugin allows multi-channel selection, and the
 * authentication commands share one pattern: clear state, set IsAuthenticating, and let the plugin
 * callback record the outcome.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;

using Framework.UI.Commands;
using Framework.UI.Controls;
using Framework.UI.Graphics;
using Framework.UI.Localization;
using Framework.UI.Video.DataLink;

using FrameWork.Versions.CLR;
using FrameWork.Versions.Base.CLR;

using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.RemoteStreaming.Items;
using Components.UI.WindowedControls;
using Microsoft.Win32;
using System.Windows.Forms;
using SystemSounds = System.Media.SystemSounds;
using Application = System.Windows.Application;

namespace Components.UI.RemoteStreaming.ViewModels
{
    /// <summary>
    /// Most properties go through GetPropertyValue/SetPropertyValue, so their values sit in the
    /// inherited m_DictonaryValues store. Both Clone overloads copy that store key by key. The
    /// plain fields below are not part of it, so Clone does not carry them.
    /// </summary>
    public sealed class StreamConnectionPreset : DynamicBindableObject
    {
        /// <summary>
        /// Fallback recording folder, chosen once in the constructor. IsValidFilePath uses it
        /// whenever RecordPath is empty.
        /// </summary>
        private string _default_path;
        /// <summary>
        /// Resolves percent-delimited keys in file names. It is only consulted by IsValidFilePath,
        /// after ContainsDataLinkKey finds an even, non-zero number of '%' characters.
        /// </summary>
        private DataLinkStateData DataLink = new DataLinkStateData();
        /// <summary>
        /// Backing field outside the property store, so assigning ResolvedRecordPath raises no
        /// change notification and Clone does not copy it.
        /// </summary>
        private string resolvedPath;
        /// <summary>
        /// Outside the property store. The constructor sets it true, and nothing in this class
        /// clears it.
        /// </summary>
        private bool isNewInstance;
        
        /// <summary>
        /// Raised from the NotifyPropertyChanged override whenever an "IsSelected" notification
        /// passes through, including one raised by Clone(ref).
        /// </summary>
        public event EventHandler IsSelectedChanged;
        /// <summary>
        /// Raised only when the value actually changes. It fires before the aux flag is cleared and
        /// before StreamingConfiguration is told about the change.
        /// </summary>
        public event EventHandler<BoolSelectionChangedEventArgs> IsSelectedForMainChanged;
        /// <summary>
        /// Same timing as IsSelectedForMainChanged, but for the aux flag.
        /// </summary>
        public event EventHandler<BoolSelectionChangedEventArgs> IsSelectedForAuxChanged;
        /// <summary>
        /// Raised on every assignment to SelectedChannel, even when the same channel is assigned
        /// again.
        /// </summary>
        public event EventHandler<ChannelSelectionChangedEventArgs> IsChannelChanged;
        /// <summary>
        /// Raised before the new value is stored, so handlers that read SelectableItem still see
        /// the previous item.
        /// </summary>
        public event EventHandler<SelectableItemChangedEventArgs> IsSelectableItemChanged;

        /// <summary>
        /// Hides the base Name with a store-backed value. CanAcceptChanges, SaveState and
        /// SaveSelectionState all need it to be non-empty.
        /// </summary>
        public new string Name { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
        /// <summary>
        /// Set true by either CreatePreset overload when the plugin or the caller requests it. It
        /// is not saved to or loaded from XML.
        /// </summary>
        public bool MDSOnly { get { return GetPropertyValue<bool>(); } set { SetPropertyValue(value); } }
        public string Username { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
        /// <summary>
        /// Saved as the "password" attribute of the credentials element when non-empty. Deauthorize
        /// clears it.
        /// </summary>
        public string Password { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
        public string Pin { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
        public string StreamID { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
        public string Title { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
        public string Description { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
        /// <summary>
        /// Saved as an "option" element holding "True" or "False". LoadState treats it as true only
        /// when the text equals "true" ignoring case.
        /// </summary>
        public bool Option { get { return GetPropertyValue<bool>(); } set { SetPropertyValue(value); } }
        public bool IsCtrlVisible { get { return GetPropertyValue<bool>(); } set { SetPropertyValue(value); } }
        /// <summary>
        /// Used by GenerateBroadcastUrl only when BroadcastURL is empty.
        /// </summary>
        public string AlternateBroadcastURL { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
        public string BroadcastURL { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
        public string StartStreamURL { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
        public string StopStreamURL { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
        public string ErrorMessage { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
        /// <summary>
        /// Saved as the "token" attribute of the credentials element and restored from it.
        /// </summary>
        public string AuthToken { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
        /// <summary>
        /// The setter validates through IsValidFilePath and posts a critical notification on
        /// failure, but it stores the value either way. For example, assigning "" raises the
        /// notification and FileName becomes "".
        /// </summary>
        public string FileName { get { return GetPropertyValue<string>(); } set { var v = value; if (!IsValidFilePath(v)) { NotificationSystem.Instance.AddMessage("Filename has invalid characters", PriorityLevel.Priority_CRITICAL); } SetPropertyValue(v); } }
        public string RecordPath { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
        /// <summary>
        /// Field-backed, so assignments raise no change notification and are not persisted by
        /// SaveState.
        /// </summary>
        public string ResolvedRecordPath { get { return resolvedPath; } set { resolvedPath = value; } }
        public bool IsNewInstance { get { return isNewInstance; } set { isNewInstance = value; } }
        /// <summary>
        /// Computed on each read and false when Plugin is null. Nothing here raises a
        /// "MultiChannelEnabled" notification by itself, but the override below turns one into a
        /// CanSelect notification.
        /// </summary>
        public bool MultiChannelEnabled { get { return Plugin != null && Plugin.AllowMultiChannelSelections; } }
        public bool IsSelectedForMain
        {
            get
            {
                return GetPropertyValue<bool>();
            }
            set
            {
                // The equality guard stops recursion. When the aux setter clears this flag, it
                // passes false, and that branch never touches aux again. The guard also prevents
                // repeated configuration updates for unchanged values.
                if (value != IsSelectedForMain)
                {
                    SetPropertyValue(value);
                    if (IsSelectedForMainChanged != null)
                    {
                        IsSelectedForMainChanged(this, new BoolSelectionChangedEventArgs(value));
                    }

                    // Example: aux is true, multi-channel is off, and main is set true. The aux
                    // setter then runs with false, raising its own event and calling
                    // ApplyStreamConnectionChanges. Afterwards this setter calls
                    // ApplyStreamConnectionChanges a second time.
                    if (value == true && MultiChannelEnabled == false)
                        IsSelectedForAux = false;

                    // Runs after the exclusivity rule, so the configuration sees both flags
                    // already settled.
                    StreamingConfiguration.ApplyStreamConnectionChanges(this);
                }
            }
        }
        public bool IsSelectedForAux
        {
            get
            {
                return GetPropertyValue<bool>();
            }
            set
            {
                // Mirrors IsSelectedForMain. Setting aux to false never clears main, so the two
                // setters cannot loop.
                if (value != IsSelectedForAux)
                {
                    SetPropertyValue(value);
                    if (IsSelectedForAuxChanged != null)
                        IsSelectedForAuxChanged(this, new BoolSelectionChangedEventArgs(value));

                    // When multi-channel selection is off, aux and main cannot both be true after
                    // this setter returns.
                    if (value == true && MultiChannelEnabled == false)
                        IsSelectedForMain = false;

                    StreamingConfiguration.ApplyStreamConnectionChanges(this);
                }
            }
        }

        /// <summary>
        /// Re-reads three settings on every access. Example: non-configurable encoders "1",
        /// configurable encoders "1" and the extra-encoder setting "TRUE" give 1 + 1 = 2, which is
        /// greater than 1, so the result is true. Settings that fail to parse count as 0.
        /// </summary>
        public bool SupportsAux
        {
            get
            {
                // The extra configurable encoder counts as one more only when the setting equals
                // "true" ignoring case.
                int add_extra_conf_encoder = (String.Equals(Access.Setting("/streaming/add_an_extra_configurable_encoder"), "true", StringComparison.OrdinalIgnoreCase)) ? 1 : 0;
                int num_non_conf_encoder = 0;
                int num_conf_encoder = 0;
                Int32.TryParse(Access.Setting("/streaming/num_non_configurable_encoders"), out num_non_conf_encoder);
                Int32.TryParse(Access.Setting("/streaming/num_configurable_encoders"), out num_conf_encoder);
                return (num_non_conf_encoder > 1 || (num_conf_encoder + add_extra_conf_encoder) > 1) ? true : false;
            }
        }
        /// <summary>
        /// SaveState writes this flag as the "authenticated" attribute, and LoadState restores it
        /// only from the exact text "True".
        /// </summary>
        public bool IsAuthenticated
        {
            get
            {
                return GetPropertyValue<bool>();
            }
            set
            {
                SetPropertyValue(value);
                // IsBrowserOpen returns true while IsAuthenticated is true. After clearing
                // authentication, the stored browser flag is written as false and then back to its
                // earlier stored value, so bindings on IsBrowserOpen are re-evaluated. The earlier
                // value is read after IsAuthenticated is already false, so it reflects only the
                // stored flag.
                if (value == false)
                {
                    var browser_value = IsBrowserOpen;
                    IsBrowserOpen = false;
                    IsBrowserOpen = browser_value;
                }
            }
        }
        public bool IsAuthenticating { get { return GetPropertyValue<bool>(); } set { SetPropertyValue(value); } }
        /// <summary>
        /// Reads as open whenever the preset is authenticated, whatever the stored flag holds.
        /// </summary>
        public bool IsBrowserOpen { get { return GetPropertyValue<bool>() || IsAuthenticated; } set { SetPropertyValue(value); } }
        public bool IsConfigured { get { return GetPropertyValue<bool>(); } set { SetPropertyValue(value); } }
        /// <summary>
        /// Equivalent to !IsSelected || MultiChannelEnabled: a selected preset stays selectable
        /// only when multi-channel selection is on. The NotifyPropertyChanged override keeps
        /// bindings on it current.
        /// </summary>
        public bool CanSelect { get { return (!IsSelected) || (IsSelected && MultiChannelEnabled); } }
        /// <summary>
        /// The only requirement for accepting changes is a non-empty Name.
        /// </summary>
        public bool CanAcceptChanges { get { return !string.IsNullOrEmpty(Name); } }
        public bool IsSelected { get { return GetPropertyValue<bool>(); } set { SetPropertyValue(value); } }
        public bool HasError { get { return GetPropertyValue<bool>(); } set { SetPropertyValue(value); } }
        /// <summary>
        /// LoadState assigns a stored identifier only if it parses and is not Guid.Empty.
        /// </summary>
        public Guid Identifier { get { return GetPropertyValue<Guid>(); } set { SetPropertyValue(value); } }
        /// <summary>
        /// The setter is private so that only Clone can swap in a new collection. LoadState clears
        /// and refills the existing instance instead.
        /// </summary>
        public ObservableCollection<PluginChannel> PluginChannelCollection { get; private set; }
        /// <summary>
        /// The constructor, LoadState, GenerateBroadcastUrl and the PostStart/PostStop methods read
        /// Plugin without a null check, so those paths require a plugin. Most other methods do
        /// nothing when it is null.
        /// </summary>
        public Plugin Plugin { get { return GetPropertyValue<Plugin>(); } set { SetPropertyValue(value); } }
        public PluginChannel SelectedChannel { get { return GetPropertyValue<PluginChannel>(); } set { SetPropertyValue(value); if (IsChannelChanged != null) { IsChannelChanged(this, new ChannelSelectionChangedEventArgs(value)); } } }
       
        /// <summary>
        /// Holds one entry from Plugin.SelectableItemCollection. SaveState persists it by Name, and
        /// LoadState matches it back by name, ignoring case.
        /// </summary>
        public SelectableItem SelectableItem 
        { 
            get 
            { 
                return GetPropertyValue<SelectableItem>(); 
            } 
            set 
            {
                if (IsSelectableItemChanged != null)
                {
                    IsSelectableItemChanged(this, new SelectableItemChangedEventArgs(value));
                }
                SetPropertyValue(value); 
            } 
        }

        /// <summary>
        /// Each getter access builds a new DelegateCommand around the matching method.
        /// </summary>
        public ICommand AuthenticateCommand { get { return new DelegateCommand(Authenticate); } }
        public ICommand RefreshCommand { get { return new DelegateCommand(Refresh); } }
        public ICommand DeauthorizeCommand { get { return new DelegateCommand(Deauthorize); } }
        public ICommand AutoConfigureCommand { get { return new DelegateCommand(Autoconfigure); } }
        public ICommand ConfigureCommand { get { return new DelegateCommand(Configure); } }
        public ICommand SignUpCommand { get { return new DelegateCommand(SignUp); } }
        public ICommand WebPageCommand { get { return new DelegateCommand(WebPage); } }
        /// <summary>
        /// The cancel command does not discard edits: ApplyChangesOnClose either commits the preset
        /// or starts the delete prompt.
        /// </summary>
        public ICommand CancelCommand { get { return new DelegateCommand(ApplyChangesOnClose); } }
        public ICommand DeleteCommand { get { return new DelegateCommand(DeleteState); } }
        public ICommand ToggleSelectionCommand { get { return new DelegateCommand(ToggleSelection); } }
        public ICommand OpenDirectoryPickerCommand { get { return new DelegateCommand(OpenDirectoryPicker); } }
        public ICommand ImportCommand { get { return new DelegateCommand(ImportSettings); } }
    
	    /// <summary>
	    /// Private: presets come from CreatePreset, which also lets the plugin initialize the new
	    /// instance. The plugin must be non-null, because SelectableItemCollection is read at the
	    /// end.
	    /// </summary>
	    private StreamConnectionPreset(Plugin plugin, Guid identifier)
        {
            // On the TRUENAS product type, the default recording folder is a fixed subfolder of
            // the user's Videos folder. Otherwise it comes from DirectoryProperties.
            if (Access.ProductType() == ProductType.TRUENAS)
                _default_path = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos),
                "ZennoNia"));
            else
                _default_path = DirectoryProperties.GetSavedStreamsDirectory();

            // Property defaults are written through the setters, so they land in the property
            // store and raise change notifications.
            AlternateBroadcastURL = string.Empty;
            BroadcastURL = string.Empty;
            StartStreamURL = string.Empty;
            StopStreamURL = string.Empty;
            ErrorMessage = string.Empty;
            HasError = false;
            Identifier = identifier;
            IsAuthenticated = false;
            IsAuthenticating = false;
            IsSelected = false;
            Name = string.Empty;
            Password = string.Empty;
            Pin = string.Empty;
            // Plugin has to be set before the SelectableItem lookup below, which reads
            // Plugin.SelectableItemCollection.
            Plugin = plugin;
            Option = false;
            StreamID = string.Empty;
            Username = string.Empty;
            IsNewInstance = true;
            IsConfigured = true;
            // Goes through the FileName setter, so the default name is validated like any user
            // input.
            FileName = "VideoFile";
            RecordPath = _default_path;
            this.SelectedChannel = null;
            
            // Created after the properties, so the collection starts empty for every new preset.
            PluginChannelCollection = new ObservableCollection<PluginChannel>();

            // The preferred item is one whose "IsDefault" property is true. Without one, the first
            // item is used, and an empty collection leaves SelectableItem null.
            if (SelectableItem == null)
            {
                var selectable_item = Plugin.SelectableItemCollection.Where(item => item.GetPropertyValue<bool>("IsDefault")).FirstOrDefault();
                if (selectable_item != null)
                    SelectableItem = selectable_item;
                else
                    SelectableItem = Plugin.SelectableItemCollection.FirstOrDefault();
            }
        }

        /// <summary>
        /// Lets the plugin finalize the preset after its settings change. LoadState calls it even
        /// when parsing fails.
        /// </summary>
        public void AcceptChanges()
        {
            if (Plugin != null)
            {
                Plugin.PostInitializeChanges(this);
            }
        }

        /// <summary>
        /// Follows the same pattern as Authenticate, but goes through Plugin.Autoconfigure.
        /// </summary>
        public void Autoconfigure()
        {
            if (Plugin != null)
            {
                // Clears any earlier success and error, so the UI shows only the new attempt.
                ResetAuthenticationState();

                IsAuthenticating = true;
                // When the plugin invokes the callback, it sets success, clears IsAuthenticating,
                // sets HasError to the opposite of success, and copies the plugin's message.
                Plugin.Autoconfigure(this, (sender, args) =>
                {
                    IsAuthenticated = args.IsSuccessful;
                    IsAuthenticating = false;
                    HasError = (!args.IsSuccessful);
                    ErrorMessage = args.Message;

                    return;
                });
            }
        }

        /// <summary>
        /// Clears previous authentication state, marks the preset as authenticating, and leaves the
        /// final outcome to the plugin's callback.
        /// </summary>
        public void Authenticate()
        {
            if (Plugin != null)
            {
                ResetAuthenticationState();

                IsAuthenticating = true;
                Plugin.AuthenticatePreset(this, (sender, args) =>
                {
                    IsAuthenticated = args.IsSuccessful;
                    IsAuthenticating = false;
                    HasError = (!args.IsSuccessful);
                    ErrorMessage = args.Message;

                    return;
                });
            }
        }

		/// <summary>
		/// Clears only the error state. Authentication flags are left alone before the preset is
		/// handed to StreamingConfiguration for configuration.
		/// </summary>
		public void Configure()
        {
            if (Plugin != null)
            {
                HasError = false;
                ErrorMessage = string.Empty;

                StreamingConfiguration.ConfigureConnectionPreset(this);
            }
        }

        /// <summary>
        /// Does nothing when there is no plugin or no sign-up URL.
        /// </summary>
        public void SignUp()
        {
            if (Plugin != null && !String.IsNullOrEmpty(Plugin.SignUpUrl))
            {
                Plugin.Signup(Plugin.SignUpUrl);
            }
        }

        /// <summary>
        /// Does nothing when there is no plugin or no management URL.
        /// </summary>
        public void WebPage()
        {
            if (Plugin != null && !String.IsNullOrEmpty(Plugin.ManageUrl))
            {
                Plugin.WebPage(Plugin.ManageUrl);
            }
        }

        /// <summary>
        /// Unlike Authenticate, this does not reset IsAuthenticated first. The previous
        /// authentication state stays visible until the plugin's callback replaces it.
        /// </summary>
        public void Refresh()
        {
            if (Plugin != null)
            {
                HasError = false;
                ErrorMessage = string.Empty;

                IsAuthenticating = true;
                Plugin.Refresh(this, (sender, args) =>
                    {
                        IsAuthenticated = args.IsSuccessful;
                        IsAuthenticating = false;
                        HasError = (!args.IsSuccessful);
                        ErrorMessage = args.Message;

                        return;
                    });
            }
        }

        /// <summary>
        /// With IsConfigured and a plugin, the preset is kept: an empty Name is filled in (plugin
        /// "X" gives "Custom X Connection"), the plugin finalizes it, and the configuration is
        /// updated. Otherwise DeleteState opens the delete prompt.
        /// </summary>
        public void ApplyChangesOnClose()
        {
            if (IsConfigured && Plugin != null)
            {
                if (String.IsNullOrEmpty(Name))
                {
                    Name = String.Format("Custom {0} Connection", Plugin.Name);
                }
                Plugin.PostInitializeChanges(this);
                StreamingConfiguration.ApplyStreamConnectionChanges(this);
                return;
            }

            DeleteState();
        }

        /// <summary>
        /// Clears authentication state first. The logout prompt appears only when the plugin asks
        /// for it, and the user's answer (false if there was no prompt) is passed to
        /// DeleteAuthentication. Username and Password are cleared even when there is no plugin.
        /// </summary>
        public void Deauthorize()
        {
            ResetAuthenticationState();
            var response = false;

            if (Plugin != null)
            {
                if (Plugin.BrowserPompt)
                {
                    var logoutPrompt = new CustomizableDialog();
                    logoutPrompt.Focusable = true;
                    logoutPrompt.Dialog_Title.Content = Framework.UI.Localization.LocalizedString.GetStringResource("OpenBrowser");
                    logoutPrompt.Dialog_Message.TextWrapping = TextWrapping.NoWrap;
                    logoutPrompt.Dialog_Message.Text = Framework.UI.Localization.LocalizedString.GetStringResource("DoYouWantToOpenTheBrowserToLogOut");
                    logoutPrompt.Button_1.Content = Framework.UI.Localization.LocalizedString.GetStringResource("No");
                    logoutPrompt.Button_2.Content = Framework.UI.Localization.LocalizedString.GetStringResource("Yes");
                    logoutPrompt.Button_1.IsCancel = true;
                    logoutPrompt.Button_2.IsDefault = true;
                    // The Yes button sets DialogResult true on its hosting window, which closes
                    // the dialog. The No button is the cancel button, so it closes the dialog with
                    // false.
                    logoutPrompt.Button_2.Click += delegate(object zender, RoutedEventArgs ee)
                    {
                        ControlsHelper.FindSpecificParentOrTemplatedParentAndDoAction(zender as FrameworkElement, delegate(Window window)
                        {
                            window.DialogResult = true;
                        });
                    };
                    logoutPrompt.Width = 325;
                    logoutPrompt.Height = 150;
                    // If the main window cannot be assigned as owner, the exception is swallowed
                    // and the dialog opens without an owner.
                    try
                    {
                        logoutPrompt.Owner = Application.Current.MainWindow;
                    }
                    catch (Exception)
                    {
                    }
                    // Centers the dialog on the primary display by hand. Example: a display at
                    // Left 0, Width 1920, Height 1080 gives Left = 0 + 960 - 162.5 = 797.5 and Top
                    // = 0 + 540 - 75 = 465.
                    logoutPrompt.WindowStartupLocation = WindowStartupLocation.Manual;
                    var displayMode = DisplayManager.PrimaryDisplay.CurrentDisplayMode;
                    logoutPrompt.Left = displayMode.Left + (displayMode.Width / 2) - (logoutPrompt.Width / 2);
                    logoutPrompt.Top = displayMode.Top + (displayMode.Height / 2) - (logoutPrompt.Height / 2);
                    SystemSounds.Beep.Play();

                    // ShowDialog returns a nullable bool. Value is true only when Yes closed the
                    // dialog.
                    response = logoutPrompt.ShowDialog().Value;
                }

                Plugin.DeleteAuthentication(this, response);
            }

            Username = string.Empty;
            Password = string.Empty;
        }

        /// <summary>
        /// Asks for confirmation, naming the plugin in the message. Without a plugin nothing
        /// happens.
        /// </summary>
        public void DeleteState()
        {
            if (Plugin != null)
            {
                var deleteConnectionPrompt = new CustomizableDialog();
                deleteConnectionPrompt.Focusable = true;
                deleteConnectionPrompt.Dialog_Title.Content = Framework.UI.Localization.LocalizedString.GetStringResource("Delete_Connection");
                deleteConnectionPrompt.Dialog_Message.TextWrapping = TextWrapping.NoWrap;
                deleteConnectionPrompt.Dialog_Message.Text = Framework.UI.Localization.LocalizedString.GetStringResource("Delete_Connection_Message") + "\n\n" + Plugin.Name;
                deleteConnectionPrompt.Button_1.Content = Framework.UI.Localization.LocalizedString.GetStringResource("Cancel");
                deleteConnectionPrompt.Button_2.Content = Framework.UI.Localization.LocalizedString.GetStringResource("Delete");
                deleteConnectionPrompt.Button_1.IsCancel = true;
                deleteConnectionPrompt.Button_2.IsDefault = true;
                deleteConnectionPrompt.Button_2.Click += delegate(object zender, RoutedEventArgs ee)
                {
                    ControlsHelper.FindSpecificParentOrTemplatedParentAndDoAction(zender as FrameworkElement, delegate(Window window)
                    {
                        window.DialogResult = true;
                    });
                };
                deleteConnectionPrompt.Width = 325;
                deleteConnectionPrompt.Height = 150;
                try
                {
                    deleteConnectionPrompt.Owner = Application.Current.MainWindow;
                }
                catch (Exception)
                {
                }
                deleteConnectionPrompt.WindowStartupLocation = WindowStartupLocation.Manual;
                var displayMode = DisplayManager.PrimaryDisplay.CurrentDisplayMode;
                deleteConnectionPrompt.Left = displayMode.Left + (displayMode.Width / 2) - (deleteConnectionPrompt.Width / 2);
                deleteConnectionPrompt.Top = displayMode.Top + (displayMode.Height / 2) - (deleteConnectionPrompt.Height / 2);
                SystemSounds.Beep.Play();
                // Only on confirmation: Deauthorize runs first, and may show its own logout
                // prompt, then the preset is removed from StreamingConfiguration.
                if (deleteConnectionPrompt.ShowDialog() == true)
                {
                    Deauthorize();
                    StreamingConfiguration.RemoveConnection(this);
                }
            }
        }

        /// <summary>
        /// Opens a single-file XML picker and copies the broadcast URL, stream ID, username and
        /// password from a recognized encoder profile into this preset.
        /// </summary>
        public void ImportSettings()
        {
            string initialDirectory = string.Empty;
            // The starting folder is a per-user registry value for downloads. Any failure, or a
            // missing or non-string value, leaves it null or empty.
            try
            {
                initialDirectory = Registry.CurrentUser?.OpenSubKey(@"Software\Microsoft\Internet Explorer", false)
                    ?.GetValue("Download Directory") as string;
            }
            catch { }
            var filter = new Dictionary<string, string>
                {
                    {"Flash XML documents (.xml)", "*.xml" }
                };
            var fileBrowserResults = VistaFileBrowser.Open(Application.Current.MainWindow, LocalizedString.GetStringResource("ImportFile"),
                            false, // multiselect
                            filter, initialDirectory);
            // A cancelled picker returns no entries, and the method then changes nothing.
            if (fileBrowserResults.Count > 0)
            {
                var path = fileBrowserResults.First().LocalPath;
                try
                {
                    XElement xml;
                    // DTDs are ignored and no resolver is set, so the file is parsed without
                    // fetching external entities.
                    var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                    using (var reader = XmlReader.Create(path, readerSettings))
                    {
                        xml = XElement.Load(reader);
                    }

                    bool isExportedFromFlashEditor = false;
                    // Two root forms are accepted: one root name on its own, or a second root name
                    // whose "source" attribute has a specific value. Both comparisons ignore case.
                    if (String.Compare(xml.Name.LocalName, "flashmedialiveencoder_profile", true) == 0)
                    {
                        isExportedFromFlashEditor = true;
                    }
                    else if (String.Compare(xml.Name.LocalName, "encoder_profile", true) == 0 && xml.Attribute("source") != null)
                    {
                        if (String.Compare(xml.Attribute("source").Value, "wowza_v1", true) == 0)
                        {
                            isExportedFromFlashEditor = true;
                        }
                    }

                    // Only output/rtmp is read. Each of url, stream, username and password is
                    // applied on its own, so a file can update some fields and leave the rest
                    // unchanged.
                    if (isExportedFromFlashEditor && xml.Element("output") != null)
                    {
                        var output = xml.Element("output");
                        if (output != null && output.Element("rtmp") != null)
                        {
                            var rtmp = output.Element("rtmp");
                            if (rtmp != null)
                            {
                                if (rtmp.Element("url") != null)
                                {
                                    BroadcastURL = rtmp.Element("url").Value;
                                    // Raised explicitly in addition to whatever notification the
                                    // setter raises.
                                    NotifyPropertyChanged("BroadcastURL");
                                }

                                if (rtmp.Element("stream") != null)
                                {
                                    StreamID = rtmp.Element("stream").Value;
                                    NotifyPropertyChanged("StreamID");
                                }

                                if (rtmp.Element("username") != null)
                                {
                                    Username = rtmp.Element("username").Value;
                                    NotifyPropertyChanged("Username");
                                }

                                if (rtmp.Element("password") != null)
                                {
                                    Password = rtmp.Element("password").Value;
                                    NotifyPropertyChanged("Password");
                                }
                            }
                        }
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Only recorder plugins get a folder picker. StreamingConfiguration.IsSubWindowOpen is
        /// true while the picker is shown.
        /// </summary>
        public void OpenDirectoryPicker()
        {
            if (Plugin != null && Plugin.IsRecorder)
            {
                using (FolderBrowserDialog folder_browser_dialog = new FolderBrowserDialog())
                {
                    StreamingConfiguration.IsSubWindowOpen = true;

                    // RecordPath changes only when the user confirms a folder. Cancelling keeps
                    // the previous path.
                    if (Plugin != null && Plugin.IsRecorder && folder_browser_dialog.ShowDialog() == DialogResult.OK)
                    {
                        RecordPath = folder_browser_dialog.SelectedPath;
                    }

                    // The flag is cleared about 100 ms later on a background task, so it stays set
                    // briefly after the picker has closed.
                    Task.Run(() =>
                        {
                            Task.Delay(100).Wait();
                            StreamingConfiguration.IsSubWindowOpen = false;
                        });
                }
            }
        }

        /// <summary>
        /// Selection rules are left to StreamingConfiguration, which receives this preset.
        /// </summary>
        public void ToggleSelection()
        {
            StreamingConfiguration.ToggleSelectionState(this);
        }

        /// <summary>
        /// Returns an empty string when there is no plugin. Otherwise the plugin builds the string
        /// from this preset.
        /// </summary>
        public string GetConnectionString()
        {
            string connectionString = string.Empty;
            if (Plugin != null)
            {
                connectionString = Plugin.GenerateConnectionString(this);
            }
            return connectionString;
        }

        /// <summary>
        /// Precedence: a non-empty BroadcastURL wins, then AlternateBroadcastURL, and only when
        /// both are empty does the plugin generate a URL. Example: BroadcastURL "" and
        /// AlternateBroadcastURL "a" returns "a". A plugin error is copied into ErrorMessage, but
        /// an existing message is not cleared when there is none.
        /// </summary>
        public string GenerateBroadcastUrl()
        {
            if (string.IsNullOrEmpty(BroadcastURL) && string.IsNullOrEmpty(AlternateBroadcastURL))
            {
                var url = Plugin.GenerateBroadcastUrl(this);
                if (!string.IsNullOrEmpty(Plugin.Error))
                {
                    ErrorMessage = Plugin.Error;
                }
                return url;
            }
            else if (!string.IsNullOrEmpty(BroadcastURL))
            {
                return BroadcastURL;
            }
            return AlternateBroadcastURL;
        }

        /// <summary>
        /// Returns an empty string without a plugin. Otherwise the plugin combines this preset with
        /// the given profile.
        /// </summary>
        public string GenerateStreamIDArgs(StreamingProfile encoderProfile)
        {
            string connectionString = string.Empty;
            if (Plugin != null)
            {
                connectionString = Plugin.GenerateStreamIDArgs(this, encoderProfile);
            }
            return connectionString;
        }

        /// <summary>
        /// Passes straight through to the plugin for the post-start step.
        /// </summary>
        public bool PostStartAPIExec()
        {
            return Plugin.PostStartAPIExec(this);
        }

        /// <summary>
        /// Passes straight through to the plugin, together with the stop outcome.
        /// </summary>
        public bool PostStopAPIExec(bool StopResult)
        {
            return Plugin.PostStopAPIExec(this, StopResult);
        }

        /// <summary>
        /// Restores a preset from a "connection" element (name matched ignoring case). Values are
        /// collected into locals first and copied onto the properties only if a valid identifier
        /// and a non-empty name result. Any other element returns immediately without calling
        /// AcceptChanges.
        /// </summary>
        public void LoadState(XElement element)
        {
            if (element == null || String.Compare(element.Name.LocalName, "connection", true) != 0)
            {
                return;
            }

            try
            {
                // Defaults used for elements that are absent. Name and record path match what the
                // constructor would produce.
                var name = "File Capture";
                var id = new Guid();
                var username = string.Empty;
                var title = string.Empty;
                var description = string.Empty;
                var password = string.Empty;
                var authenticated = string.Empty;
                var token = string.Empty;
                var pin = string.Empty;
                var option = false;
                var streamid = string.Empty;
                var alternate = string.Empty;
                var broadcast = string.Empty;
                var start = string.Empty;
                var stop = string.Empty;
                var selectedMain = string.Empty;
                var selectedAux = string.Empty;
                var filename = "VideoFile";
                var record_path = DirectoryProperties.GetSavedStreamsDirectory();
                if (Access.ProductType() == ProductType.TRUENAS)
                    record_path = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos),
                    "ZennoNia"));


                var selectedItem = string.Empty;

                PluginChannel selected_channel = null;
                List<PluginChannel> channels = new List<PluginChannel>();

                // Children are read only when an "id" attribute parses as a Guid. Otherwise id
                // stays empty, nothing is assigned, and only AcceptChanges runs.
                if (element.Attribute("id") != null)
                {
                    if (Guid.TryParse(element.Attribute("id").Value, out id))
                    {
                        if (element.Element("name") != null)
                        {
                            name = element.Element("name").Value;

                            // A stored name of "Record File" (any case) is loaded as "File
                            // Capture".
                            if (String.Compare(name, "Record File", true) == 0)
                            {
                                name = "File Capture";
                            }
                        }

                        if (element.Element("title") != null)
                        {
                            title = element.Element("title").Value;
                        }

                        if (element.Element("description") != null)
                        {
                            description = element.Element("description").Value;
                        }

                        if (element.Element("recordpath") != null)
                        {
                            record_path = element.Element("recordpath").Value;
                        }

                        if (element.Element("filename") != null)
                        {
                            filename = element.Element("filename").Value;
                        }

                        if (element.Element("option") != null)
                        {
                            // True only when the text equals "true" ignoring case. Any other text
                            // gives false.
                            option = (String.Compare(element.Element("option").Value, "true", true) == 0) ? true : false;
                        }

                        // Each credential attribute is optional. Missing ones stay empty, and
                        // empty values are saved back out by omitting them.
                        var credentials = element.Element("credentials");
                        if (credentials != null)
                        {
                            if (credentials.Attribute("username") != null)
                            {
                                username = credentials.Attribute("username").Value;
                            }

                            if (credentials.Attribute("password") != null)
                            {
                                password = credentials.Attribute("password").Value;
                            }

                            if (credentials.Attribute("pin") != null)
                            {
                                pin = credentials.Attribute("pin").Value;
                            }

                            if (credentials.Attribute("authenticated") != null)
                            {
                                authenticated = credentials.Attribute("authenticated").Value;
                            }

                            if (credentials.Attribute("token") != null)
                            {
                                token = credentials.Attribute("token").Value;
                            }
                        }

                        var configuration = element.Element("configuration");
                        if (configuration != null)
                        {
                            if (configuration.Attribute("streamid") != null)
                            {
                                streamid = configuration.Attribute("streamid").Value;
                            }

                            if (configuration.Attribute("alternate") != null)
                            {
                                alternate = configuration.Attribute("alternate").Value;
                            }

                            if (configuration.Attribute("broadcast") != null)
                            {
                                broadcast = configuration.Attribute("broadcast").Value;
                            }

                            if (configuration.Attribute("start_url") != null)
                            {
                                start = configuration.Attribute("start_url").Value;
                            }

                            if (configuration.Attribute("stop_url") != null)
                            {
                                stop = configuration.Attribute("stop_url").Value;
                            }

                            if (configuration.Attribute("is_selected_for_main") != null)
                            {
                                selectedMain = configuration.Attribute("is_selected_for_main").Value;
                            }


                            if (configuration.Attribute("is_selected_for_aux") != null)
                            {
                                selectedAux = configuration.Attribute("is_selected_for_aux").Value;
                            }

                            if (configuration.Attribute("selecteditem") != null)
                            {
                                selectedItem = configuration.Attribute("selecteditem").Value;
                            }

                            // Every "channel" element becomes a PluginChannel with whichever
                            // attributes it has. Presence of "selected" marks it as selected
                            // whatever its value, and if several carry it, the last one wins.
                            foreach (var subField in configuration.Elements("channel"))
                            {
                                var this_channel = new PluginChannel();

                                if (subField.Attribute("name") != null)
                                {
                                    this_channel.Name = subField.Attribute("name").Value;
                                }
                                if (subField.Attribute("protocol") != null)
                                {
                                    this_channel.Protocol = subField.Attribute("protocol").Value;
                                }
                                if (subField.Attribute("streamid") != null)
                                {
                                    this_channel.StreamId = subField.Attribute("streamid").Value;
                                }
                                if (subField.Attribute("primary") != null)
                                {
                                    this_channel.PrimaryUrl = subField.Attribute("primary").Value;
                                }
                                if (subField.Attribute("backup") != null)
                                {
                                    this_channel.BackupUrl = subField.Attribute("backup").Value;
                                }
                                if (subField.Attribute("id") != null)
                                {
                                    this_channel.ID = subField.Attribute("id").Value;
                                }
                                if (subField.Attribute("token") != null)
                                {
                                    this_channel.AccessToken = subField.Attribute("token").Value;
                                }
                                if (subField.Attribute("refresh") != null)
                                {
                                    this_channel.RefreshToken = subField.Attribute("refresh").Value;
                                }
                                if (subField.Attribute("selected") != null)
                                {
                                    selected_channel = this_channel;
                                }
                                
                                channels.Add(this_channel);
                            }
                        }
                    }
                }
 
                // Example: an element with a valid id but an empty name element leaves name as "",
                // so none of the properties below change.
                if (!String.IsNullOrEmpty(name) && (id != new Guid()))
                {
                    Name = name;
                    Identifier = id;
                    Title = title;
                    Description = description;
                    Username = username;
                    Password = password;
                    // Only the exact text "True" counts, which matches what bool.ToString writes
                    // in SaveState. "true" in lower case is treated as not authenticated.
                    IsAuthenticated = (!String.IsNullOrEmpty(authenticated) && authenticated == "True") ? true : false;
                    AuthToken = token;
                    Pin = pin;
                    Option = option;
                    StreamID = streamid;
                    AlternateBroadcastURL = alternate;
                    BroadcastURL = broadcast;
                    StartStreamURL = start;
                    StopStreamURL = stop;
                    RecordPath = record_path;
                    // Goes through the FileName setter, so a loaded file name is validated and can
                    // trigger the critical notification.
                    FileName = filename;
                    bool is_selected;
                    // A missing or unparsable flag leaves the current value. These setters apply
                    // the exclusivity rule: if both flags load as true without multi-channel
                    // selection, main is set first and then cleared when aux is set.
                    if (Boolean.TryParse(selectedMain, out is_selected))
                    {
                        IsSelectedForMain = is_selected;
                    }
                    bool is_aux_selected;
                    if (Boolean.TryParse(selectedAux, out is_aux_selected))
                    {
                        IsSelectedForAux = is_aux_selected;
                    }

                    // Assigned before the collection is refilled, so IsChannelChanged handlers may
                    // see the old channel list.
                    SelectedChannel = selected_channel;

                    PluginChannelCollection.Clear();

                    foreach (var channel in channels)
                    {
                        PluginChannelCollection.Add(channel);
                    }


                    // Matches the saved item name ignoring case, falling back to the default item
                    // and then to the first. When the plugin offers no items, SelectableItem keeps
                    // its current value.
                    if (Plugin.SelectableItemCollection.Count > 0)
                    {
                        SelectableItem = Plugin.SelectableItemCollection.Where(item => String.Compare(item.Name, selectedItem, true) == 0).FirstOrDefault();
                        if (SelectableItem == null)
                        {
                            var selectable_item = Plugin.SelectableItemCollection.Where(item => item.GetPropertyValue<bool>("IsDefault")).FirstOrDefault();
                            if (selectable_item != null)
                                SelectableItem = selectable_item;
                            else
                                SelectableItem = Plugin.SelectableItemCollection.FirstOrDefault();
                        }
                    }
                }
            }
            catch
            {
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Preset.LoadState() got an error. possible parsing error.", "STREAMING");
            }
            // Runs after both success and failure, so the plugin always gets a chance to finalize
            // the preset.
            AcceptChanges();
        }

        /// <summary>
        /// Returns null when Name is empty or there is no plugin. Optional values that are empty
        /// are omitted, so on reload LoadState falls back to its defaults for them.
        /// </summary>
        public XElement SaveState()
        {
            XElement element = null;
            if (!string.IsNullOrEmpty(Name) && Plugin != null)
            {
                element = new XElement("connection",
                    new XAttribute("id", Identifier),
                    new XAttribute("plugin", Plugin.Identifier)
                    );
                
                element.Add(new XElement("name", Name ?? string.Empty));

                if (!string.IsNullOrEmpty(Title))
                {
                    element.Add(new XElement("title", Title));
                }

                if (!string.IsNullOrEmpty(Description))
                {
                    element.Add(new XElement("description", Description));
                }

                // Written as "True" or "False". LoadState reads it back ignoring case.
                element.Add(new XElement("option", Option));

                // Record Path
                if (Plugin != null && Plugin.IsRecorder && !string.IsNullOrEmpty(RecordPath))
                {
                    element.Add(new XElement("recordpath", RecordPath)); 
                }

                // Filename
                if (Plugin != null && Plugin.IsRecorder && !string.IsNullOrEmpty(FileName))
                {
                    element.Add(new XElement("filename", FileName));
                }

                // Credentials
                var credentials = new XElement("credentials");

                if (!string.IsNullOrEmpty(Username))
                {
                    credentials.Add(new XAttribute("username", Username));
                }

                if (!string.IsNullOrEmpty(Password))
                {
                    credentials.Add(new XAttribute("password", Password));
                }

                if (!string.IsNullOrEmpty(Pin))
                {
                    credentials.Add(new XAttribute("pin", Pin));
                }

                if (!string.IsNullOrEmpty(AuthToken))
                {
                    credentials.Add(new XAttribute("token", AuthToken));
                }

                // Always written, so the check below always passes and a credentials element is
                // always saved.
                credentials.Add(new XAttribute("authenticated", IsAuthenticated.ToString()));

                if (credentials.HasAttributes)
                {
                    element.Add(credentials);
                }

                // Configuration
                var configuration = new XElement("configuration");

                if (!string.IsNullOrEmpty(StreamID))
                {
                    configuration.Add(new XAttribute("streamid", StreamID));
                }

                if (!string.IsNullOrEmpty(AlternateBroadcastURL))
                {
                    configuration.Add(new XAttribute("alternate", AlternateBroadcastURL));
                }

                if (!string.IsNullOrEmpty(BroadcastURL))
                {
                    configuration.Add(new XAttribute("broadcast", BroadcastURL));
                }

                if (!string.IsNullOrEmpty(StartStreamURL))
                {
                    configuration.Add(new XAttribute("start_url", StartStreamURL));
                }

                if (!string.IsNullOrEmpty(StopStreamURL))
                {
                    configuration.Add(new XAttribute("stop_url", StopStreamURL));
                }

                if (SelectableItem != null && !String.IsNullOrEmpty(SelectableItem.Name))
                {
                    configuration.Add(new XAttribute("selecteditem", SelectableItem.Name));
                }
                
                // Always written, so a configuration element is always saved. The aux flag is
                // saved only when SupportsAux reports an aux encoder.
                configuration.Add(new XAttribute("is_selected_for_main", IsSelectedForMain));

                if (SupportsAux)
                {
                    configuration.Add(new XAttribute("is_selected_for_aux", IsSelectedForAux));
                }

                if (PluginChannelCollection.Count > 0)
                {
                    foreach (var channel in PluginChannelCollection)
                    {
                        // The channel equal to SelectedChannel gets selected="true", which
                        // LoadState uses to restore the selection.
                        bool isSelectedItem = (channel == SelectedChannel);
                        
                        var channel_element = new XElement("channel");
                        if (!String.IsNullOrEmpty(channel.Name))
                        {
                            channel_element.Add(new XAttribute("name", channel.Name));
                        }

                        if (!String.IsNullOrEmpty(channel.Protocol))
                        {
                            channel_element.Add(new XAttribute("protocol", channel.Protocol));
                        }

                        if (!String.IsNullOrEmpty(channel.StreamId))
                        {
                            channel_element.Add(new XAttribute("streamid", channel.StreamId));
                        }

                        if (!String.IsNullOrEmpty(channel.PrimaryUrl))
                        {
                            channel_element.Add(new XAttribute("primary", channel.PrimaryUrl));
                        }

                        if (!String.IsNullOrEmpty(channel.BackupUrl))
                        {
                            channel_element.Add(new XAttribute("backup", channel.BackupUrl));
                        }

                        if (!String.IsNullOrEmpty(channel.ID))
                        {
                            channel_element.Add(new XAttribute("id", channel.ID));
                        }

                        if (!String.IsNullOrEmpty(channel.AccessToken))
                        {
                            channel_element.Add(new XAttribute("token", channel.AccessToken));
                        }

                        if (!String.IsNullOrEmpty(channel.RefreshToken))
                        {
                            channel_element.Add(new XAttribute("refresh", channel.RefreshToken));
                        }

                        if (isSelectedItem)
                        {
                            channel_element.Add(new XAttribute("selected", "true"));
                        }

                        // A channel with no non-empty fields is not written and will be missing
                        // after reload.
                        if (channel_element.HasAttributes)
                        {
                            configuration.Add(channel_element);
                        }
                    }
                }

                if (configuration.HasAttributes || configuration.HasElements)
                {
                    element.Add(configuration);
                }
            }

            return element;
        }

        /// <summary>
        /// Writes the same connection header as SaveState but keeps only the main flag, plus the
        /// aux flag when SupportsAux is true. Returns null under the same conditions as SaveState.
        /// </summary>
        public XElement SaveSelectionState()
        {
            XElement element = null;
            if (!string.IsNullOrEmpty(Name) && Plugin != null)
            {
                element = new XElement("connection",
                    new XAttribute("id", Identifier),
                    new XAttribute("plugin", Plugin.Identifier)
                    );

                element.Add(new XElement("name", Name ?? string.Empty));

                var configuration = new XElement("configuration");
                configuration.Add(new XAttribute("is_selected_for_main", IsSelectedForMain));

                if (SupportsAux)
                {
                    configuration.Add(new XAttribute("is_selected_for_aux", IsSelectedForAux));
                }

                if (configuration.HasAttributes || configuration.HasElements)
                {
                    element.Add(configuration);
                }
            }

            return element;
        }

        /// <summary>
        /// Runs the constructor first (defaults, FileName validation, SelectableItem lookup), then
        /// overwrites every store entry with this preset's values. The channel list is a new
        /// collection holding the same channel objects. Event subscribers and the plain fields are
        /// not copied, so IsNewInstance is true on the clone.
        /// </summary>
        public StreamConnectionPreset Clone()
        {
            var clone = new StreamConnectionPreset(Plugin, Identifier);
            foreach (var entry in m_DictonaryValues)
            {
                clone.m_DictonaryValues.AddOrUpdate(entry.Key, entry.Value);
            }
            clone.PluginChannelCollection = new ObservableCollection<PluginChannel>(PluginChannelCollection);
            return clone;
        }

        /// <summary>
        /// Copies the other preset's store into this one and raises a notification for each key.
        /// The values are written straight into the store, so setter logic such as selection
        /// exclusivity and configuration updates does not run. The channel collection and plain
        /// fields are not touched.
        /// </summary>
        public void Clone(ref StreamConnectionPreset preset)
        {
            foreach (var entry in preset.m_DictonaryValues)
            {
                m_DictonaryValues.AddOrUpdate(entry.Key, entry.Value);
                NotifyPropertyChanged(entry.Key);
            }
        }

        /// <summary>
        /// Shared by Autoconfigure, Authenticate and Deauthorize. Setting IsAuthenticated to false
        /// here also triggers that setter's IsBrowserOpen refresh.
        /// </summary>
        private void ResetAuthenticationState()
        {
            IsAuthenticated = false;
            IsAuthenticating = false;
            HasError = false;
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Adds dependent notifications on top of the base ones. Names are compared
        /// case-sensitively. "IsSelected" also refreshes CanSelect and raises IsSelectedChanged,
        /// and "MultiChannelEnabled" refreshes CanSelect.
        /// </summary>
        protected override void NotifyPropertyChanged(string propertyName)
        {
            base.NotifyPropertyChanged(propertyName);

            if (String.Compare(propertyName, "IsSelected") == 0)
            {
                NotifyPropertyChanged("CanSelect");

                if (IsSelectedChanged != null)
                {
                    IsSelectedChanged(this, EventArgs.Empty);
                }
            }
            else if (String.Compare(propertyName, "MultiChannelEnabled") == 0)
            {
                NotifyPropertyChanged("CanSelect");
            }
        }

        /// <summary>
        /// Returns null when the plugin is null. An empty identifier is replaced by a new Guid that
        /// starts with the plugin identifier's first eight characters.
        /// </summary>
        public static StreamConnectionPreset CreatePreset(Plugin plugin, Guid identifier = new Guid(), bool mdsOnly = false, bool isSelected = false)
        {
            var id = identifier;
            StreamConnectionPreset preset = null;

            if (plugin != null)
            {
                if (id == Guid.Empty)
                {
                    string newid_string = Guid.NewGuid().ToString();
                    string plugin_types_id_sub_str = plugin.Identifier.ToString();
                    // String.Replace swaps every occurrence of the new Guid's leading eight
                    // characters. Example: "11112222-3333-..." with a plugin id starting
                    // "aaaabbbb" gives "aaaabbbb-3333-...".
                    string guid_string = newid_string.Replace(newid_string.Substring(0, 8), plugin_types_id_sub_str.Substring(0, 8));
                    id = new Guid(guid_string);
                }

                preset = new StreamConnectionPreset(plugin, id);
                plugin.InitializeConnection(preset);

                // The non-short-circuit | evaluates both operands. Either the plugin's flag or the
                // caller's argument sets MDSOnly.
                if ((plugin != null && plugin.MDSOnly) | mdsOnly)
                {
                    preset.MDSOnly = true;
                }

                // Assigning false to an unselected preset is stopped by the setter's guard.
                // Assigning true raises the main-selection event and updates
                // StreamingConfiguration.
                preset.IsSelectedForMain = isSelected;
            }
            return preset;
        }

        /// <summary>
        /// The plugin must be non-null, because its identifier is read before any check. The
        /// generated id is only a placeholder: LoadState replaces it when the element carries a
        /// valid identifier and a non-empty name.
        /// </summary>
        public static StreamConnectionPreset CreatePreset(Plugin plugin, XElement element)
        {
            StreamConnectionPreset preset = null;
            string newid_string = Guid.NewGuid().ToString();
            string plugin_types_id_sub_str = plugin.Identifier.ToString();
            string dir_id = newid_string.Replace(newid_string.Substring(0, 8), plugin_types_id_sub_str.Substring(0, 8));
            Guid id = new Guid(dir_id);
            preset = new StreamConnectionPreset(plugin, id);
            plugin.InitializeConnection(preset);
            preset.LoadState(element);

            if (plugin != null && plugin.MDSOnly)
            {
                preset.MDSOnly = true;
            }

            return preset;
        }

        /// <summary>
        /// Event handler for browser state changes from outside. The notification is raised
        /// explicitly, because the IsBrowserOpen getter also depends on IsAuthenticated.
        /// </summary>
        public void OnBrowserOpenChanged(object sender, BoolSelectionChangedEventArgs e)
        {
            IsBrowserOpen = e.NewValue;
            NotifyPropertyChanged("IsBrowserOpen");
        }

        /// <summary>
        /// Resolves percent-delimited keys, then probes for a free .mp4 name in RecordPath, or in
        /// the default folder when RecordPath is empty. Example: if "VideoFile.mp4" exists,
        /// "VideoFile (1).mp4" is tried next, then "(2)", and so on. Only whether that path forms
        /// an absolute URI is returned, and the free name itself is discarded.
        /// </summary>
        private bool IsValidFilePath(string filename)
        {
            // Null, empty or whitespace-only names are rejected before any path work.
            if (string.IsNullOrEmpty(filename) || string.IsNullOrWhiteSpace(filename))
            {
                return false;
            }
            Uri parsed_uri;
            const string extension = "mp4";
            var file = !string.IsNullOrEmpty(filename) ? filename : $"VideoFile_{DateTime.Now.ToFileTime()}";
            var path = string.IsNullOrEmpty(RecordPath) ? _default_path : RecordPath;
            if (ContainsDataLinkKey(file))
            {
                file = DataLink.GetFinalString(file);
            }

            int index = 1;
            try
            {
                // Path.GetFullPath throws on malformed paths. The catch below turns that into a
                // false result.
                var file_uri = Path.GetFullPath($@"{path}/{file}.{extension}");

                while (File.Exists(file_uri))
                {
                    file_uri = Path.GetFullPath($@"{path}/{file} ({index++}).{extension}");
                }

                return Uri.TryCreate(file_uri, UriKind.Absolute, out parsed_uri);
            }
            catch
            { }

            return false;
        }
        /// <summary>
        /// True only for an even, non-zero number of '%' characters. Example: "a%b%c" has 2 and
        /// gives true, "%x" has 1 and gives false, and "plain" has 0 and gives false.
        /// </summary>
        private bool ContainsDataLinkKey(string name)
        {
            var count = name.Where(chr => chr == '%').Count();
            return count != 0 && count % 2 == 0;
        }
    }
}
