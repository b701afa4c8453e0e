/*
 * Connects one record row to a switcher recorder and keeps both in step. The source lists are
 * built once per runtime type, and the per-input SourceState objects are shared by every instance;
 * both live in static fields guarded by _lockStatic. When the row's source changes, UpdateRecorder
 * subscribes to either a local Recorder (output, or physical input) or a remote RecordFeedback,
 * and the recorder's events are re-raised as property notifications. Remote recording is started
 * and stopped only by sending record commands through the static SendRecordCommand. The indices in
 * _remoteRecorderStartedLocaly decide whether this process may stop a remote recording.
 */
namespace Components.UI.Record.Models
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Xml.Linq;
    using Components.UI.Config;
    using Components.UI.Record.Interfaces;
    using Components.UI.Record.Media;
    using Components.UI.Record.Transcoding;
    using Components.UI.Services.Interfaces.Services;
    using Components.UI.Switcher;
    using Components.UI.VideoControls;
    using FrameWork.Communication4.CLR;
    using FrameWork.Data.Network;
    using FrameWork.Debug.CLR;
    using Framework.UI;
    using Framework.UI.Video.Network.Input;
    using Framework.UI.Video.Network.Output;
    using Record = Framework.UI.Video.Network.Input.Record;
    using Google.ProtocolBuffers;

    public partial class SwitcherRecorder : IRecorder, INotifyPropertyChanged, IAnglesSupporter, IRemoteRecordSupporter
    {
        /// <summary>
        /// Guards _sourcesDicStatic, the first-time build of the source arrays and
        /// _remoteRecorderStartedLocaly, which are all shared by every instance.
        /// </summary>
        static readonly object _lockStatic = new object();

        /// <summary>
        /// Set only while the selected source is local; UpdateRecorder keeps it null whenever
        /// _input_recorder is in use.
        /// </summary>
        Recorder _output_recorder = null;
        /// <summary>
        /// Set only while the selected source is remote; it is the element of
        /// _networkInputRecord.Recorders at the source index.
        /// </summary>
        RecordFeedback _input_recorder = null;

        DataLinkDataProvider _dtp = null;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler StartedRecording;
        public event EventHandler StoppedRecording;
        public event EventHandler TimecodeUpdated;

        /// <summary>
        /// Source arrays cached per runtime type, so every instance of the same type shares the
        /// same SwitcherRecordSource objects and their bindings.
        /// </summary>
        static Dictionary<Type, SwitcherRecordSource[]> _sourcesDicStatic = new Dictionary<Type, SwitcherRecordSource[]>();

        SwitcherRecordSource _source = null;

        bool _isoRecorder;
        static ISourceNotifier _sourceNotifier;

        /// <summary>
        /// One static Record for the whole process; its Recorders list is indexed by switcher input
        /// and serves every instance.
        /// </summary>
        static private Record _networkInputRecord = new Record();

        /// <summary>
        /// Serializes SendRecordCommand, which reuses the three lazily created builders below
        /// across all callers.
        /// </summary>
        static private object _record_command_lock = new object();

        static private inputs_ui.Builder _inputui;
        static private StateDataNonblocking<inputs_ui.Builder> _network_inputui_state;
        static private inputs_ui.Types.record_command_type.Builder _record_command;

        /// <summary>
        /// Switcher input indices on which this process sent a start command; an index is removed
        /// when that recorder reports IsRecording false.
        /// </summary>
        static private List<int> _remoteRecorderStartedLocaly = new List<int>();

        /// <summary>
        /// Indexed by input position and grown on demand; input sources built for any runtime type
        /// reuse the same SourceState, so row ownership of an input is shared across recorder
        /// types.
        /// </summary>
        static private List<SourceState> _sourceStates = new List<SourceState>();

        /// <summary>
        /// Wiring shared by all instances: it stops locally started remote recordings before their
        /// input's source changes, and it forgets a started index once its recorder stops.
        /// </summary>
        static SwitcherRecorder()
        {
            ServiceResolver.AddServiceNotifier<ISourceService>(
                service =>
                {
                    ISourceNotifier sourceNotifier = service.GetNotifierForExternalInputViewModel("Video");
                    if (sourceNotifier == null)
                    {
                        return;
                    }

                    sourceNotifier.BeforeSourceChanging += (s, e) =>
                    { // notify record we are no longer using it
                        // Indices outside the recorder list cannot have been started here, so the
                        // event is ignored.
                        if (e.SwitcherIndex < 0 || e.SwitcherIndex >= _networkInputRecord.Recorders.Count)
                        {
                            return;
                        }

                        bool isOurRecorder = false;
                        lock (_lockStatic)
                        {
                            // Only a recording that is running and that this process started gets
                            // a stop command, so recordings started elsewhere are left alone.
                            isOurRecorder = _networkInputRecord.Recorders[e.SwitcherIndex].IsRecording && _remoteRecorderStartedLocaly.Contains(e.SwitcherIndex);
                        }

                        if (isOurRecorder)
                        {
                            SendRecordCommand(e.SwitcherIndex, record: false);
                        }
                    };
                });
            foreach (var recorder in _networkInputRecord.Recorders)
            {
                // Clears the started-here mark when the recorder reports IsRecording false,
                // however the stop came about, so the index can be started again later.
                recorder.PropertyChanged += (s, e) =>
                {
                    RecordFeedback r = s as RecordFeedback;
                    if (r == null)
                    {
                        return;
                    }

                    lock (_lockStatic)
                    {
                        if (e.PropertyName == "IsRecording" && !r.IsRecording && _remoteRecorderStartedLocaly.Contains(r.Index))
                        {
                            _remoteRecorderStartedLocaly.Remove(r.Index);
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Shares one row's settings with the recorder: it reuses or builds the source list, copies
        /// the transcoding presets, and subscribes to row and recorder changes that affect the
        /// source, the file path and CanRecord.
        /// </summary>
        public SwitcherRecorder(IRecordService recordService, DataLinkDataProvider dtp, IRecordRow row, bool isoRecorder)
        {
            _dtp = dtp;

            _isoRecorder = isoRecorder;

            Row = row;
            RowNumber = row.Index + 1;
            this.RecordService = recordService;

            lock (_lockStatic)
            {
                // The cache is keyed by the runtime type, so only the first instance of each type
                // builds the sources, inside the lock.
                var sources = _sourcesDicStatic.ContainsKey(this.GetType()) ? _sourcesDicStatic[this.GetType()] : null;
                if (sources == null)
                {
                    var sourcesList = new List<SwitcherRecordSource>();

                    // ISO recorders also list one Output source for each network output recorder;
                    // these sources start with CanRecord true and each gets its own SourceState.
                    if (_isoRecorder)
                    {
                        OutputList.Instance.GrowToIndex(this.RecordService.NetworkOutputRecorders.Count - 1);

                        for (var i = 0; i < this.RecordService.NetworkOutputRecorders.Count; i++)
                        {
                            var source = new SwitcherRecordSource { Type = RecordSourceType.Output, Index = i, CanRecord = true, State = new SourceState() };
                            // The indexer path passes i as an int argument, so the title follows
                            // the DisplayName of output i in OutputList and updates when it
                            // changes.
                            var titleBind = new Binding
                            {
                                Path = new PropertyPath("Item[(0)].DisplayName", new object[] { i }),
                                Source = OutputList.Instance,
                                Mode = BindingMode.OneWay,
                            };
                            BindingOperations.SetBinding(source, RecordSource.TitleProperty, titleBind);
                            BindingOperations.SetBinding(source, SwitcherRecordSource.ReplayTitleProperty, titleBind);
                            sourcesList.Add(source);
                        }
                    }

                    var columns = new ObjectDataProvider();
                    columns.ObjectType = typeof(ColumnListSource);

                    // Only hardware columns become input sources, capped at the number of network
                    // input recorders; for example, 8 HW columns and 4 recorders give inputs 0 to
                    // 3.
                    var inputs = ColumnList.GetColumnList().Where(x => x.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.HW).ToArray();
                    var inputCount = inputs.Length;
                    inputCount = Math.Min(this.RecordService.NetworkInputRecorders.Count, inputCount);
                    HwInputList.Instance.GrowToIndex(inputCount - 1);

                    for (var i = 0; i < inputCount; i++)
                    {
                        // Grows the shared state list so that index i exists; states created by an
                        // earlier build are reused, not replaced.
                        while (_sourceStates.Count <= i)
                        {
                            _sourceStates.Add(new SourceState());
                        }

                        var source = new SwitcherRecordSource { Type = _isoRecorder ? RecordSourceType.PhysicalInput : RecordSourceType.ExternalInput, Index = i, State = _sourceStates[i] };
                        // The long and short names of column inputs[i] feed Title and ReplayTitle
                        // through an ObjectDataProvider over ColumnListSource.
                        var titleBind = new Binding("ColumnList[" + inputs[i].Id + "].CustomLongName") { Source = columns };
                        BindingOperations.SetBinding(source, RecordSource.TitleProperty, titleBind);
                        titleBind = new Binding("ColumnList[" + inputs[i].Id + "].CustomShortName") { Source = columns };
                        BindingOperations.SetBinding(source, SwitcherRecordSource.ReplayTitleProperty, titleBind);
                        sourcesList.Add(source);
                    }

                    sources = sourcesList.ToArray();
                    _sourcesDicStatic[this.GetType()] = sources;
                    UpdateCanRecord(null);
                }

                // Runs for every instance, and each one stores the notifier in the shared static
                // field and adds its own SourceChanged and NdiCapabilitiesChanged handlers.
                ServiceResolver.AddServiceNotifier<ISourceService>(
                    service =>
                    {
                        _sourceNotifier = service.GetNotifierForExternalInputViewModel("Video");
                        if (_sourceNotifier == null)
                        {
                            return;
                        }

                        UpdateCanRecord(null);
                        _sourceNotifier.SourceChanged += (s, e) =>
                        {
                            this.UpdateRecorder();
                            // ISO recorders refresh every source with null; the others refresh
                            // only the switcher index whose source changed.
                            UpdateCanRecord(isoRecorder ? (int?)null : e.SwitcherIndex);
                        };
                        _sourceNotifier.NdiCapabilitiesChanged += (s, e) =>
                        {
                            UpdateCanRecord(e.SwitcherIndex);
                        };
                    });

                Sources = sources;
            }

            // Presets are copied into new PresetConfiguration objects, so edits to the local list
            // do not touch the objects in TranscodingServices; UpdateConfigurationCollection keeps
            // the two lists in step by ID.
            this.TranscodingConfigurations = new ObservableCollection<PresetConfiguration>();
            foreach (var item in TranscodingServices.ConfigurationCollection)
            {
                var newItem = new PresetConfiguration
                {
                    CommandLine = item.CommandLine,
                    ExportLocation = item.ExportLocation,
                    ID = item.ID,
                    Name = item.Name
                };
                this.TranscodingConfigurations.Add(newItem);
            }

            TranscodingServices.ConfigurationCollection.CollectionChanged += this.OnTranscodingServicesConfigurationCollectionChanged;

            // A change of Source or IsChecked moves the claim on the source's shared State.Row;
            // CanSetCheck reads that claim to allow one checked row per source.
            row.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "Source" || e.PropertyName == "IsChecked")
                    {
                        var oldSource = _source;
                        if (_source != null)
                        {
                            // The claim is released only if this row holds it, so a claim held by
                            // another row is left alone.
                            if (_source.State.Row == Row)
                            {
                                _source.State.Row = null;
                            }

                            // Uses the same test as the subscription below, so
                            // Source_PropertyChanged is removed only where it was added.
                            if (_source.Index >= 0 && _source.Index < this.RecordService.NetworkInputRecorders.Count && this.RecordService.NetworkInputRecorders[_source.Index] is Recorder)
                            {
                                _source.PropertyChanged -= this.Source_PropertyChanged;
                            }
                        }

                        _source = Row.Source as SwitcherRecordSource;
                        if (_source != null)
                        {
                            if (Row.IsChecked)
                            {
                                _source.State.Row = Row;
                            }

                            if (_source.Index >= 0 && _source.Index < this.RecordService.NetworkInputRecorders.Count && this.RecordService.NetworkInputRecorders[_source.Index] is Recorder)
                            {
                                _source.PropertyChanged += this.Source_PropertyChanged;
                            }
                        }

                        // The recorder is rebound only when a different, non-null source was
                        // picked; toggling IsChecked alone keeps the current recorder.
                        if (_source != null && _source != oldSource)
                        {
                            this.UpdateRecorder();
                        }
                    }

                    // The path is rebuilt when the base name or folder changes, or when the source
                    // changes while the base name is empty, because the file name then comes from
                    // the source title.
                    if ((e.PropertyName == "Source" && string.IsNullOrEmpty(Row.BaseName)) ||
                        e.PropertyName == "BaseName" ||
                        e.PropertyName == "Folder")
                    {
                        this.SetPath(true);
                    }
                };

            // Every instance listens to every shared input recorder, so a change of Enabled on any
            // one of them refreshes CanRecord for all sources.
            foreach (var recorder in _networkInputRecord.Recorders)
            {
                recorder.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "Enabled")
                    {
                        UpdateCanRecord(null);
                    }
                };
            }
            ServiceResolver.AddServiceNotifier<IRecordService>(
              service =>
              {
                  foreach (Recorder recorder in service.NetworkInputRecorders)
                  {
                      recorder.PropertyChanged += (s, e) =>
                      {
                          if (e.PropertyName == "CanRecord")
                          {
                              UpdateCanRecord(null);
                          }
                      };
                  }
              });
        }

        /// <summary>
        /// Picks the recorder that matches _source: a feedback object for remote sources, or a
        /// Recorder from the output or input list for local ones. It moves the event handlers from
        /// the old recorder to the new one and raises RecordPath. An unchanged choice returns early
        /// without any notification.
        /// </summary>
        void UpdateRecorder()
        {
            if (_source == null)
            {
                return;
            }

            Recorder oldOutputRecorder = _output_recorder;
            RecordFeedback oldInputRecorder = _input_recorder;

            if (_source.IsRemote)
            {
                _output_recorder = null;

                // A remote source whose index is past the end of the feedback list leaves no input
                // recorder bound.
                RecordFeedback newInputRecorder = (_networkInputRecord != null && _networkInputRecord.Recorders.Count > _source.Index ? _networkInputRecord.Recorders[_source.Index] : null);

                if (_input_recorder == newInputRecorder)
                {
                    return;
                }
                _input_recorder = newInputRecorder;
                OnPropertyChanged("IsRecording");
            }
            else
            {
                _input_recorder = null;

                // Output sources index the output recorder list and every other type indexes the
                // input list; an entry that is not a Recorder gives null.
                Recorder newOutputRecorder = (((_source.Type == RecordSourceType.Output) ? this.RecordService.NetworkOutputRecorders : this.RecordService.NetworkInputRecorders)[_source.Index] as Recorder);
                if (_output_recorder == newOutputRecorder)
                {
                    return;
                }
                _output_recorder = newOutputRecorder;

                // The path is set before this object's PathChanged handler is attached below, so
                // the final RecordPath notification covers this change.
                this.SetPath(false);
            }

            // Old subscriptions are removed only when the recorder actually changed, so handlers
            // never pile up on the same recorder.
            if (oldInputRecorder != null && oldInputRecorder != _input_recorder)
            {
                oldInputRecorder.PropertyChanged -= this.InputRecorder_PropertyChanged;
            }
            if (oldOutputRecorder != null && oldOutputRecorder != _output_recorder)
            {
                oldOutputRecorder.IsRecordingChanged -= this.IsRecordingChangedHandler;
                oldOutputRecorder.NumFramesWrittenChanged -= this.NumFramesWrittenChangedHandler;
                oldOutputRecorder.PathChanged -= this.PathChangedHandler;
                oldOutputRecorder.AudioVuChanged -= this.AudioVuChangedHandler;
                oldOutputRecorder.FrameRateDChanged -= this.FrameRateDChangedHandler;
                oldOutputRecorder.FrameRateNChanged -= this.FrameRateNChangedHandler;
                oldOutputRecorder.AudioLevelChanged -= this.AudioLevelChangedHandler;
            }

            if (_input_recorder != null && oldInputRecorder != _input_recorder)
            {
                _input_recorder.PropertyChanged += this.InputRecorder_PropertyChanged;
            }
            if (_output_recorder != null && oldOutputRecorder != _output_recorder)
            {
                _output_recorder.IsRecordingChanged += this.IsRecordingChangedHandler;
                _output_recorder.NumFramesWrittenChanged += this.NumFramesWrittenChangedHandler;
                _output_recorder.PathChanged += this.PathChangedHandler;
                _output_recorder.AudioVuChanged += this.AudioVuChangedHandler;
                _output_recorder.FrameRateDChanged += this.FrameRateDChangedHandler;
                _output_recorder.FrameRateNChanged += this.FrameRateNChangedHandler;
                _output_recorder.AudioLevelChanged += this.AudioLevelChangedHandler;
            }

            OnPropertyChanged("RecordPath");
        }

        /// <summary>
        /// Reacts only to the source the row now shows. It stops the recording when the source
        /// loses CanRecord, and it rebinds the recorder when the source is remote. The IsRemote
        /// setter also raises CanRecord, so a switch to remote arrives here as well.
        /// </summary>
        void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender != Row.Source)
            {
                return;
            }

            if (sender is SwitcherRecordSource && e.PropertyName == "CanRecord")
            {
                if (IsRecording && !(sender as SwitcherRecordSource).CanRecord)
                {
                    StopRecording();
                }

                SwitcherRecordSource source = sender as SwitcherRecordSource;
                if (source.IsRemote)
                {
                    UpdateRecorder();
                }
            }
        }

        void UpdateCanRecord(int? index)
        {
            UpdateCanRecord(GetType(), _isoRecorder, index);
        }

        /// <summary>
        /// Any change to the shared preset collection triggers a full resync by ID.
        /// </summary>
        void OnTranscodingServicesConfigurationCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateConfigurationCollection();
        }

        /// <summary>
        /// Brings TranscodingConfigurations in line with
        /// TranscodingServices.ConfigurationCollection: it adds copies of new IDs, updates matching
        /// IDs in place and removes IDs that are gone. It stays unsubscribed from CollectionChanged
        /// while it works. For example, source IDs {1,2} against local {2,3} add 1, update 2 and
        /// remove 3, leaving two items on each side.
        /// </summary>
        void UpdateConfigurationCollection()
        {
            TranscodingServices.ConfigurationCollection.CollectionChanged -= this.OnTranscodingServicesConfigurationCollectionChanged;

            // Additions and removals are collected first and applied afterwards, so neither
            // collection changes while it is being enumerated.
            var itemsToAdd = new List<PresetConfiguration>();
            var itemsToBeRemoved = new List<PresetConfiguration>();

            foreach (var configuration in TranscodingServices.ConfigurationCollection)
            {
                var existingItem = this.TranscodingConfigurations.Where(item => item.ID == configuration.ID).FirstOrDefault();

                if (existingItem == null)
                {
                    var newItem = new PresetConfiguration
                    {
                        ID = configuration.ID,
                        Name = configuration.Name,
                        CommandLine = configuration.CommandLine,
                        ExportLocation = configuration.ExportLocation
                    };
                    itemsToAdd.Add(newItem);
                }
                else
                {
                    existingItem.Name = configuration.Name;
                    existingItem.CommandLine = configuration.CommandLine;
                    existingItem.ExportLocation = configuration.ExportLocation;
                }
            }

            foreach (var item in this.TranscodingConfigurations)
            {
                var found = TranscodingServices.ConfigurationCollection.Where(account => account.ID == item.ID).FirstOrDefault();

                if (found == null)
                {
                    itemsToBeRemoved.Add(item);
                }
            }

            foreach (var item in itemsToAdd)
            {
                this.TranscodingConfigurations.Add(item);
            }

            foreach (var item in itemsToBeRemoved)
            {
                this.TranscodingConfigurations.Remove(item);
            }

            TranscodingServices.ConfigurationCollection.CollectionChanged += this.OnTranscodingServicesConfigurationCollectionChanged;

            // If the source collection changed while the handler was unsubscribed and the counts
            // now differ, the sync runs again.
            if (TranscodingServices.ConfigurationCollection.Count != this.TranscodingConfigurations.Count)
            {
                UpdateConfigurationCollection();
            }
        }

        public IRecordService RecordService { get; private set; }

        public ObservableCollection<PresetConfiguration> TranscodingConfigurations { get; private set; }

        public int RowNumber { get; private set; }

        /// <summary>
        /// True when whichever recorder is bound reports recording; UpdateRecorder keeps at most
        /// one of the two bound.
        /// </summary>
        public bool IsRecording
        {
            get
            {
                return
                    (_output_recorder != null && _output_recorder.IsRecording) ||
                    (_input_recorder != null && _input_recorder.IsRecording);
            }
        }

        /// <summary>
        /// Converts the bound recorder's frame count with the current Framerate; when not recording
        /// it reports 0.
        /// </summary>
        public double Timecode
        {
            get
            {
                return
                    IsRecording
                    ? TimeCodeUtilities.ConvertFramesToSeconds(
                            _output_recorder != null ? _output_recorder.NumFramesWritten :
                            _input_recorder != null ? _input_recorder.NumFrames :
                            0,
                            this.Framerate)
                    : 0;
            }
        }

        /// <summary>
        /// Takes the difference between the last and start timecodes and divides it by 10,000,000.
        /// It is 0 when not recording, when start is negative, or when last comes before start; for
        /// example, start 0 and last 50,000,000 give 5.0.
        /// </summary>
        public double RecordedTimecode
        {
            get
            {
                var start = (_output_recorder != null ? _output_recorder.StartTimecode : _input_recorder != null ? _input_recorder.StartTimecode : 0);
                var last = (_output_recorder != null ? _output_recorder.LastTimecode : _input_recorder != null ? _input_recorder.LastTimecode : 0);
                return (this.IsRecording && start >= 0 && last >= start) ? (last - start) / 10000000.0 : 0;
            }
        }

        /// <summary>
        /// Divides numerator by denominator from the bound recorder, for example 30000/1001 ≈
        /// 29.97. With no recorder or a denominator of 0, it falls back to
        /// SwitcherProperties.Framerate.
        /// </summary>
        public double Framerate
        {
            get
            {
                var fn = (_output_recorder != null ? _output_recorder.FrameRateN : _input_recorder != null ? _input_recorder.FrameRateNum : 0);
                var fd = (_output_recorder != null ? _output_recorder.FrameRateD : _input_recorder != null ? _input_recorder.FrameRateDen : 0);

                if (fd > 0)
                {
                    return (double)fn / fd;
                }

                return SwitcherProperties.Framerate;
            }
        }

        /// <summary>
        /// Output recorder path first, then the input feedback path, and an empty string when
        /// neither is bound.
        /// </summary>
        public string RecordPath
        {
            get
            {
                return
                    _output_recorder == null ?
                        _input_recorder == null ?
                            string.Empty :
                            _input_recorder.Path :
                        _output_recorder.Path;
            }
        }

        /// <summary>
        /// Allows a check when the source is not a switcher source, when unchecking, or when the
        /// shared state has no owner, is owned by this row, or is owned by a row that is now
        /// unchecked.
        /// </summary>
        public bool CanSetCheck(IRecordSource source, bool isChecked, bool noISO)
        {
            return (source as SwitcherRecordSource == null) ||
                   (!isChecked || (source as SwitcherRecordSource).State.Row == null || (source as SwitcherRecordSource).State.Row == Row || !(source as SwitcherRecordSource).State.Row.IsChecked);
        }

        protected void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        /// <summary>
        /// Only remote sources are started here: it marks the index as started locally and then
        /// sends a record command with the row's gain, file name and optional folder.
        /// </summary>
        public void StartRecording()
        {
            if (this.IsRecording || RecordService == null) return;

            if (_source == null || !_source.CanRecord) return;

            if (_source.IsRemote)
            {
                lock (_lockStatic)
                {
                    // The index is marked before the command is sent, so the source-change handler
                    // and StopRecording treat the recording as this process's own.
                    if (!_remoteRecorderStartedLocaly.Contains(_source.Index))
                    {
                        _remoteRecorderStartedLocaly.Add(_source.Index);
                    }
                }

                // The row's base name goes through the data provider's GetFinalString; if it is
                // empty or expands to nothing, the source title is used as the name.
                var filename = string.IsNullOrEmpty(this.Row.BaseName) ? string.Empty : _dtp.GetFinalString(this.Row.BaseName);

                if (string.IsNullOrEmpty(filename))
                {
                    filename = _source.Title;
                }

                string folder = null;
                // A folder is sent only when the source allows setting a remote location and the
                // row has one; otherwise the command carries only the file name.
                if (_source.AllowsSettingRemoteLocation && !string.IsNullOrEmpty(this.Row.Folder))
                {
                    folder = this.Row.Folder;
                }

                SendRecordCommand(_source.Index, true, (float)this.Row.Gain, filename, folder);
            }
        }

        /// <summary>
        /// Sets the .mov path of a local output recorder, writing into the given protocol builder
        /// when one is passed and into the recorder otherwise. Without regen it keeps the last
        /// generated path while that path still contains the current name.
        /// </summary>
        void SetPath(bool regen, FrameWork.Data.Network.Output.@record.Types.recorder_type.Builder recorder = null)
        {
            if (_source == null || _source.IsRemote || _output_recorder == null)
            {
                return;
            }

            string path, folder;

            var filename = string.IsNullOrEmpty(this.Row.BaseName) ? string.Empty : _dtp.GetFinalString(this.Row.BaseName);
            // Reuse case: LastFilename "D:\rec\cam1-2.mov" with base name "cam1" keeps that path,
            // so a path that was adjusted by hand or by the recorder survives a rebind.
            if (!regen && !string.IsNullOrEmpty(_source.LastFilename) && !string.IsNullOrEmpty(filename) && _source.LastFilename.Contains(filename))
            {
                path = _source.LastFilename;
                folder = Path.GetDirectoryName(path);
            }
            else
            {
                if (string.IsNullOrEmpty(filename))
                {
                    filename = _source.Title;
                }

                // Each character in RecordConfiguration.InvalidChars becomes '-'; if ':' is in the
                // set, "Cam:1" becomes "Cam-1".
                foreach (char ch in RecordConfiguration.InvalidChars)
                {
                    filename = filename.Replace(ch, '-');
                }

                // Folder order: the row's folder; then the recorder's current path, which is cut
                // to its directory when it ends in .mov (case-insensitive) and used as it stands
                // otherwise; then the first record directory.
                folder = this.Row.Folder ??
                    (_output_recorder.Path == null ? null :
                        _output_recorder.Path.EndsWith(".mov", true, CultureInfo.CurrentUICulture) ?
                            Path.GetDirectoryName(_output_recorder.Path) :
                            _output_recorder.Path);

                if (string.IsNullOrEmpty(folder))
                {
                    folder = DirectoryProperties.GetAllRecordDirectories(true).FirstOrDefault();
                }

                path = Path.Combine(folder, filename + ".mov");

                // Storing the generated path lets a later SetPath(false) reuse it as long as the
                // base name is unchanged.
                _source.LastFilename = path;
            }

            if (recorder != null)
            {
                recorder.Path = path;
            }
            else
            {
                _output_recorder.Path = path;
            }
        }

        /// <summary>
        /// Turns property changes of the bound feedback object into this object's notifications.
        /// Events from a feedback object that is no longer bound are ignored.
        /// </summary>
        void InputRecorder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_input_recorder == null || sender != _input_recorder) return;

            // InfoCreated is reset at every start or stop. Then StartedRecording or
            // StoppedRecording is raised, based on the state read after the change.
            if (e.PropertyName == "IsRecording")
            {
                (this as IAnglesSupporter).InfoCreated = false;
                OnPropertyChanged("IsRecording");
                if (StartedRecording != null && this.IsRecording)
                {
                    StartedRecording(this, new EventArgs());
                }
                else if (StoppedRecording != null && !this.IsRecording)
                {
                    StoppedRecording(this, new EventArgs());
                }
            }
            else if (e.PropertyName == "NumFrames")
            {
                OnPropertyChanged("Timecode");
                if (TimecodeUpdated != null)
                {
                    TimecodeUpdated(this, new EventArgs());
                }
            }
            else if (e.PropertyName == "FrameRateNum" || e.PropertyName == "FrameRateDen")
            {
                OnPropertyChanged("Framerate");
            }
            else if (e.PropertyName == "Gain")
            {
                OnPropertyChanged("Gain");
            }
            else if (e.PropertyName == "VULevel")
            {
                OnPropertyChanged("VULevel");
            }
            else if (e.PropertyName == "Path")
            {
                OnPropertyChanged("RecordPath");
                if (this.IsRecording)
                {
                    RecordConfiguration.AddRecordPathToSession(_input_recorder.Path);
                }
            }
        }

        /// <summary>
        /// Stops only remote recordings, by sending a stop command. Unless force is set, the
        /// command goes out only if this process started that index.
        /// </summary>
        public void StopRecording(bool force = false)
        {
            if (!this.IsRecording || _source == null) return;

            if (_input_recorder != null)
            {
                var stop = force;

                if (!force)
                {
                    lock (_lockStatic)
                    {
                        stop = _remoteRecorderStartedLocaly.Contains(_source.Index);
                    }
                }

                if (stop)
                {
                    SendRecordCommand(_source.Index, record: false);
                }
            }
        }

        #region SOURCE_STUFF

        public IRecordRow Row { get; private set; }
        public IList<IRecordSource> Sources { get; private set; }
        /// <summary>
        /// Stores the chosen source as source_type and source_index attributes; reading them back
        /// selects the matching source in Sources or falls back to the row's local index.
        /// </summary>
        public IEnumerable<XObject> XML
        {
            get
            {
                var stuff = new List<XObject>();

                if (_source != null)
                {
                    stuff.Add(new XAttribute("source_type", _source.Type));
                    stuff.Add(new XAttribute("source_index", _source.Index));
                }

                return stuff;
            }
            set
            {
                var type_attr = value == null ? null : value.FirstOrDefault(x => x is XAttribute && (x as XAttribute).Name == "source_type") as XAttribute;
                var index_attr = value == null ? null : value.FirstOrDefault(x => x is XAttribute && (x as XAttribute).Name == "source_index") as XAttribute;

                if (type_attr != null && index_attr != null)
                {
                    try
                    {
                        var stype = (RecordSourceType)Enum.Parse(typeof(RecordSourceType), type_attr.Value);
                        // The explicit XAttribute-to-int conversion throws on text that is not a
                        // number, and the catch below then leaves SourceIndex as it was.
                        var sindex = (int)index_attr;

                        var ss = Sources.Cast<SwitcherRecordSource>().FirstOrDefault(x => x.Type == stype && x.Index == sindex);

                        // Sets SourceIndex to the source's position in Sources, not its switcher
                        // index; with Output sources listed first, for example, input 0 comes
                        // after all the outputs.
                        Row.SourceIndex = ss == null ? Row.LocalIndex : Sources.IndexOf(ss);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    Row.SourceIndex = Row.LocalIndex;
                }
            }
        }

        /// <summary>
        /// Gives a 1-based lower-case name, such as "output3" for output index 2; both input types
        /// give "input" plus the number.
        /// </summary>
        public string AudioName
        {
            get
            {
                if (_source == null)
                {
                    return null;
                }

                return
                    _source.Type == RecordSourceType.Output ?
                        string.Format("output{0}", _source.Index + 1) :
                        string.Format("input{0}", _source.Index + 1);
            }
        }

        /// <summary>
        /// A record source tied to one output or input index. Its shared State holds the row that
        /// owns it, and LastFilename holds the last path written for it.
        /// </summary>
        class SwitcherRecordSource : RecordSource
        {
            public static readonly DependencyProperty ReplayTitleProperty =
                DependencyProperty.Register("ReplayTitle", typeof(string), typeof(SwitcherRecordSource));

            /// <summary>
            /// Sources start unrecordable; only the ISO output sources are created with CanRecord
            /// true.
            /// </summary>
            public SwitcherRecordSource()
            {
                this.CanRecord = false;
            }

            public RecordSourceType Type { get; set; }
            public int Index { get; set; }

            public override string Name
            {
                get
                {
                    return this.Type == RecordSourceType.Output ?
                               string.Format("Output{0}", this.Index + 1) :
                               string.Format("Input{0}", this.Index + 1);
                }
            }

            public string ReplayTitle
            {
                get { return (string)this.GetValue(ReplayTitleProperty); }
                set { this.SetValue(ReplayTitleProperty, value); }
            }

            public override bool CanRecord
            {
                get
                {
                    // A remote source can record only when it is an external input; a local source
                    // depends only on the base flag.
                    return (!IsRemote || Type == RecordSourceType.ExternalInput) && base.CanRecord;
                }

                set
                {
                    base.CanRecord = value;
                }
            }

            public override bool IsRemote
            {
                get
                {
                    return base.IsRemote;
                }

                set
                {
                    // Raises CanRecord as well, because the CanRecord getter depends on IsRemote.
                    if (value == IsRemote)
                    {
                        return;
                    }
                    base.IsRemote = value;
                    NotifyPropertyChanged("CanRecord");
                }
            }

            public string LastFilename { get; set; }
        }

        public enum RecordSourceType
        {
            Output,
            PhysicalInput,
            ExternalInput,
        }

        #endregion

        #region IAnglesSupporter Members

        bool IAnglesSupporter.InfoCreated { get; set; }

        #endregion

        #region OPTIONS_STUFF

        public bool HasOptions
        {
            get { return false; }
        }

        public DialogModel Options { get; set; }

        Dictionary<string, string> IRecorder.GetChangesForMacroRecording(DialogModel old_data, DialogModel new_data)
        {
            throw new NotSupportedException();
        }

        void IRecorder.ApplyMacorCommand(string name, string value)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IRemoteRecordSupporter Members

        /// <summary>
        /// A local source always counts as started here; a remote source counts only if its index
        /// is in the started list.
        /// </summary>
        public bool LocalyStarted
        {
            get
            {
                if (_source == null)
                {
                    return false;
                }

                if (!_source.IsRemote)
                {
                    return true;
                }
                lock (_lockStatic)
                {
                    return _remoteRecorderStartedLocaly.Contains(_source.Index);
                }
            }
        }
        #endregion

        /// <summary>
        /// Handles start and stop of a local Recorder. It raises IsRecording and the matching
        /// Started or Stopped event, and on start it adds the recorder's path to the session.
        /// </summary>
        void IsRecordingChangedHandler(object sender, EventArgs e)
        {
            OnPropertyChanged("IsRecording");
            (this as IAnglesSupporter).InfoCreated = false;

            if (StartedRecording != null && this.IsRecording)
            {
                StartedRecording(this, new EventArgs());
            }
            else if (StoppedRecording != null && !this.IsRecording)
            {
                StoppedRecording(this, new EventArgs());
            }

            if (this.IsRecording)
            {
                RecordConfiguration.AddRecordPathToSession(_output_recorder.Path);
            }
        }

        void NumFramesWrittenChangedHandler(object sender, EventArgs e)
        {
            OnPropertyChanged("Timecode");
            if (TimecodeUpdated != null)
            {
                TimecodeUpdated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Also stores a path that changes while recording into the source's LastFilename, so a
        /// later SetPath(false) keeps that path.
        /// </summary>
        void PathChangedHandler(object sender, EventArgs e)
        {
            OnPropertyChanged("RecordPath");
            if (this.IsRecording)
            {
                RecordConfiguration.AddRecordPathToSession(_output_recorder.Path);
                if (_source != null && !_source.IsRemote)
                {
                    _source.LastFilename = _output_recorder.Path; // manual path change
                }
            }
        }

        void AudioVuChangedHandler(object sender, EventArgs e)
        {
            OnPropertyChanged("VULevel");
        }

        void FrameRateDChangedHandler(object sender, EventArgs e)
        {
            OnPropertyChanged("Framerate");
        }

        void FrameRateNChangedHandler(object sender, EventArgs e)
        {
            OnPropertyChanged("Framerate");
        }

        void AudioLevelChangedHandler(object sender, EventArgs e)
        {
            OnPropertyChanged("Gain");
        }

        #region SPLIT_COMMAND_STUFF

        /// <summary>
        /// Builds one record command for a switcher input and publishes it through a shared
        /// inputs_ui state object. The builders are created on first use and reused under
        /// _record_command_lock. A file name is combined with the directory only when both are
        /// given.
        /// </summary>
        static void SendRecordCommand(int switcherInputIndex, bool record, float? gain = null, string filename = null, string targetDirectory = null)
        {
            lock (_record_command_lock)
            {
                if (_inputui == null)
                {
                    _inputui = inputs_ui.CreateBuilder();
                }

                if (_network_inputui_state == null)
                {
                    _network_inputui_state = new StateDataNonblocking<inputs_ui.Builder>("Network.inputs_ui", _inputui);
                }

                if (_record_command == null)
                {
                    _record_command = inputs_ui.Types.record_command_type.CreateBuilder();
                }

                // Clears whatever the previous call left in the reused command builder before the
                // new fields are set.
                _record_command.Clear();

                _record_command.SetSwitcherInput(switcherInputIndex);
                _record_command.SetToggleParam(record);

                if (gain.HasValue)
                {
                    _record_command.SetAudioGainParam(gain.Value);
                }

                if (!string.IsNullOrEmpty(filename))
                {
                    if (!string.IsNullOrEmpty(targetDirectory))
                    {
                        _record_command.SetRecommendedFilename(Path.Combine(targetDirectory, filename));
                    }
                    else
                    {
                        _record_command.SetRecommendedFilename(filename);
                    }
                }

                var succeeded = false;
                // Makes up to six attempts; each one syncs first if needed, appends a newly built
                // command and stops as soon as Changed() returns true.
                for (var i = 0; i <= 5; i++)
                {
                    if (_network_inputui_state.SyncNeeded())
                    {
                        _network_inputui_state.Sync();
                    }

                    _inputui.RecordCommandList.Add(_record_command.Build());

                    succeeded = _network_inputui_state.Changed();

                    if (succeeded)
                    {
                        break;
                    }
                }

                // After six failed attempts the method only writes a debug message; the caller
                // gets no error.
                if (!succeeded)
                {
                    DebugOut.FrameworkDebugOutput("Error: not able to start remote recording!");
                }
            }
        }

        #endregion SPLIT_COMMAND_STUFF
    }
}
