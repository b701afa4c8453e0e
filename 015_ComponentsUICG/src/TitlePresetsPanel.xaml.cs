/*
 * Code-behind for a panel that lists animation presets (CgState) and text data presets (CgData)
 * from an FBBinDataItem DataContext. Each button handler reads the clicked element's DataContext
 * and builds a ShortcutEventArgs named after the item's ShortcutsPrefix plus an action suffix,
 * with the item's Index under "preset". It then fires that shortcut through the shared Shortcuts
 * registry. For rename, the handler finds the item's ListBoxItem, shows the TheTextEntryBox from
 * its template, and hides it again when editing finishes. On first load, each layer state is
 * queued with the thumbnail generator.
 */
using System.Windows;
using System.Windows.Controls;
using Components.UI.VideoControls;
using Components.UI.Controls;
using Framework.UI;
using Components.UI.VideoControls.CG;
using Components.UI.Styles;
using Components.UI.Shortcuts;
using System;
using System.Windows.Input;

namespace Components.UI.CG
{
	/// <summary>
	/// Interaction logic for TitlePresetsPanel.xaml
	/// </summary>
	public partial class TitlePresetsPanel : UserControl
	{
		/// <summary>
		/// Defaults to true; when false, both snapshot handlers do nothing and the context menu is
		/// suppressed, while select, clear, rename and edit still fire.
		/// </summary>
		public static readonly DependencyProperty HasEditProperty = 
			DependencyProperty.Register("HasEdit", typeof(bool), typeof(TitlePresetsPanel),
			new PropertyMetadata(true));
		[System.ComponentModel.Description("Do the items in this panel allow editing?"), System.ComponentModel.Category("ZennoNia")]
		public bool HasEdit
		{
			get { return (bool)GetValue(HasEditProperty); }
			set { SetValue(HasEditProperty, value); }
		}

		public static readonly DependencyProperty HasEditTitleButtonProperty =
			DependencyProperty.Register("HasEditTitleButton", typeof(bool), typeof(TitlePresetsPanel),
			new PropertyMetadata(false));
		[System.ComponentModel.Description("Hide the Edit Title button?"), System.ComponentModel.Category("ZennoNia")]
		public bool HasEditTitleButton
		{
			get { return (bool)GetValue(HasEditTitleButtonProperty); }
			set { SetValue(HasEditTitleButtonProperty, value); }
		}

		public static readonly DependencyProperty AllowVerticalLayoutProperty =
			DependencyProperty.Register("AllowVerticalLayout", typeof(bool), typeof(TitlePresetsPanel),
			new PropertyMetadata(true));
		public bool AllowVerticalLayout
		{
			get { return (bool)GetValue(AllowVerticalLayoutProperty); }
			set { SetValue(AllowVerticalLayoutProperty, value); }
		}

		public static readonly DependencyProperty PresetWidthProperty =
			DependencyProperty.Register("PresetWidth", typeof(double), typeof(TitlePresetsPanel),
			new PropertyMetadata(110.0d));
		public double PresetWidth
		{
			get { return (double)GetValue(PresetWidthProperty); }
			set { SetValue(PresetWidthProperty, value); }
		}

		public static readonly DependencyProperty DataPresetHeightProperty =
			DependencyProperty.Register("DataPresetHeight", typeof(double), typeof(TitlePresetsPanel),
			new PropertyMetadata(36.0d));
		public double DataPresetHeight
		{
			get { return (double)GetValue(DataPresetHeightProperty); }
			set { SetValue(DataPresetHeightProperty, value); }
		}

		/// <summary>
		/// Registered without metadata, so it reads null until set.
		/// </summary>
		public static readonly DependencyProperty NamespaceIDProperty =
			DependencyProperty.Register("NamespaceID", typeof(string), typeof(TitlePresetsPanel));
		[System.ComponentModel.Description("The name this panel is known by where it is placed."), System.ComponentModel.Category("ZennoNia")]
		public string NamespaceID
		{
			get { return (string)GetValue(NamespaceIDProperty); }
			set { SetValue(NamespaceIDProperty, value); }
		}

		public TitlePresetsPanel()
		{
			InitializeComponent();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribes before doing anything so thumbnails are queued on the first Loaded
			// only; WPF raises Loaded again each time the control re-enters the visual tree.
			this.Loaded -= OnLoaded;

			// A null or differently typed DataContext skips queueing entirely.
			FBBinDataItem presetState = this.DataContext as FBBinDataItem;
			if (presetState == null)
				return;

			foreach (CgState animState in presetState.LayerStates)
			{
				// One Add per layer state, all to the single shared generator instance.
				BinThumbnailGenerator.Instance.Add(animState);
			}
		}

