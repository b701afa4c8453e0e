/*
 * Holds the settings of one output row (video source, audio source, signal and connection type,
 * enable state, streaming gain and AGC) and keeps them in step with the UI and the switcher. The
 * constructor builds the signal-type, connection-type and audio name lists from the switcher's
 * resolution, frame rate and audio counts. Each index property maps a selected list position onto
 * the matching value setter. Those setters raise PropertyChanged and, unless the row is still
 * loading, the Changed event tagged with a change-type flag; several also push the new value to
 * shortcut state or a display command. LoadState and SaveState round-trip the settings through XML
 * attributes, and SetVideoSource resolves the saved source name held in _sourceName against a
 * source list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Components.UI.Services;
using Components.UI.Switcher;
using System.Xml.Linq;
using System.Windows.Controls;
using Components.UI.Controls;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.VideoControls.Interfaces;
using Framework.UI.Video;
using Components.UI.IsoMonitors;
using Components.UI.Config;
using Framework.UI;
using Components.UI.Shortcuts;
using Components.UI.RemoteStreaming;
using System.Collections.ObjectModel;
using System.Collections;
using System.Windows.Controls.Primitives;

namespace Modules.UI.OutputConfig
{
  public partial class OutputConfigRow : DependencyObject, INotifyPropertyChanged
  {
    /// <summary>
    /// Starts true so OnChanged stays silent while the row is built and its state loaded; clearing
    /// it through IsLoading raises Loaded.
    /// </summary>
    private bool _loading = true;
    public string[] SignalTypeStrings { get; private set; }
    public string[] ConnectionTypeStrings { get; private set; }

    public ObservableCollection<string> AudioInputNames
    {
      get
      {
        return _AudioInputNames;
      }
      set
      {
        _AudioInputNames = value;
      }
    }

    internal HierarchicalCombo VideoSourceCombo { get; set; }

    public Source[] SourcesList { get; private set; }
    /// <summary>
    /// Menu items of the source combo built in the constructor; an item whose Tag is an int holds a
    /// position in SourcesList, which VideoSourceIndex relies on.
    /// </summary>
    internal MenuItem[] SourceItems { get; set; }
    public int[] FollowSourceIndecies { get; private set; }
    public IEnumerable<ConnectionFormat> Formats { get; private set; }
    public IEnumerable<string> SignalTypes { get; private set; }
    public string[] AudioNames { get; private set; }

    public int RowIndex { get; private set; }
    public string RowTitle
    {
      get { return _rowTitle; }
      // Besides raising the change, a non-empty title becomes the network output's label and id,
      // and the shared OutputList is grown so the entry at RowIndex exists before its DisplayName
      // is set.
      set
      {
        if (_rowTitle == value)
          return;
        _rowTitle = value;
        if (!String.IsNullOrEmpty(_rowTitle) && NetworkOutput != null)
        {
          NetworkOutput.Label = _rowTitle;
          NetworkOutput.Id = _rowTitle;
        }
        OutputList outputs = OutputList.Instance;
        outputs.GrowToIndex(RowIndex);
        outputs[RowIndex].DisplayName = _rowTitle;
        OnPropertyChanged("RowTitle");
      }
    }

    public bool IsMainOutput { get; set; }

    public bool IsFollower { get; set; }
    public int? OutputIndex { get; set; }
    public int? NetworkOutputIndex { get; set; }
    public int? PhysicalOutputIndex { get; private set; }
    public XElement OutputXelement { get; internal set; }
    public int? DisplayIndex { get; set; }
    public int? HDMIIndex { get; set; }
    public int? CaseDisplayIndex { get; set; }
    public int? StreamingIndex { get; set; }
    public bool HasVideo { get; set; }
    public bool HasAudio { get; set; }
    public bool HasSignalType { get; set; }
    public bool HasConnectionType { get; set; }
    public IsoMonitorLayout CaseDisplayIso
    {
      get { return _caseDisplayIso; }
      set 
      {
        _caseDisplayIso = value;
        OnPropertyChanged("CaseDisplayIso");
      }
    }

    public bool AuxAudio { get; set; }

    public bool IsEnabled
    {
      get { return _enabled; }
      set
      {
        if (value == _enabled)
          return;
        _enabled = value;
        OnPropertyChanged("IsEnabled");
        // Changed is skipped while loading, but the display command and the macro shortcut below
        // are sent on every real change, including those made by LoadState.
        OnChanged(OutputConfigChangeType.Enbaled);

        if (DisplayIndex.HasValue)
        {
          // Rows tied to a display also send it an XML command, e.g. <display enabled="false" />
          // to display|2:command for DisplayIndex 2.
          using (var xml = new FrameWork.Communication3.CLR.Xml(string.Format(@"<display enabled=""{0}"" />", value ? "true" : "false")))
            xml.Send(string.Format("display|{0}:command", DisplayIndex.Value));
        }

        var shortcutEvent = new ShortcutEventArgs();
        shortcutEvent.ShortcutName = "set_output_config_settings";
        shortcutEvent.SetValue("output_index", RowIndex);
        shortcutEvent.SetValue("settings_name", "enabled");
        shortcutEvent.SetValue("settings_value", value.ToString());
        Shortcuts.GetShortcuts().SendShortcutToMacro(shortcutEvent.ShortcutName, shortcutEvent);
      }
    }

    public bool SupportsAudio
    {
      get
      {
        return Constants.SupportsAudio;
      }
    }

    public bool MEClean
    {
      get { return meclean; }
      set
      {
        if (value == meclean)
          return;

        meclean = value;
        OnPropertyChanged("MEClean");
        OnChanged(OutputConfigChangeType.VideoSource);
      }
    }

    public bool AGC
    {
      get { return _agc; }
      set
      {
        if (value == _agc)
          return;

        _agc = value;
        OnPropertyChanged("AGC");
      }
    }

    public IColorInputSource VideoColorSource
    {
      get { return _videoColorSource; }
      // A color source records its name as color:N, the form SetVideoSource parses back; the
      // shortcut state uses the 1-based network output number, e.g. mix1_output_source for
      // NetworkOutputIndex 0.
      internal set
      {
        if (value == _videoColorSource)
          return;

        _videoColorSource = value;
        if (value != null)
          _sourceName = string.Format("color:{0}", value.Index);

        OnPropertyChanged("VideoColorSource");
        OnChanged(OutputConfigChangeType.VideoSource);
        if (!String.IsNullOrEmpty(_sourceName) && NetworkOutputIndex.HasValue)
          Shortcuts.GetShortcuts().SetState(String.Format("mix{0}_output_source", NetworkOutputIndex.Value + 1), _sourceName);
      }
    }

    public Source VideoSource
    {
      get { return _source; }
      internal set
      {
        if (value == _source)
          return;

        _source = value;
        // While a color source is set, _sourceName keeps its color:N form; otherwise a null source
        // is recorded as Program and a real one by its column id, or by its internal name when it
        // has no column.
        if (_videoColorSource == null)
          _sourceName = value == null ? "Program" : value.Column == null ? value.InternalName : value.Column.Id;

        OnPropertyChanged("VideoSource");
        OnChanged(OutputConfigChangeType.VideoSource);
        if (!String.IsNullOrEmpty(_sourceName) && NetworkOutputIndex.HasValue)
          Shortcuts.GetShortcuts().SetState(String.Format("mix{0}_output_source", NetworkOutputIndex.Value + 1), _sourceName.ToLower());
      }
    }
    
    public int VideoSourceIndex
    {
      get { return _sourceIndex; }
      set 
      {
        if (value == _sourceIndex)
          return;
        _sourceIndex = value;
        OnPropertyChanged("VideoSourceIndex");
        // Only tagged menu items pick a source: the Tag indexes SourcesList, so an item without an
        // int Tag, an out-of-range index or an active color source leaves VideoSource unchanged.
        if (_videoColorSource == null && SourceItems != null && value >= 0 && value < SourceItems.Length && SourceItems[value].Tag is int)
          VideoSource = SourcesList[(int)SourceItems[value].Tag];
      }
    }

    public string AudioSource 
    {
      // A null selection reads as master, the first entry of AudioNames.
      get { return _audio ?? "master"; }
      internal set
      {
        if (value == _audio)
          return;

        _audio = value;
        OnPropertyChanged("AudioSource");
        OnChanged(OutputConfigChangeType.AudioSource);
      }
    }

    public int AudioSourceIndex
    {
      get { return _audioIndex; }
      set
      {
        if (value == _audioIndex)
          return;

        _audioIndex = value;
        OnPropertyChanged("AudioSourceIndex");
        
        // Maps the position into AudioNames, falling back to master; e.g. with two aux audios and
        // at least one IP input listed, index 3 gives input1.
        AudioSource = (value >= 0 && value < AudioNames.Length) ? AudioNames[value] : "master";
      }
    }

    public bool SignalTypeIsSD
    {
      get { return _isSD; }
      set
      {
        if (value == _isSD)
          return;

        _isSD = value;
        OnPropertyChanged("SignalTypeIsSD");
        // CanSelectConnectionType depends on this flag, so bindings to it are refreshed too.
        OnPropertyChanged("CanSelectConnectionType");
      }
    }
    public string SignalType
    {
      get { return _signalType; }
      internal set
      {
        if (value == _signalType)
          return;

        _signalType = value;
        OnPropertyChanged("SignalType");
        OnChanged(OutputConfigChangeType.SignalType);
      }
    }

    public int SignalTypeIndex
    {
      get { return _signalTypeIndex; }
      set
      {
        if (value == _signalTypeIndex)
          return;

        _signalTypeIndex = value;
        OnPropertyChanged("SignalTypeIndex");
        // Out-of-range positions update only the index, leaving SignalType as it was.
        if (value >= 0 && value < SignalTypeStrings.Length)
          SignalType = SignalTypeStrings[value];
      }
    }

    public bool CanSelectConnectionType
    {
      // Connection type is selectable only for SD signals, and on the main output only when the
      // switcher itself runs below 720 lines.
      get { return SignalTypeIsSD && (!IsMainOutput || SwitcherProperties.YRes < 720); }
    }

    public bool ConnectionTypeIsComponent
    {
      get { return _connectionTypeComponent; }
      internal set
      {
        if (value == _connectionTypeComponent)
          return;

        _connectionTypeComponent = value;
        OnPropertyChanged("ConnectionTypeIsComponent");
        OnChanged(OutputConfigChangeType.ConnectionType);
      }
    }

    public int ConnectionTypeIndex
    {
      get { return _connectionTypeIndex; }
      set
      {
        if (value == _connectionTypeIndex)
          return;

        _connectionTypeIndex = value;
        OnPropertyChanged("ConnectionTypeIndex");
        // Position 0 matches component in ConnectionTypeStrings; any other position means y/c.
        ConnectionTypeIsComponent = value == 0;
      }
    }

    public IConfiguresAudioOutputs AudioOutputMgr { get; private set; }
    public bool DeserializedVideoSource { get; private set; }

    public event PropertyChangedEventHandler PropertyChanged;

    public static OutputConfigRow Empty { get; private set; }

    #region IConfigurable 

    /// <summary>
    /// Empty is a sentinel row built with the private constructor; OutputConfigRowTemplateSelector
    /// recognises it by reference and shows a separator for it.
    /// </summary>
    static OutputConfigRow()
    {
      Empty = new OutputConfigRow();
    }

    private OutputConfigRow() { }

    public OutputConfigRow(int index, IEnumerable<Source> sourcesList, int[] followSourceIndecies, IEnumerable<ConnectionFormat> formats, IEnumerable<string> signalTypes, IConfiguresAudioOutputs audioOutputMgr, Framework.UI.Video.Network.Output.Output netOutput, bool isMain, int? physicalIndex = null, int? netIndex = null, int? outputIndex = null, int? hdmiIndex = null)
    {
      IsLoading = true;
      RowIndex = index;
      SourcesList = sourcesList.ToArray();
      FollowSourceIndecies = followSourceIndecies;
      Formats = formats;
      SignalTypes = signalTypes;
      AudioOutputMgr = audioOutputMgr;
      NetworkOutput = netOutput;
      IsMainOutput = isMain;
      PhysicalOutputIndex = physicalIndex;
      NetworkOutputIndex = netIndex;
      OutputIndex = outputIndex;
      HDMIIndex = hdmiIndex;

      var signals = new List<string>();
      // The frame rate is rounded up, so 59.94 counts as 60 and 23.976 as 24.
      int rounded = (int)Math.Ceiling(SwitcherProperties.Framerate);
      var after = new List<string>();
      // after collects the formats this row may offer; signalTypes is then filtered against it,
      // keeping the order of signalTypes.
      if (SwitcherProperties.YRes >= 720)
        after.Add("720p");
      if (SwitcherProperties.YRes >= 1080)
      {
        // A progressive switcher format offers 1080p, otherwise 1080i; a progressive 60 frame
        // format also offers 1080i, so a 1080p59.94 switcher yields 720p, 1080p and 1080i.
        after.Add(!SwitcherProperties.Interlaced && !(SwitcherProperties.YRes == 720 && (rounded == 50 || rounded == 60)) ? "1080p" : "1080i");
        if (!SwitcherProperties.Interlaced && rounded == 60)
          after.Add("1080i");
      }

      if (SwitcherProperties.YRes >= 2160)
        after.Add("2160p");
      
      // No SD formats at 24 frames. Progressive SD (576p for PAL, else 480p) needs a row without a
      // physical output index, an HDMI row or HDMI-only mode; interlaced SD needs interlaced SD
      // support and no HDMI-only mode.
      if (rounded != 24)
      {
        if (!PhysicalOutputIndex.HasValue || HDMIIndex.HasValue || OutputConfigPanel.HDMIOnly)
          after.Add(SwitcherProperties.PAL ? "576p" : "480p");
        if (!OutputConfigPanel.HDMIOnly && OutputConfigPanel.SupportsInterlacedSD)
          after.Add(SwitcherProperties.PAL ? "576i" : "480i");
      }
      foreach (var signalType in signalTypes)
      {
        if (!after.Any(x => x == signalType))
          continue;
        // On HD switchers interlaced SD is listed twice with an aspect suffix, e.g. 480i becomes
        // 480i (4:3) and 480i (16:9), so SignalTypeStrings can be longer than the filtered list.
        if (SwitcherProperties.YRes >= 720 && ((SwitcherProperties.PAL && signalType == "576i") || (!SwitcherProperties.PAL && signalType == "480i")))
        {
          signals.Add(string.Format("{0} (4:3)", signalType));
          signals.Add(string.Format("{0} (16:9)", signalType));
        }
        else
          signals.Add(signalType);
      }
      SignalTypeStrings = signals.ToArray();
      ConnectionTypeStrings = new[] { "component", "y/c" };

      var sourceCombo = new HierarchicalCombo();
      // The combo is built only to harvest its menu items; VideoSourceIndex later maps selections
      // through them.
      OutputConfigRowControl.InitSourceCombo(this, null, sourceCombo);

      SourceItems = sourceCombo.Items;

      var audios = new List<string>();
      // IP audio inputs are listed only when StreamingIndex has no value at this point.
      bool noStreaming = !StreamingIndex.HasValue;
      audios.Add("master");
      for (int i = 0; i < Constants.NumberOfAuxAudios; i++)
        audios.Add("aux" + (i + 1));

      if (noStreaming && AudioOutputMgr != null)
      {
        for (int i = 0; i < AudioOutputMgr.NumIpInputs; i++)
          audios.Add("input" + (i + 1));
      }

      AudioNames = audios.ToArray();

      // Each network output starts with its shortcut state set to Program.
      if (NetworkOutputIndex.HasValue)
        Shortcuts.GetShortcuts().SetState(string.Format("mix{0}_output_source", NetworkOutputIndex.Value + 1), "Program");
    }

    public event EventHandler Loaded;

    public bool IsLoading
    {
      get { return _loading; }
      internal set
      {
        if (value == _loading)
          return;

        _loading = value;
        OnPropertyChanged("IsLoading");
        // Loaded fires only on the change to false, once loading has finished.
        if (!value && Loaded != null)
          Loaded(this, new EventArgs());
      }
    }

    public double VULevel
    {
      get { return _vulevel; }
      set
      {
        if (value == _vulevel)
          return;

        _vulevel = value;
        OnPropertyChanged("VULevel");
      }
    }

    private double _gain = 0.25118864315095796;
    public double Gain
    {
      get { return _gain; }
      set
      {
        if (value == _gain)
          return;

        _gain = value;
        OnPropertyChanged("Gain");
      }
    }

    public bool IsProgram { get; set; }
    public bool IsPreview { get; set; }

    public Framework.UI.Video.Network.Output.Output NetworkOutput { get; set; }

    public void LoadState(XElement element)
    {
      if (element == null)
        return;

      if (element.Attribute("video_source_index") != null)
      {
        // Setting the index may pick a VideoSource and rewrite _sourceName, so the saved name read
        // next overwrites it; SetVideoSource resolves that name afterwards.
        VideoSourceIndex = (int)element.Attribute("video_source_index");
        DeserializedVideoSource = true;
      }

      if (element.Attribute("video_source_name") != null)
        _sourceName = element.Attribute("video_source_name").Value;

      if (element.Attribute("audio_source_index") != null)
        AudioSourceIndex = (int)element.Attribute("audio_source_index");
      
      // A saved name replaces the value the index picked, so the name wins when both attributes
      // are present.
      if (element.Attribute("audio_source_name") != null)
        AudioSource = element.Attribute("audio_source_name").Value;

      if (element.Attribute("signal_type_index") != null)
        SignalTypeIndex = (int)element.Attribute("signal_type_index");

      if (element.Attribute("connection_type_index") != null)
        ConnectionTypeIndex = (int)element.Attribute("connection_type_index");

      if (element.Attribute("enabled") != null)
        IsEnabled = (bool)element.Attribute("enabled");

      if (element.Attribute("me_clean") != null)
        MEClean = (bool)element.Attribute("me_clean");

      // Gain and AGC are read only for streaming rows, matching what SaveState writes.
      if (StreamingIndex.HasValue && element.Attribute("gain") != null)
        Gain = Framework.UI.FixedConvert.ToDouble(element.Attribute("gain").Value);

      if (StreamingIndex.HasValue && element.Attribute("agc") != null)
        AGC = (bool)element.Attribute("agc");

      // Re-applied because SignalTypeIndex returns early when the saved index equals the current
      // one, e.g. 0 on a fresh row, which would otherwise leave SignalType unset.
      if (SignalTypeIndex >= 0 && SignalTypeIndex < SignalTypeStrings.Length)
        SignalType = SignalTypeStrings[SignalTypeIndex];
    }

    public XElement SaveState()
    {
      // Attribute names mirror those LoadState reads; a null source name is written as an empty
      // string.
      var element = new XElement("output_config_row",
          new XAttribute("video_source_index", VideoSourceIndex),
          new XAttribute("video_source_name", _sourceName ?? string.Empty),
          new XAttribute("me_clean", MEClean),
          new XAttribute("audio_source_index", AudioSourceIndex),
          new XAttribute("audio_source_name", AudioSource ?? "master"),
          new XAttribute("signal_type_index", SignalTypeIndex),
          new XAttribute("connection_type_index", ConnectionTypeIndex),
          new XAttribute("enabled", IsEnabled)
        );

      if (StreamingIndex.HasValue)
      {
        element.Add(
          new XAttribute("gain", Gain),
          new XAttribute("agc", AGC));
      }

      return element;
    }

    #endregion

    protected void OnPropertyChanged(string prop)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(prop));
    }

    public event EventHandler<ChangeEventArgs> Changed;

    /// <summary>
    /// Suppressed while loading, so setters called during construction or LoadState raise only
    /// PropertyChanged.
    /// </summary>
    protected void OnChanged(OutputConfigChangeType changeType)
    {
      if (IsLoading)
        return;
      if (Changed != null)
        Changed(this, new ChangeEventArgs(changeType));
    }

    public event EventHandler Changing;

    protected void OnChanging()
    {
      if (Changing != null)
        Changing(this, new EventArgs());
    }

    /// <summary>
    /// Each value is a distinct bit, so several change kinds can be combined in one flag value.
    /// </summary>
    [Flags]
    public enum OutputConfigChangeType
    {
      None = 0,
      VideoSource = 1,
      AudioSource = 2,
      SignalType = 4,
      ConnectionType = 8,
      Enbaled = 16
    }

    public class ChangeEventArgs : EventArgs
    {
      public ChangeEventArgs(OutputConfigChangeType changeType)
      {
        ChangeType = changeType;
      }

      public OutputConfigChangeType ChangeType { get; set; }

    }

    #region Private Members
    private string _rowTitle;
    private int _sourceIndex;
    private int _audioIndex;
    private int _signalTypeIndex;
    private int _connectionTypeIndex;
    private Source _source;
    private IColorInputSource _videoColorSource;
    internal string _sourceName;
    private string _audio;
    private bool _connectionTypeComponent = true;
    private string _signalType;
    private bool _enabled;
    private bool _isSD;

    private bool meclean;

    private double _vulevel;

    private bool _agc;
    private IsoMonitorLayout _caseDisplayIso;

    internal void SetVideoSource(ObservableCollection<Source> sourceList)
    {
      if ((String.IsNullOrEmpty(_sourceName) || sourceList == null))
        return;
      // A color:N name selects color source N and then the regular source whose column id matches
      // that color source's named input; a parse failure or an index past the color sources leaves
      // the selection untouched.
      if (_sourceName.StartsWith("color:"))
      {
        int index;
        if (!int.TryParse(_sourceName.Substring("color:".Length), out index))
          return;
        
        if (ColorGroupInputs.Instance.ColorSources.Length <= index)
          return;

        // Setting the color source first keeps the VideoSource setter from replacing _sourceName
        // with the source's own name.
        VideoColorSource = ColorGroupInputs.Instance.ColorSources[index];
        VideoSource = sourceList.FirstOrDefault(x => x.Column != null && String.Compare(x.Column.Id, VideoColorSource.AvailableNamedInput, true) == 0);
      }
      else
      {
        VideoColorSource = null;
        // Other names match a column id or a bus internal name, ignoring case; with no match
        // VideoSource becomes null, and if that is a change its setter records Program.
        VideoSource = sourceList.FirstOrDefault(x => x.Column != null && String.Compare(x.Column.Id, _sourceName, true) == 0 ||
                                                     x.Bus != null && String.Compare(x.Bus.InternalName, _sourceName, true) == 0);
      }
    }

    private ObservableCollection<string> _AudioInputNames;

    #endregion
  }

}
