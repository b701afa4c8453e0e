/*
 * A WPF grid row for one output's settings. When it initializes it takes an OutputConfigRow from
 * its DataContext, finds every HierarchicalCombo child that carries the attached ComboType value,
 * and fills each one with video source, audio source, signal type or connection type entries. Each
 * combo's selection feeds SelectionChanged, which reads the chosen item's Tag into the model and,
 * once loading is over, sends a named shortcut to the macro system. The static InitSourceCombo
 * builds the grouped source menu and can run without a parent control. For case display rows, a
 * custom image submenu is rebuilt from a recent paths list whenever that list changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using FrameWork.Versions.CLR;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.VideoControls.Interfaces;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Framework.UI.Localization;
using Components.UI.Controls.Utilities;
using System.ComponentModel;

namespace Modules.UI.OutputConfig
{
  public class OutputConfigRowControl : Grid
  {
    /// <summary>
    /// Set only in OnInitialized when the DataContext is a real row; while it stays null,
    /// SelectionChanged does nothing.
    /// </summary>
    OutputConfigRow model;
    /// <summary>
    /// Recent image paths shown in the case display custom image submenu.
    /// </summary>
    RecentPaths _customImageRecentPaths = new RecentPaths("case_display_image_paths", true, RecentPaths.PathType.Folder, 5);

    /// <summary>
    /// Marks which kind of combo a child is. The default None makes OnInitialized skip the combo,
    /// so its selection is never listened to.
    /// </summary>
    public static readonly DependencyProperty ComboTypeProperty = DependencyProperty.RegisterAttached("ComboType", typeof(ComboType), typeof(OutputConfigRowControl), new PropertyMetadata(ComboType.None));
    public static ComboType GetComboType(DependencyObject obj)
    {
      return (ComboType) obj.GetValue(ComboTypeProperty);
    }
    public static void SetComboType(DependencyObject obj, ComboType value)
    {
      obj.SetValue(ComboTypeProperty, value);
    }

    protected override void OnInitialized(EventArgs e)
    {
      base.OnInitialized(e);
      // A non-row DataContext or the shared Empty placeholder leaves model null and the control
      // inert.
      if (!(DataContext is OutputConfigRow) || DataContext == OutputConfigRow.Empty)
        return;

      model = (DataContext as OutputConfigRow);

      // IsLoading stays true while the combos are filled, because the Init methods call
      // SelectionChanged. That updates the model but sends no macro shortcut until loading ends.
      model.IsLoading = true;
      IEnumerable<HierarchicalCombo> combos = this.FindAllChildren<HierarchicalCombo>();
      foreach (HierarchicalCombo combo in combos)
      {
        ComboType type = OutputConfigRowControl.GetComboType(combo);
        if (type == ComboType.None)
          continue;
        switch (type)
        {
          case ComboType.VideoSource:
            InitSourceCombo(combo);
            break;
          case ComboType.AudioSource:
            // Streaming rows are passed onlyMain, so they get just the Master and Aux outputs.
            InitAudioCombo(combo, model.StreamingIndex.HasValue);
            break;
          case ComboType.SignalType:
            InitSignalCombo(combo);
            break;
          case ComboType.ConnectionType:
            InitConnectionTypeCombo(combo);
            break;
        }
        // The handler is subscribed after filling, so selections made during filling reach
        // SelectionChanged only through the explicit calls.
        combo.SelectedItemChanged += SelectionChanged;
      }
      model.IsLoading = false;
    }

    /// <summary>
    /// Reads the selected item's Tag by combo type. Video tags are a color source object, an int
    /// index into SourcesList, or anything else, which clears the source.
    /// </summary>
    private void SelectionChanged(object sender, EventArgs e)
    {
      HierarchicalCombo combo = sender as HierarchicalCombo;
      if (model == null || combo == null || combo.SelectedItem == null)
        return;

      ComboType type = OutputConfigRowControl.GetComboType(combo);
      // An empty eventName after the switch, as for ComboType.None, means nothing is sent.
      string eventName = "";
      string colorSourceName = null;
      switch (type)
      {
        case ComboType.VideoSource:
          eventName = "set_output_config_video_source";
          if (combo.SelectedItem.Tag is IColorInputSource)
          {
            IColorInputSource colorSource = combo.SelectedItem.Tag as IColorInputSource;
            // For example, color source index 2 gives "color:2". It is later sent as source_id and
            // written to the mix state.
            model._sourceName = colorSourceName = string.Format("color:{0}", colorSource.Index);
            model.VideoColorSource = colorSource;
            // Picks the source whose column Id matches the color source's named input, ignoring
            // case; null if none matches.
            model.VideoSource = model.SourcesList.FirstOrDefault(x => x.Column != null && String.Compare(x.Column.Id, colorSource.AvailableNamedInput, true) == 0);
          }
          else if (combo.SelectedItem.Tag is int)
          {
            int index = (int)combo.SelectedItem.Tag;
            model.VideoColorSource = null;
            // A negative index, such as the -1 of a bus that wasn't found, clears only the color
            // source. The break still reaches the shortcut code, which then sends source_index.
            if (index < 0)
              break;
            var src = model.SourcesList[index];
            if (src != null)
              model._sourceName = colorSourceName = src.Column == null ? src.InternalName : src.Column.Id;
            model.VideoSource = src;
          }
          else
          {
            model.VideoColorSource = null;
            model.VideoSource = null;
          }
          break;
        case ComboType.AudioSource:
          eventName = "set_output_config_audio_source";
          if (!model.HasAudio || !(combo.SelectedItem.Tag is string))
            return;

          model.AudioSource = combo.SelectedItem.Tag as string;
          break;
        case ComboType.SignalType:
          eventName = "set_output_config_signal_type";
          // Main outputs with SwitcherProperties.YRes of 720 or more ignore this combo.
          if (model == null || !model.HasSignalType || (model.IsMainOutput && SwitcherProperties.YRes >= 720))
            return;

          if (combo.SelectedItem == null ||
              !(combo.SelectedItem.Tag is string))
            return;
          // Only the first space-separated word of the tag keys into Formats; for a tag "A B", the
          // lookup uses "A".
          string signalType = ((string)combo.SelectedItem.Tag).Split(' ')[0];
          ConnectionFormat format = model.Formats.FirstOrDefault(x => x.m_signal_type == signalType);
          model.SignalTypeIsSD = format.m_isSD;
          if (!format.m_isSD)
            model.ConnectionTypeIndex = 0; //only in SD we can choose type as component or y/c
          model.SignalType = (string) combo.SelectedItem.Tag;
          break;
        case ComboType.ConnectionType:
          eventName = "set_output_config_analog_connection";
          if (combo.SelectedItem == null ||
              !(combo.SelectedItem.Tag is string))
            return;

          // Any tag other than "component" counts as y/c.
          model.ConnectionTypeIsComponent = ((string) combo.SelectedItem.Tag == "component");
          break;
      }
      if (string.IsNullOrEmpty(eventName))
        return;
      // During loading the model is still updated, but no shortcut goes to the macro.
      if(!model.IsLoading)
      {
        ShortcutEventArgs ev = new ShortcutEventArgs();
        ev.ShortcutName = eventName;
        ev.SetValue("output_index", model.RowIndex);
        // The source is sent as the combo position unless a color or column name was found, in
        // which case the name is sent as source_id.
        if (string.IsNullOrEmpty(colorSourceName))
          ev.SetValue("source_index", combo.SelectedIndex);
        else
          ev.SetValue("source_id", colorSourceName);
        Shortcuts.GetShortcuts().SendShortcutToMacro(ev.ShortcutName, ev);
      }
      // The state key uses NetworkOutputIndex + 1, so index 0 gives "mix1_output_source". This is
      // set even while loading.
      if (!String.IsNullOrEmpty(colorSourceName) && model.NetworkOutputIndex.HasValue)
        Shortcuts.GetShortcuts().SetState(string.Format("mix{0}_output_source", model.NetworkOutputIndex + 1), colorSourceName);

    }

    /// <summary>
    /// Passing this control as parent turns on resource lookups, live header bindings, the custom
    /// image submenu and the final SelectionChanged call.
    /// </summary>
    public void InitSourceCombo(HierarchicalCombo combo)
    {
      InitSourceCombo(model, this, combo);
    }
    /// <summary>
    /// Every item's Tag is its index into a snapshot of SourcesList. With a null parent, headers
    /// keep the plain text given to AddMenuItem and no selection is pushed into the model.
    /// </summary>
    public static void InitSourceCombo(OutputConfigRow model, OutputConfigRowControl parent, HierarchicalCombo combo)
    {
      // Add Buses
      List<Components.UI.Switcher.Source> sources = model.SourcesList.ToList();
      // For follower rows the follow section lists only these indices; for other rows it lists
      // every index not in them.
      int[] indecies = model.FollowSourceIndecies;
      bool isFollow = model.IsFollower;
      bool isCaseDisplay = model.CaseDisplayIndex.HasValue;
      // Non-followers always count as camera; followers only when the setting equals "true". This
      // gates the media, virtual input and frame buffer categories.
      bool isCamera = FrameWork.Versions.CLR.Access.Setting("/output_hw/secondary_outputs_allow_non_camera_inputs").Equals("true") || !isFollow;
      bool isProgramMix = model.OutputIndex.HasValue;

      ObjectDataProvider theColumnListSource = parent == null ? null : (ObjectDataProvider)parent.FindResource("TheColumnListSource");
      // Binds the header of a column source to the column list's CustomLongName for its Id, so
      // renames show at once. Other sources bind to DisplayName.
      Action<MenuItem, Source> setColumnLongNameHandler = delegate(MenuItem menuItem, Source s) {
        if (parent == null)
          return;
        if (menuItem != null && s != null && s.Column != null)
        {                
          Binding b = new Binding(string.Format("ColumnList[{0}].CustomLongName", s.Column.Id));
          b.Source = theColumnListSource;
          menuItem.SetBinding(MenuItem.HeaderProperty, b);
        }
        else if(s != null)
        {
          Binding b = new Binding("DisplayName");
          b.Source = s;
          menuItem.SetBinding(MenuItem.HeaderProperty, b);
        }
           
      };
      Dictionary<Rows, string> buses = new Dictionary<Rows, string>() { 
          { Rows.bus_program, Strings.Program }, 
          { Rows.bus_Program_2, Strings.OutputConfigPanel_ProgramClean },
          { Rows.bus_Me_preview, Strings.Preview }
       };
      // Program, clean and preview bus items are added only for non-followers. A bus absent from
      // sources gets index -1 and a null source, so its header stays unbound.
      if (!isFollow)
      {
        foreach (KeyValuePair<Rows, string> bus in buses)
        {
          Source s = sources.FirstOrDefault(x => x.Bus != null && x.Bus.Row == bus.Key);
          int busIndex = sources.IndexOf(s);
          setColumnLongNameHandler(combo.AddMenuItem(bus.Value, busIndex), s);
        }
        combo.AddSeperator();
      }
      Style subMenuStyle = parent == null ? null : parent.TryFindResource("MenuItemWithGridSubMenu") as Style;
      bool isStreaming = model.StreamingIndex.HasValue;
      // Streaming rows get no inputs, media, frame buffer or follow category. Followers and
      // non-camera rows get no virtual input category.
      MenuItem inputs = isStreaming ? null : combo.AddCategory(OutputConfigPanel.INPUT_MENU_HEADER);
      MenuItem media = (!isCamera || isStreaming ? null : combo.AddCategory(OutputConfigPanel.MEDIA_MENU_HEADER));
      MenuItem virtualInput = (!isCamera || isFollow ? null : combo.AddCategory(OutputConfigPanel.VIRTUAL_INPUT_MENU_HEADER));
      MenuItem frameBuffers = (!isCamera || isStreaming ? null : combo.AddCategory(OutputConfigPanel.FRAME_BUFFER_MENU_HEADER));
      MenuItem follow = isStreaming ? null : combo.AddCategory("Follow");
      if(parent != null)
        parent._customImageMenu = isCaseDisplay? combo.AddCategory(OutputConfigPanel.CUSTOM_IMAGE_MENU_HEADER):null;
      for (int i = 0; i < sources.Count; i++)
      {
        Source s = sources[i];
        // Sources named "fx", in any case, never appear.
        if (s.InternalName.ToLower() == "fx")
          continue;
        // Column types are checked in order: frame, virtual, player, then digital. Anything
        // unmatched, including digital sources on streaming rows, falls to the follow filter.
        if (!isStreaming && isCamera && s.Column != null && s.Column.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.Frame)
        {
          setColumnLongNameHandler(combo.AddMenuItem(s.DisplayName, frameBuffers, i), s);
        }
        else if (!isStreaming && isCamera && !isFollow && s.Column != null && s.Column.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.Virtual) 
        {
          setColumnLongNameHandler(combo.AddMenuItem(s.DisplayName, virtualInput, i), s);
        }
        else if (!isStreaming && isCamera && s.Column !=null && s.Column.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.Player)
        {
          setColumnLongNameHandler(combo.AddMenuItem(s.DisplayName, media, i), s); 
        }        
        else if(!isStreaming && s.Column != null && s.Column.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.Digital)
        {
          setColumnLongNameHandler(combo.AddMenuItem(s.DisplayName, inputs, i), s);
        }
        else if (isFollow && indecies.Contains(i) || (!isFollow && !indecies.Contains(i)))
        {
          // web_follow appears only when OutputIndex is 3.
          if (string.Equals(s.InternalName, "web_follow", StringComparison.OrdinalIgnoreCase) && (!model.OutputIndex.HasValue || model.OutputIndex.Value != 3))
            continue;
          // Sources on the three buses already listed at the top are not repeated.
          if(s.Bus == null || buses.All(x=> s.Bus.Row != x.Key))
          {
            string name = s.InternalName;
            MenuItem menu = follow;
            // Waveform, vectorscope and clock are offered only on case display rows.
            if(name == "waveform" || name == "vectorscope" || name == "clock")
            {                    
              if(isCaseDisplay == false)
                continue;
            }
            switch (name.ToLower())
            {
              case "me_preview":
                name = Strings.OutputConfigPanel_ME_Preview;
                break;
              case "me_program":
                name = Strings.OutputConfigPanel_ME_Program;
                break;
              case "web_follow":
                name = "Follow Web";
                break;

              // OTHER
              case "black":
                // Black sits at the top level after a separator, not under Follow.
                combo.AddSeperator();
                menu = null;
                name = Strings.Black;
                break;
              case "clock":
                name = Strings.Clock;
                break;
              case "waveform":
                name = Strings.Waveform;
                break;
              case "vectorscope":
                name = Strings.Vectorscope;
                break;
            }                  
            MenuItem item = (menu == null?combo.AddMenuItem(name, i):combo.AddMenuItem(name, menu, i));
            setColumnLongNameHandler(item, s);

            // A follower with no deserialized video source preselects its first follow index.
            if (!model.DeserializedVideoSource && isFollow && i == indecies[0])
              combo.SelectedItem = item;
          }          
        }
      }
      // The virtual menu ends with a checkable Clean item bound two-way to MEClean. Its Tag is
      // null, so selecting it clears the video source.
      if(virtualInput != null)
      {
        combo.AddSeperator(virtualInput);
        MenuItem it = combo.AddMenuItem("Clean", virtualInput, false, null, null);
        it.IsCheckable = true;
        it.SetBinding(MenuItem.IsCheckedProperty, new Binding("MEClean") { Source = model, Mode = BindingMode.TwoWay });
      }
      // Program mix rows get one checkable follow item per color source, tagged with the source
      // object so SelectionChanged takes the color branch.
      if(follow != null && isProgramMix)
      {
        foreach (var s in ColorGroupInputs.Instance.ColorSources)
        {
          MenuItem m = combo.AddMenuItem("", follow, s.Color, s);
          m.IsCheckable = true;
        }
      }
      if (isCaseDisplay && parent != null && parent._customImageMenu != null)
      {
        parent.PopulateCustomImageMenu(combo);
        // Removing the handler before adding it keeps one subscription across repeated builds.
        parent._customImageRecentPaths.LastPathsChanged -= parent.CustomImageLastPathsChanged;
        parent._customImageRecentPaths.LastPathsChanged += parent.CustomImageLastPathsChanged;
      }
      // Pushes the current selection into the model.
      if (parent != null)
        parent.SelectionChanged(combo, null);
      model.SourceItems = combo.Items;
      model.VideoSourceCombo = combo;
      // More than 16 input items switch the inputs category to the grid submenu style when that
      // style exists.
      if(inputs != null && inputs.Items.Count > 16 && subMenuStyle != null)
        inputs.Style = subMenuStyle;
    }

    /// <summary>
    /// Non-null only for case display rows with a parent.
    /// </summary>
    MenuItem _customImageMenu;
    HierarchicalCombo _caseDisplaySourceCombo;
    /// <summary>
    /// Empties the custom image category and refills it with separators, a Browse entry and one
    /// item per recent path. The combo is remembered for later rebuilds.
    /// </summary>
    private void PopulateCustomImageMenu(HierarchicalCombo combo)
    {
      _caseDisplaySourceCombo = combo;
      combo.ClearCategory(_customImageMenu);
      // When a real path is selected, this finds the item whose Tag is that same Path, selects it
      // and sends its full path to CaseDisplayIso.
      _customImageRecentPaths.SelectedPathChanged += delegate(object s, EventArgs e)
      {
        if (!_customImageRecentPaths.SelectedPath.IsBrowse && !_customImageRecentPaths.SelectedPath.IsSeparator)
        {
          foreach (object itemObject in _customImageMenu.Items)
          {
            if (itemObject is MenuItem)
            {
              if (_customImageRecentPaths.SelectedPath == (itemObject as MenuItem).Tag)
              {
                combo.SelectedItem = itemObject as MenuItem;
                var caseDisplayIso = model == null ? null : model.CaseDisplayIso;
                if (caseDisplayIso != null)
                  caseDisplayIso.SetImage(_customImageRecentPaths.SelectedPath.FullPath);
                break;
              }
            }
          }
        }
      };

      foreach(Path p in _customImageRecentPaths.LastPaths)
      {
        if (p.IsSeparator)
        {
          _customImageMenu.Items.Add(new Separator());
          continue;
        }

        if (p.IsBrowse)
        {
          MenuItem browseToImage = _caseDisplaySourceCombo.AddMenuItem("Browse...", _customImageMenu, false, null, p);
          browseToImage.Click +=  delegate(object s, RoutedEventArgs e)
          {
            // Marking the click handled and selecting the Browse path leaves the Browse case to
            // RecentPaths, since the handler above ignores browse entries.
            e.Handled = true;
            _customImageRecentPaths.SelectedPath = (s as MenuItem).Tag as Path;
          };
        }
        else
        {
          // The header shows only the file name of the full path.
          MenuItem item = _caseDisplaySourceCombo.AddMenuItem(System.IO.Path.GetFileName(p.FullPath), _customImageMenu, p);
          item.Checked += delegate(object s, RoutedEventArgs e)
          {
            _customImageRecentPaths.SelectedPath = (s as MenuItem).Tag as Path;
          };
        }
      }
    }

    /// <summary>
    /// Rebuilds with the combo stored by the last PopulateCustomImageMenu call.
    /// </summary>
    private void CustomImageLastPathsChanged(object sender, EventArgs e)
    {
      PopulateCustomImageMenu(_caseDisplaySourceCombo);
    }

    /// <summary>
    /// Hidden when audio isn't supported or the row has no audio. With onlyMain, Master and the Aux
    /// outputs sit at the top level and no inputs are listed.
    /// </summary>
    void InitAudioCombo(HierarchicalCombo combo, bool onlyMain = false)
    {
      if (!Constants.SupportsAudio || !model.HasAudio)
      {
        combo.Visibility = Visibility.Collapsed;
        return;
      }
      else
        combo.Visibility = Visibility.Visible;

      combo.AddCategoryToItemTag = false;
      MenuItem outputs = (onlyMain ? null : combo.AddCategory("Outputs"));
      // Tags are plain strings ("master", "aux1" and so on), the only kind the audio branch
      // accepts.
      combo.AddMenuItem("Master", outputs, "master");
      for (int i = 0; i < Constants.NumberOfAuxAudios; ++i)
        combo.AddMenuItem("Aux " + (i + 1), outputs, "aux" + (i + 1));

      if(onlyMain)
        return;

      MenuItem inputs = combo.AddCategory("Inputs");
      for (int i = 0; i < model.AudioOutputMgr.NumIpInputs; ++i)
      {
        MenuItem item = combo.AddMenuItem("badname " + (i + 1), inputs, "input" + (i + 1));
        // Pads AudioInputNames with default names so index i exists before the header is bound to
        // it, replacing the placeholder text.
        while (model.AudioInputNames.Count <= i)
          model.AudioInputNames.Add("goodname " + (model.AudioInputNames.Count + 1));

        Binding binding = new Binding() { Path = new PropertyPath("[" + i + "]"), Source = model.AudioInputNames, Mode = BindingMode.OneWay };
        BindingOperations.SetBinding(item, MenuItem.HeaderProperty, binding);
      }
      SelectionChanged(combo, null);
    }
    /// <summary>
    /// One item per signal type string. The combo is hidden without output hardware or signal type
    /// support.
    /// </summary>
    void InitSignalCombo(HierarchicalCombo combo)
    {
      if (!model.HasSignalType || !OutputConfigPanel.OutputHardwareExists)
      {
        combo.Visibility = Visibility.Collapsed;
        return;
      }
      else
        combo.Visibility = Visibility.Visible;

      foreach (string s in model.SignalTypeStrings)
        combo.AddMenuItem(s);

      // An empty list hides the combo and skips pushing a selection.
      if (combo.ItemsCount < 1)
        combo.Visibility = Visibility.Collapsed;
      else
        SelectionChanged(combo, null);
    }
    void InitConnectionTypeCombo(HierarchicalCombo combo)
    {
      if (!model.HasConnectionType)
      {
        combo.Visibility = Visibility.Collapsed;
        return;
      }

      // Items show the friendly name, but their Tag keeps the raw string that SelectionChanged
      // compares against.
      foreach (string s in new string[] { "component", "y/c" })
        combo.AddMenuItem(ConnectionFormat.GetConnectionTypeFirendlyName(s), s);

      SelectionChanged(combo, null);
    }
  }
}
