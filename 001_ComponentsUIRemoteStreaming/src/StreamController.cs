/*
 * Models one output channel's streaming setup. It keeps its own clones of the shared connection
 * presets and streaming profiles from StreamingConfiguration, tracks which ones are selected, and
 * turns that selection into either an XML stream description or an ffmpeg-style encoder command
 * line. The constructor copies presets and profiles, picks a profile, and then subscribes to
 * shared collection and format events so the local copies are rebuilt when the shared lists
 * change. Output generation looks the selected clones up by Identifier in the shared collection.
 * Starting and stopping go through StreamingConfiguration and spread to linked controllers. Save
 * and TryLoad persist the channel as a "channel" XML element.
 */
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.RemoteStreaming.Plugins;
using Components.UI.RemoteStreaming.ViewModels;
using Framework.UI.Commands;
using FrameWork.Communication.CLR;
using FrameWork.Versions.CLR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;

namespace Components.UI.RemoteStreaming
{
    /// <summary>
    /// Property values are stored by name through GetPropertyValue/SetPropertyValue, and
    /// NotifyPropertyChanged is overridden below to raise the two events from those notifications.
    /// </summary>
    public sealed class StreamController : DynamicBindableObject
    {
        // Handlers
        public event EventHandler InputSourceChanged;
        /// <summary>
        /// Raised from NotifyPropertyChanged on every change notification for IsStreaming.
        /// </summary>
        public event EventHandler IsStreamingStateChanged;

        // Properties
        public bool IsStreaming { get => GetPropertyValue<bool>(nameof(IsStreaming)); internal set => SetPropertyValue(nameof(IsStreaming), value); }
        /// <summary>
        /// Together with a non-zero LinkID, this makes ToggleStreaming start or stop every other
        /// linked controller with the same LinkID.
        /// </summary>
        public bool IsLinked { get => GetPropertyValue<bool>(nameof(IsLinked)); set => SetPropertyValue(nameof(IsLinked), value); }
        public bool IsInScopesView { get => GetPropertyValue<bool>(nameof(IsInScopesView)); set => SetPropertyValue(nameof(IsInScopesView), value); }
        public int LinkID { get => GetPropertyValue<int>(nameof(LinkID)); set => SetPropertyValue(nameof(LinkID), value); }
        /// <summary>
        /// Recomputed by SetSelectedConnectionName; it is false while no connection preset is
        /// selected, and ToggleStreaming will not start without it.
        /// </summary>
        public bool CanStream { get => GetPropertyValue<bool>(nameof(CanStream)); internal set => SetPropertyValue(nameof(CanStream), value); }
        public bool IsArchiveStreamEnabled { get => GetPropertyValue<bool>(nameof(IsArchiveStreamEnabled)); set => SetPropertyValue(nameof(IsArchiveStreamEnabled), value); }
        public bool IsAGCEnabled { get => GetPropertyValue<bool>(nameof(IsAGCEnabled)); set => SetPropertyValue(nameof(IsAGCEnabled), value); }
        /// <summary>
        /// Zero-based channel number, used for the archive file name, the default "ChannelNN"
        /// stream name, picking an entry from a ';'-separated StreamID, and filtering profiles by
        /// MaxChannelInstances.
        /// </summary>
        public int Index { get => GetPropertyValue<int>(nameof(Index)); private set => SetPropertyValue(nameof(Index), value); }
        public string ArchiveDirectory { get => GetPropertyValue<string>(nameof(ArchiveDirectory)); set => SetPropertyValue(nameof(ArchiveDirectory), value); }
        public string WatermarkLocation { get => GetPropertyValue<string>(nameof(WatermarkLocation)); private set => SetPropertyValue(nameof(WatermarkLocation), value); }
        public string SelectedConnectionName { get => GetPropertyValue<string>(nameof(SelectedConnectionName)); set => SetPropertyValue(nameof(SelectedConnectionName), value); }
        public StreamingProfile SelectedProfile { get => GetPropertyValue<StreamingProfile>(nameof(SelectedProfile)); set => SetPropertyValue(nameof(SelectedProfile), value); }
        public StreamingTimecode Timecode { get => GetPropertyValue<StreamingTimecode>(nameof(Timecode)); set => SetPropertyValue(nameof(Timecode), value); }
        public string InputSourceName { get => GetPropertyValue<string>(nameof(InputSourceName)); set => SetPropertyValue(nameof(InputSourceName), value); }


