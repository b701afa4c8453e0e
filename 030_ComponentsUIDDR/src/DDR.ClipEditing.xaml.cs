/*
 * Implements the DDR control's clip editing: it builds clipboard and drag data from clips, adds
 * files, clip data and transitions to the current preset, and handles cut, copy, paste, delete and
 * split, plus setting audio level and duration on the selection. Every add and remove runs inside
 * a ChangeBlock loop that repeats its body until Model.AllDDRs.Owner.ChangedAndSync returns true.
 * While it works, the preset's Loading flag and the items panel's HoldOn flag are set. Adds end in
 * MultipleClipsAddDone, which restores selection, display indices and layout. A pending cut lives
 * in _itemsToCut, _ddrToCut and _presetToUpdate until ClearCutItems resets them, and most actions
 * also send a shortcut name built from ShortcutsPrefix to the macro system.
 */
using CG;
using Components.UI.Config;
using Components.UI.CG;
using Components.UI.Controls;
using Components.UI.DDR.Db;
using Components.UI.DDR.Interfaces;
using Components.UI.DDR.Models;
using Components.UI.DDR.Styles.Converters;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.VideoControls;
using Components.UI.VideoControls.PresetDock;
using FrameWork.Data;
using FrameWork.UI.Video;
using Processing.Text;
using ProtoBuf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Framework.UI;
using MediaPlayer;
using Utilities.ProtocolBuffers;

namespace Components.UI.DDR
{
	/// <summary>
	/// Interaction logic for DDR.xaml
	/// </summary>
	public partial class DDR : UserControl, IHasDeck, I_TabWithPresets, System.ComponentModel.INotifyPropertyChanged, IDDRSwitchedOnOffMain
	{
		/// <summary>
		/// Returns the ClipPanel named "LayoutRoot" that is the sender or one of its ancestors, but
		/// only when its templated parent is a ContentPresenter holding a ClipModel, which marks it
		/// as a clip item template; otherwise null.
		/// </summary>
		internal static ClipPanel FindRootPanel(object sender)
		{
			// Only DependencyObjects can be walked up the visual tree.
			if (!(sender is DependencyObject)) return null;

			ClipPanel rootPanel = (sender is ClipPanel && (sender as ClipPanel).Name == "LayoutRoot") ? (sender as ClipPanel) :
				ControlsHelper.FindSpecificParent<ClipPanel>(sender as DependencyObject, (ClipPanel p) =>
				{
					return p.Name == "LayoutRoot";
				});
			// A LayoutRoot panel from any other template is rejected here.
			if (rootPanel == null || !(rootPanel.TemplatedParent is ContentPresenter) || !((rootPanel.TemplatedParent as ContentPresenter).Content is ClipModel)) return null;
			return rootPanel;
		}

		/// <summary>
		/// Maps any element inside a clip item template back to its ClipModel, relying on
		/// FindRootPanel having checked the presenter's content type.
		/// </summary>
		internal static ClipModel FindItemFromVisual(object sender)
		{
			ClipPanel rootPanel = FindRootPanel(sender);
			if (rootPanel == null) return null;
			ContentPresenter cp = rootPanel.TemplatedParent as ContentPresenter;
			if (cp != null)
				return cp.Content as ClipModel;
			return null;
		}

		private ClipPanel GetRootPanelFromItem(ClipModel clip)
		{
			return GetRootPanelFromItem(MyListBox, clip);
		}

		/// <summary>
		/// Goes the other way: finds the container generated for the clip in the list and the
		/// LayoutRoot panel inside it.
		/// </summary>
		internal static ClipPanel GetRootPanelFromItem(ListView listview, ClipModel clip)
		{
			if (clip == null) return null;
			return ControlsHelper.FindChild<ClipPanel>(listview.ItemContainerGenerator.ContainerFromItem(clip), "LayoutRoot");
		}

		private DataObject CreateObjectData(bool automation = false)
		{
			// A bound transition sorts 0.1 after a clip with the same display index, so a clip and
			// its transition both at 3 order as 3, then 3.1.
			return CreateObjectData(
				MyListBox.SelectedItems.Cast<ClipModel>().OrderBy((ClipModel x) => x.DisplayIndex + (x.IsBoundTransition ? 0.1 : 0)),
				automation);
		}

