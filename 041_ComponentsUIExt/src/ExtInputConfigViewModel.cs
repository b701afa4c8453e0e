/*
 * Holds the settings for one external input as WPF dependency properties on a single view model,
 * plus a static helper that reports hardware details. Most properties only store values. Three
 * name strings share one change callback. It raises NameChangedEvent, and for the display name it
 * also writes the new name into the HwInputList entry chosen by InputNum. Replacing the video
 * source controller raises ExternalInputSourceControllerChanged. SaveState and LoadState
 * round-trip only the display name through an input_config_row element, and loading goes through
 * the same callback, so a restored name also reaches the hardware list.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

using Framework.UI.Video.Network;
using Framework.UI.Video.Network.Output;
using Output = Framework.UI.Video.Network.Output.Output;
using System.Reflection;
using Framework.UI.Video.AudioMixer;
using System.Collections.ObjectModel;
using Framework.UI.Video;
using Framework.UI.Video.AudioControl;
using Framework.UI.Video.AutoColor;
using Components.UI.Switcher;
using Components.UI;



namespace Components.UI.Ext
{
    /// <summary>
    /// Carries the registered name of the dependency property whose change raised NameChangedEvent,
    /// as passed in by DP_Changed through OnChanged.
    /// </summary>
    public class NameChangeEventArgs : EventArgs
    {
        public string Property { get; set; }

        public NameChangeEventArgs(string prop)
        {
            Property = prop;
        }
    }

    public class ExtInputConfigViewModel : DependencyObject 
    {
        /// <summary>
        /// Signature for NameChangedEvent; OnChanged always passes the view model itself as the
        /// sender.
        /// </summary>
        public delegate void NameChangeHandler(object sender, NameChangeEventArgs data);

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(string.Empty ));
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Reset clears this folder but leaves GrabFileName, RecordFolder and RecordFileName
        /// unchanged.
        /// </summary>
        public static readonly DependencyProperty GrabFolderProperty =
            DependencyProperty.Register("GrabFolder", typeof(string), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(string.Empty));
        public string GrabFolder
        {
            get { return (string)GetValue(GrabFolderProperty); }
            set { SetValue(GrabFolderProperty, value); }
        }

        public static readonly DependencyProperty GrabFileNameProperty =
            DependencyProperty.Register("GrabFileName", typeof(string), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(string.Empty));
        public string GrabFileName
        {
            get { return (string)GetValue(GrabFileNameProperty); }
            set { SetValue(GrabFileNameProperty, value); }
        }

        public static readonly DependencyProperty RecordFolderProperty =
            DependencyProperty.Register("RecordFolder", typeof(string), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(string.Empty));
        public string RecordFolder
        {
            get { return (string)GetValue(RecordFolderProperty); }
            set { SetValue(RecordFolderProperty, value); }
        }

        public static readonly DependencyProperty RecordFileNameProperty =
            DependencyProperty.Register("RecordFileName", typeof(string), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(string.Empty));
        public string RecordFileName
        {
            get { return (string)GetValue(RecordFileNameProperty); }
            set { SetValue(RecordFileNameProperty, value); }
        }

        /// <summary>
        /// Registered as NetworkOutput, so the registered name matches the wrapper property below
        /// rather than this field's name.
        /// </summary>
        public static readonly DependencyProperty NetworkOutputConfigProperty =
            DependencyProperty.Register("NetworkOutput", typeof(Output), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(null));
        public Output NetworkOutput
        {
            get { return (Output)GetValue(NetworkOutputConfigProperty); }
            set { SetValue(NetworkOutputConfigProperty, value); }
        }

        public static readonly DependencyProperty RecorderProperty =
            DependencyProperty.Register("Recorder", typeof(Recorder), typeof(ExtInputConfigViewModel), new PropertyMetadata() { DefaultValue = null });
        public Recorder Recorder
        {
            get { return (Recorder)GetValue(RecorderProperty); }
            set { SetValue(RecorderProperty, value); }
        }

        //The Input Number
        public static readonly DependencyProperty InputNumberProperty =
            DependencyProperty.Register("InputNum", typeof(int), typeof(ExtInputConfigViewModel), new UIPropertyMetadata( -1));
        /// <summary>
        /// Defaults to -1 until assigned. DP_Changed reads whatever value this holds at the moment
        /// the display name changes, so InputNum has to be set before the name for the rename to
        /// reach the intended hardware entry.
        /// </summary>
        public int InputNum
        {
            get { return (int)GetValue(InputNumberProperty); }
            set { SetValue(InputNumberProperty, value); }
        }

        // Video source controller = SDI, NDI, Stills, Video, Static Audio, Alpha Matte etc
        public static readonly DependencyProperty ExtInputVideoSourceControllerProperty =
            DependencyProperty.Register("ExtInputVideoSourceController", typeof(ExternalInputSourceController), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(null, OnExternalInputSourceControllerChanged));
        /// <summary>
        /// Unlike the audio and output controllers, replacing this controller runs
        /// OnExternalInputSourceControllerChanged and so raises
        /// ExternalInputSourceControllerChanged.
        /// </summary>
        public ExternalInputSourceController ExtInputVideoSourceController
        {
            get { return (ExternalInputSourceController)GetValue(ExtInputVideoSourceControllerProperty); }
            set { SetValue(ExtInputVideoSourceControllerProperty, value); }
        }

        // Video Audio source controller = SDI, NDI, Video etc
        public static readonly DependencyProperty ExtInputAudioSourceControllerProperty =
            DependencyProperty.Register("ExtInputAudioSourceController", typeof(ExternalInputSourceController), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(null));
        public ExternalInputSourceController ExtInputAudioSourceController
        {
            get { return (ExternalInputSourceController)GetValue(ExtInputAudioSourceControllerProperty); }
            set { SetValue(ExtInputAudioSourceControllerProperty, value); }
        }     

        // Video Output Controller
        public static readonly DependencyProperty ExtOutputVideoSourceControllerProperty =
            DependencyProperty.Register("ExtOutputVideoSourceController", typeof(ExternalOutputSourceController), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(null));
        public ExternalOutputSourceController ExtOutputVideoSourceController
        {
            get { return (ExternalOutputSourceController)GetValue(ExtOutputVideoSourceControllerProperty); }
            set { SetValue(ExtOutputVideoSourceControllerProperty, value); }
        }

        // Audio Output Controller
        public static readonly DependencyProperty ExtOutputAudioSourceControllerProperty =
            DependencyProperty.Register("ExtOutputAudioSourceController", typeof(ExternalOutputSourceController), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(null));
        public ExternalOutputSourceController ExtOutputAudioSourceController
        {
            get { return (ExternalOutputSourceController)GetValue(ExtOutputAudioSourceControllerProperty); }
            set { SetValue(ExtOutputAudioSourceControllerProperty, value); }
        }

        //The Alpha Matte input config
        public static readonly DependencyProperty AlphaMatteSourceInputProperty =
            DependencyProperty.Register("AlphaMatteSourceInput", typeof(AlphaMatteSourceInput), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(null));
        public AlphaMatteSourceInput AlphaMatteSourceInput
        {
            get { return (AlphaMatteSourceInput)GetValue(AlphaMatteSourceInputProperty); }
            set { SetValue(AlphaMatteSourceInputProperty, value); }
        }


        //The clipping warning for inputs
        public static readonly DependencyProperty ShowClippingWarningProperty =
            DependencyProperty.Register("ShowClippingWarning", typeof(ObservableCollection<bool>), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(null));
        /// <summary>
        /// Reset sets this to null rather than emptying the collection, so any code still holding
        /// the old collection keeps its items.
        /// </summary>
        public ObservableCollection<bool> ShowClippingWarning
        {
            get { return (ObservableCollection<bool>)GetValue(ShowClippingWarningProperty); }
            set { SetValue(ShowClippingWarningProperty, value); }
        }

        //The audio VU level
        public static readonly DependencyProperty VULevelProperty =
            DependencyProperty.Register("VULevel", typeof(VuLevel), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(null));
        public VuLevel VULevel
        {
            get { return (VuLevel)GetValue(VULevelProperty); }
            set { SetValue(VULevelProperty, value); }
        }

        //The Audio Stream
        public static readonly DependencyProperty InputStreamProperty =
            DependencyProperty.Register("AudioStream", typeof(InputStream), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(null));
        public InputStream AudioStream
        {
            get { return (InputStream)GetValue(InputStreamProperty); }
            set { SetValue(InputStreamProperty, value); }
        }

        //The Procamp Adjustment
        public static readonly DependencyProperty ProcampProperty =
            DependencyProperty.Register("Procamp", typeof(Procamp), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(null));
        public Procamp Procamp
        {
            get { return (Procamp)GetValue(ProcampProperty); }
            set { SetValue(ProcampProperty, value); }
        }

        //The Input AutoColor adjustment for individual Inputs
        public static readonly DependencyProperty AutoColorProperty =
            DependencyProperty.Register("AutoColor", typeof(InputAutoColorConfig), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(null));
        public InputAutoColorConfig AutoColor
        {
            get { return (InputAutoColorConfig)GetValue(AutoColorProperty); }
            set { SetValue(AutoColorProperty, value); }
        }

        /// <summary>
        /// One of the three name properties routed through DP_Changed, and the only one that also
        /// renames the matching HwInputList entry and is written by SaveState. It uses
        /// PropertyMetadata while the other two use UIPropertyMetadata, and both deliver the same
        /// callback.
        /// </summary>
        public static readonly DependencyProperty HWInputDisplayNameProperty =
            DependencyProperty.Register("HWInputDisplayName", typeof(string), typeof(ExtInputConfigViewModel), new PropertyMetadata(String.Empty, DP_Changed));
        public string HWInputDisplayName
        {
            get { return (string)GetValue(HWInputDisplayNameProperty); }
            set { SetValue(HWInputDisplayNameProperty, value); }
        }

        /// <summary>
        /// A change here only raises NameChangedEvent; this value is not pushed anywhere else and
        /// is not part of SaveState.
        /// </summary>
        public static readonly DependencyProperty ConnectionFormatNameProperty =
            DependencyProperty.Register("ConnectionFormatName", typeof(string), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(String.Empty, DP_Changed));
        public string ConnectionFormatName
        {
            get { return (string)GetValue(ConnectionFormatNameProperty); }
            set { SetValue(ConnectionFormatNameProperty, value); }
        }

        /// <summary>
        /// A change here only raises NameChangedEvent, in the same way as ConnectionFormatName.
        /// </summary>
        public static readonly DependencyProperty InputAudioTypeNameProperty =
             DependencyProperty.Register("InputAudioTypeName", typeof(string), typeof(ExtInputConfigViewModel), new UIPropertyMetadata(String.Empty, DP_Changed));
        public string InputAudioTypeName
        {
            get { return (string)GetValue(InputAudioTypeNameProperty); }
            set { SetValue(InputAudioTypeNameProperty, value); }
        }

        /// <summary>
        /// Shared change callback for the three name properties. WPF calls it only when the stored
        /// value actually differs from the old one, so assigning the same name twice raises no
        /// event and does not touch the hardware list.
        /// </summary>
        private static void DP_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ExtInputConfigViewModel evm = d as ExtInputConfigViewModel;

            // HWInputDisplayName, ConnectionFormatName and InputAudioTypeName are the only
            // properties registered with this callback, and the check limits the work to them.
            if (e.Property == HWInputDisplayNameProperty ||
                e.Property == ConnectionFormatNameProperty ||
                e.Property == InputAudioTypeNameProperty)
            {
                // DependencyProperty.ToString returns the registered name, so handlers receive
                // strings such as "HWInputDisplayName". The event fires before the HwInputList
                // update below, so handlers still see the old name in that list.
                evm.OnChanged(e.Property.ToString());

                if (e.Property == HWInputDisplayNameProperty)
                {
                    // Example: with InputNum 3, an entry whose Index is 3 is renamed if one
                    // exists; otherwise the entry at position 3 of the list is renamed.
                    HwInputList hiList = HwInputList.Instance;
                    // Grow first so indexing by InputNum cannot run past the end of the list; the
                    // input renamed is the one whose Index is InputNum.
                    hiList.GrowToIndex(evm.InputNum);
                    (hiList.FirstOrDefault(h => h.Index == evm.InputNum) ?? hiList[evm.InputNum]).DisplayName = evm.HWInputDisplayName;
                }
            }
        }

        public event NameChangeHandler NameChangedEvent;
        /// <summary>
        /// With no subscribers this does nothing; otherwise every subscriber receives this view
        /// model and the property name.
        /// </summary>
        protected void OnChanged(string property)
        {
            if (this.NameChangedEvent != null)
                NameChangedEvent(this, new NameChangeEventArgs(property));
        }

        /// <summary>
        /// Writes only the display name, e.g. &lt;input_config_row name="Camera 1" /&gt;. A null
        /// name is saved as an empty attribute, so the element always carries it. Being virtual,
        /// derived view models can extend the element.
        /// </summary>
        public virtual XElement SaveState()
        {
            XElement tsNameElement = new XElement("input_config_row",
              new XAttribute("name", HWInputDisplayName ?? string.Empty));
            return tsNameElement;
        }

        /// <summary>
        /// Counterpart to SaveState: a null element or a missing name attribute leaves the current
        /// name as it is. Assigning the name runs DP_Changed, so loading also raises
        /// NameChangedEvent and renames the HwInputList entry for the InputNum current at that
        /// time.
        /// </summary>
        public virtual void LoadState(XElement element)
        {
            if (element == null)
            {
                return;
            }

            if (element.Attribute("name") != null)
            {
                HWInputDisplayName = element.Attribute("name").Value;
            }
        }

        /// <summary>
        /// Raised with the new video source controller as the sender, not the view model, and
        /// EventArgs.Empty; the sender is null when the controller is cleared.
        /// </summary>
        public event EventHandler ExternalInputSourceControllerChanged;
        private static void OnExternalInputSourceControllerChanged(DependencyObject obj, DependencyPropertyChangedEventArgs prop)
        {
            // The type test means the callback does nothing for any other DependencyObject.
            if (obj is ExtInputConfigViewModel)
            {
                ExtInputConfigViewModel ExtInputConfigViewModel = obj as ExtInputConfigViewModel;
                if (ExtInputConfigViewModel.ExternalInputSourceControllerChanged != null)
                {
                    ExtInputConfigViewModel.ExternalInputSourceControllerChanged(ExtInputConfigViewModel.ExtInputVideoSourceController, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Clears the title, grab folder and the level, clipping, audio, procamp and colour
        /// objects. InputNum, the three names, the source controllers and the record and grab file
        /// settings keep their values, so Reset never raises NameChangedEvent or renames a hardware
        /// entry.
        /// </summary>
        public virtual void Reset()
        {
            Title = string.Empty;
            GrabFolder = string.Empty;
            VULevel = null;
            ShowClippingWarning = null;
            AudioStream = null;
            Procamp = null;
            AutoColor = null;
        }
    }

    /// <summary>
    /// Static helpers that return the primary display adapter name and the text printed by an
    /// external version tool.
    /// </summary>
    public class HardwareSpecs
    {
        /// <summary>
        /// Used in release mode and appended to the parent of the entry assembly's folder. The
        /// leading backslash is needed because DirectoryInfo.FullName has no trailing separator.
        /// </summary>
        private const string VERSION_EXE_PATH = "\\Bin64\\Drivers\\HDBins\\Version.exe";
        /// <summary>
        /// Used in debug mode and appended to a path from GetFullPath on a folder ending in a
        /// backslash, so this one starts without a separator.
        /// </summary>
        private const string DEBUG_VERSION_EXE_PATH = "Extras\\Extras (Shared)\\hdbins\\Version.exe";

        /// <summary>
        /// Chooses between the two tool paths in Description; nothing in this class changes it from
        /// false.
        /// </summary>
        private static bool m_debugMode = false;

        private static string m_VideoCardName;
        public static string VideoCardName
        {
            get
            {
                // Queried from the display manager on every read; the field only keeps the last
                // value returned.
                m_VideoCardName = Framework.UI.Graphics.DisplayManager.PrimaryDisplay.AdapterName;

                return m_VideoCardName;
            }
        }

        /// <summary>
        /// Runs the version tool synchronously on every read and returns its whole standard output.
        /// It returns "Hardware Version Unknown\n" when the tool is missing or fails with an
        /// IOException or Win32Exception. Any other exception type reaches the caller.
        /// </summary>
        public static string Description
        {
            get
            {
                try
                {
                    string path_to_exe = string.Empty;
                    DirectoryInfo main_ui_dir = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
                    // Example: an entry assembly in C:\App\UI gives the parent C:\App, and in
                    // release mode the path C:\App\Bin64\Drivers\HDBins\Version.exe. In debug mode
                    // GetFullPath climbs one more level to C:\ before the Extras path is appended.
                    path_to_exe = m_debugMode ? Path.GetFullPath(Path.Combine(main_ui_dir.Parent.FullName, "..\\")) : main_ui_dir.Parent.FullName;
                    path_to_exe += m_debugMode ? DEBUG_VERSION_EXE_PATH : VERSION_EXE_PATH;

                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("Getting hardware version with path {0}", path_to_exe), "TSUI");

                    // A missing tool returns the same text as a failed run, so callers cannot tell
                    // the two cases apart.
                    if (!File.Exists(path_to_exe))
                    {
                        return "Hardware Version Unknown\n";
                    }

                    System.Diagnostics.Process p = new System.Diagnostics.Process();
                    // Standard output is redirected so it can be read back; redirection requires
                    // shell execute to be off, and no console window is shown.
                    p.StartInfo = new System.Diagnostics.ProcessStartInfo()
                    {
                        FileName = path_to_exe,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        CreateNoWindow = true,
                        WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden
                    };

                    p.Start();
                    // Reading all output before WaitForExit stops the tool from blocking on a full
                    // output pipe, which would leave both processes waiting on each other.
                    string results = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();

                    return results;
                }
                catch (IOException)
                {
                    return "Hardware Version Unknown\n";
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // Win32Exception covers a tool file that exists but cannot be started.
                    return "Hardware Version Unknown\n";
                }
            }
        }
    }
}
