/*
 * A WPF control that lets the user choose grab sources and grab destinations from menu-style
 * combos and keeps their check marks in step with a GrabConfigurationData object. OnInitialized
 * fills the source menu in blocks: network outputs, three column groups, then Program and Preview.
 * Each source item is paired by position with an entry in GrabSources, and changes flow both ways
 * between them. It then fills the destination menu from ColumnCollection, a Buffers category and
 * an Export entry. Clicks on these items write back to ConfigurationData and run ChecksChanged,
 * which rebuilds the summary text and serializes; closing the popup or unloading also serializes.
 */
#region Using Directives

using Components.UI.Controls;
using Components.UI.Services;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Configuration;
using Components.UI.VideoControls.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Data;
using System.Linq;

#endregion

namespace Components.UI.Record
{
  // Interaction logic for GrabConfiguration.xaml
  public partial class GrabConfiguration : UserControl
  {
    #region Properties

    /// <summary>
    /// The default value in the metadata is a single GrabConfigurationData instance, so every
    /// control that doesn't set ConfigurationData shares that one object.
    /// </summary>
    public static readonly DependencyProperty ConfigurationDataProperty = DependencyProperty.Register("ConfigurationData", typeof(GrabConfigurationData), typeof(GrabConfiguration), new UIPropertyMetadata(new GrabConfigurationData()));
    public GrabConfigurationData ConfigurationData
    {
      get
      {
        return (GrabConfigurationData)GetValue(ConfigurationDataProperty);
      }
      set
      {
        SetValue(ConfigurationDataProperty, value);
      }
    }
    /// <summary>
    /// Handlers are attached to, or removed from, whichever ConfigurationData instance is current
    /// when add or remove runs.
    /// </summary>
    public event EventHandler GrabHappening
    {
      add
      {
        ConfigurationData.GrabHappening += value;
      }
      remove
      {
        ConfigurationData.GrabHappening -= value;
      }
    }

    #endregion

    #region Construction

    /// <summary>
    /// The "Buffers" category item under which the FBColumnCollection entries are nested.
    /// </summary>
    private MenuItem bufferItems;

    /// <summary>
    /// Header bindings go through this provider with paths like ColumnList[id].CustomLongName, so
    /// menu labels follow column renames.
    /// </summary>
    readonly ObjectDataProvider _columnListSource = new ObjectDataProvider { ObjectType = typeof(ColumnListSource) };
    public GrabConfiguration()
    {
      // The control hooks Unloaded only at runtime, so the designer never triggers Serialize.
      if (!DesignerProperties.GetIsInDesignMode(this))
      {
        Unloaded += OnUnloaded;
      }

      InitializeComponent();
    }

