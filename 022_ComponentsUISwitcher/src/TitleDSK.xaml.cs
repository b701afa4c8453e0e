/*
 * A WPF control drives one DskModel and an eight-slot bin of title snapshots. Assigning Model
 * builds a StaticFrameBuffer for the model's buffer number, hooks the model's IsActive changes to
 * attach or detach the OpenGL preview, and rebuilds the slots from session XML. Slots are loaded,
 * saved or cleared from the bin combo or from named shortcuts. Saving merges the frame buffer's
 * XML with the model's saved state and writes it to the session under a
 * "<prefix>_snapshot_<index>" key, which the Model setter reads back. The remaining handlers pick
 * transition presets through a file browser, forward speed choices to the model, and open the
 * title editor.
 */
using Components.UI.CG;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Services;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher.Models;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using FrameWork.Debug.CLR;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;

namespace Components.UI.Switcher
{
	/// <summary>
	/// Interaction logic for TitleDSK.xaml
	/// </summary>
	public partial class TitleDSK : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// The number of bin slots built in the Model setter. Their Index values run from 1 to 8.
		/// </summary>
		const int NUMPRESETS = 8;

		private DskModel _model;
		private ObservableCollection<FBBinDataItem> _presetsList = new ObservableCollection<FBBinDataItem>();
		/// <summary>
		/// Static, so all instances share one lock. It is registered with WPF in the constructor so
		/// that bindings can observe changes to the slot collection made on other threads.
		/// </summary>
		private static object _presetsListLock = new object();
		private string _title;
		private IShortcutsService _shortcutsService;
		public SpeedComboControl TransitionSpeedSlider;
		private StaticFrameBuffer _frameBuffer;
		static internal ColumnList m_ColumnList = Switcher.TheColumnList;

		/// <summary>
		/// initialize the TitleDSK
		/// </summary>
		public TitleDSK()
		{
			InitializeComponent();
			BindingOperations.EnableCollectionSynchronization(_presetsList, _presetsListLock);

			// Shortcuts are attached once, at construction. If no shortcut registry exists yet,
			// none are attached and this control will not react to them later.
			AttachToShortcuts();
		}

		private void AttachToShortcuts()
		{
			if (Components.UI.Shortcuts.Shortcuts.GetShortcuts() == null)
			{
				return;
			}
			Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("titlesbin_select", OnShortcutReceived);
			Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("titlesbin_save", OnShortcutReceived);
			Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("titlesbin_clear", OnShortcutReceived);
			Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("titlesbin_open_title_editor", OnShortcutReceived);
		}

		/// <summary>
		/// Every shortcut is ignored until a Model has produced a frame buffer. Select, save and
		/// clear need e.Value to be a boxed Int32, used as a 0-based index into DataItems. Other
		/// types and out-of-range values are ignored. Select and clear also need the slot to hold a
		/// filename; save works on an empty slot.
		/// </summary>
		private void OnShortcutReceived(object sender, ShortcutEventArgs e)
		{
			if (_frameBuffer == null)
			{
				return;
			}
			switch (e.ShortcutName)
			{
				case "titlesbin_select":
					{
						if (e.Value != null && e.Value.GetType() == typeof(Int32))
						{
							int index = (int)e.Value;
							if (index > -1 && index < _frameBuffer.DataItems.Count)
							{
								if (_frameBuffer.DataItems[index] != null && !string.IsNullOrEmpty(_frameBuffer.DataItems[index].Filename))
								{
									_frameBuffer.LoadFromSnapshot(StaticFrameBuffer.GetXml(_frameBuffer.DataItems[index]));
								}
							}
						}
					}
					break;
				case "titlesbin_save":
					{
						if (e.Value != null && e.Value.GetType() == typeof(Int32))
						{
							int index = (int)e.Value;
							if (index > -1 && index < _frameBuffer.DataItems.Count)
							{
								if (_frameBuffer.DataItems[index] != null)
								{
									SaveTosnapshot(_frameBuffer.DataItems[index]);
								}
							}
						}
					}
					break;
				case "titlesbin_clear":
					{
						if (e.Value != null && e.Value.GetType() == typeof(Int32))
						{
							int index = (int)e.Value;
							if (index > -1 && index < _frameBuffer.DataItems.Count)
							{
								if (_frameBuffer.DataItems[index] != null && !string.IsNullOrEmpty(_frameBuffer.DataItems[index].Filename))
								{
									OnClearClicked(_frameBuffer.DataItems[index]);
								}
							}
						}
					}
					break;
				case "titlesbin_open_title_editor":
					// Builds the same editor request as GearClicked, holding the frame buffer's
					// current item and the slot list.
					if (TitleEditOwner != null && Model != null && _frameBuffer != null)
					{
						FrameBufferTitle frameBufferTitleTitle = new FrameBufferTitle
						{
							BinItem = _frameBuffer.FbDataItem,
							Host = _frameBuffer,
							SimplePresets = DataItems
						};

						TitleEditOwner.OpenTitleEditor(frameBufferTitleTitle);

					}
					break;
			}
		}