		/// <summary>
		/// Stores into the clicked animation slot, for example prefix "cg1" and Index 3 fire
		/// "cg1_title_store_anim_preset" with preset 3 and an empty name.
		/// </summary>
		private void OnSnapshotAnimClicked(object sender, RoutedEventArgs e)
		{
			if (!HasEdit)
				return;

			FrameworkElement snapshotButton = (FrameworkElement)sender;
			if (snapshotButton == null)
				return;
			
			// The CgState bound to the button supplies both the prefix and the slot index; without
			// a prefix no shortcut name can be formed, so nothing fires.
			CgState animState = (CgState)snapshotButton.DataContext;
			if (animState == null || string.IsNullOrEmpty(animState.ShortcutsPrefix))
				return;

			ShortcutEventArgs args = new ShortcutEventArgs();
			args.ShortcutName = animState.ShortcutsPrefix + "_" + "title_store_anim_preset";
			args.SetValue("preset", animState.Index);
			args.SetValue("name", string.Empty);
			Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
		}

		public ICommand AliasEditFinishedCommand
		{
			get
			{
				// Each read builds a new command around AliasEditFinished, which receives the
				// command parameter as its argument.
				return new Framework.UI.Commands.DelegateCommandWithParameter(AliasEditFinished);
			}
		}

		private void AliasEditFinished(object sender)
		{
			// Matches exact runtime types, so a subclass of CgState or CgData fires nothing; each
			// branch sends a rename shortcut with the Index and an empty name.
			if (sender.GetType() == typeof(CgState))
			{

				CgState animState = (CgState)sender;
				if (animState == null || string.IsNullOrEmpty(animState.ShortcutsPrefix))
					return;

				ShortcutEventArgs args = new ShortcutEventArgs();
				args.ShortcutName = animState.ShortcutsPrefix + "_" + "title_rename_anim_preset";
				args.SetValue("preset", animState.Index);
				args.SetValue("name", string.Empty);
				Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
			}
			else if (sender.GetType() == typeof(CgData))
			{
				CgData dataState = (CgData)sender;
				if (dataState == null || string.IsNullOrEmpty(dataState.ShortcutsPrefix))
					return;

				ShortcutEventArgs args = new ShortcutEventArgs();
				args.ShortcutName = dataState.ShortcutsPrefix + "_" + "title_rename_data_preset";
				args.SetValue("preset", dataState.Index);
				args.SetValue("name", string.Empty);
				Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
			}
		}

		/// <summary>
		/// Selecting a slot whose HasClear is false is redirected to storing into it instead.
		/// </summary>
		private void OnSelectAnimClicked(object sender, RoutedEventArgs e)
		{
			FrameworkElement playButton = (FrameworkElement)sender;
			if (playButton == null)
				return;
			
			CgState animState = (CgState)playButton.DataContext;
			if (animState == null || string.IsNullOrEmpty(animState.ShortcutsPrefix))
				return;
			
			if (!animState.HasClear)
			{
				// The snapshot handler still checks HasEdit, so with editing off this click does
				// nothing at all.
				OnSnapshotAnimClicked(sender, e);
				return;
			}

			ShortcutEventArgs args = new ShortcutEventArgs();
			args.ShortcutName = animState.ShortcutsPrefix + "_" + "title_select_anim_preset";
			args.SetValue("preset", animState.Index);
			// Unlike store and clear, select sends only "preset", with no "name" value.
			Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
		}

		/// <summary>
		/// Data snapshots also send "playlist_index", always 0 here, alongside the preset index and
		/// an empty name.
		/// </summary>
		private void OnSnapshotDataClicked(object sender, RoutedEventArgs e)
		{
			if (!HasEdit)
				return;

			FrameworkElement snapshotButton = (FrameworkElement)sender;
			if (snapshotButton == null)
				return;
			
			CgData dataState = (CgData)snapshotButton.DataContext;
			if (dataState == null || string.IsNullOrEmpty(dataState.ShortcutsPrefix))
				return;

			ShortcutEventArgs args = new ShortcutEventArgs();
			args.ShortcutName = dataState.ShortcutsPrefix + "_" + "title_store_data_preset";
			args.SetValue("playlist_index", 0);
			args.SetValue("preset", dataState.Index);
			args.SetValue("name", string.Empty);
			Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
		}

		/// <summary>
		/// Clearing ignores HasEdit, so it works even when editing is turned off.
		/// </summary>
		public void OnClearAnimClicked(object sender, RoutedEventArgs e)
		{
			FrameworkElement clearButton = (FrameworkElement)sender;
			if (clearButton == null)
				return;
			
			CgState animState = (CgState)clearButton.DataContext;
			if (animState == null || string.IsNullOrEmpty(animState.ShortcutsPrefix))
				return;

			ShortcutEventArgs args = new ShortcutEventArgs();
			args.ShortcutName = animState.ShortcutsPrefix + "_" + "title_clear_anim_preset";
			args.SetValue("preset", animState.Index);
			args.SetValue("name", string.Empty);
			Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
		}