		/// <summary>
		/// Packs the clips in three forms: the clip format as a ClipDataObject array, a file drop
		/// list of the non-empty paths, and this control's DDRIndex, which PasteItems reads to find
		/// the source control's shortcut prefix.
		/// </summary>
		private DataObject CreateObjectData(IEnumerable<ClipModel> clips, bool automation = false)
		{
			DataObject dataObject = new DataObject();
			dataObject.SetData("ZennoNia.IxteZo.Clip", clips.Select((ClipModel clip) => new ClipDataObject(clip, automation)).ToArray());
			string[] files = clips.Where((ClipModel clip) => !string.IsNullOrEmpty(clip.Path)).Select((ClipModel clip) => clip.Path).ToArray();
			// The file drop list is set only when at least one clip has a path.
			if (files.Length > 0)
			{
				StringCollection fileList = new StringCollection();
				fileList.AddRange(files);
				dataObject.SetFileDropList(fileList);
			}
			dataObject.SetData("DDRIndex", DDRIndex);
			return dataObject;
		}

		/// <summary>
		/// Preset counterpart of CreateObjectData, also tagged with the source DDRIndex.
		/// </summary>
		private DataObject CreatePresetObjectData(PresetModel preset)
		{
			DataObject dataObject = new DataObject();
			dataObject.SetData("ZennoNia.IxteZo.Preset", new PresetDataObject(preset));
			dataObject.SetData("DDRIndex", DDRIndex);
			return dataObject;
		}

		/// <summary>
		/// Cancels a pending cut by turning off the IsDragging mark that OnDDRMenuCut set on each
		/// cut clip's panel; _cachedItems is cleared even when no cut is pending.
		/// </summary>
		private void ClearCutItems()
		{
			_cachedItems = null;
			if (_itemsToCut == null) return;
			foreach (ClipModel clip in _itemsToCut)
			{
				ClipPanel panel = GetRootPanelFromItem(clip);
				if (panel != null)
					panel.IsDragging = false;
			}
			_itemsToCut = null;
			_ddrToCut = null;
			_presetToUpdate = null;
		}

		public ClipModel AddFile(string path, int? index, bool convertPath)
		{
			// Returns null when there is no model or no current preset.
			if (Model == null || Model.CurrentPreset == null) return null;
			return AddFile(Model.CurrentPreset, path, index, convertPath);
		}

		public ClipModel AddFile(PresetModel preset, string path, int? index, bool convertPath)
		{
			if (Model == null) return null;
			return Model.AddFile(preset, path, index, convertPath);
		}

		/// <summary>
		/// Final step of every add: it makes the last new clip the primary selection and selects
		/// all of them, renumbers display indices, and releases the HoldOn the caller set. It then
		/// rearranges the whole panel, scrolls to the selection and reports it.
		/// </summary>
		private void MultipleClipsAddDone(IEnumerable<ClipModel> clips, bool autoClipForTransitions)
		{
			MyListBox.SelectedItem = clips.LastOrDefault();
			foreach (ClipModel clip in clips)
				if (MyListBox.ItemContainerGenerator.ContainerFromItem(clip) != null)
					clip.NotifyAllProperties();
			MyListBox.SelectItems(clips);
			Model.CurrentPreset.UpdateDisplayIndices(false);
			DDRItemsPanel wrapPanel = GetWrapPanel();
			if (wrapPanel != null) wrapPanel.HoldOn = false;
			UpdateItemsLayout(true);
			ScrollToSelectedItem();
			SendSelectionToMacro();
		}