    protected override void OnInitialized(EventArgs e)
    {
      base.OnInitialized(e);

      // The menus rely on runtime singletons such as OutputList and ColumnList, so design mode
      // stops here and leaves the menus empty.
      if (DesignerProperties.GetIsInDesignMode(this))
      {
        return;
      }

      for (int index = 0; index < Components.UI.VideoControls.Interfaces.Constants.NumberOfNetworkOutputs; index++)
      {
        MenuItem item = grabSourcesCombobox.Combo.AddMenuItem("MIX " + (index + 1), (MenuItem)null, value: index);
        // The entry at this index must exist before the binding below indexes Item[index]. Item 0
        // is labelled "MIX 1" until its DisplayName binding takes over.
        OutputList.Instance.GrowToIndex(index);
        item.SetBinding(HeaderedItemsControl.HeaderProperty, new Binding("")
        {
          Path = new PropertyPath("Item[(0)].DisplayName", index),
          Source = OutputList.Instance,
          Mode = BindingMode.OneWay
        });
      }
      grabSourcesCombobox.Combo.AddSeperator();

      // Each block's values continue from the combo's current ItemsCount. For example, if
      // ItemsCount is 5 here, the first switcher column gets value 5 and the second gets 6.
      int startCount = grabSourcesCombobox.Combo.ItemsCount;
      List<Column> columns = ColumnList.GetColumnList().GetColumnByType(Components.UI.Switcher.Interfaces.Constants.ColumnType.Switcher_ddr_switcher_column);
      for (int i = 0; i < columns.Count; ++i)
      {
        var col = columns[i];
        grabSourcesCombobox.Combo.AddMenuItem(col.DefaultName, (MenuItem)null, value: i + startCount).SetBinding(HeaderedItemsControl.HeaderProperty, new Binding("ColumnList[" + col.Id + "].CustomLongName")
        {
          Source = _columnListSource
        });
      }
      grabSourcesCombobox.Combo.AddSeperator();

      startCount = grabSourcesCombobox.Combo.ItemsCount;
      // User DDR columns are chosen by their IsUserDdr flag rather than by column type.
      columns = ColumnList.GetColumnList().Where(col => col.IsUserDdr).ToList();
      for (int i = 0; i < columns.Count; ++i)
      {
        var col = columns[i];
        grabSourcesCombobox.Combo.AddMenuItem(col.DefaultName, (MenuItem)null, value: i + startCount).SetBinding(HeaderedItemsControl.HeaderProperty, new Binding("ColumnList[" + col.Id + "].CustomLongName")
        {
          Source = _columnListSource
        });
      }
      grabSourcesCombobox.Combo.AddSeperator();

      startCount = grabSourcesCombobox.Combo.ItemsCount;
      columns = ColumnList.GetColumnList().GetColumnByType(Components.UI.Switcher.Interfaces.Constants.ColumnType.Custom_ddr_switcher_column);
      for (int i = 0; i < columns.Count; ++i)
      {
        var col = columns[i];
        grabSourcesCombobox.Combo.AddMenuItem(col.DefaultName, (MenuItem)null, value: i + startCount).SetBinding(HeaderedItemsControl.HeaderProperty, new Binding("ColumnList[" + col.Id + "].CustomLongName")
        {
          Source = _columnListSource
        });
      }
      grabSourcesCombobox.Combo.AddSeperator();

      startCount = grabSourcesCombobox.Combo.ItemsCount;
      // Program and Preview take the last two values of the source list.
      grabSourcesCombobox.Combo.AddMenuItem("Program", (MenuItem)null, value: startCount + 0);
      grabSourcesCombobox.Combo.AddMenuItem("Preview", (MenuItem)null, value: startCount + 1);
      // Menu items and GrabSources are matched by position. An item beyond the end of GrabSources
      // gets no initial state and no change listener, but its clicks still serialize.
      for (int i = 0; i < grabSourcesCombobox.Combo.ItemsCount; i++)
      {
        MenuItem menuItem = grabSourcesCombobox.Combo.Items[i];
        if (ConfigurationData.GrabSources != null && ConfigurationData.GrabSources.Length > i)
        {
          menuItem.IsChecked = ConfigurationData.GrabSources[i].IsSelected;
          // Selection changes made elsewhere are pushed into the menu. The inequality check skips
          // the echo of this menu's own clicks.
          ConfigurationData.GrabSources[i].PropertyChanged += (object s, PropertyChangedEventArgs args) =>
          {
            if (args.PropertyName == "IsSelected" && menuItem.IsChecked != (s as GrabSourceItem).IsSelected)
            {
              menuItem.IsChecked = (s as GrabSourceItem).IsSelected;
              ConfigurationData.Serialize();
            }
          };
        }

        // The Tag is read as the GrabSources index. When IsSelected is set here, the
        // PropertyChanged handler above finds the item already matching and does nothing, so
        // Serialize runs once per click.
        menuItem.Click += (object s, RoutedEventArgs args) =>
        {
          int sysIndex = (int)(s as MenuItem).Tag;
          if (ConfigurationData.GrabSources != null && ConfigurationData.GrabSources.Length > sysIndex)
          {
            ConfigurationData.GrabSources[sysIndex].IsSelected = (s as MenuItem).IsChecked;
          }
          ConfigurationData.Serialize();
        };
      }

      // Each destination item keeps its Column in Tag so OnCurrentItemClicked can look it up. It
      // starts checked if that column is already in CurrentSelected.
      foreach (Column col in ConfigurationData.ColumnCollection)
      {
        MenuItem item = addGrabToComboBox.AddMenuItem(col.DefaultName, false);
        item.SetBinding(HeaderedItemsControl.HeaderProperty, new Binding("ColumnList[" + col.Id + "].CustomLongName")
        {
          Source = _columnListSource
        });

        item.Tag = col;
        item.Click += OnCurrentItemClicked;
        if (ConfigurationData.CurrentSelected != null)
        {
          item.IsChecked = (ConfigurationData.CurrentSelected.Contains(col));
        }
      }

      // Buffer headers bind to this separate ColumnListSource instance and use the leading-space
      // name.
      var customRegBindingSource = new ColumnListSource();
      addGrabToComboBox.AddSeperator();

      bufferItems = addGrabToComboBox.AddCategory("Buffers");
      bufferItems.IsCheckable = false;
      foreach (Column col in ConfigurationData.FBColumnCollection)
      {
        bool isChecked = (ConfigurationData.CurrentSelected.Contains(col));
        MenuItem item = addGrabToComboBox.AddMenuItem(col.Id, bufferItems, false, null, -1);
        item.IsCheckable = true;
        item.IsChecked = isChecked;
        item.Tag = col;

        // Each click runs this handler and then OnFBColumnItemClicked, so UpdateCurrentSelected
        // gets the same column and state twice before ChecksChanged runs.
        item.Click += (object sender, RoutedEventArgs e2) =>
          {
            ConfigurationData.UpdateCurrentSelected((sender as MenuItem).Tag as Column, (sender as MenuItem).IsChecked);
          };

        item.SetBinding(HeaderedItemsControl.HeaderProperty, new Binding("ColumnList[" + col.Id + "].CustomLongNameWithLeadingSpace") { Source = customRegBindingSource });
        // The menu stays open, so several buffers can be toggled in one visit.
        item.StaysOpenOnClick = true;
        item.Click += OnFBColumnItemClicked;
      }
      addGrabToComboBox.AddSeperator();

      // The Export item mirrors AddToShare rather than a column.
      MenuItem exportItem = addGrabToComboBox.AddMenuItem(" Export", null, false, null, 0);
      exportItem.IsChecked = ConfigurationData.AddToShare;
      exportItem.Click += publishQueueItemClicked;

      AutoCompleteBaseName_textbox.DataProvider = ConfigurationData.AutoCompleteDataProvider;
      Comment_TextBox.DataProvider = ConfigurationData.AutoCompleteDataProvider;

      // Passing false only sets the initial summary text; it doesn't touch addGrabToCheckBox and
      // doesn't serialize.
      ChecksChanged(false);
    }