		private void OnClearDataClicked(object sender, RoutedEventArgs e)
		{
			FrameworkElement clearButton = (FrameworkElement)sender;
			if (clearButton == null)
				return;
			
			CgData dataState = (CgData)clearButton.DataContext;
			if (dataState == null || string.IsNullOrEmpty(dataState.ShortcutsPrefix))
				return;

			ShortcutEventArgs args = new ShortcutEventArgs();
			args.ShortcutName = dataState.ShortcutsPrefix + "_" + "title_clear_data_preset";
			args.SetValue("preset", dataState.Index);
			args.SetValue("name", string.Empty);
			Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
		}

		private void OnSelectDataClicked(object sender, RoutedEventArgs e)
		{
			FrameworkElement playButton = (FrameworkElement)sender;
			if (playButton == null)
				return;
			
			CgData dataState = (CgData)playButton.DataContext;
			if (dataState == null || string.IsNullOrEmpty(dataState.ShortcutsPrefix))
				return;

			// A data slot with an empty Name is stored into rather than selected, and that path is
			// also gated by HasEdit.
			if (string.IsNullOrEmpty(dataState.Name))
			{
				OnSnapshotDataClicked(sender, e);
				return;
			}
			ShortcutEventArgs args = new ShortcutEventArgs();
			args.ShortcutName = dataState.ShortcutsPrefix + "_" + "title_select_data_preset";
			args.SetValue("preset", dataState.Index);
			Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
		}

		/// <summary>
		/// Picks the list by the exact type of the DataContext, CgState for AnimationStateListView
		/// and CgData for TextDataListView, then gets the item's generated container.
		/// </summary>
		public void OnRenameClicked(object sender, RoutedEventArgs e)
		{
			FrameworkElement fe = (FrameworkElement)sender;
			if (fe == null)
				return;

			if (fe.DataContext == null)
				return;

			ListBoxItem lbitem = null;
			if (fe.DataContext.GetType() == typeof(CgState))
			{
				CgState animState = (CgState)fe.DataContext;
				if (animState == null)
					return;

				int itemIndex = AnimationStateListView.Items.IndexOf(animState);
				if (itemIndex < 0)
					return;

				// ContainerFromIndex returns null when no container has been generated for that
				// index, as with a virtualized row, and the method then returns without opening
				// the editor.
				lbitem = (ListBoxItem)this.AnimationStateListView.ItemContainerGenerator.ContainerFromIndex(itemIndex);
			}
			else if (fe.DataContext.GetType() == typeof(CgData))
			{
				CgData animState = (CgData)fe.DataContext;
				if (animState == null)
					return;

				int itemIndex = TextDataListView.Items.IndexOf(animState);
				if (itemIndex < 0)
					return;

				lbitem = (ListBoxItem)this.TextDataListView.ItemContainerGenerator.ContainerFromIndex(itemIndex);
			}

			if (lbitem == null)
				return;

			// The named text box belongs to the item's DataTemplate, so FindName must be given the
			// ContentPresenter that applied that template.
			ContentPresenter ContentPresenter = WpfUtilities.FindVisualChild<ContentPresenter>(lbitem);
			if (ContentPresenter == null)
				return;

			DataTemplate CgAnimTemplate = ContentPresenter.ContentTemplate;
			if (CgAnimTemplate == null)
				return;
			ClickAwayTextBox theTextBox = (ClickAwayTextBox)CgAnimTemplate.FindName("TheTextEntryBox", ContentPresenter);
			if (theTextBox == null)
				return;

			// One handler is added per rename and removed in OnTextEntryFinishedEditing, so each
			// edit session holds exactly one subscription.
			theTextBox.FinishedEditing += OnTextEntryFinishedEditing;
			theTextBox.Visibility = Visibility.Visible;
			theTextBox.Focus();
			// Keyboard focus is requested as well, so typing goes straight into the shown box.
			System.Windows.Input.Keyboard.Focus(theTextBox);
		}
		
		public void OnTextEntryFinishedEditing(object sender, FinishedEditingEventArgs e)
		{
			ClickAwayTextBox textBox = (ClickAwayTextBox)sender;
			if (textBox == null)
				return;

			// Hidden rather than Collapsed keeps the box's layout space, so the row does not
			// resize when editing ends.
			textBox.Visibility = Visibility.Hidden;
			textBox.FinishedEditing -= OnTextEntryFinishedEditing;
		}

		private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			// Marking the event handled stops the context menu from opening.
			if (!HasEdit)
				e.Handled = true;
		}

		private void OnEditButtonClicked(object sender, RoutedEventArgs e)
		{
			// Opens the title editor through the first layer state's prefix only; with no layer
			// states nothing fires.
			FBBinDataItem presetState = this.DataContext as FBBinDataItem;
			if (presetState == null || presetState.LayerStates == null || presetState.LayerStates.Count == 0)
				return;

			CgState animState = presetState.LayerStates[0];
			if (animState == null || string.IsNullOrEmpty(animState.ShortcutsPrefix))
				return;

			ShortcutEventArgs args = new ShortcutEventArgs();
			// The editor shortcut carries no values, only its name, for example
			// "cg1_open_title_editor".
			Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(animState.ShortcutsPrefix + "_" + "open_title_editor", args);
		}
	}
}