        /// <summary>
        /// Passes straight through to the shared plugin list; no local copy is kept.
        /// </summary>
        public ObservableCollection<Plugin> PluginCollection => StreamingConfiguration.PluginCollection;
        /// <summary>
        /// Holds clones of the shared profiles that match this channel's format and Index, rebuilt
        /// by UpdateStreamingProfileCollection.
        /// </summary>
        public ObservableCollection<StreamingProfile> StreamingProfileCollection { get; private set; }
        /// <summary>
        /// Rebuilt from the local clones each time a preset's selection changes; it is not filled
        /// at construction.
        /// </summary>
        public ObservableCollection<StreamConnectionPreset> SelectedConnectionPresetCollection { get; private set; }
        /// <summary>
        /// Local clones of the shared presets, so IsSelected is tracked per channel; output code
        /// maps them back to shared instances by Identifier.
        /// </summary>
        public ObservableCollection<StreamConnectionPreset> ConnectionPresetCollection { get; private set; }
        /// <summary>
        /// Last input source name for which InputSourceChanged was raised; compared
        /// case-insensitively.
        /// </summary>
        private string _LastInputSourceName = null;
        /// <summary>
        /// Set by StreamArgumentsValid from a connection's ErrorMessage; nothing here resets it.
        /// </summary>
        public string Error { get; set; }

        // Commands
        public ICommand StreamCommand => new DelegateCommand(ToggleStreaming);
        public ICommand CreateProfileCommand => new DelegateCommand(CreateProfile);


        public GPUStreamer GpuStreamer { get; set; }
        public SimulationStreamer SimStreamer { get; set; }

        // CTOR
        public StreamController(int index = 0)
        {
            Index = index;
            IsStreaming = false;
            IsArchiveStreamEnabled = false;
            IsAGCEnabled = true;
            Timecode = new StreamingTimecode();
            WatermarkLocation = string.Empty;

            // The default archive folder depends on the product type: one product uses a subfolder
            // of the user's Videos folder, the others use the saved-streams directory.
            if (Access.ProductType() == FrameWork.Versions.Base.CLR.ProductType.IPDirectorWindows)
            {
                ArchiveDirectory = System.IO.Path.GetFullPath(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), "ZennoNia"));
            }
            else
            {
                ArchiveDirectory = DirectoryProperties.GetSavedStreamsDirectory();
            }

            StreamingProfileCollection = new ObservableCollection<StreamingProfile>();
            ConnectionPresetCollection = new ObservableCollection<StreamConnectionPreset>();
            SelectedConnectionPresetCollection = new ObservableCollection<StreamConnectionPreset>();
            GpuStreamer = null;
            SimStreamer = null;

            // Presets are filled before SetSelectedConnectionName runs so that the label and
            // CanStream reflect any preselected clones; profiles are built afterward.
            ResetConnectionPresetCollection();
            SetSelectedConnectionName();
            UpdateStreamingProfileCollection();

            // UpdateStreamingProfileCollection returns early when both profile lists are empty, so
            // SelectedProfile can still be null here.
            if (SelectedProfile is null)
                SelectedProfile = StreamingProfileCollection.FirstOrDefault();
            if (SelectedProfile != null)
                SelectedProfile.IsSelected = true;