		/// <summary>
		/// model functioning behind the DSK.
		/// </summary>
		public DskModel Model
		{
			get { return _model; }
			// The order matters. Unhook the old model's IsActive listener, replace the frame
			// buffer, hook the new model, then rebuild the slots. The rebuild reads the new frame
			// buffer's prefix, so it must run after the buffer is created.
			set
			{
				if (_model == value)
					return;

				if (_model != null)
				{
					DependencyPropertyDescriptor.FromProperty(
						DskModel.IsActiveProperty,
						typeof(DskModel))
						.RemoveValueChanged(_model, IsActiveChanged);
				}

				_model = value;

				// A null model leaves no frame buffer, so the slots below stay empty.
				_frameBuffer = _model != null ? new StaticFrameBuffer(_model.BufferNumber) : null;
				if (_frameBuffer != null)
				{
					_frameBuffer.Model = _model;
					// The frame buffer shares this exact collection. A 0-based shortcut index
					// therefore addresses the slot whose 1-based Index is one higher: index 0 is
					// slot 1.
					_frameBuffer.DataItems = DataItems;
				}

				if (_model != null)
				{
					DependencyPropertyDescriptor.FromProperty(
						DskModel.IsActiveProperty,
						typeof(DskModel))
						.AddValueChanged(value, IsActiveChanged);
					SetBinding(DSK_Control.ShowProgressIndicatorProperty, new Binding("ShowProgressIndicator") { Source = value.TBar });
					DSK_1_Progress_Copy.SetBinding(System.Windows.Controls.Primitives.RangeBase.ValueProperty, new Binding("Position") { Source = value.TBar, Mode = BindingMode.OneWay });
					// The value-changed hook only fires on later changes, so the current IsActive
					// state is applied here directly.
					IsActiveChanged(null, null);
					UpdateOpenGLPreview();
				}

				_presetsList.Clear();
				for (int i = 0; i < NUMPRESETS; i++)
				{
					var item = new FBBinDataItem() { Index = i + 1 };
					// The key is "<prefix>_snapshot_<Index>", for example "<prefix>_snapshot_3"
					// for the third slot. SaveTosnapshot and OnClearClicked write the same key.
					var xml = _frameBuffer == null ? null : SessionHandler.GetSessionHandler().GetXmlElement(string.Format("{0}_{1}_{2}", _frameBuffer.ShortcutsPrefix, "snapshot", item.Index));
					if (xml != null)
					{
						// Only the stored element's "lnkxml" child is applied. A slot with no
						// session entry stays empty but is still queued for a thumbnail.
						StaticFrameBuffer.ApplyXml(xml.Element("lnkxml"), _frameBuffer.ShortcutsPrefix, item);
					}

					_presetsList.Add(item);
					BinThumbnailGenerator.Instance.Add(item);
				}

				OnPropertyChanged("Model");
			}
		}

		/// <summary>
		/// title sequence name
		/// </summary>
		public string Title
		{
			get { return _title; }
			set
			{
				if (_title == value)
				{
					return;
				}
				_title = value;
				OnPropertyChanged("Title");
			}
		}

		/// <summary>
		/// shortcut service reference
		/// </summary>
		public IShortcutsService ShortcutsService
		{
			get
			{
				// Resolved lazily. If resolution returns null, it is retried on every later
				// access.
				if (_shortcutsService == null)
				{
					_shortcutsService = ServiceResolver.ResolveService<IShortcutsService>();
				}
				return _shortcutsService;
			}
		}

		/// <summary>
		/// data items for the dsk
		/// </summary>
		public ObservableCollection<FBBinDataItem> DataItems
		{
			get { return _presetsList; }
		}

		/// <summary>
		/// performs the auto function
		/// </summary>
		public void Auto()
		{
			if (Model == null)
				return;
			// Uses the model's own shortcuts service, not this control's ShortcutsService
			// property.
			Model.ShortcutsService.TriggerCommand(Model, "auto", null, true);
		}