		/// <summary>
		/// Adds clipboard or drag clip data synchronously and returns the new clips. It returns an
		/// empty array when there is no model, preset or input, or while another add holds Loading.
		/// </summary>
		public ClipModel[] AddFiles(int? index, bool spoofShortcut, bool fromMove, params ClipDataObject[] clips)
		{
			if (Model == null || Model.CurrentPreset == null || clips == null) return new ClipModel[0];
			if (Model.CurrentPreset.Loading) return new ClipModel[0];
			Model.CurrentPreset.Loading = true;
			DDRItemsPanel wrapPanel = GetWrapPanel();
			if (wrapPanel != null) wrapPanel.HoldOn = true;
			List<ClipModel> newClips = new List<ClipModel>();
			using (var mB = new RootViewModel.ChangeBlock(Model.AllDDRs))
			do
			{
				foreach (ClipDataObject clip in clips)
				{
					ClipModel newClip = AddFile(clip.Path, index, true);
					if (newClip != null)
					{
						// On a move, the new clip takes the source clip's Id; a copy keeps the Id
						// that AddFile gave it.
						if (fromMove && clip.Id != null)
							newClip.Id = clip.Id.Value;
						clip.SetToClip(newClip);
						newClips.Add(newClip);
						// Moves the insert position forward so clips keep their order; index 4
						// with three clips inserts at 4, 5 and 6. A null index leaves placement to
						// Model.AddFile.
						if (index != null)
							index = index + 1;
					}
				}
				if (spoofShortcut)
					SendAddClipsToMacro(clips.Select((ClipDataObject x) => x.Path).ToArray());
				_sendSelectionToMacroDisabled = true;
				// Loading is cleared here, before MultipleClipsAddDone, because this path adds
				// synchronously; AddFilesInternal clears it in the LoadClipsInfo callback.
				Model.CurrentPreset.Loading = false;
				Model.UpdatePlaylist(Model.CurrentPreset);
				MultipleClipsAddDone(newClips, false);
			} while (!Model.AllDDRs.Owner.ChangedAndSync(mB));

			return newClips.ToArray();
		}

		public void AddFiles(int? index, bool spoofShortcut, bool autoClipForTransitions, StringCollection collection, Action loaded = null)
		{
			// Copies the file drop list into an array for the string[] overload.
			string[] paths = new string[collection.Count];
			collection.CopyTo(paths, 0);
			AddFiles(index, spoofShortcut, autoClipForTransitions, paths, loaded);
		}

		public void AddFiles(int? index, bool spoofShortcut, bool autoClipForTransitions, string[] files, Action loaded = null)
		{
			if (Model == null || Model.CurrentPreset == null || files == null || files.Length < 1) return;
			if (Model.CurrentPreset.Loading) return;
			// Setting Loading now means a second call made before the queued work runs returns
			// without adding anything.
			Model.CurrentPreset.Loading = true;
			// The adds are queued on the dispatcher, so the caller returns before any clip exists. Use
			// the loaded callback to act on the result.
			Dispatcher.BeginInvoke(new Action(
				() =>
				{
					AddFilesInternal(index, autoClipForTransitions, files, true, loaded);
					if (spoofShortcut)
						SendAddClipsToMacro(files);
				}));
		}

		/// <summary>
		/// Adds the paths, marks them JustAdded, and lays out the panel once with the new indices.
		/// It then passes the clips to LoadClipsInfo, whose callback finishes the add, clears
		/// Loading and invokes loaded.
		/// </summary>
		private bool AddFilesInternal(int? index, bool autoClipForTransitions, string[] files, bool convertPath, Action loaded = null)
		{
			DDRItemsPanel wrapPanel = GetWrapPanel();
			if (wrapPanel != null) wrapPanel.HoldOn = true;
			List<ClipModel> newClips = new List<ClipModel>();
			using (var mB = new RootViewModel.ChangeBlock(Model.AllDDRs))
				do
				{
					foreach (string file in files)
					{
						ClipModel newClip = AddFile(file, index, convertPath);
						if (newClip != null)
						{
							newClips.Add(newClip);
							newClip.JustAdded = true;
							if (index != null)
								index = index + 1;
						}
					}
				} while (!Model.AllDDRs.Owner.ChangedAndSync(mB));
			if (wrapPanel != null)
			{
				// HoldOn is lifted only for this one Arrange, so the new items appear at their
				// positions, then set again until MultipleClipsAddDone releases it.
				Model.CurrentPreset.UpdateDisplayIndices(true);
				wrapPanel.HoldOn = false;
				wrapPanel.Arrange();
				wrapPanel.HoldOn = true;
			}
			_sendSelectionToMacroDisabled = true;
			Model.CurrentPreset.LoadClipsInfo(newClips, clips =>
				{
					MultipleClipsAddDone(clips, autoClipForTransitions);
					Model.CurrentPreset.Loading = false;
					if (loaded != null)
						loaded();
				});
			// Transition clips (Mixer2DFx) get Duration 100, the same value AddTransitions uses.
			foreach (ClipModel clip in newClips)
				if (clip.Type == DirectoryProperties.ShortcutType.Mixer2DFx)
					clip.Duration = 100;
			return true;
		}