            // These subscriptions keep the local clones in step with later changes to the shared
            // profiles, presets and broadcast format.
            StreamingConfiguration.BroadcastFormatChanged += OnBroadcastFormatChanged;
            StreamingConfiguration.StreamingProfileCollection.CollectionChanged += OnProfileCollectionChanged;
            StreamingConfiguration.ConnectionPresetCollection.CollectionChanged += OnConnectionPresetCollectionChanged;
        }

        /// <summary>
        /// Builds the profile's stream element and appends an outputs/output block holding an
        /// optional archive file entry and one rtmp entry per selected connection. SelectedProfile
        /// is dereferenced, so a profile must be selected first.
        /// </summary>
        public XElement GenerateStreamXML()
        {
            XElement result = SelectedProfile.GenerateStreamElement();
            // Each call stamps a new file time, so this name can differ from the one produced by
            // GenerateStreamCommandLine.
            string archiveFileName = GetArchiveFilename();
            XElement outputsElement = new XElement("output");

            if (!string.IsNullOrEmpty(archiveFileName) && IsArchiveStreamEnabled)
            {
                outputsElement.Add(new XElement("file", new XElement("path", archiveFileName)));
            }

            // Takes all selected connections, record-file ones included, as the shared instances
            // rather than the local clones.
            foreach (var connection in GetSelectedItems(eItemType.AllItems))
            {
                var url = connection.GenerateBroadcastUrl();
                var connectArgs = connection.GetConnectionString();
                var outputElement = new XElement("rtmp");

                if (!string.IsNullOrEmpty(url))
                {
                    // The trailing space separates the connection's own arguments from the "app="
                    // argument appended below.
                    if (!string.IsNullOrEmpty(connectArgs)) connectArgs += " ";
                    outputElement.Add(new XElement("url", FormatURL(url.EncodeXML())));
                    
                    var uri = new Uri(url);
                    string appArg = uri.PathAndQuery.ToString();
                    if (appArg.StartsWith("/"))
                    {
                        appArg = appArg.Remove(0, 1);
                    }
                    if (appArg.EndsWith("/"))
                    {
                        appArg = appArg.Remove(appArg.Length - 1);
                    }
                    connectArgs += "app=" + appArg;
                }
                if (!string.IsNullOrEmpty(connection.StreamID))
                {
                    outputElement.Add(new XElement("stream", connection.StreamID.EncodeXML()));
                }
                else
                {
                    // With no StreamID, the stream name comes from the channel number: Index 0
                    // gives "Channel01" and Index 11 gives "Channel12".
                    outputElement.Add(new XElement("stream", string.Format("Channel{0:0#}", Index + 1).EncodeXML()));
                }
                if (!string.IsNullOrEmpty(connection.Username))
                {
                    outputElement.Add(new XElement("username", connection.Username));
                }
                if (!string.IsNullOrEmpty(connection.Password))
                {
                    outputElement.Add(new XElement("password", connection.Password));
                }
                if (!string.IsNullOrEmpty(connectArgs))
                {
                    outputElement.Add(new XElement("connect", connectArgs.EncodeXML()));
                }

                if (outputElement.HasElements)
                {
                    outputsElement.Add(outputElement);
                }
            }
            // The output element is wrapped once more, so the result ends with
            // outputs/output/{file, rtmp...}.
            result.Add(new XElement("outputs", outputsElement));

            return result;
        }
        public bool StreamArgumentsValid()
        {
            bool valid = true;

            foreach (var connection in GetSelectedItems(eItemType.AllItems))
            {
                var url = connection.GenerateBroadcastUrl();
                if (!string.IsNullOrEmpty(connection.ErrorMessage))
                {
                    // Error keeps the message of the last connection visited, which may be one
                    // that is otherwise valid.
                    Error = connection.ErrorMessage;
                }

                if (string.IsNullOrEmpty(url) || !url.StartsWith("file://"))
                {
                    if (string.IsNullOrEmpty(url)
                        || url.StartsWith("http")
                        || !((url.Contains("rtmp://") || url.Contains("rtmps://")) && (url.Contains("localhost") || !string.IsNullOrEmpty(connection.StreamID))))
                    {
                        valid = false;
                        break;
                    }
                }
            }

            return valid;
        }
        /// <summary>
        /// The &amp;= operator still calls every stream connection after one has failed, and the
        /// result is true only if all of them succeed. Record-file connections are skipped.
        /// </summary>
        public bool PostStartAPIExec()
        {
            bool result = true;

            foreach (var connection in GetSelectedItems(eItemType.StreamItems))
            {
                result &= connection.PostStartAPIExec();
            }

            return result;
        }
        /// <summary>
        /// Passes the stop outcome to each stream connection. As with the start hook, every
        /// connection is called, and the result is the AND of their results.
        /// </summary>
        public bool PostStopAPIExec(bool StopResult)
        {
            bool result = true;
            foreach(var connection in GetSelectedItems(eItemType.StreamItems))
            {
                result &= connection.PostStopAPIExec(StopResult);
            }

            return result;
        }

        /// <summary>
        /// Builds encoder arguments that read the named pipe and copy audio and video unchanged. A
        /// single output is written as flv. Several outputs use the tee muxer, with every target
        /// inside one double-quoted string and joined by '|'.
        /// </summary>
        public string GenerateStreamCommandLine(string PipeName)
        {
            string commandLine = @"-y -loglevel repeat+verbose -probesize 256k -i """ + PipeName + @""" -c:v copy -c:a copy";

            var streamItems = GetSelectedItems(eItemType.StreamItems);
            string archiveFileName = GetArchiveFilename();
            // For example, one connection plus an enabled archive counts as two outputs and
            // selects tee; one connection alone selects flv.
            bool multipleStreamOutputs = ((streamItems.Count > 1) || ((!string.IsNullOrEmpty(archiveFileName) && IsArchiveStreamEnabled)));
            if (multipleStreamOutputs)
            {
                commandLine += " -flags +global_header -f tee -map 0:0 -map 0:1 ";
            }
            else
            {
                commandLine += " -f flv ";
            }

            // Opening quote of the output list; it is closed after the archive target is appended.
            commandLine += "\"";
            foreach (var connection in streamItems)
            {
                var url = connection.GenerateBroadcastUrl();
                var connectArgs = connection.GetConnectionString();

                if (!string.IsNullOrEmpty(url))
                {
                    // The separator goes before every stream item except the first, compared by
                    // reference with the list's first element.
                    if (multipleStreamOutputs && (connection != streamItems.First()))
                        commandLine += "|";

                    if (url.StartsWith("file://"))
                    {
                        if (multipleStreamOutputs)
                        {
                            // Tee targets are wrapped in single quotes inside the double-quoted
                            // list.
                            commandLine += "'" + url.Replace("file://", "") + "'";
                        }
                        else
                        {
                            commandLine += url.Replace("file://", "");
                        }
                    }
                    else
                    {
                        if (multipleStreamOutputs)
                        {
                            // Each network target in tee mode carries its own flv format option.
                            commandLine += "[f=flv]";
                        }

                        if (!string.IsNullOrEmpty(connectArgs)) connectArgs += " ";

                        // URLs that contain '=' are only trimmed of trailing slashes. Other URLs
                        // are normalized through FormatURL, and the slash it adds is trimmed
                        // again.
                        if (url.Contains('='))
                        {
                            url = url.TrimEnd('/');
                        }
                        else
                        {
                            url = FormatURL(url.EncodeXML()).TrimEnd('/');
                        }

                        if (url.Contains("/?"))
                        {
                            var pos = url.IndexOf("/?");
                            if (pos > 0)
                            {
                                url = url.Substring(0, pos) + url.Substring(pos + 1);
                            }
                        }

                        // The same URL serves as both the target and the tcurl value.
                        commandLine += url + " tcurl=" + url;

                        string appArg = string.Empty;
                        // If the URL cannot be parsed, appArg stays empty and the command line
                        // gets an empty "app=".
                        try
                        {
                            var uri = new Uri(url);
                            appArg = uri.PathAndQuery.ToString();
                        }
                        catch { }

                        if (appArg.StartsWith("/"))
                        {
                            appArg = appArg.Remove(0, 1);
                        }
                        if (appArg.EndsWith("/"))
                        {
                            appArg = appArg.Remove(appArg.Length - 1);
                        }

                        if (!string.IsNullOrEmpty(connection.StreamID))
                        {
                            var stream = connection.StreamID;
                            // "%i" is replaced by the zero-based Index, so "cam%i" on Index 2
                            // becomes "cam2".
                            if (stream.Contains("%i")) stream = stream.Replace("%i", Index.ToString());
                            // A ';'-separated StreamID lists one stream per channel. "a;b;c" on
                            // Index 1 gives "b". If the entry is missing or empty, the whole
                            // string is kept.
                            if (stream.Contains(';'))
                            {
                                var components = stream.Split(';');
                                if (components.Length > Index && !string.IsNullOrEmpty(components[Index]))
                                {
                                    stream = components[Index];
                                }
                            }
                            // The connection can append profile-dependent arguments to the stream
                            // name.
                            stream += connection.GenerateStreamIDArgs(SelectedProfile);
                            commandLine += " playpath=" + stream;
                        }
                        else
                        {
                            commandLine += " playpath=" + string.Format("Channel{0:0#}", Index + 1);
                        }
                        if (!string.IsNullOrEmpty(connection.Username))
                        {
                            commandLine += " pubUser=" + connection.Username;
                        }
                        if (!string.IsNullOrEmpty(connection.Password))
                        {
                            commandLine += " pubPasswd=" + connection.Password;
                        }
                        if (!string.IsNullOrEmpty(connectArgs))
                        {
                            commandLine += " " + connectArgs.EncodeXML();
                        }
                        commandLine += " app=" + appArg;
                        // 10485760 bytes is 10 MiB (10 × 1024 × 1024).
                        int SendBufferSize = 10485760;//bytes, no option for this in the UI
                        commandLine += " sndBuffer=" + SendBufferSize.ToString() + " tcpNodelay=1 bufferChunks=1";
                        // This reduces to: add the flashver value unless the connection's
                        // arguments already contain "flashver".
                        if ((!string.IsNullOrEmpty(connectArgs)
                            && !connectArgs.Contains("flashver"))
                            || string.IsNullOrEmpty(connectArgs))
                        {
                            commandLine += " flashver=FMLE/3.0\\20(compatible;\\20FMSc/1.0)";
                        }
                    }
                }
            }

            // The archive file is always the last target. In tee mode a '|' is added unless the
            // list is still empty, which is detected by the string ending in the opening quote.
            if (!string.IsNullOrEmpty(archiveFileName) && IsArchiveStreamEnabled)
            {
                if (multipleStreamOutputs)
                {
                    if (!commandLine.EndsWith("\""))
                        commandLine += "|";
                    commandLine += "'" + archiveFileName + "'";
                }
                else
                {
                    commandLine += archiveFileName;
                }
            }
            commandLine += "\"";

            return commandLine;
        }
        /// <summary>
        /// The flag flips only when CanStream is true and StreamingConfiguration accepts the
        /// requested state; otherwise it is forced to false. Linked controllers with the same
        /// LinkID and a different state are then toggled too. If a linked start fails, that
        /// controller's own pass can toggle the ones already started back off.
        /// </summary>
        public void ToggleStreaming()
        {
            if (CanStream && StreamingConfiguration.ToggleStreaming(this, !IsStreaming, EncoderType.ePipe))
            {
                IsStreaming = !IsStreaming;
            }
            else
            {
                IsStreaming = false;
            }

            // Runs after every toggle with the resulting state, including when the toggle was
            // refused.
            StreamingConfiguration.AdjustQualityForRecordingState(Index, IsStreaming);

            if (LinkID != 0 && IsLinked)
            {
                StreamingConfiguration.StreamControllerCollection
                    .Where(item => item.IsLinked && item.LinkID == LinkID)
                    .ForEach(item =>
                    {
                        if (item != this && IsStreaming == !item.IsStreaming) item.ToggleStreaming();
                    });

            }
        }
        /// <summary>
        /// Lets outside code force the same rebuild that the shared collection events trigger.
        /// </summary>
        public void TriggerProfileCollectionChange()
        {
            UpdateStreamingProfileCollection();
        }

        /// <summary>
        /// Builds "MDS1{Index+1}_{file time}.flv" under ArchiveDirectory; Index 0 gives
        /// "MDS11_&lt;filetime&gt;.flv". A relative directory resolves against the current
        /// directory. The folder is created if missing, and failures to create it are ignored, so a
        /// path is still returned.
        /// </summary>
        public string GetArchiveFilename()
        {
            string archiveFileName = System.IO.Path.GetFullPath(System.IO.Path.Combine(ArchiveDirectory, string.Format("./MDS1{0}_{1}.flv", Index + 1, DateTime.Now.ToFileTime())));
            try
            {
                var directory = System.IO.Path.GetDirectoryName(archiveFileName);
                if (!System.IO.Directory.Exists(directory)) System.IO.Directory.CreateDirectory(directory);
            }
            catch { }
            return archiveFileName;
        }

        /// <summary>
        /// Selection is read from the local clones, but the shared preset with the same Identifier
        /// is returned; clones with no shared match are dropped. RecordItems keeps presets whose
        /// Plugin is RecordFile. StreamItems keeps presets with any other non-null Plugin. Presets
        /// with a null Plugin appear only under AllItems.
        /// </summary>
        public List<StreamConnectionPreset> GetSelectedItems(eItemType ItemType = eItemType.AllItems)
        {
            var all = new List<StreamConnectionPreset>(StreamingConfiguration.ConnectionPresetCollection);
            var result = new List<StreamConnectionPreset>();

            ConnectionPresetCollection.ForEach(item =>
            {
                if (item.IsSelected)
                {
                    var collectionItem = (all.Where(connection => item.Identifier == connection.Identifier)).FirstOrDefault();
                    if (collectionItem != null)
                    {
                        switch (ItemType)
                        {
                            case eItemType.AllItems:
                                result.Add(collectionItem);
                                break;
                            case eItemType.RecordItems:
                                if (collectionItem.Plugin != null && collectionItem.Plugin is RecordFile)
                                {
                                    result.Add(collectionItem);
                                }
                                break;
                            case eItemType.StreamItems:
                                if (collectionItem.Plugin != null && !(collectionItem.Plugin is RecordFile))
                                {
                                    result.Add(collectionItem);
                                }
                                break;
                        }
                    }
                }
            });

            return result;
        }

        // Internals
        private static string FormatURL(string url)
        {
            string result = url;
            try
            {
                var builder = new UriBuilder(result);
                if (!builder.Path.EndsWith("/"))
                {
                    builder.Path += "/";
                    result = builder.ToString();
                }
            }
            catch { }
            return result;
        }
        private void CreateProfile()
        {
            StreamingConfiguration.ConfigureStreamingProfile();
        }
        /// <summary>
        /// On first fill it clones every shared preset. Later calls reconcile only when the counts
        /// differ: clones whose Identifier is gone are removed and new shared presets are cloned
        /// in. The selection handler is detached from all items and reattached, so each clone holds
        /// it exactly once.
        /// </summary>
        private void ResetConnectionPresetCollection()
        {
            // With both lists empty there is nothing to copy or hook.
            if (ConnectionPresetCollection.Count == 0 && StreamingConfiguration.ConnectionPresetCollection.Count == 0)
            {
                return;
            }
            else if (ConnectionPresetCollection.Count == 0)
            {
                foreach (var item in StreamingConfiguration.ConnectionPresetCollection)
                {
                    var newPreset = item.Clone();
                    ConnectionPresetCollection.Add(newPreset);
                }
            }

            foreach (var item in ConnectionPresetCollection)
            {
                item.IsSelectedChanged -= OnConnectionPresetItemSelectionChanged;
            }

            if (ConnectionPresetCollection.Count != StreamingConfiguration.ConnectionPresetCollection.Count)
            {
                // Changes are collected first so that neither collection is modified while it is
                // being enumerated.
                var addedItems = new List<StreamConnectionPreset>();
                var removedItems = new List<StreamConnectionPreset>();

                ConnectionPresetCollection.ForEach(item =>
                {
                    if (StreamingConfiguration.ConnectionPresetCollection.Where(connection => connection.Identifier == item.Identifier).FirstOrDefault() == null)
                    {
                        removedItems.Add(item);
                    }
                });
                StreamingConfiguration.ConnectionPresetCollection.ForEach(item =>
                {
                    if (ConnectionPresetCollection.Where(connection => connection.Identifier == item.Identifier).FirstOrDefault() == null)
                    {
                        addedItems.Add(item);
                    }
                });

                foreach (var item in removedItems)
                    ConnectionPresetCollection.Remove(item);
                foreach (var item in addedItems)
                {
                    var newPreset = item.Clone();
                    ConnectionPresetCollection.Add(newPreset);
                }
            }

            foreach (var item in ConnectionPresetCollection)
            {
                item.IsSelectedChanged += OnConnectionPresetItemSelectionChanged;
            }
        }
        /// <summary>
        /// Zero selected presets give "No Connections Selected", one gives its Name, and two or
        /// more give "Multiple Selections". CanStream is derived from the resulting label.
        /// </summary>
        private void SetSelectedConnectionName()
        {
            string result = "No Connections Selected";
            if (ConnectionPresetCollection.Count > 0)
            {
                var selectedCount = ConnectionPresetCollection.Where(item => item.IsSelected).ToList();
                if (selectedCount.Count > 1)
                    result = "Multiple Selections";
                else if (selectedCount.Count > 0)
                    result = selectedCount.First().Name;
            }
            SelectedConnectionName = result;
            CanStream = String.Compare(SelectedConnectionName, "No Connections Selected", true) != 0;
        }
        /// <summary>
        /// Rebuilds the local profiles from the shared list. Custom-format profiles are always
        /// kept. Others must match the current BroadcastFormat and either allow unlimited channels
        /// (-1) or have Index below MaxChannelInstances; with a limit of 2, channels 0 and 1 get
        /// the profile and channel 2 does not.
        /// </summary>
        private void UpdateStreamingProfileCollection()
        {
            if (StreamingProfileCollection.Count == 0 && StreamingConfiguration.StreamingProfileCollection.Count == 0)
            {
                return;
            }
            else
            {
                foreach (var item in StreamingProfileCollection)
                {
                    // Old clones are detached before Clear so they no longer drive this
                    // controller's selection.
                    item.RequestSelectionChange -= OnProfileItemSelectionChanged;
                }

                var newList = new List<StreamingProfile>();
                // The previous selection is remembered by Identifier because the clones are
                // replaced by new objects.
                var selectedID = SelectedProfile?.Identifier ?? new Guid();

                StreamingProfileCollection.Clear();
                StreamingConfiguration.StreamingProfileCollection.ForEach(item =>
                {
                    if ((item.BroadcastFormat == BroadcastFormat.Custom) || ((item.BroadcastFormat == StreamingConfiguration.BroadcastFormat) && ((Index < item.MaxChannelInstances) || (item.MaxChannelInstances == -1))))
                    {
                        newList.Add(item.Clone());
                    }
                });

                foreach (var item in newList)
                {
                    StreamingProfileCollection.Add(item);
                    item.RequestSelectionChange += OnProfileItemSelectionChanged;
                }

                // The selection falls back from the previous Identifier to the profile marked
                // IsDefault and then to the first entry; it stays null only when the list is
                // empty.
                SelectedProfile = StreamingProfileCollection.Where(item => item.Identifier == selectedID).FirstOrDefault();
                SelectedProfile = SelectedProfile ?? StreamingProfileCollection.Where(item => item.IsDefault).FirstOrDefault();
                SelectedProfile = SelectedProfile ?? StreamingProfileCollection.FirstOrDefault();

                if (SelectedProfile != null)
                {
                    SelectedProfile.IsSelected = true;
                }
            }
        }

        // For configuration
        public XElement Save()
        {
            var result = new XElement("channel");
            var selectedConnections = ConnectionPresetCollection.Where((item) => { return item.IsSelected; }).ToList();
            var selectedProfile = StreamingProfileCollection.Where((item) => { return item.IsSelected; }).FirstOrDefault();
            var archiveNode = new XElement("archive", new XAttribute("enabled", IsArchiveStreamEnabled.ToString().ToLower()),
                                                      new XAttribute("agc", IsAGCEnabled.ToString().ToLower()));

            if (!string.IsNullOrEmpty(ArchiveDirectory))
            {
                archiveNode.Add(ArchiveDirectory);
            }
            result.Add(archiveNode);
            if (SelectedProfile != null)
            {
                result.Add(new XAttribute("profile_id", SelectedProfile.Identifier));
            }

            if (selectedConnections.Count > 0)
            {
                foreach (var connection in selectedConnections)
                {
                    result.Add(new XElement("connection", new XAttribute("id", connection.Identifier)));
                }
            }

            return result;
        }
        /// <summary>
        /// Accepts only a "channel" element (case-insensitive). Missing or unparsable values leave
        /// the current settings in place. Profile and connection ids are matched against the
        /// current local collections, so those must already be filled. Connections are only ever
        /// selected, never deselected. An exception returns false with whatever was applied before
        /// it.
        /// </summary>
        public bool TryLoad(XElement element)
        {
            bool result = false;

            if (element == null || string.Compare(element.Name.LocalName, "channel", true) != 0)
                return result;
            try
            {
                var archive = element.Element("archive");
                if (archive != null)
                {
                    bool archiveResult = false;
                    if (archive.Attribute("enabled") != null)
                    {
                        if (bool.TryParse(archive.Attribute("enabled")?.Value, out archiveResult))
                        {
                            IsArchiveStreamEnabled = archiveResult;
                        }
                    }
                    if (archive.Attribute("agc") != null)
                    {
                        if (bool.TryParse(archive.Attribute("agc")?.Value, out archiveResult))
                        {
                            IsAGCEnabled = archiveResult;
                        }
                    }
                    if (!string.IsNullOrEmpty(archive.Value))
                    {
                        ArchiveDirectory = archive.Value;
                    }
                }

                Guid selectedProfileID = new Guid();
                if (element.Attribute("profile_id") != null)
                {
                    if (Guid.TryParse(element.Attribute("profile_id")?.Value, out selectedProfileID))
                    {
                        var selected = StreamingProfileCollection.Where(item => item.Identifier == selectedProfileID).FirstOrDefault();
                        if (selected != null)
                        {
                            // This goes through the selection handler so that every other
                            // profile's IsSelected is cleared.
                            OnProfileItemSelectionChanged(selected, EventArgs.Empty);
                        }
                    }
                }

                var connections = element.Elements("connection");
                if (connections != null && connections.Count() > 0)
                {
                    foreach (var connection in connections)
                    {
                        Guid connectionID = new Guid();

                        if (Guid.TryParse(connection.Attribute("id")?.Value, out connectionID))
                        {
                            var selected = ConnectionPresetCollection.Where(item => item.Identifier == connectionID).FirstOrDefault();
                            if (selected != null)
                            {
                                selected.IsSelected = true;
                                // The label and CanStream are refreshed after each restored
                                // connection.
                                SetSelectedConnectionName();
                            }
                        }
                    }
                }
                result = true;
            }
            catch { }

            return result;
        }

        // Handlers
        private void OnConnectionPresetCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ResetConnectionPresetCollection();
        }
        /// <summary>
        /// Profiles are filtered by the broadcast format, so a format change rebuilds the list.
        /// </summary>
        private void OnBroadcastFormatChanged()
        {
            UpdateStreamingProfileCollection();
        }
        private void OnProfileCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateStreamingProfileCollection();
        }
        /// <summary>
        /// Mirrors the selected local clones into SelectedConnectionPresetCollection and refreshes
        /// the label and CanStream.
        /// </summary>
        private void OnConnectionPresetItemSelectionChanged(object sender, EventArgs e)
        {
            SelectedConnectionPresetCollection.Clear();
            ConnectionPresetCollection.Where(item => item.IsSelected).ForEach(item =>
            {
                SelectedConnectionPresetCollection.Add(item);
            });
            SetSelectedConnectionName();
        }
        /// <summary>
        /// Ignores senders that are not profiles, and ignores reselecting the current profile.
        /// Otherwise it clears IsSelected on every local profile before marking the new one, so
        /// only one stays selected.
        /// </summary>
        private void OnProfileItemSelectionChanged(object sender, EventArgs e)
        {
            var item = sender as StreamingProfile;
            if (item != null && SelectedProfile != item)
            {
                SelectedProfile = item;
                StreamingProfileCollection.ForEach(profile =>
                {
                    profile.IsSelected = false;
                });
                item.IsSelected = true;
            }
        }

        /// <summary>
        /// InputSourceChanged fires only when the name differs case-insensitively from the last
        /// reported one, so "Cam1" to "CAM1" raises nothing. IsStreamingStateChanged fires on every
        /// IsStreaming notification.
        /// </summary>
        protected override void NotifyPropertyChanged(string propertyName)
        {
            base.NotifyPropertyChanged(propertyName);

            if (String.Compare(propertyName, nameof(InputSourceName), true) == 0)
            {
                if (String.Compare(InputSourceName, _LastInputSourceName, true) != 0)
                {
                    _LastInputSourceName = InputSourceName;
                    InputSourceChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            else if (IsStreamingStateChanged != null && propertyName == nameof(IsStreaming))
            {                
                IsStreamingStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