    private void publishQueueItemClicked(object sender, RoutedEventArgs e)
    {
      if (sender is MenuItem)
      {
        MenuItem mnu = (MenuItem)sender;
        ConfigurationData.AddToShare = mnu.IsChecked;
      }
      ChecksChanged();
    }

    /// <summary>
    /// Items whose Tag isn't a Column are ignored. The handler is also called directly, with null
    /// event args, from addToPlaylistCheckBox_Checked.
    /// </summary>
    private void OnCurrentItemClicked(object sender, RoutedEventArgs e)
    {
      if (sender is MenuItem)
      {
        MenuItem item = (MenuItem)sender;
        Column current = item.Tag as Column;
        if (current == null)
          return;

        ConfigurationData.UpdateCurrentSelected(current, item.IsChecked);
        ChecksChanged();
      }
    }

    private void OnFBColumnItemClicked(object sender, RoutedEventArgs e)
    {
      if (sender is MenuItem)
      {
        MenuItem item = (MenuItem)sender;
        Column fbColumn = item.Tag as Column;
        if (fbColumn!=null)
          ConfigurationData.UpdateCurrentSelected(fbColumn, item.IsChecked);
        ChecksChanged();
      }
    }

    private void OnClosedClicked(object sender, RoutedEventArgs e)
    {
      // The handler walks up the visual tree to the enclosing Popup and closes it. It marks the
      // event handled so it goes no further.
      Popup popup = Components.UI.Controls.ControlsHelper.FindSpecificParent<Popup>(this);
      
      if (popup != null)
      {
        popup.IsOpen = false;
      }
      e.Handled = true;
      ConfigurationData.Serialize();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
      ConfigurationData.Serialize();
    }

    private bool AnyDestinationIsChecked()
    {
      return addGrabToComboBox.Items.Any(x => x.IsChecked);
    }

    /// <summary>
    /// Export counts as one target. One column and no export shows that column's bound name; one
    /// column plus export gives 2, which shows " [Multiple]". No column with export shows "
    /// Export", and neither shows "Select Target". The checkbox is resynced only when serialize is
    /// true.
    /// </summary>
    private void ChecksChanged(bool serialize = true)
    {
      if (serialize)
      {
        addGrabToCheckBox.IsChecked = AnyDestinationIsChecked();
      }

      if (ConfigurationData.CurrentSelected.Count() + (ConfigurationData.AddToShare ? 1 : 0) <= 1)
      {
        if (ConfigurationData.CurrentSelected.Count() > 0)
        {
          // The summary is bound rather than assigned, so it updates if the column is renamed.
          addGrabToComboBox.SetBinding(HierarchicalCombo.FormatStringProperty, new Binding("ColumnList[" + ConfigurationData.CurrentSelected.First().Id + "].CustomLongNameWithLeadingSpace") { Source = _columnListSource });
        }
        else
        {
          if (ConfigurationData.AddToShare)
          {
            addGrabToComboBox.FormatString = " Export";
          }
          else
          {
            addGrabToComboBox.FormatString = "Select Target";
          }
        }
      }
      else
      {
        addGrabToComboBox.FormatString = " [Multiple]";
      }

      if (serialize)
      {
        ConfigurationData.Serialize();
      }
    }

    private void addToPlaylistCheckBox_Checked(object sender, RoutedEventArgs e)
    {
      // The named elements can still be null if this fires while the XAML is loading.
      if (addGrabToCheckBox == null || addGrabToComboBox == null)
      {
        return;
      }

      if (addGrabToCheckBox.IsChecked == true)
      {
        // addGrabToCheckBox was just toggled on.
        if (!addGrabToComboBox.Items.Any(x => x.IsChecked))
        {
          // Nothing selected in the combo box, so select the first item.
          addGrabToComboBox.Items[0].IsChecked = true;
          // Setting IsChecked in code raises no Click, so the handler is called by hand to record
          // the selection and refresh the summary.
          OnCurrentItemClicked(addGrabToComboBox.Items[0], null);
        }
      }
    }

    #endregion
	}
}