		/// <summary>
		/// Inserts count transition clips, cycling through files; files A and B with count 5 give
		/// A, B, A, B, A. getIndex(i) gives the position of the i-th transition, and clipsCount
		/// defaults to files.Length. Nothing is added when ContentTypes is "audio", compared
		/// without case.
		/// </summary>
		public void AddTransitions(Func<int, int?> getIndex, int? clipsCount, bool spoofShortcut, params string[] files)
		{
			if (Model == null || Model.CurrentPreset == null || files == null || string.Compare(ContentTypes, "audio", true) == 0) return;
			int count = (clipsCount.HasValue) ? clipsCount.Value : files.Length;
			// With clipsCount 0, the files are added as ordinary clips through the queued
			// AddFiles; that call sets Loading, so the check below then returns.
			if (count == 0 && files != null && files.Length != 0)
				AddFiles(null, spoofShortcut, false, files);
			if (Model.CurrentPreset.Loading) return;
			Model.CurrentPreset.Loading = true;
			DDRItemsPanel wrapPanel = GetWrapPanel();
			if (wrapPanel != null) wrapPanel.HoldOn = true;
			List<ClipModel> newClips = new List<ClipModel>();
			int n = 0;
			using (var mB = new RootViewModel.ChangeBlock(Model.AllDDRs))
				do
				{
					for (int i = 0; i < count; i++)
					{
						int? index = getIndex != null ? getIndex(i) : null;
						// An existing bound transition at the target index is removed first, so
						// the new one replaces it.
						if (index != null && index < Model.CurrentPreset.Clips.Count && Model.CurrentPreset.Clips[index.Value].IsBoundTransition)
							Model.CurrentPreset.RemoveClip(index.Value);
						ClipModel newClip = AddFile(files[n], index, false);
						if (newClip != null)
						{
							// n advances only when an add succeeds, so a failed file is tried
							// again at the next index.
							n++;
							if (n >= files.Length)
								n = 0;
							// Each new clip is forced to the transition type with a fixed duration
							// and InfoLoaded set.
							newClip.Type = DirectoryProperties.ShortcutType.Mixer2DFx;
							newClip.IsValid = false;
							newClip.InfoLoaded = true;
							newClip.Duration = 100;
							newClips.Add(newClip);
						}
					}
				} while (!Model.AllDDRs.Owner.ChangedAndSync(mB));
			_sendSelectionToMacroDisabled = true;
			Model.CurrentPreset.LoadClipsInfo(newClips, clips =>
				{
					MultipleClipsAddDone(clips, false);
					Model.CurrentPreset.Loading = false;
				});
			if (spoofShortcut)
				SendAddClipsToMacro(files);
		}

		/// <summary>
		/// Finds the DDRItemsPanel inside the list's ItemsPresenter. all=true runs a full Arrange,
		/// otherwise ArrangeChildren; nothing happens if either element is not found.
		/// </summary>
		private void UpdateItemsLayout(bool all = false)
		{
			ItemsPresenter containerPanel = GetVisualChild<ItemsPresenter>(MyListBox);
			if (containerPanel != null)
			{
				DDRItemsPanel panel = GetVisualChild<DDRItemsPanel>(containerPanel);
				if (panel != null)
				{
					if (all)
						panel.Arrange();
					else
						panel.ArrangeChildren();
				}
			}
		}

		private void AdjustAudioOnSelected(double level)
		{
			foreach (object audioItem in MyListBox.SelectedItems)
				((ClipModel)audioItem).AudioLevel = level;
		}