		public ITitleEditOwner TitleEditOwner { get; set; }

		/// <summary>
		/// event to be called when a property is changed
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// logic to call a change was made in a property.  notifies class change was made
		/// </summary>
		/// <param name="property">class to be notified</param>
		protected void OnPropertyChanged(string property)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(property));
			}
		}

		/// <summary>
		/// Resolves the live service on every call. Nothing happens if that service or the model is
		/// absent.
		/// </summary>
		private void IsActiveChanged(object sender, EventArgs e)
		{
			var tChdService = ServiceResolver.ResolveService<ITCHDLiveService>();
			if (tChdService == null || Model == null)
			{
				return;
			}
			if (Model.IsActive)
			{
				tChdService.AttachPreviewToOpenGL(openGLPreview);
			}
			else
			{
				tChdService.RemovePreviewFromOpenGL(openGLPreview);
			}
		}

		internal void UpdateOpenGLPreview(Column column = null, bool main_switcher = false)
		{
			DSK_Control.UpdateOpenGLPreview(Model, openGLPreview, column: column, main_switcher: main_switcher);
		}

		/// <summary>
		/// IsChangesLocked together with SuspendChanges keeps the model from re-entering this
		/// handler while it updates the combo.
		/// </summary>
		private void CompSelectionChanged(object sender, EventArgs e)
		{
			if (Model == null || Model.IsChangesLocked)
			{
				return;
			}

			Model.SuspendChanges();
			try
			{
				if (ShortcutsService == null)
				{
					return;
				}
				// Combo index 1 selects the fade. Any other index n is sent as n - 1, so index 3
				// triggers select_index 2.
				if (CompCombo.SelectedIndex == 1)
				{
					Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(Model.ParentShortcutsProvider.ShortcutPrefix + "_select_fade", null); 
					ShortcutsService.TriggerCommand(Model, "select_fade", null, true);
				}
				else
				{
					Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(Model.ParentShortcutsProvider.ShortcutPrefix + "_select_index", CompCombo.SelectedIndex);

					ShortcutsService.TriggerCommand(Model, "select_index", CompCombo.SelectedIndex - 1, true);
				}
			}
			catch { }
			finally
			{
				Model.ResumeChanges();
			}

			Model.SetSpeed();
		}

		private void DelegateClicked(object sender, MouseButtonEventArgs e)
		{
			if (Model == null)
				return;

			e.Handled = true;
			// Ctrl-click delegates with NONE_NO_TRANS; any other click delegates with BOTH.
			Model.Delegate(Keyboard.Modifiers == ModifierKeys.Control ? DelegateAction.NONE_NO_TRANS : DelegateAction.BOTH);
		}

		/// <summary>
		/// what happens when the preset has been changed.  must support the TitleDSK models presetindex
		/// </summary>
		/// <param name="oitem">preset item</param>
		private void SetPreset(object oitem)
		{
			// Only transition presets go on to the file browser. The browser filter is MixEffect
			// for a background model and DSK otherwise. It also adds AnimatedEffect when the
			// "/animated_effects/enabled" setting reads "true" in any case.
			IBinDataItem item = oitem as IBinDataItem;
			if (!(item is DskModel.TransitionPreset) || Model == null)
				return;

			DirectoryProperties.ShortcutType shortcutType = Model.IsBackground ? DirectoryProperties.ShortcutType.MixEffect : DirectoryProperties.ShortcutType.DSK;
			if (FrameWork.Versions.CLR.Access.Setting("/animated_effects/enabled").ToLower() == "true")
			{
				shortcutType |= DirectoryProperties.ShortcutType.AnimatedEffect;
			}

			Window owner = Application.Current.MainWindow;
			var fbController = new Components.UI.FileBrowsers.FileBrowserHelper.XDFileBrowserController();
			fbController.FileBrowserFinished +=
				(s, ee) =>
				{
					if (!string.IsNullOrEmpty(ee.Error))
					{
						NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ee.Error, PriorityLevel.CRITICAL);
					}
					// Nothing is applied unless exactly one asset was chosen.
					if (ee.ListOfAssets.Count == 1)
					{
						// Slot 0 is not given a file. A pick made on it goes to slot 1, and
						// PresetIndex moves there as well.
						if (item == Model.CompPresets[0])
						{
							Model.PresetIndex = 1;
							item = Model.CompPresets[1];
						}
						string filename = ee.ListOfAssets[0].Uri.LocalPath;
						item.Filename = filename;
						int indexOf = Model.CompPresets.ToList().IndexOf(item as DskModel.TransitionPreset);

						if (Model.ShortcutsService != null)
						{
							ShortcutEventArgs args = new ShortcutEventArgs();
							// Macros receive the preset position minus one, the same offset as in
							// CompSelectionChanged: CompPresets[2] is sent as index 1.
							args.SetValue("index", indexOf - 1);
							args.SetValue("filename", filename);
							Model.ShortcutsService.SentToMacros(Model, "set_mix_effect_bin_file", args);
						}

						Model.SuspendChanges();
						try
						{
							Model.PresetIndex = indexOf;
							DskModel.TransitionPreset preset = Model.CompPresets != null && Model.PresetIndex >= 0 && Model.PresetIndex < Model.CompPresets.Length ? Model.CompPresets[Model.PresetIndex] : null;
							if (preset != null)
							{
								// A preset is loaded only when it is "fade", which is passed to
								// Load as an empty string, or names a file that exists.
								if (preset.Filename == "fade" || (!string.IsNullOrEmpty(preset.Filename) && File.Exists(preset.Filename)))
								{
									Model.Load(preset.Filename == "fade" ? "" : preset.Filename, indexOf);
								}
							}
						}
						finally
						{
							Model.ResumeChanges();
						}
					}
					// The combo window is closed after every browser result, whether or not an
					// asset was applied.
					CompCombo.CloseWindow();
				};
			fbController.OpenFileBrowser(owner, System.Windows.Controls.SelectionMode.Single, shortcutType, shortcutType);
			// The browser reports back through the FileBrowserFinished event, so the combo window
			// is activated before any selection arrives.
			CompCombo.ActivateWindow();
		}

		private void SpeedComboInitialized(object sender, EventArgs e)
		{
			// The mouse hooks are added only on the first Initialized event. Later events just
			// rebind the slider to the model. Mouse down and mouse up share one handler.
			bool initializing = TransitionSpeedSlider == null;

			TransitionSpeedSlider = sender as SpeedComboControl;

			DSK_Control.UpdateSpeedBinding(TransitionSpeedSlider, Model);

			if (initializing && TransitionSpeedSlider != null)
			{
				TransitionSpeedSlider.PreviewMouseDown += TransitionSpeedSlider_PreviewMouseDown;
				TransitionSpeedSlider.PreviewMouseUp += TransitionSpeedSlider_PreviewMouseDown;
			}
		}

		private void TransitionSpeedSlider_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			DSK_Control.UpdateSpeedBinding(TransitionSpeedSlider, Model);
		}

		private void TransitionSpeedSlider_TimeChanged(object sender, EventArgs e)
		{
			SpeedComboControl speedcombo = sender as SpeedComboControl;
			if (speedcombo == null)
			{
				return;
			}
			// Caps the displayed duration at 30. With a DisplayMultiplier of 2, a Seconds value of
			// 20 gives 40, so Seconds is set to 15. In that case the model's speed is not set
			// during this call.
			if (speedcombo.Seconds * speedcombo.DisplayMultiplier > 30)  //qt doesnt play out longer than that
			{
				speedcombo.Seconds = 30 / speedcombo.DisplayMultiplier;
			}
			else
			{
				if (Model != null && Model.IsActive)
				{
					Model.SetSpeed(speedcombo.Seconds);
					DSK_Control.UpdateSpeedBinding(TransitionSpeedSlider, Model);

					if (!(Mouse.Captured is TimeCodeDisplay))
					{
						CompCombo.ActivateWindow();
					}
				}
			}
		}

		private void SlowSpeedClicked(object sender, RoutedEventArgs e)
		{
			// Each speed button finds the combo by the name "SpeedCombo" in the sender's scope,
			// and assumes a Model is already set.
			SpeedComboControl speedcombo = (sender as FrameworkElement).FindName("SpeedCombo") as SpeedComboControl;
			if (speedcombo == null)
			{
				return;
			}
			Model.SetSpeed(speedcombo.SlowSpeed);
			CompCombo.ActivateWindow();
		}

		private void MediumSpeedClicked(object sender, RoutedEventArgs e)
		{
			SpeedComboControl speedcombo = (sender as FrameworkElement).FindName("SpeedCombo") as SpeedComboControl;
			if (speedcombo == null)
			{
				return;
			}
			Model.SetSpeed(speedcombo.MediumSpeed);
			CompCombo.ActivateWindow();
		}

		private void FastSpeedClicked(object sender, RoutedEventArgs e)
		{
			SpeedComboControl speedcombo = (sender as FrameworkElement).FindName("SpeedCombo") as SpeedComboControl;
			if (speedcombo == null)
			{
				return;
			}
			Model.SetSpeed(speedcombo.FastSpeed);
			CompCombo.ActivateWindow();
		}

		private void GearClicked(object sender, EventArgs e)
		{
			DebugOut.FrameworkDebugOutput("DSK title gear clicked.", "TITLEDSK");
			if (TitleEditOwner == null || Model == null || _frameBuffer == null)
			{
				return;
			}

			var frameBufferTitleTitle = new FrameBufferTitle
			{
				BinItem = _frameBuffer.FbDataItem,
				Host = _frameBuffer,
				SimplePresets = DataItems
			};

			TitleEditOwner.OpenTitleEditor(frameBufferTitleTitle);
		}		
		#region ContextAndBindings
		private void SpeedCombo_LostMouseCapture(object sender, MouseEventArgs e)
		{
			CompCombo.ActivateWindow();
		}
  
		private void BinCombo_SelectionChanged(object sender, EventArgs e)
		{
			ComboBox combo = sender as ComboBox;
			if (combo == null)
			{
				return;
			}
			FBBinDataItem item = combo.SelectedItem as FBBinDataItem;
			if (item == null)
			{
				return;
			}

			// Picking an empty slot stores the current state in it; picking a filled slot loads
			// its snapshot.
			if (string.IsNullOrEmpty(item.Filename))
			{
				SaveToCompBinItem(item);
			}
			else
			{
				_frameBuffer.LoadFromSnapshot(StaticFrameBuffer.GetXml(item));
			}
			// Clearing the selection lets the same slot be picked again and fire this handler.
			combo.SelectedIndex = -1;
		}

		/// <summary>
		/// Writes the cleared slot's XML back under the same session key, so a later Model
		/// assignment also sees the slot as empty. The model is then reset without notification,
		/// and the thumbnail is regenerated.
		/// </summary>
		private void OnClearClicked(object sender)
		{
			FBBinDataItem item = sender as FBBinDataItem;
			if (item == null)
			{
				return;
			}
			item.Clear();

			var xml = StaticFrameBuffer.GetXml(item);
			XElement elem = new XElement(string.Format("{0}_{1}_{2}", _frameBuffer.ShortcutsPrefix, "snapshot", item.Index),
				 xml);
			SessionHandler.GetSessionHandler().SetXmlElement(elem, true);

			Model.Reset(notify: false);
			BinThumbnailGenerator.Instance.Add(item);
		}

		private void SaveToCompBinItem(object sender)
		{
			FBBinDataItem item = sender as FBBinDataItem;
			if (item == null)
			{
				return;
			}
			SaveTosnapshot(item);
		}

		private void SaveTosnapshot(FBBinDataItem fbi)
		{
			if (fbi == null || _frameBuffer == null)
			{
				return;
			}

			var xml = _frameBuffer.GetCurrentXml();
			// A "data" element is ensured so the model's state always has a place to go.
			if (xml.Element("data") == null)
			{
				xml.Add(new XElement("data"));
			}

			// The model's state, including video effects, is stored with its positioning borders
			// and its attributes removed. It replaces any earlier "dsk" elements under "data".
			var element = Model.SaveState(createVideoEffects: true);
			if (element != null)
			{
				if (element.Element("positioning") != null && element.Element("positioning").Element("borders") != null)
				{
					element.Element("positioning").Element("borders").Remove();
				}
				if (element.Attributes() != null)
				{
					element.Attributes().Remove();
				}

				var dataElement = xml.Element("data");
				if (dataElement != null)
				{
					dataElement.Elements("dsk").Remove();
					xml.Element("data").Add(element);
				}
			}
			
			string type = _frameBuffer.ShortcutsPrefix;

			// The slot is filled from the merged XML and queued for a thumbnail before the
			// snapshot is written to the session.
			StaticFrameBuffer.ApplyXml(xml, type, fbi);
			BinThumbnailGenerator.Instance.Add(fbi);

			XElement elem = new XElement(string.Format("{0}_{1}_{2}", type, "snapshot", fbi.Index),
				 xml);
			SessionHandler.GetSessionHandler().SetXmlElement(elem, true);
		}

		private void BinCombo_AliasEdited(object sender)
		{ }

		private void ActionClicked(object sender, EventArgs e)
		{
			// The action button runs the same auto transition as Auto.
			Auto();
		}

		#endregion
	}
}
