/*
 * Loads, saves and thumbnails the presets of a DDR control, and tracks which media players use
 * this DDR as their delegate. Each Preset is matched to its PresetModel by its index in
 * Preset_Dock. Saving writes the model's XML and replaces paths inside the preset's own folder
 * with a "%preset%" token. Loading reverses that token and then loads clip info. Delegate feedback
 * sets or clears bits in _geminiPlaya, which start or stop _lcdTimer. A static consumer copies
 * queued LCD display blocks into shortcut states.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using Framework.Communication.CLR;
using Components.UI.Config;
using Framework.Win32Utilities.CLR;
using Framework.Data.CLR;
using Components.UI.Sync;
using Components.UI.SystemSetup;
using Components.UI.Switcher;
using Components.UI.VideoControls;
using Components.UI.VideoControls.PresetDock;
using Components.UI.Macros;
using Framework.Platform.CLR.ComObjects;
using System.IO;
using Framework.UI.CLR;
using Components.UI.Shortcuts;
using Framework.UI.CLR.Communication;
using System.Collections.Concurrent;
using Components.UI.Controls;
using Components.UI.DDR.Commands;
using Components.UI.DDR.Interfaces;
using Components.UI.DDR.Models;
using Preset = Components.UI.VideoControls.PresetDock.Preset;
using PresetDock = Components.UI.VideoControls.PresetDock.PresetDock;
using Components.UI.VideoControls.Helpers;
using Framework.FileReader;
using System.Timers;
using Framework.UI.CLR.Video;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using Framework.UI;
using System.Windows.Controls.Primitives;
using WindowedControls;
using Components.UI.Macros.Service;
using Components.UI.VideoControls.Interfaces;
using Components.UI.Controls.Automation.Peers;

namespace Components.UI.DDR
{
	/// <summary>
	/// Interaction logic for DDR.xaml
	/// </summary>
	public partial class DDR : UserControl, IHasDeck, I_TabWithPresets, INotifyPropertyChanged, IDDRSwitchedOnOffMain
	{
		#region Forward declarations

		/// <summary>
		/// Bit set recording which players (Media, Media2) currently name this DDR as delegate;
		/// bits are added with |= and removed with &amp;= ~.
		/// </summary>
		[Flags]
		private enum _geminiMediaPlaya
		{
			Media = 0x01,
			Media2 = 0x02,
		}

		#endregion

		/// <summary>
		/// The thumbnail comes from the root panel of the preset's first clip. With no clips or no
		/// panel the source is null and the stored thumbnail file is deleted instead of saved.
		/// </summary>
		public void GenerateThumbnailForPreset (Preset pres)
		{
			if (null == pres) return;
			NetUtilities.InvokeIfNecessary (
				() => {
					PresetModel summary = Model.Presets [Preset_Dock.GetPresetIndex (pres)];
					var firstclippanel = summary.Clips.Count > 0 ? GetRootPanelFromItem (summary.Clips [0]) : null;
					var thumbnailSource = firstclippanel == null ? null : firstclippanel.Thumbnail;
					pres.SetPresetThumbnailSource (thumbnailSource);
					if (null == thumbnailSource) {
						pres.DeleteThumbnailFromDisk ();
					} else {
						pres.SaveThumbnailToDisk ();
					}
				});
		}


		public void SaveToPreset(Preset pres)
		{
		}

		/// <summary>
		/// Returns true only when the file exists and its XML was read. Returns false for a null
		/// preset, an index below zero, a missing file, or when both read attempts fail.
		/// </summary>
		private bool DeserializePreset(Preset pres)
		{
			if (null == pres) {
				return false;
			}
			int presetIndex = Preset_Dock.GetPresetIndex (pres);
			if (presetIndex < 0) {
				return false;
			}
			var model = Model.Presets [presetIndex];
			var filename = pres.Filename;
			if (File.Exists (filename)) {
				XElement xmlDocument = null;
				try {
					// DTD processing is prohibited and no resolver is set, so the reader fetches
					// no external entities.
					var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
					using (var reader = XmlReader.Create (filename, settings)) {
						xmlDocument = XElement.Load (reader);
					}
				} catch {
					// Fallback reader for files that fail to load as plain XML; if it also throws,
					// xmlDocument stays null and the method returns false.
					try{
						xmlDocument = DDRFC4.GetPresetXML(filename);
					} catch {}
				}

				if (xmlDocument != null) {
					string basePath = Path.GetDirectoryName (pres.Filename);
					// Takes the first "Preset" plus digits anywhere in the path:
					// "C:\Data\Preset12.xml" gives "Preset12", so the folder is
					// "C:\Data\Preset12". With no match Value is empty and the folder is the base
					// path itself.
					string presetFolderName = Regex.Match (pres.Filename, @"Preset\d+").Value;
					var presetDirectoryInfo = new DirectoryInfo (Path.Combine (basePath, presetFolderName));
					model.SetXML (xmlDocument,
						path => {
							if (String.IsNullOrEmpty (path)) {
								return path;
							}
							// "%preset%", written by SerializePreset in place of the preset folder,
							// is turned back into this folder, so the stored path stays valid if
							// the preset folder moves.
							return path.Replace ("%preset%", presetDirectoryInfo.FullName.TrimEnd (new[] { '\\' }));
						}
					);
				
					// Clip info loads first; then, if this preset is the selected one, the first
					// clip in the list is selected.
					model.LoadClipsInfo(model.Clips, clips =>
					{
						if (Model.SelectedPresetIndex == presetIndex) {
							MyListBox.SelectedIndex = 0;
						}
					});
					return true;
				}
			}
			return false;
		}

		private void SerializePreset(Preset pres)
		{
			if (null == pres) {
				return;
			}
			int presetIndex = Preset_Dock.GetPresetIndex (pres);
			if (presetIndex < 0) {
				return;
			}
			var model = Model.Presets [presetIndex];
			var filename = pres.Filename;
			// m_ddrLock covers path mapping, the file write and the thumbnail save as one step.
			lock (m_ddrLock) {
				string basePath = Path.GetDirectoryName(pres.Filename);
				string presetFolderName = Regex.Match (pres.Filename, @"Preset\d+").Value;
				var presetDirectoryInfo = new DirectoryInfo (Path.Combine (basePath, presetFolderName));
				XElement xmlDocument = new XElement ("preset");
				// NOTE: Operator != for FileInfo compares reference equality, not equal paths.
				if (model.GetXML (xmlDocument,
						path => {
							if (String.IsNullOrEmpty (path)) {
								return path;
							}
							FileInfo fi = new FileInfo (path);
							// Loading turns "%preset%" back into the preset folder, so saved paths
							// round-trip through the token.
							if (fi.FullName.Contains (presetDirectoryInfo.FullName)) {
								// Example: with folder "C:\Data\Preset3", the path
								// "C:\Data\Preset3\clip.mov" is stored as "%preset%\clip.mov".
								return fi.FullName.Replace (presetDirectoryInfo.FullName.TrimEnd (new[] { '\\' }), "%preset%");
							}
							return path;
						}
					)) {
					// The file is written and ExistsOnDisk set only when GetXML reports success;
					// the thumbnail is saved either way.
					xmlDocument.Save (filename);
					pres.ExistsOnDisk = true;
				}
				if (String.IsNullOrEmpty (pres.Nametag)) {
					// Falls back to Tag only when Tag is a string; otherwise `as` gives null.
					pres.Nametag = pres.Tag as string;
				}
				pres.SaveThumbnailToDisk ();
			}
		}

		public bool LoadFromPreset(Preset pres)
		{
			return true; //actual deserialize does the work right now
		}
		public string[] AcceptableTags
		{
			get { return new[] { "ddr" }; }
		}

		public bool IsPresetXml
		{
			get { return false; }
		}

		void OnMediaDelegateChanged(object sender, FeedbackEventArgs e)
		{
			if (e.SenderName.Equals("Me") || e.SenderName ==  "Delegate")
			{
				string shortcutname = e.ShortcutName;
				// Only the text before the first '|' is compared, against the lowercased model
				// name; a non-string value gives an empty string, which leads to the clearing
				// branch.
				string delegateValue = e.Value is string ? (e.Value as string).Split('|').First() : string.Empty;
				if (Model != null) {
					// The buffer is emptied each time, so it holds only the gemini LCD text read
					// for this event, or nothing.
					_sbPreviousLcdDisplay.Length = 0;
					if (Model.Name.ToLower ().Equals (delegateValue)) {
						// Shortcut names beginning "media2" map to the Media2 bit; every other
						// name maps to Media.
						if (shortcutname.StartsWith ("media2")) {
							_geminiPlaya |= _geminiMediaPlaya.Media2;
							var gemini1 = Shortcuts.Shortcuts.GetShortcuts ().GetState ("lcd_media2_gemini") as string;
							_sbPreviousLcdDisplay.Append (gemini1);
						} else {
							_geminiPlaya |= _geminiMediaPlaya.Media;
							var gemini2 = Shortcuts.Shortcuts.GetShortcuts ().GetState ("lcd_media_gemini") as string;
							_sbPreviousLcdDisplay.Append (gemini2);
						}
						if (_lcdTimer.IsEnabled == false) {
							_lcdTimer.Start ();
						}
					} else {
						if (shortcutname.StartsWith ("media2")) {
							_geminiPlaya &= ~_geminiMediaPlaya.Media2;
						} else {
							_geminiPlaya &= ~_geminiMediaPlaya.Media;
						}
						// The timer stops only once neither player bit remains set.
						if (_geminiPlaya == 0 && _lcdTimer.IsEnabled) {
							_lcdTimer.Stop ();
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles the processing of timecode information on a background thread and
		/// performs the update on the UI thread
		/// </summary>
		/// <param name="state"></param>
		static void ProcessDDRTimeCodes(object state)
		{
			var shortcuts = Shortcuts.Shortcuts.GetShortcuts ();
			// GetConsumingEnumerable blocks while the queue is empty and ends only after the
			// collection is marked complete. Each block's key/value pairs become shortcut states
			// in order.
			foreach (var lcdDisplayBlk in _lcdDisplayBlkColl.GetConsumingEnumerable()) {
				lcdDisplayBlk.ForEach (kv => {
					shortcuts.SetState (kv.Key, kv.Value); 
				});
			}
		}
	}
}