		/// <summary>
		/// The menu item's Tag holds the level ratio, applied without conversion; a Tag that
		/// doesn't convert to double is dropped by the empty catch.
		/// </summary>
		private void OnSetAudioLevel(object sender, RoutedEventArgs e)
		{
			if (!(sender is MenuItem) || ((MenuItem)sender).Tag == null) return;
			try
			{
				double val = Convert.ToDouble(((MenuItem)sender).Tag);
				AdjustAudioOnSelected(val);
			}
			catch { }
		}

		private void AudioLevelSliderFinished(object sender, EventArgs e)
		{
			RangeAnimator animator = sender as RangeAnimator;
			if (animator == null) return;
			// The slider works in dB, so its value is converted to a ratio before being applied.
			double val = AudioUtilities.DBToRatio(animator.Value);
			AdjustAudioOnSelected(val);
		}

		/// <summary>
		/// Accepts a double, int or string value; any other type leaves duration null. Duration and
		/// ClipOut are set only on selected Video and Playout clips, so the value "12.5" sets both
		/// to 12.5. The shortcut goes to the macro even when nothing changed.
		/// </summary>
		private void SetDurationHandler(Components.UI.Shortcuts.ShortcutEventArgs e)
		{
			bool updateTime = false;
			double? duration = null;
			if (e.Value != null)
			{
				if (e.Value.GetType() == typeof(double) || e.Value.GetType() == typeof(int))
					duration = Convert.ToDouble(e.Value);
				if (e.Value.GetType() == typeof(string))
					duration = ((string)e.Value).ToDouble();
			}
			if (duration != null)
				foreach (ClipModel clip in MyListBox.SelectedItems)
					if (clip.Type == DirectoryProperties.ShortcutType.Video || clip.Type == DirectoryProperties.ShortcutType.Playout)
					{
						clip.Duration = duration.Value;
						clip.ClipOut = duration.Value;
						updateTime = true;
					}
			if (Model != null && updateTime)
			{
				Model.ResetRecordUpdateTimer();
				// Rebuilds the playlist of PlayingPreset, not CurrentPreset.
				Model.UpdatePlaylist(Model.PlayingPreset);
			}
			Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_set_duration", e);
		}

		private void OnMenuSetDuration(object sender, RoutedEventArgs e)
		{
			if (!(sender is MenuItem) || ((MenuItem)sender).Tag == null) return;
			try
			{
				// Builds the same event args a shortcut carries, so the menu and the shortcut take
				// one path.
				Components.UI.Shortcuts.ShortcutEventArgs data = new Components.UI.Shortcuts.ShortcutEventArgs(ShortcutsPrefix + "_set_duration", Convert.ToDouble(((MenuItem)sender).Tag));
				SetDurationHandler(data);
			}
			catch { }
		}

		/// <summary>
		/// Sets Duration on selected transitions and resets their ClipOut to 0; other clip types
		/// are left alone.
		/// </summary>
		private void OnMenuSetTransDuration(object sender, RoutedEventArgs e)
		{
			if (!(sender is MenuItem) || ((MenuItem)sender).Tag == null) return;
			double val;
			try { val = Convert.ToDouble(((MenuItem)sender).Tag); } catch { return; }
			foreach (ClipModel clip in MyListBox.SelectedItems)
				if (clip.Type == DirectoryProperties.ShortcutType.Mixer2DFx)
				{
					clip.Duration = val;
					clip.ClipOut = 0;
				}
		}

		private void OnDDRMenuCut(object sender, RoutedEventArgs e)
		{
			if (MyListBox.SelectedItems.Count < 1) return;
			Clipboard.SetDataObject(CreateObjectData());
			Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_cache_currently_selected_clips", null);
			// OnDDRMenuCopy ends in CopyItems, which starts with ClearCutItems, so the cut state
			// must be assigned after this call or it would be wiped.
			OnDDRMenuCopy(sender, e);
			_itemsToCut = MyListBox.SelectedItems.Cast<ClipModel>().ToArray();
			// Keeps this control and its selected preset so that preset's thumbnail is regenerated
			// when RemoveItems deletes the cut clips.
			_presetToUpdate = new KeyValuePair<DDR, Preset>(this, Preset_Dock.SelectedPreset);
			_ddrToCut = this;
			foreach (ClipModel clip in _itemsToCut)
			{
				ClipPanel panel = GetRootPanelFromItem(clip);
				if (panel != null)
					panel.IsDragging = true;
			}
		}

