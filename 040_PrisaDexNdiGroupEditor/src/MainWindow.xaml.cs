/*
 * Loads NDI group names, network device entries and multicast settings into one NdiGroupManager,
 * which becomes the window's DataContext, then writes the edited state back when the user saves.
 * The sources are an XML memo file in the roaming application data folder, an optional plugin JSON
 * file in the common application data folder, and keys under HKCU\Software\NDI. Button, key and
 * dialog handlers change the manager's three observable lists in place. SaveChanges rebuilds the
 * XML sections from those lists, replaces the JSON "Sources" object, and sets or deletes the
 * registry values. It then closes the window. The multicast registry key stays open from load
 * until save.
 */
using Components.UI.WindowedControls;
using Framework.UI;
using Newtonsoft.Json.Linq;
using Microsoft.Win32;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;
using UIElement = System.Windows.UIElement;
using System.Windows.Media;
using System.Windows.Controls;

namespace PrisaDex.NdiGroupEditor
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : global::System.Windows.Window
    {
        /// <summary>
        /// View model shared by the bindings and every handler; its OutputList, ReceiveList and
        /// NetworkList are the only in-memory copy of the edited data until SaveChanges runs.
        /// </summary>
        public NdiGroupManager ndiGroupManager = new NdiGroupManager();

        /// <summary>
        /// Opened writable (or created) in _initData and kept open so SaveChanges can write Mode,
        /// NetPrefix and NetMask without reopening it.
        /// </summary>
        private global::Microsoft.Win32.RegistryKey? MulticastRegKey;

        /// <summary>
        /// Per-user XML file holding the group memos and the network entries that are not written
        /// to the plugin file.
        /// </summary>
        private string ConfigFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\ZennoNia\ndiMemos.xml";
        /// <summary>
        /// Machine-wide JSON file; only its "Sources" object is read and replaced, and the
        /// typed-device path in SaveChanges is used only when this file already exists.
        /// </summary>
        private string RemoteDeviceConfigFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\ZennoNia\NDI\ndi-plugins.v1.json";
        private string MulticastRegPath = @"SOFTWARE\NDI\Multicast\Send";

        public MainWindow()
        {
            try
            {
                // Opening the key writable is a permission probe; any exception from opening or
                // creating it ends the application before any data is loaded.
                var ndiRegKey = global::Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\NDI", true);
                if(ndiRegKey == null) {
                    global::Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\NDI", global::Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                } else {
                    ndiRegKey.Close();
                }

            } catch {
                // Returning here skips _initData and InitializeComponent, so no window content is
                // built on this path.
                global::System.Windows.MessageBox.Show("Please launch as Administrator.\nNDI Access Manager failed to access NDI registry.", "Requires Permissions", global::System.Windows.MessageBoxButton.OK, global::System.Windows.MessageBoxImage.Exclamation);
                global::System.Windows.Application.Current.Shutdown();
                return;
            }
            
            // Runs before InitializeComponent, so it must not touch named controls such as
            // outputListView, which do not exist yet; it only fills the manager and sets
            // DataContext.
            _initData();
            this.InitializeComponent();

        }

        #region Initial Load
        /// <summary>
        /// Reads the memo file, or creates it with empty output, receive and network sections, and
        /// guarantees that each group list holds at least a "Public" entry. Then it appends plugin
        /// devices and reads multicast settings from the registry, creating the key with defaults
        /// if it is absent.
        /// </summary>
        private void _initData(){

            // Load config file if exists
            if (!File.Exists(this.ConfigFilePath))
            {
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\ZennoNia");

                XElement xml = new(
                    "ndi_group_memos",
                    new XElement("output"),
                    new XElement("receive"),
                    new XElement("network")
                    );

                XDocument doc = new(xml);
                doc.Save(this.ConfigFilePath);

                // A new file holds no memos, so both group lists are seeded with the default
                // "Public" group; the file itself stays empty until SaveChanges fills it.
                this.ndiGroupManager.OutputList.Add(new GroupModel("Public", "All ungrouped NDI sources", GroupType.Output));
                this.ndiGroupManager.ReceiveList.Add(new GroupModel("Public", "All ungrouped NDI sources", GroupType.Receive));
            }
            else
            {
                var xml = XDocument.Load(this.ConfigFilePath);

                // Each memo element must carry both group and text attributes; a missing one
                // throws here, and nothing in this part of the method catches it.
                var output = xml.Element("ndi_group_memos")?.Element("output")?.Descendants("memo");
                for(int i = 0; i < output.Count(); i++){
                    var memo = output.ElementAt(i);
                    var group = memo.Attribute("group")!.Value;
                    var text = memo.Attribute("text")!.Value;
                    this.ndiGroupManager.OutputList.Add(new GroupModel(group, text, GroupType.Output));
                }

                var receive = xml.Element("ndi_group_memos")?.Element("receive")?.Descendants("memo");
                for(int i = 0; i < receive.Count(); i++){
                    var memo = receive.ElementAt(i);
                    var group = memo.Attribute("group")!.Value;
                    var text = memo.Attribute("text")!.Value;
                    this.ndiGroupManager.ReceiveList.Add(new GroupModel(group, text, GroupType.Receive));
                }

                // Seeds "Public" only when the file has no memo at all for that list, so a saved
                // list of only custom groups is loaded without it.
                if(output.Count() == 0){
                    this.ndiGroupManager.OutputList.Add(new GroupModel("Public", "All ungrouped NDI sources", GroupType.Output));
                }

                if(receive.Count() == 0){
                    this.ndiGroupManager.ReceiveList.Add(new GroupModel("Public", "All ungrouped NDI sources", GroupType.Receive));
                }

                // Any exception in this block leaves the entries already read in NetworkList. A
                // file without a network section, or a memo without an ip attribute, is one such
                // case. The handler appends an empty network element and saves the file.
                try {
                    var network = xml.Element("ndi_group_memos")?.Element("network")?.Descendants("memo");
                    for(int i = 0; i < network.Count(); i++){
                        var memo = network.ElementAt(i);
                        var ip = memo.Attribute("ip")!.Value;
                        string deviceName = string.Empty;
                        string deviceChannel = string.Empty;
                        int deviceType = 0;
                        if(memo.Attribute("device_name") != null){
                            deviceName = memo.Attribute("device_name")!.Value;
                        }
                        if(memo.Attribute("device_channel") != null){
                            deviceChannel = memo.Attribute("device_channel")!.Value;
                        }
                        if(memo.Attribute("device_type") != null){
                            // TryParse sets deviceType to 0 when the text is not an integer, so an
                            // unreadable type loads the same as a missing one.
                            _ = int.TryParse(memo.Attribute("device_type")!.Value, out deviceType);
                        }
                        this.ndiGroupManager.NetworkList.Add(new NetworkModel(ip, deviceName, deviceChannel, (NetworkDeviceType)deviceType));
                    }
                } catch {
                    xml.Element("ndi_group_memos")?.Add(new XElement("network"));
                    xml.Save(this.ConfigFilePath);
                }
                
            }

            // Load Remote Device config file if exists
            if (File.Exists(this.RemoteDeviceConfigFilePath)) {
                JObject m_json = JObject.Parse(File.ReadAllText(this.RemoteDeviceConfigFilePath));
                // Each property of "Sources" is one device. Its name, such as a CAM1 key written
                // by SaveChanges, is ignored, and only the nested IP, Device_Name, Device_Channel
                // and Device_Type values are used.
                JObject? sources = m_json["Sources"] as JObject;
                if(sources != null){
                    foreach (var kv in sources) {
                        var val = kv.Value as JObject;
                        int device_type = 0;
                        try {
                            // Casting a missing Device_Type token to int throws; the empty catch
                            // keeps device_type at 0 for that entry.
                            device_type = (int)val?.GetValue("Device_Type");
                        } catch {}

                        // The string casts yield null for absent properties, so the model can
                        // receive null name, channel or IP values.
                        var Device = new NetworkModel(
                            ipAddress: (string)val?.GetValue("IP"),
                            deviceName: (string)val?.GetValue("Device_Name"),
                            deviceChannel: (string)val?.GetValue("Device_Channel"),
                            deviceType: (NetworkDeviceType)device_type
                        );
                        this.ndiGroupManager.NetworkList.Add(Device);
                    }
                }
            }


            // Load multicast settings
            this.MulticastRegKey = global::Microsoft.Win32.Registry.CurrentUser.OpenSubKey(this.MulticastRegPath, true);
            if(this.MulticastRegKey != null){
                // A stored Mode of 0 means disabled and any other integer enabled; absent values
                // fall back to the defaults given in each GetValue call.
                this.ndiGroupManager.MulticastData.IsEnabled = ((int)this.MulticastRegKey.GetValue("Mode", 0) == 0) ? false : true;
                this.ndiGroupManager.MulticastData.NetPrefix = (string)this.MulticastRegKey.GetValue("NetPrefix", "239.255.0.0");
                this.ndiGroupManager.MulticastData.NetMask = (string)this.MulticastRegKey.GetValue("NetMask", "255.255.0.0");
            }else{
                this.MulticastRegKey = global::Microsoft.Win32.Registry.CurrentUser.CreateSubKey(this.MulticastRegPath);
                this.ndiGroupManager.MulticastData.IsEnabled = false;
                this.ndiGroupManager.MulticastData.NetPrefix = "239.255.0.0";
                this.ndiGroupManager.MulticastData.NetMask = "255.255.0.0";    
            }

            this.DataContext = this.ndiGroupManager;
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// Shows the edit dialog for an existing model. Only when DialogResult is not true does the
        /// returned object replace the original entry, at the same index of the list the original
        /// came from, so order is kept. A confirmed edit leaves the list untouched here.
        /// </summary>
        public void OpenEditDialog(BaseModel model){
            var result = (BaseModel)DialogModel.OpenDialog(model, System.Windows.Application.Current.MainWindow);
            result.Close();

            if (result.DialogResult != true){
                if(result is GroupModel victim){
                    if(victim.GroupType == GroupType.Output){
                        // IndexOf finds the original reference; the list is chosen from the
                        // returned object's GroupType, so both must share the same type.
                        var index = this.ndiGroupManager.OutputList.IndexOf((GroupModel)model);
                        this.ndiGroupManager.OutputList.RemoveAt(index);
                        this.ndiGroupManager.OutputList.Insert(index, victim);
                    }else{
                        var index = this.ndiGroupManager.ReceiveList.IndexOf((GroupModel)model);
                        this.ndiGroupManager.ReceiveList.RemoveAt(index);
                        this.ndiGroupManager.ReceiveList.Insert(index, victim);
                    }
                }else if(result is NetworkModel victimNetwork){
                    var index = this.ndiGroupManager.NetworkList.IndexOf((NetworkModel)model);
                    this.ndiGroupManager.NetworkList.RemoveAt(index);
                    this.ndiGroupManager.NetworkList.Insert(index, victimNetwork);
                }
            }
        }

        /// <summary>
        /// The clicked button's name selects the model type: "Output" is checked first, then
        /// "Receive", and any other name creates a NetworkModel. The new item is appended only if
        /// the dialog returns DialogResult true.
        /// </summary>
        public void OnNewItemClicked(object sender, RoutedEventArgs args){
            string name = ((Button)sender).Name;
            BaseModel model = null!;

            if(name.Contains("Output")){
                model = new GroupModel(GroupType.Output);
            }else if(name.Contains("Receive")){
                model = new GroupModel(GroupType.Receive);
            }else{
                model = new NetworkModel();
            }

            var result = (BaseModel)DialogModel.OpenDialog(model, System.Windows.Application.Current.MainWindow);
            if (result.DialogResult == true){
                if(result is GroupModel victim){
                    if(victim.GroupType == GroupType.Output){
                        this.ndiGroupManager.OutputList.Add(victim);
                    }else{
                        this.ndiGroupManager.ReceiveList.Add(victim);
                    }
                }else if(result is NetworkModel victimNetwork){
                    this.ndiGroupManager.NetworkList.Add(victimNetwork);
                }
                
            }
        }

        /// <summary>
        /// Uses the list view's SelectedIndex directly as an index into the matching manager list,
        /// which relies on each view showing its list in the same order; with no selection, model
        /// stays null and no dialog opens.
        /// </summary>
        public void OnEditItemClicked(object sender, RoutedEventArgs args){
            string name = ((Button)sender).Name;

            BaseModel model = null!;

            if(name.Contains("Output") && this.outputListView.SelectedIndex > -1){
                model = this.ndiGroupManager.OutputList[this.outputListView.SelectedIndex];
            }else if(name.Contains("Receive") && this.receiveListView.SelectedIndex > -1){
                model = this.ndiGroupManager.ReceiveList[this.receiveListView.SelectedIndex];
            }else if(name.Contains("Network") && this.networkListView.SelectedIndex > -1){
                model = this.ndiGroupManager.NetworkList[this.networkListView.SelectedIndex];
            }

            if(model != null){
                this.OpenEditDialog(model);
            }
        }

        /// <summary>
        /// Removes the selected entry from the list named by the button, using the same index
        /// correspondence as OnEditItemClicked; with no selection nothing changes.
        /// </summary>
        public void OnDeleteItemClicked(object sender, RoutedEventArgs args){
            string name = ((Button)sender).Name;

            if(name.Contains("Output") && this.outputListView.SelectedIndex > -1){
                this.ndiGroupManager.OutputList.RemoveAt(this.outputListView.SelectedIndex);
            }else if(name.Contains("Receive") && this.receiveListView.SelectedIndex > -1){
                this.ndiGroupManager.ReceiveList.RemoveAt(this.receiveListView.SelectedIndex);
            }else if(name.Contains("Network") && this.networkListView.SelectedIndex > -1){
                this.ndiGroupManager.NetworkList.RemoveAt(this.networkListView.SelectedIndex);
            }
        }

        /// <summary>
        /// Validates multicast data first; if it is invalid, a message is shown and the window
        /// stays open with nothing written. Otherwise it writes the XML file, the plugin JSON, the
        /// group and network registry values and the multicast values, in that order, then closes
        /// the window.
        /// </summary>
        public void SaveChanges()
        {
            if(!this.ndiGroupManager.MulticastData.IsValid){
                DialogModel.OpenDialog(new MessageDialogModel("Invalid", "Invalid Multicast IP Prefix or Mask"), this);
                return;
            }
            // Reloading from disk and clearing only the three sections keeps any other content of
            // the file.
            var doc = XDocument.Load(this.ConfigFilePath);

            var output = doc.Element("ndi_group_memos")?.Element("output");
            var receive = doc.Element("ndi_group_memos")?.Element("receive");
            var network = doc.Element("ndi_group_memos")?.Element("network");

            output?.RemoveAll();
            receive?.RemoveAll();
            network?.RemoveAll();

            //Output group str
            string outputGroup = string.Empty;
            for(int i = 0; i < this.ndiGroupManager.OutputList.Count; i++){
                var item = this.ndiGroupManager.OutputList.ElementAt(i);
                var name = item.Name;
                var memo = item.Memo;

                // Builds the registry value as names with a trailing comma, e.g. groups Public and
                // Studio give "Public,Studio,"; an empty string means the list itself was empty.
                outputGroup += name + ",";

                output?.Add(
                    new XElement(
                        "memo",
                        new XAttribute("group", name),
                        new XAttribute("text", memo)
                    )
                );
            }

            //Receive group str
            string receiveGroup = string.Empty;
            for(int i = 0; i < this.ndiGroupManager.ReceiveList.Count; i++){
                var item = this.ndiGroupManager.ReceiveList.ElementAt(i);
                var name = item.Name;
                var memo = item.Memo;

                receiveGroup += name + ",";

                receive?.Add(
                    new XElement(
                        "memo",
                        new XAttribute("group", name),
                        new XAttribute("text", memo)
                    )
                );
            }

            // An empty output list is still stored with a "Public" memo, so the next load sees
            // that group.
            if(outputGroup.Equals(string.Empty)){
                output?.AddFirst(
                    new XElement(
                        "memo",
                        new XAttribute("group", "Public"),
                        new XAttribute("text", "All ungrouped NDI sources")
                    )
                );
            }

            if(receiveGroup.Equals(string.Empty)){
                receive?.AddFirst(
                    new XElement(
                        "memo",
                        new XAttribute("group", "Public"),
                        new XAttribute("text", "All ungrouped NDI sources")
                    )
                );
            }

            // Remote Device Stuff
            bool pluginConfigExists = File.Exists(this.RemoteDeviceConfigFilePath);
            // Numbers plugin entries CAM1, CAM2, ... and only advances for typed devices, e.g.
            // items typed, untyped, typed become CAM1 and CAM2, and the untyped one goes to the
            // XML and IP list.
            int counter = 1;
            JObject m_nans_add = new();
            string networkListStr = string.Empty;
            for(int i = 0; i < this.ndiGroupManager.NetworkList.Count; i++){
                var item = this.ndiGroupManager.NetworkList.ElementAt(i);
                var name = item.DeviceName;
                var channel = item.DeviceChannel;
                int type = (int)item.Device.DeviceType;

                // Typed devices go to the plugin file only if it exists; otherwise every network
                // item, typed or not, is written to the XML and the IP list.
                if(item.Device.DeviceType != NetworkDeviceType.NONE && pluginConfigExists){
                    JObject jObject = new();
                    jObject.Add("IP", new JValue(item.DeviceIp));
                    // The display name joins device name and channel, e.g. "Cam A" and "2" give
                    // "Cam A (2)".
                    jObject.Add("Name", new JValue(name + " (" + channel + ")"));
                    jObject.Add("Device_Name", new JValue(name));
                    jObject.Add("Device_Channel", new JValue(channel));
                    jObject.Add("Device_Type", new JValue(type));
                    m_nans_add.Add("CAM" + counter, jObject);

                    counter++;
                }else{
                    
                    // The XML and the registry IP list use item.Ip, while the JSON entry above
                    // uses item.DeviceIp.
                    string ip = item.Ip;
                    networkListStr += ip + ",";
                    network?.Add(
                        new XElement(
                            "memo",
                            new XAttribute("ip", ip),
                            new XAttribute("device_name", name),
                            new XAttribute("device_channel", channel),
                            new XAttribute("device_type", type)
                        )
                    );
                }
            }

            
            doc.Save(this.ConfigFilePath);


            // NDI plugins config file
            if(pluginConfigExists){
                JObject m_json = JObject.Parse(File.ReadAllText(this.RemoteDeviceConfigFilePath));
                // Replaces the whole "Sources" object, so entries removed in the window disappear
                // from the file; other top-level keys are kept.
                m_json["Sources"] = m_nans_add;
                File.WriteAllText(this.RemoteDeviceConfigFilePath, m_json.ToString());
            }

            // Write to NDI Official registry
            var GroupRegKey = global::Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\NDI\\Groups", true);
            // A list holding nothing or only "Public" maps to no Send value: an existing value is
            // deleted rather than written, and other lists are written through Registry.SetValue,
            // which creates the key if needed.
            if(outputGroup.Equals(string.Empty) || outputGroup.Equals("Public,")){
                if(GroupRegKey != null && global::Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\NDI\Groups", "Send", null) != null){
                    GroupRegKey.DeleteValue("Send");
                }   
            }else{
                global::Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\NDI\Groups", "Send", outputGroup);
            }
            
            // Same rule as Send, applied to the receive groups and the Receive value.
            if(receiveGroup.Equals(string.Empty) || receiveGroup.Equals("Public,")){
                if(GroupRegKey != null && global::Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\NDI\Groups", "Receive", null) != null){
                    GroupRegKey.DeleteValue("Receive");
                }
            }else{
                global::Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\NDI\Groups", "Receive", receiveGroup);
            }
            
            var NetworkRegKey = global::Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\NDI\\Networks", true);
            // With no untyped network entry, the IPs value is deleted; otherwise the
            // comma-terminated IP list replaces it.
            if(networkListStr.Equals(string.Empty)){
                if(NetworkRegKey != null && global::Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\NDI\Networks", "IPs", null) != null){
                    NetworkRegKey.DeleteValue("IPs");
                }
            }else{
                global::Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\NDI\Networks", "IPs", networkListStr);
            }

            
            
            // IsEnabled maps back to the registry integers read in _initData: false to 0, true to
            // 1.
            this.MulticastRegKey?.SetValue("Mode", (this.ndiGroupManager.MulticastData.IsEnabled == false) ? 0 : 1);
            this.MulticastRegKey?.SetValue("NetPrefix", this.ndiGroupManager.MulticastData.NetPrefix);
            this.MulticastRegKey?.SetValue("NetMask", this.ndiGroupManager.MulticastData.NetMask);

            this.Close();
        }

        /// <summary>
        /// Delete removes the selected entry only when keyboard focus is on a ListViewItem; the
        /// owning ListView is found by walking up the visual tree. Its Name is matched in lower
        /// case, e.g. "outputListView" contains "output", unlike the capitalised button names.
        /// </summary>
        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete) {
                var element = FocusManager.GetFocusedElement(this);
                var victim = this.GetAncestorOfType<ListView>(element as ListViewItem);

                if (victim == null)
                {
                    return;
                }

                if (victim.SelectedIndex > -1) {
                    if(victim.Name.Contains("output")){
                        this.ndiGroupManager.OutputList.RemoveAt(victim.SelectedIndex);
                    }else if(victim.Name.Contains("receive")){
                        this.ndiGroupManager.ReceiveList.RemoveAt(victim.SelectedIndex);
                    }else if(victim.Name.Contains("network")){
                        this.ndiGroupManager.NetworkList.RemoveAt(victim.SelectedIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Walks VisualTreeHelper parents recursively until one is of type T; it returns null for a
        /// null child or when the root is reached without a match.
        /// </summary>
        public T GetAncestorOfType<T>(FrameworkElement child) where T : FrameworkElement
        {
            if (child == null)
                return default(T);
            var parent = VisualTreeHelper.GetParent(child);
            if (parent != null && !(parent is T))
                return GetAncestorOfType<T>((FrameworkElement)parent);
            return (T)parent;
        }

        #endregion

        #region Button Click

        /// <summary>
        /// Closing through this button saves instead of discarding, so an invalid multicast setting
        /// keeps the window open here too.
        /// </summary>
        public void OnCloseClicked(object sender, RoutedEventArgs args)
        {
            this.SaveChanges();
        }

        public void OnMinimizeClicked(object sender, RoutedEventArgs args){
            this.WindowState = WindowState.Minimized;
        }

        public void OnOkayClicked(object sender, RoutedEventArgs args){
            this.SaveChanges();
        }

        /// <summary>
        /// Closes without writing anything; all edits stay in memory only and are lost.
        /// </summary>
        public void OnCancelClicked(object sender, RoutedEventArgs args){
            this.Close();
        }
        #endregion

        #region Window Form

        private void Header_grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Opens the link through the shell; any failure to start it is swallowed and the window
        /// stays as is.
        /// </summary>
        public void OnUrlClicked(object sender, RoutedEventArgs e){
            string sNavigateUri = "http://ndi-info.example";
            try
            {
                Process.Start(sNavigateUri);
            }
            catch
            {
                //IGNORE RUDE WEB BROWSER
            }
        }

        #endregion

        #region Logo

        /// <summary>
        /// Starts the fade-out and pauses the fade-in, then after 1200 ms checks on the UI thread
        /// whether the flare image has fully faded (opacity below 0.001). Only then are the
        /// rotation and both fades paused; if the flare is still visible, for example because the
        /// pointer came back, nothing is paused.
        /// </summary>
        public virtual void OnLogoMouseLeave(object sender, MouseEventArgs e)
        {

            Storyboard sb = (Storyboard)this.FindResource("flareoff");
            sb.Begin();
            Storyboard sb2 = (Storyboard)this.FindResource("flareon");
            sb2.Pause();

            var delayTask = Task.Delay(1200).ContinueWith(_ =>
            {
                // Task.Delay's continuation runs on a thread-pool thread, so reading the image and
                // pausing storyboards must be marshalled back through the Dispatcher.
                Dispatcher.Invoke(() =>
                {
                    if (this.flareimage.Opacity < 0.001)
                    {
                        Storyboard sb3 = (Storyboard)this.FindResource("flarerotate2");
                        sb3.Pause();
                        sb.Pause();
                        sb2.Pause();
                        return;
                    }

                    return;
                });
            });


        }

        /// <summary>
        /// Resumes the rotation paused by the leave handler and restarts the fade-in from its
        /// beginning.
        /// </summary>
        public virtual void OnLogoMouseEnter(object sender, MouseEventArgs e)
        {
            Storyboard flareSB = (Storyboard)this.FindResource("flarerotate2");
            flareSB.Resume();
            Storyboard sb2 = (Storyboard)this.FindResource("flareon");
            sb2.Begin();
        }

        #endregion
    }
}
