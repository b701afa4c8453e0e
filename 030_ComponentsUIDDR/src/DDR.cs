/*
 * DDR is a WPF user control that shows a clip list, a player, a preset dock and transport
 * controls, and binds its timing properties to the playing preset of its model. Setting DDRIndex
 * fetches a DDRModel from AllDDRsModel. On the UI thread it then assigns Model, which also becomes
 * the DataContext and wires preset, selection and shortcut handlers, and subscribes to the model's
 * events. A dispatcher-timer tick builds an 80-character LCD line from the playing clip and both
 * timecode displays. When that line changes, the tick writes it into a static dictionary and adds
 * the dictionary to a small blocking queue that every instance shares. Static and per-instance
 * handlers of Switcher.GeminiChanged track the Gemini connection, start a one-shot threading timer
 * and replay the media delegate states.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using FrameWork.Versions.Base.CLR;
using FrameWork.Versions.CLR;
using Framework.UI;
using Framework.UI.Localization;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;
using Constants = Components.UI.Switcher.Interfaces.Constants;
using Components.UI.VideoControls;
using Components.UI.VideoControls.PresetDock;
using Components.UI.DDR.Interfaces;
using Components.UI.DDR.Models;

namespace Components.UI.DDR
{
  /// <summary>
  /// Interaction logic for DDR.xaml
  /// </summary>
  public partial class DDR : UserControl, IHasDeck, I_TabWithPresets, INotifyPropertyChanged, IDDRSwitchedOnOffMain
  {
    public const int PROGRESS_FRAMES_SKIPPED_AT_END = 3;

    /// <summary>
    /// These are static, so all DDR instances share one pending cut: the cut clips, the DDR they
    /// came from and a preset to update.
    /// </summary>
    static ClipModel[] _itemsToCut;
    static KeyValuePair<DDR, Preset>? _presetToUpdate;
    static DDR _ddrToCut;

    private int _ddrIndex;
    private static bool _dropOnDDR;
    private bool _movingScrubbar;
    private DateTime _moveScrubEnded;
    private bool _playingBeforeScrubbing;

    private ClipModel _selectingItemOnMouseUp;
    private bool _mouseDown;
    private Point _mouseDownPos;
    private ScrollViewer _scrollViewer;
    private ClipPanel[] _draggingItems;
    /// <summary>
    /// This is static, so a drag started in one DDR is visible to every instance.
    /// </summary>
    internal static bool _isDragging;

    // reference for where to drop when dragging from another DDR
    internal int? _dropIndex;

    private bool _onLeftSide = true;
    private const int SkinnyPresetDockMouseHitWidth = 95;
    private const int WidePresetDockMouseHitWidth = 140;

    private int _presetDockHitWidth = 200;
    private string _shortcutsPrefix;

    private static readonly object ServiceContext = new object();

    private BlockingCollection<string[]> _addFilesQueue = new BlockingCollection<string[]>();
    private object _lookForSimilarThumbnailReferenceCount = 0;

    private DispatcherTimer _lcdTimer = new DispatcherTimer();

    /// <summary>
    /// The capacities match the padded widths used in the tick handler: name 14, a space, timecode
    /// 13, timecode 12 and comment 40, for 80 characters in all. The previous-display builder keeps
    /// the last line that was sent, so unchanged lines are not queued again.
    /// </summary>
    private StringBuilder _sbLcdTimer = new StringBuilder(80);
    private StringBuilder _sbTimeCode1 = new StringBuilder(13);
    private StringBuilder _sbTimeCode2 = new StringBuilder(12);
    private StringBuilder _sbClipName = new StringBuilder(14);
    private StringBuilder _sbClipComment = new StringBuilder(40);
    private StringBuilder _sbPreviousLcdDisplay = new StringBuilder(80);
    private bool m_Loaded = false;

    #region Dependancy properties

    /// <summary>
    /// This is bound TwoWay to PlayingPreset.CurrentTime in the constructor, so the change callback
    /// fires whenever the playing preset's time moves.
    /// </summary>
    public static readonly DependencyProperty ClipCurrentTimeProperty =
        DependencyProperty.Register("ClipCurrentTime", typeof(double), typeof(DDR),
            new PropertyMetadata(DP_ClipCurrentTimeChanged));

    public static readonly DependencyProperty PlaylistCurrentTimeProperty =
        DependencyProperty.Register("PlaylistCurrentTime", typeof(double), typeof(DDR),
            new PropertyMetadata(DP_PlaylistCurrentTimeChanged));

    public static readonly DependencyProperty ClipCurrentEmbeddedTimeProperty =
        DependencyProperty.Register("ClipCurrentEmbeddedTime", typeof(double), typeof(DDR),
            new PropertyMetadata(DP_ClipCurrentEmbeddedTimeChanged));

    // Using a DependencyProperty as the backing store for ClipIn.  This enables animation, styling, binding, etc...

    public static readonly DependencyProperty ClipClipInProperty =
        DependencyProperty.Register("ClipClipIn", typeof(double), typeof(DDR), new PropertyMetadata(DP_ClipInOutChanged));
    // Using a DependencyProperty as the backing store for ClipOut.  This enables animation, styling, binding, etc...

    public static readonly DependencyProperty ClipClipOutProperty =
        DependencyProperty.Register("ClipClipOut", typeof(double), typeof(DDR), new PropertyMetadata(DP_ClipInOutChanged));

    public static readonly DependencyProperty SupportsAutoPlayFeatureProperty =
        DependencyProperty.Register("SupportsAutoPlayFeature", typeof(bool), typeof(DDR), new PropertyMetadata(true));

    public static readonly DependencyProperty HasAutoplayProperty =
        DependencyProperty.Register("HasAutoplay", typeof(bool), typeof(DDR), new PropertyMetadata(true));

    public static readonly DependencyProperty SkipTransitionEnabledProperty =
        DependencyProperty.Register("SkipTransitionEnabled", typeof(bool), typeof(DDR), new PropertyMetadata(true));

    public static readonly DependencyProperty SelectedItemsProperty =
        DependencyProperty.Register("SelectedItems", typeof (IEnumerable<ClipModel>), typeof (DDR));

    public static readonly DependencyProperty ShowEmbeddedTimecodeProperty =
        DependencyProperty.Register("ShowEmbeddedTimecode", typeof(bool), typeof(DDR), new PropertyMetadata(true));

    /// <summary>
    /// The default is false. The change callback runs only when the effective value actually
    /// changes.
    /// </summary>
    public static readonly DependencyProperty Is4x2TransitionListProperty =
        DependencyProperty.Register("Is4x2TransitionList", typeof(bool), typeof(DDR), new PropertyMetadata(false, DP_TransitionsLayoutChanged));

    #endregion

    private static volatile object m_ddrLock = new object();

    private string _contentTypes;

    private bool _userDraggingScrollbar;
    private FrameworkElement _bgPanel;
    private ClipPanel _bgPanelClip;
    private MenuItem addToPublishMenuItem;
    private MenuItem addToBuffersMenuItem;
    private bool _canSetPresetBinThumbnail;
    private bool _sendSelectionToMacroDisabled;
    private DDRModel _Model;
    private bool _canAutoPlay;
    private DateTime _lastOffMainHandled;

    public static readonly DependencyProperty MultiSelectProperty =
        DependencyProperty.Register("MultiSelect", typeof (bool), typeof (DDR));

    private ClipModel _autoPlayClip;
    static readonly object m_transcodingLock = new object();

    private KeyValuePair<ClipPanel, Rect>[] _itemsBounds;
    private DateTime _lastAutoScrollTime;
    public event EventHandler NearEndOfPlaylist;

    /// <summary>
    /// The bounded capacity is 2, so Add blocks once two entries are waiting for a consumer. The
    /// same dictionary instance is added each time, so a consumer reads whatever values it holds at
    /// that moment.
    /// </summary>
    private static BlockingCollection<ConcurrentDictionary<string, string>> _lcdDisplayBlkColl = new BlockingCollection<ConcurrentDictionary<string, string>>(2);
    /// <summary>
    /// This is static and shared by all instances. The constructor creates one key per media
    /// delegate, and the tick handler overwrites those keys.
    /// </summary>
    static private ConcurrentDictionary<string, string> _concurrentDict = new ConcurrentDictionary<string, string>();
    static Timer DisplayGeminiTimeCodeTimer;
    /// <summary>
    /// This 65 ms value is both the dispatcher-timer interval and the due time of the one-shot
    /// threading timer.
    /// </summary>
    static private int _interval = 65;
    /// <summary>
    /// Its Media and Media2 flags are tested separately in the tick handler, and each set flag
    /// sends the LCD line to its own dictionary key. Both flags may be set at once.
    /// </summary>
    private _geminiMediaPlaya _geminiPlaya;
    public static bool GeminiConnected;
    public static bool showMe = true;

    /// <summary>
    /// The early return makes repeated connect notifications create only one timer. With period
    /// Timeout.Infinite, the timer calls ProcessDDRTimeCodes once after 65 ms unless something
    /// later reschedules it.
    /// </summary>
    private static void GeminiHasConnected()
    {
      if (GeminiConnected) return;

      GeminiConnected = true;
      DisplayGeminiTimeCodeTimer = new Timer(ProcessDDRTimeCodes, null, _interval, Timeout.Infinite);
    }

    /// <summary>
    /// The type's one subscription runs whatever the number of instances. On disconnect it stops
    /// and disposes the shared timer and clears the reference, so the next connect builds a fresh
    /// timer through GeminiHasConnected.
    /// </summary>
    static DDR()
    {
      if (DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
        return;

      Switcher.Switcher.GeminiChanged += delegate (object s, GeminiEventArgs e)
      {
        if (e.GeminiConnected == GeminiEventArgs.Geminis.Connected)
          GeminiHasConnected();
        else
        {
          if (!GeminiConnected) return;
          GeminiConnected = false;
          if (DisplayGeminiTimeCodeTimer == null) return;
          DisplayGeminiTimeCodeTimer.Change(-1, -1);
          DisplayGeminiTimeCodeTimer.Dispose();
          DisplayGeminiTimeCodeTimer = null;
        }
      };

    }

    public DDR()
    {
      // A local null value stops the control from inheriting its parent's DataContext, so the
      // bindings below resolve against nothing until Model is assigned.
      DataContext = null;

      InitializeComponent();

      if (DesignerProperties.GetIsInDesignMode(this))
        return;

      if (!HasPresetDock)
      {
        ThePresetDockGrid.Visibility = Visibility.Collapsed;
        PresetDock_Slideout.Visibility = Visibility.Collapsed;

        // Without the dock, the player takes the freed space.
        Clip_Player.Margin = new Thickness(0);
      }
      // Storing false as a local value gives it precedence over style setters for this property.
      SetValue(Is4x2TransitionListProperty, false);

      // The items panel is built in code with fixed item cells of 178 by 144 and a right margin of
      // 10.
      var ddrItemsPanelFactory = new FrameworkElementFactory(typeof (DDRItemsPanel));
      ddrItemsPanelFactory.SetValue(Panel.IsItemsHostProperty, true);
      ddrItemsPanelFactory.SetValue(VirtualizingWrapPanel.ItemWidthProperty, 178d);
      ddrItemsPanelFactory.SetValue(VirtualizingWrapPanel.ItemHeightProperty, 144d);
      ddrItemsPanelFactory.SetValue(MarginProperty, new Thickness(0, 0, 10, 0));

      var ddritemsPanelTemplate = new ItemsPanelTemplate();
      ddritemsPanelTemplate.VisualTree = ddrItemsPanelFactory;

      MyListBox.ItemsPanel = ddritemsPanelTemplate;

      // These binding need to be dynamic with the PlayingPreset property.

      SetBinding(ClipCurrentTimeProperty, new Binding { Path = new PropertyPath("PlayingPreset.CurrentTime"), Mode = BindingMode.TwoWay });
      // These bindings resolve against the DataContext, which is the Model. Their paths go through
      // PlayingPreset, so they re-target when the model reports a new playing preset.
      SetBinding(PlaylistCurrentTimeProperty, new Binding { Path = new PropertyPath("PlayingPreset.ProjectTime"), Mode = BindingMode.TwoWay });
      SetBinding(ClipCurrentEmbeddedTimeProperty, new Binding { Path = new PropertyPath("PlayingPreset.CurrentEmbeddedTime"), Mode = BindingMode.TwoWay });
      SetBinding(ClipClipInProperty, new Binding { Path = new PropertyPath("PlayingPreset.PlayingClip.ClipIn"), Mode = BindingMode.OneWay });
      SetBinding(ClipClipOutProperty, new Binding { Path = new PropertyPath("PlayingPreset.PlayingClip.ClipOut"), Mode = BindingMode.OneWay });

      // add column names & records at runtime
      AutoPlaySwitcherRowCombobox.AddMenuItem(LocalizedString.GetStringResource("PgmAllCaps"), null, true, null, 0);
      var columns = TryFindResource("TheColumnListSource") as ObjectDataProvider;
      var source = from c in ColumnList.GetColumnList()
                   where c.Type == Constants.ColumnType.Normal
                   orderby c.DefaultName
                   select c;

      var theColumnArray = source.ToArray();


      for (int i = 0; i < theColumnArray.Length; ++i)
      {
        // Column k is added at index k+1 after the program entry at index 0. This is why the
        // DDRIndex handler treats an AutoPlaySwitcherIndex other than 0 as a switcher row.
        var mi = AutoPlaySwitcherRowCombobox.AddMenuItem(theColumnArray[i].DefaultName, null, true, null, i + 1);
        // DefaultName is only the initial header text. The binding then shows the column's
        // CustomLongName from the ObjectDataProvider, so renames appear in the menu.
        mi.SetBinding(HeaderedItemsControl.HeaderProperty, new Binding("ColumnList[" + theColumnArray[i].Id + "].CustomLongName") { Source = columns });
      }

      var shortcuts = Shortcuts.Shortcuts.GetShortcuts();
      shortcuts.AttachToStateChange("media_delegate", OnMediaDelegateChanged);
      shortcuts.AttachToStateChange("media2_delegate", OnMediaDelegateChanged);

      // TryAdd leaves keys that an earlier instance already created untouched. Both keys always
      // exist, so the indexer assignments in the tick handler only replace values.
      _concurrentDict.TryAdd("lcd_media_gemini", string.Empty);
      _concurrentDict.TryAdd("lcd_media2_gemini", string.Empty);
      
      _lcdTimer.Interval = TimeSpan.FromMilliseconds(_interval);

      _lcdTimer.Tick += (timerSender, timerArgs) =>
      {
        if (GeminiConnected)
        {
          // For example, a clip with DisplayIndex 3 and alias Intro gives "3 Intro", which is
          // padded to 14 bytes. With no clip, the name part is a single space and the comment is
          // just "Comment: ".
          var isClipNull = Model.PlayingClip == null;

          _sbClipName.Append(isClipNull ? string.Empty : Model.PlayingClip.DisplayIndex.ToString())
            .Append(" ")
            .Append(isClipNull ? string.Empty : Model.PlayingClip.Alias);

          _sbTimeCode1.Append(TheTimeCodeDisplay.OutputString);
          _sbTimeCode2.Append(TimeCodeDisplay2.OutputString);

          _sbClipComment.Append("Comment: ").Append(isClipNull ? string.Empty : Model.PlayingClip.Comment);

          _sbLcdTimer.Append(_sbClipName.ToString().TruncateAndPadRightByteLength(14)).Append(" ")
            .Append(_sbTimeCode1.ToString().PadRight(13))
            .Append(_sbTimeCode2.ToString().PadRight(12))
            .Append(_sbClipComment.ToString().TruncateAndPadRightByteLength(40));

          // An ordinal comparison with the last line sent means the queue receives an entry only
          // when the visible text changes.
          if (String.CompareOrdinal(_sbLcdTimer.ToString(), _sbPreviousLcdDisplay.ToString()) != 0)
          {
            _sbPreviousLcdDisplay.Length = 0;
            _sbPreviousLcdDisplay.Append(_sbLcdTimer);

            if ((_geminiPlaya & _geminiMediaPlaya.Media) == _geminiMediaPlaya.Media)
            {
              _concurrentDict["lcd_media_gemini"] = _sbLcdTimer.ToString().Truncate(80);
            }

            if ((_geminiPlaya & _geminiMediaPlaya.Media2) == _geminiMediaPlaya.Media2)
            {
              _concurrentDict["lcd_media2_gemini"] = _sbLcdTimer.ToString().Truncate(80);
            }

            _lcdDisplayBlkColl.Add(_concurrentDict);
          }

          // Setting the lengths to zero clears the builders for the next tick while keeping their
          // capacities. The previous-display builder is not reset here, because the next
          // comparison needs it.
          _sbLcdTimer.Length = _sbTimeCode1.Length = _sbTimeCode2.Length = 
            _sbClipName.Length = _sbClipComment.Length = 0;
        }
        else
        {
          // When no connect event has been seen, each tick polls the switcher, so a connection
          // that already exists is still picked up.
          if (Switcher.Switcher.IsGeminiConnected)
          {
            GeminiHasConnected();
          }
        }
      };

      // This per-instance handler replays the current delegate states on connect and sends empty
      // values on disconnect, so _geminiPlaya follows the connection.
      Switcher.Switcher.GeminiChanged += delegate (object s, GeminiEventArgs e)
      {
        if (e.GeminiConnected == GeminiEventArgs.Geminis.Connected)
        {
          var media = shortcuts.GetState("media_delegate") as string;
          var media2 = shortcuts.GetState("media2_delegate") as string;

          OnMediaDelegateChanged(null, new FeedbackEventArgs { SenderName = "Me", ShortcutName = "media_delegate", Value = media });
          OnMediaDelegateChanged(null, new FeedbackEventArgs { SenderName = "Me", ShortcutName = "media2_delegate", Value = media2 });
        }
        else
        {
          OnMediaDelegateChanged(null, new FeedbackEventArgs { SenderName = "Me", ShortcutName = "media_delegate", Value = string.Empty });
          OnMediaDelegateChanged(null, new FeedbackEventArgs { SenderName = "Me", ShortcutName = "media2_delegate", Value = string.Empty });
        }
      };
    }

    ~DDR()
    {
      // The timer and GeminiConnected are static, so finalizing any one DDR stops the shared timer
      // and clears the flag for every instance.
      if (DisplayGeminiTimeCodeTimer != null)
      {
        DisplayGeminiTimeCodeTimer.Dispose();
        DisplayGeminiTimeCodeTimer = null;
        GeminiConnected = false;
      }

      if (_lcdTimer != null)
      {
        if (_lcdTimer.IsEnabled)
          _lcdTimer.Stop();

        _lcdTimer = null;
      }

      if (_lcdDisplayBlkColl != null && Environment.HasShutdownStarted)
      {
        // The queue is shared by every DDR, so it is completed only when the program shuts down;
        // the other DDRs keep adding to it while one of them is collected.
        _lcdDisplayBlkColl.CompleteAdding();
      }
    }

    public DDRModel Model
    {
      get { return _Model; }
      set
      {
        // Unsubscribing from the old model first keeps repeated assignments from leaving duplicate
        // handlers on a model that is no longer used.
        if (Model != null)
        {
          Model.Presets.CollectionChanged -= Presets_CollectionChanged;
          Model.SelectionChanged -= this.Model_SelectionChanged;
        }

        _Model = value;

        // All the constructor's PlayingPreset bindings and the XAML bindings re-evaluate against
        // the new model here.
        DataContext = value;

        if (value != null)
        {
          // The presets are synchronised once before subscribing, and CollectionChanged delivers
          // every later change.
          UpdatePresets(null, 0);

          value.Presets.CollectionChanged += Presets_CollectionChanged;

          AttachHandlersToShortcuts();

          Model.SelectionChanged += this.Model_SelectionChanged;
        }
      }
    }

    void Model_SelectionChanged(object sender, DDRModel.SelectionChangedEventArgs e)
    {
      // Selections this control raised itself are skipped, so applying a selection does not echo
      // back into the list box.
      if (e.Caller == this)
        return;

      MyListBox.SelectItems(e.Clips);
    }

    public int DDRIndex
    {
      get { return _ddrIndex; }
      set
      {
        // In design mode or for the DEBADGER product type, the index is not stored and no model is
        // fetched, so Model stays null.
        if (DesignerProperties.GetIsInDesignMode(this) ||
            Access.ProductType() == ProductType.DEFINEPRODUCT_DEBADGER)
          return;

        _ddrIndex = value;

        var numPresets = Preset_Dock.NumPresets;

        // The callback may run off the UI thread, so every touch of the control or the model goes
        // through InvokeIfNecessary.
        AllDDRsModel.GetModelAsync(value, numPresets, false, ddrModel =>
        {
          ddrModel.DDRSwitchedOffMainRequested += delegate
          {
            NetUtilities.InvokeIfNecessary(() =>
            {
              // This acts only when a preset is playing and it is either routed to a switcher row
              // or on output. The second argument is true only for a switcher row.
              if (ddrModel.PlayingPreset != null &&
                  (ddrModel.PlayingPreset.AutoPlaySwitcherIndex != 0 || ddrModel.IsCurrentlyOnOutput))
              {
                DDRSwitchedOffMain(false, ddrModel.PlayingPreset.AutoPlaySwitcherIndex != 0);
              }
            });
          };

          NetUtilities.InvokeIfNecessary(() =>
          {
            Model = ddrModel;
            Model.UpdateContentTypes(ContentTypes);
            Model.Name = Name;
            Model.SkipTransitionEnabled = SkipTransitionEnabled;
            Model.DDRIndex = value;
            // An empty prefix keeps whatever prefix the model already has. A prefix set after the
            // model arrives goes through the ShortcutsPrefix setter instead.
            if (!string.IsNullOrEmpty(ShortcutsPrefix))
            {
              Model.ShortcutPrefix = ShortcutsPrefix;
            }

            Model.ThumbnailChanged += ClipThumbnailChanged;
            Model.PlayinPresetChanged += DDRModel_PlayingPresetChanged;
            Model.PlayingClipChanging += DDRModel_PlayingClipChanging;
            Model.ClipsAddStarted += DDRModel_ClipsAddStarted;
            Model.ClipsAdded += DDRModel_ClipsAdded;
            // Calling the handler directly with null arguments brings the view in line with the
            // model's current playing preset before any change event arrives.
            DDRModel_PlayingPresetChanged(Model, null);

            /* if this is a "Inc" DDR (not to be conused with "incrementally") then
             * subscribe to the intercom conumer data changed event and update the
             * DDR status color if simulated input data is empty */
            var cols = ColumnList.GetColumnList(Constants.ColumnType.Inc).OrderBy(x => x.ColumnIndex).ToList();

            // DDRIndex is used as a position in the Inc columns sorted by ColumnIndex. An index
            // past the end subscribes to nothing.
            if (cols != null && Model.DDRIndex < cols.Count)
            {
              var column = cols[Model.DDRIndex];

              if (column != null)
              {
                column.SimInpData.Twin.SimulatedInputDataChanged += DDRIncSimInpDataChanged;
              }
            }

            // MainDDR is set only after all the handlers above are attached.
            ddrModel.MainDDR = this;
          });
        });
      }
    }

    private void DDRIncSimInpDataChanged(object sender, SimulatedInputDataChangedEventArgs e)
    {
      SimulatedInputData sd;

      if ((sd = sender as SimulatedInputData) == null)
      {
        return;
      }

      var column = sd.TheeColumn;
      var dataChanged = e.DataChanged;
      var prevData = e.PreviousData;
      ValueWrapper<string> newDataValue;

      if (dataChanged.TryGetWrappedValue(eSimInpDataChanged.SourceIndex, out newDataValue))
      {
        double resultDouble = Convert.ToDouble(newDataValue.Value.Split(',')[0], FixedConvert.Cult); 

        // The threshold is 0.5. For example, "0.2,…" selects OnAir and "0.7,…" selects Preview.
        // The active source is written only when it would change.
        if ((column.DdrActiveSource != Column.ActiveSource.OnAir) && (resultDouble < 0.5))
        {
          column.DdrActiveSource = Column.ActiveSource.OnAir;
        }
        else if ((column.DdrActiveSource != Column.ActiveSource.Preview) && (resultDouble >= 0.5))
        {
          column.DdrActiveSource = Column.ActiveSource.Preview;
        }
      }
    }

    public string ShortName { get; set; }

    public string ShortcutsPrefix
    {
      get { return _shortcutsPrefix; }
      set
      {
        if (DesignerProperties.GetIsInDesignMode(this))
          return;
        
        // The value is pushed only on an actual change: to the model if there is one, and always
        // to the transport, before PropertyChanged is raised.
        if (_shortcutsPrefix != value)
        {
          _shortcutsPrefix = value;

          if (Model != null)
          {
            Model.ShortcutPrefix = value;
          }

          Transport.ShortcutsPrefix = value;
          NotifyPropertyChanged("ShortcutsPrefix");
        }
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;
  }
}