		private void OnDDRMenuCopy(object sender, RoutedEventArgs e)
		{
			CopyItems();
		}

		private void OnDDRMenuPaste(object sender, RoutedEventArgs e)
		{
			PasteItems(null);
		}

		internal void CopyItems(bool automation = false)
		{
			// A copy cancels any earlier pending cut.
			ClearCutItems();
			Clipboard.SetDataObject(CreateObjectData(automation));
			Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_copy_selected", null);
		}

		internal void PasteItems(int? index)
		{
			// With no index given, the paste goes after the last selected item in display order,
			// else after SelectedClip, else the index stays null. If the last selected clip sits
			// at position 5 in Clips, the paste goes to 6.
			if (index == null && Model != null && Model.CurrentPreset != null)
				if (SelectedItems != null && SelectedItems.Count() > 0)
					index = Model.CurrentPreset.Clips.IndexOf(SelectedItems.OrderBy((ClipModel x) => x.DisplayIndex + (x.IsBoundTransition ? 0.1 : 0)).Last()) + 1;
				else if (Model.CurrentPreset.SelectedClip != null)
					index = Model.CurrentPreset.SelectedClipIndex + 1;
			// Clearing the selection first leaves only the pasted clips selected by
			// MultipleClipsAddDone.
			MyListBox.SelectItems(null);
			// Clip data wins over a plain file list; that path adds synchronously, while the file
			// list path is queued on the dispatcher.
			if (Clipboard.ContainsData("ZennoNia.IxteZo.Clip"))
				AddFiles(index, false, false, Clipboard.GetData("ZennoNia.IxteZo.Clip") as ClipDataObject[]);
			else if (Clipboard.ContainsFileDropList())
				AddFiles(index, false, false, Clipboard.GetFileDropList());
			Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_paste_selected", index != null ? (object)index.Value : null);
			// Completes a cut by triggering removal through the source control's prefix, found via
			// DDRIndex; a missing or out-of-range index falls back to this control's prefix. The
			// source's cut state is then cleared.
			if (_itemsToCut != null && _ddrToCut != null)
			{
				string ddrPrefix = ShortcutsPrefix;
				if (Clipboard.ContainsData("DDRIndex"))
				{
					int indexC = (int)Clipboard.GetData("DDRIndex");
					if (Model != null && indexC >= 0 && indexC < Model.AllDDRs.DDRs.Count)
						ddrPrefix = Model.AllDDRs.DDRs[indexC].ShortcutsPrefix;
				}
				Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(ddrPrefix + "_remove_currently_cached_clips", new Components.UI.Shortcuts.ShortcutEventArgs {ShortcutName = ddrPrefix + "_remove_currently_cached_clips"}, forceShortcutExecution: true);
				_ddrToCut.ClearCutItems();
			}
		}

		private void OnDDRMenuDelete(object sender, RoutedEventArgs e)
		{
			RemoveSelectedClips();
			Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_remove_currently_selected_clips", null);
		}

		private void RemoveSelectedClips()
		{
			if (Model == null || Model.CurrentPreset == null || Model.CurrentPreset.Clips == null) return;
			RemoveItems(MyListBox.SelectedItems.Cast<ClipModel>().ToArray());
		}

		/// <summary>
		/// Removes each clip from its own preset, which may not be the current one, and skips clips
		/// already gone. Loading and HoldOn are reset in finally even if a removal throws; after
		/// that, display indices and the playlist are refreshed and a selection is restored.
		/// </summary>
		internal void RemoveItems(ClipModel[] clips, bool updatePlayhead = true)
		{
			if (Model == null || Model.CurrentPreset == null || clips == null) return;
			// Read before removal, because the removal path can reach ClearCutItems, which sets
			// the field to null.
			KeyValuePair<DDR, Preset>? presetToUpdate = _presetToUpdate;
			Model.CurrentPreset.Loading = true;
			bool renderRemoved = false;
			DDRItemsPanel wrapPanel = GetWrapPanel();
			if (wrapPanel != null) wrapPanel.HoldOn = true;
			int? index = null;
			ClipModel selectedClip = Model.CurrentPreset.SelectedClip;
			try
			{
				using (var mB = new RootViewModel.ChangeBlock(Model.AllDDRs))
				do
				{
					foreach (ClipModel clip in clips)
					{
						PresetModel preset = clip.Preset;
						if (preset.Clips.Contains(clip))
						{
							// Only the first removed clip that is the current preset's selection
							// records the index to reselect.
							if (index == null && preset == Model.CurrentPreset && clip == Model.CurrentPreset.SelectedClip)
								index = Model.CurrentPreset.SelectedClipIndex;
							int ind = preset.Clips.IndexOf(clip);
							preset.RemoveClip(ind);
							if (ind == 0 && preset == Model.CurrentPreset)
								renderRemoved = true; // the first clip was removed, the preset thumbnail needs updating
						}
					}
				} while (!Model.AllDDRs.Owner.ChangedAndSync(mB));
			}
			finally
			{
				Model.CurrentPreset.Loading = false;
				if (wrapPanel != null) wrapPanel.HoldOn = false;
			}
			Model.CurrentPreset.UpdateDisplayIndices(false);
			Model.UpdatePlaylist(Model.CurrentPreset);
			if (index != null)
			{
				// Clamps the old index to the new range: removing the selected clip at 4 from 5
				// clips leaves 4, so min(4, 3) selects 3, the new last. With no clips left it
				// stays -1.
				int ind = Math.Min(index.Value, Model.CurrentPreset.Clips.Count - 1);
				if (ind >= Model.CurrentPreset.Clips.Count) ind--;
				if (ind < 0 && Model.CurrentPreset.Clips.Count > 0) ind = 0;
				Model.CurrentPreset.SelectedClipIndex = ind;
			}
			else
				Model.CurrentPreset.SelectedClip = selectedClip;
			// If the playing clip was removed, or nothing is playing, the current selection is
			// played, falling back to the first clip.
			if (Model.PlayingPreset == null || Model.PlayingClip == null || !Model.PlayingPreset.Clips.Contains(Model.PlayingClip))
			{
				if (Model.CurrentPreset.SelectedClip == null && Model.CurrentPreset.Clips.Count > 0)
					Model.CurrentPreset.SelectedClipIndex = 0;
				if (Model.CurrentPreset.SelectedClip != null)
					Model.Play(Model.CurrentPreset.SelectedClip, true);
			}
			if (renderRemoved)
				GenerateThumbnailForPreset(Preset_Dock.SelectedPreset);
			if (presetToUpdate != null)
			{
				presetToUpdate.Value.Key.GenerateThumbnailForPreset(presetToUpdate.Value.Value);
				presetToUpdate = null;
			}
		}

		private void OnDDRMenuSplit(object sender, RoutedEventArgs e)
		{
			// Split works only with exactly one selected clip.
			if (MyListBox.SelectedItems.Count != 1) return;
			SplitClip(MyListBox.SelectedItems[0] as ClipModel);
			Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_split", null);
		}

		/// <summary>
		/// Works only when the clip is the playing one and playback is stopped. It inserts a copy
		/// right after the clip; the original then ends at the current time and the copy starts
		/// there, so at CurrentTime 8 the original gets ClipOut 8 and the copy ClipIn 8.
		/// </summary>
		private void SplitClip(ClipModel clip)
		{
			if (clip.IsPlaying && !Model.IsPlaying)
			{
				ClipModel[] newClips = AddFiles(Model.PlayingPreset.Clips.IndexOf(clip) + 1, true, false, new ClipDataObject(clip, false));
				if (newClips.Count() > 0)
				{
					ClipModel newClip = newClips[0];
					clip.ClipOut = Model.PlayingPreset.CurrentTime;
					newClip.ClipIn = Model.PlayingPreset.CurrentTime;
				}
			}
		}
	}
}
