/*
 * Turns control-surface and keyboard shortcut events into actions on the replay application's
 * models, playback controllers and main window. AttachToShortcuts binds each shortcut name to a
 * handler. The handlers read the active output from the parent controller's model; they change
 * modes, recording, clips, playback speed or selection, and they push lamp states back through
 * Shortcuts.SetState. Button-group bitmasks arrive as "-states" shortcuts and are compared with
 * the last snapshot; each pressed button then either fires its base shortcut once or starts a
 * ShortcutRepeater at the system key-repeat rate. The open IN-only clip, the jog tick counters and
 * the last T-bar position persist between events, so the order of mark-in, mark-out, record-start
 * and jog calls matters.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Reflection;

using FrameWork.Communication.CLR;
using Framework.UI;
using Framework.Versions.CLR;
using Framework.UI.Video;
using FrameWork.Display.CLR;
using Components.UI.VideoControls;
using Components.UI.Ext;
using Components.UI.Controls;
using Components.UI.Shortcuts;
using Microsoft.VisualBasic.Devices;
using Components.UI.FileBrowsers;
using System.Windows.Controls;
using System.Windows.Input;
using Components.UI.WindowedControls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using FrameWork.Data.CLR;
using Components.UI.Config;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// Contains Shortcut callbacks and other methods that assist with controlling the UI  using custom surfaces
	/// </summary>
	public class Surface
	{
		/// <summary>
		/// Frames moved per jog tick on fine-resolution surfaces when fast jog is off: 16 ticks
		/// move one frame.
		/// </summary>
		private static readonly double ms_SlowTickDelta               = 1.0 / 16.0;
		/// <summary>
		/// Fast-jog step in frames per tick, so two ticks move one frame; it is also the fixed step
		/// used by the per-output jog shortcuts.
		/// </summary>
		private static readonly double ms_FastTickDelta               = 0.5;
		/// <summary>
		/// Alt-mode T-bar speed at full travel on either side. HandlePlaySpeedChange treats speeds
		/// as hundredths, so 200 becomes a rate of 2.0.
		/// </summary>
		private static readonly double ms_MaxPlaySpeedFromTbar        = 200;
		/// <summary>
		/// Half-width of the alt-mode centre dead zone, in percent of travel: 5 gives a band from
		/// 0.45 to 0.55 where the T-bar speed is 0.
		/// </summary>
		private static readonly double ms_TbarDeadZonePct             = 5;
		/// <summary>
		/// Name of the digit button group; it is both a shortcut name and a key into the group
		/// dictionaries, and "-states" is appended for its bitmask shortcut.
		/// </summary>
		private static readonly string ms_DigitsGroupName             = @"digit";
		/// <summary>
		/// Group whose presses fire once; OnGroupStatesChanged keeps it and the digit group from
		/// being driven at the same time.
		/// </summary>
		private static readonly string ms_SelectTransitionGroupName   = @"select-transition";
		/// <summary>
		/// Mirrors the Windows key-repeat settings. KeyboardDelay 0..3 maps to 250..1000 ms, and
		/// KeyboardSpeed is used directly as repeats per second, with at least one per second.
		/// </summary>
		private static readonly TimeSpan ms_RepeatingShortcutDelay    = TimeSpan.FromMilliseconds((SystemParameters.KeyboardDelay + 1) * 250.0);
		/// <summary>
		/// Example: a KeyboardSpeed of 31 gives about 32 ms between repeats, and a speed of 0 is
		/// raised to 1, giving 1000 ms.
		/// </summary>
		private static readonly TimeSpan ms_RepeatingShortcutSpeed    = TimeSpan.FromMilliseconds(1000.0 / Math.Max(1, SystemParameters.KeyboardSpeed));
		/// <summary>
		/// Page tabs for clips and playlists do not wrap, so stepping off either end can reach the
		/// search tab instead (see OnTabNavigationTriggered).
		/// </summary>
		private static readonly bool ms_WrapTabNavigation             = false;
		/// <summary>
		/// Tag tabs wrap around both ends.
		/// </summary>
		private static readonly bool ms_WrapTagTabNavigation          = true;
		/// <summary>
		/// Digits typed while tagging. It is emptied when tagging toggles, on Esc or disconnect,
		/// and as soon as NumDigitsToActivateTag digits have been collected.
		/// </summary>
		private List<int>        m_TagDigitsQueue                     = new List<int>();
		/// <summary>
		/// Last bitmask seen for each registered group. Null means there is no snapshot, so every
		/// set bit in the next report counts as a press. Only the keys added in the constructor are
		/// ever processed.
		/// </summary>
		private Dictionary<string,BitArray> m_GroupStates             = new Dictionary<string, BitArray>();
		/// <summary>
		/// For each group, whether a press starts an auto-repeat (true) or triggers the base
		/// shortcut once (false).
		/// </summary>
		private Dictionary<string, bool> m_RepeatableStates           = new Dictionary<string, bool>();
		/// <summary>
		/// Supplies the main model, the per-output playback controllers, the application settings
		/// and the bulk play, stop, jog and skip actions.
		/// </summary>
		private MainController   m_Parent;
		private bool             m_FastJog;
		private bool             m_IsTagging;
		private bool             m_TbarAltMode;
		/// <summary>
		/// Set by OnSurfaceConnected; it selects coarse jog steps and the smaller
		/// TicksPerRevolution.
		/// </summary>
		private bool             m_LargeStepSize;
		/// <summary>
		/// Running sum of jog ticks. CanJog compares it with m_JogAnchorValue, the sum at the last
		/// accepted jog, to decide whether enough rotation has built up.
		/// </summary>
		private long             m_CurrentJogValue;
		private long             m_JogAnchorValue;
		/// <summary>
		/// Time of the last jog event; a gap of more than two seconds re-anchors the jog counters.
		/// </summary>
		private DateTime         m_LastJogEvent;
		/// <summary>
		/// Clip with an IN point but no final OUT; the "mark-in" lamp is lit exactly while this is
		/// non-null. It is closed by mark-out, CompleteClip, a new mark-in on a different list, or
		/// the start of a new recording.
		/// </summary>
		private Clip             m_incomplete_clip;
		/// <summary>
		/// Resource format string; {0} receives "ParentID-ID" in ShowClipCreationMessage. It is
		/// null if the resource is missing or is not a string.
		/// </summary>
		private string           m_created_clip_str_format;
		/// <summary>
		/// Last T-bar position. The lighting and speed math treat it as 0..1 with its centre at
		/// 0.5.
		/// </summary>
		private double           m_CurrTbarValue;
		/// <summary>
		/// Number of T-bar readings seen, which stops at 2; GetTbarChangeOrigin uses it to estimate
		/// where the bar started.
		/// </summary>
		private int              m_tbarChanges;

		/// <summary>
		/// Up to ten play timecodes captured by set-bookmark, oldest first.
		/// </summary>
		public List<double> m_BookMarkQueue = new List<double>();
		/// <summary>
		/// Index of the bookmark the next goto-prevbookmark renders; it stays -1 until the first
		/// bookmark is added.
		/// </summary>
		public int m_BookMarkIndex = -1;

		/// <summary>
		/// Active auto-repeaters; StartRepeatingShortcut keeps at most one per shortcut name and
		/// value.
		/// </summary>
		private List<ShortcutRepeater> m_Repeaters = new List<ShortcutRepeater>();
		/// <summary>
		/// A key's position in this list is the type number handed on: F1..F12 give 0..11 and Q..P
		/// give 12..21.
		/// </summary>
		private readonly List<Key> m_BulkChangeKeys = new List<Key>
											{
												Key.F1, Key.F2, Key.F3, Key.F4,
												Key.F5, Key.F6, Key.F7, Key.F8,
												Key.F9, Key.F10, Key.F11, Key.F12,
												Key.Q, Key.W, Key.E, Key.R,
												Key.T, Key.Y, Key.U, Key.I,
												Key.O, Key.P
											};

		// -------------------------
		//         Properties
		// -------------------------

		/// <summary>
		/// Gets or sets the fast jog state.
		/// </summary>
		public bool FastJog
		{
			get
			{
				return m_FastJog;
			}
			set
			{
				// Returning early means the lamp state is sent only on a real change;
				// SyncSurfaceToModel re-sends it unconditionally.
				if(m_FastJog == value)
				{
					return;
				}
				m_FastJog = value;
				Shortcuts.GetShortcuts().SetState ("fast-jog", m_FastJog);
			}
		}

		/// <summary>
		/// Gets or sets the tagging state.
		/// </summary>
		public bool IsTagging
		{
			get { return m_IsTagging; }

			set
			{
				if (m_IsTagging == value)
				{
					return;
				}
				m_IsTagging = value;
				MainWindow main_window = Application.Current.MainWindow as MainWindow;
				if (main_window == null)
				{
					return;
				}
				// Entering tagging ends tag editing and highlights the tags for selection; leaving
				// removes the highlight.
				if (m_IsTagging)
				{
					main_window.IsEditingTags = false;
					main_window.SetTagsHighlighting();
				}
				else
				{
					main_window.ResetTagsHighlighting();
				}
				// While tagging, digit buttons do not auto-repeat, so each press adds exactly one
				// digit to the queue.
				m_RepeatableStates[ms_DigitsGroupName] = !m_IsTagging;
				// Any partly typed tag number and any running digit repeat are dropped whenever
				// tagging switches.
				m_TagDigitsQueue.Clear();
				StopRepeatingShortcut(ms_DigitsGroupName);
				Shortcuts.GetShortcuts().SetState("tagging", m_IsTagging);
			}
		}

		/// <summary>
		/// Gets or sets the TbarAltMode state.
		/// </summary>
		public bool TbarAltMode
		{
			get { return m_TbarAltMode; }
			set
			{
				if (m_TbarAltMode == value)
				{
					return;
				}
				m_TbarAltMode = value;
				Shortcuts.GetShortcuts().SetState("tbar-alt-mode", m_TbarAltMode);
				// Alt mode changes how the T-bar position maps to brightness, so the colour is
				// recomputed.
				SetTbarLighting();
			}
		}

		/// <summary>
		/// Gets the ticks per revolution.
		/// </summary>
		public int TicksPerRevolution
		{
			// 10 ticks when the connected surface uses large steps and 480 otherwise. CanJog's
			// thresholds of 2 and 120 ticks are a fifth and a quarter of these.
			get { return m_LargeStepSize ? 10 : 480; }
		}

		// -------------------------
		//          Methods
		// -------------------------

		/// <summary>
		/// Initializes a new instance of the <see cref="Surface"/> class.
		/// </summary>
		public Surface(MainController parentController, string surfaceCommand)
		{
			m_Parent = parentController;
			m_FastJog = false;
			m_TbarAltMode = false;
			m_IsTagging = false;
			m_LargeStepSize = false;
			m_CurrentJogValue = 0;
			m_JogAnchorValue = 0;
			m_LastJogEvent = DateTime.MinValue;
			// Registers the only three groups OnGroupStatesChanged will accept, each starting with
			// no snapshot.
			foreach(string name in new string[] { "navigation", ms_DigitsGroupName, ms_SelectTransitionGroupName })
			{
				m_GroupStates[name] = null;
				if(name == ms_DigitsGroupName)
				{
					// Digits repeat only outside tagging; IsTagging is still false at this point,
					// so this is true.
					m_RepeatableStates[name] = !IsTagging;
					continue;
				}
				if(name == ms_SelectTransitionGroupName)
				{
					// Select-transition presses fire once per press.
					m_RepeatableStates[name] = false;
					continue;
				}
				// Navigation buttons auto-repeat while held.
				m_RepeatableStates[name] = true;
			}
			m_incomplete_clip = null;
			m_created_clip_str_format = parentController.TheApp.Resources[@"txt_ef_created_clip"] as string;
		}

		/// <summary>
		/// Completes the clip.
		/// </summary>
		public void CompleteClip()
		{
			if (m_incomplete_clip == null)
			{
				return;
			}
			int track_no;
			double rec_timecode, play_timecode;
			// Only the third status value is used, as the OUT point of the open clip.
			m_Parent.Model.GetRecordingStatus(out track_no, out rec_timecode, out play_timecode);
			m_incomplete_clip.Complete(play_timecode, true);
			m_incomplete_clip = null;
			// Always false here; this turns the mark-in lamp off.
			Shortcuts.GetShortcuts().SetState("mark-in", m_incomplete_clip != null);
		}

		/// <summary>
		/// Synchronizes the surface to model.
		/// </summary>
		public void SyncSurfaceToModel()
		{
			// Main Model
			foreach (string propName in new string[] { "Recording", "ActiveOutput", "SynchronizedOutputs" })
			{
				// Raising change notifications for each listed property makes the parent
				// controller re-run its handlers with the current values, so the surface lamps
				// match the model.
				m_Parent.MainModelPropertyChanged(this, new PropertyChangedEventArgs(propName));
			}

			// Output Model
			foreach (string propName in new string[] { "ActiveMode" })
			{
				m_Parent.OutputModelPropertyChanged(this, new PropertyChangedEventArgs(propName));
			}

			// HUD Model
			foreach (string propName in new string[] { "PlaybackState" })
			{
				m_Parent.HudModelPropertyChanged(this, new PropertyChangedEventArgs(propName));
			}

			// Shortcut States
			Shortcuts.GetShortcuts().SetState("fast-jog", FastJog);
			Shortcuts.GetShortcuts().SetState("tagging", IsTagging);
			Shortcuts.GetShortcuts().SetState("tbar-alt-mode", TbarAltMode);
			Shortcuts.GetShortcuts().SetState("mark-in", m_incomplete_clip != null);
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window != null)
			{
				// Auto-advance state lives on the main window, so it is sent only when one exists.
				Shortcuts.GetShortcuts().SetState("auto-advance-tagging", main_window.AutoAdvanceTags);
			}

			// Tbar Lights
			SetTbarLighting();
		}

		/// <summary>
		/// Attaches to shortcuts.
		/// </summary>
		public void AttachToShortcuts()
		{
			// Handlers shared by several names tell them apart by suffix ("update", "shft", "sel",
			// "cue", "prevbookmark", "auto", "take") or by the "local" prefix.
			Shortcuts shortcuts = Shortcuts.GetShortcuts();

			// Attach to each shortcut
			shortcuts.AttachToShortcut(@"surface_connected", OnSurfaceConnected);
			shortcuts.AttachToShortcut(@"surface_disconnected", OnSurfaceDisconnected);
			shortcuts.AttachToShortcut(@"display_version", OnDisplayVersion);
			shortcuts.AttachToShortcut(@"record", OnRecordTriggered);
			shortcuts.AttachToShortcut(@"stop-record", OnRecordTriggered);
			shortcuts.AttachToShortcut(@"record_blink", OnRecordBlinkTriggered);
			shortcuts.AttachToShortcut(@"output", OnOutputTriggered);
			shortcuts.AttachToShortcut(@"output-sync", OnOutputSyncTriggered);
			shortcuts.AttachToShortcut(@"mode", OnModeTriggered);
			shortcuts.AttachToShortcut(@"mark-in", OnMarkInTriggered);
			shortcuts.AttachToShortcut(@"mark-in-update", OnMarkInTriggered);
			shortcuts.AttachToShortcut(@"mark-out", OnMarkOutTriggered);
			shortcuts.AttachToShortcut(@"mark-out-update", OnMarkOutTriggered);
			shortcuts.AttachToShortcut(@"set-bookmark", OnBookMarkTriggered);
			shortcuts.AttachToShortcut(@"goto-prevbookmark", OnBookMarkTriggered);
			shortcuts.AttachToShortcut(@"select-prev-row", OnSelectPrevRowTriggered);
			shortcuts.AttachToShortcut(@"select-prev-row-shft", OnSelectPrevRowTriggered);
			shortcuts.AttachToShortcut(@"select-prev-column", OnSelectPrevColumnTriggered);
			shortcuts.AttachToShortcut(@"select-next-row", OnSelectNextRowTriggered);
			shortcuts.AttachToShortcut(@"select-next-row-shft", OnSelectNextRowTriggered);
			shortcuts.AttachToShortcut(@"select-next-column", OnSelectNextColumnTriggered);
			shortcuts.AttachToShortcut(@"bank", OnBankTriggered);
			shortcuts.AttachToShortcut(@"page", OnPageTriggered);
			shortcuts.AttachToShortcut(@"esc", OnEscTriggered);
			shortcuts.AttachToShortcut(@"enter", OnEnterTriggered);
			shortcuts.AttachToShortcut(@"enter-shft", OnEnterTriggered);
			shortcuts.AttachToShortcut(@"add-to-list", OnAddToListTriggered);
			shortcuts.AttachToShortcut(@"play", OnPlayTriggered);
			shortcuts.AttachToShortcut(@"stop", OnStopTriggered);
			shortcuts.AttachToShortcut(@"play-speed", OnPlaySpeedTriggered);
			shortcuts.AttachToShortcut(@"jog", OnJogTriggered);
			shortcuts.AttachToShortcut(@"local-jog", OnJogTriggered);
			shortcuts.AttachToShortcut(@"fast-jog", OnFastJogTriggered);
			shortcuts.AttachToShortcut(@"edit-jog", OnEditJogTriggered);
			shortcuts.AttachToShortcut(@"edit-tbar", OnEditTBarTriggered);
			shortcuts.AttachToShortcut(@"edit-speed", OnEditSpeedTriggered);
			shortcuts.AttachToShortcut(@"loop", OnLoopTriggered);
			shortcuts.AttachToShortcut(@"remove", OnRemoveTriggered);
			shortcuts.AttachToShortcut(@"auto-advance-tagging", OnAutoAdvanceTaggingTriggered);
			shortcuts.AttachToShortcut(@"toggle-tags-panel", OnToggleTagsPanelTriggered);
			shortcuts.AttachToShortcut(@"tagging", OnTaggingTriggered);
			shortcuts.AttachToShortcut(ms_DigitsGroupName, OnDigitTriggered);
			shortcuts.AttachToShortcut(@"cut", OnCutTriggered);
			shortcuts.AttachToShortcut(@"copy", OnCopyTriggered);
			shortcuts.AttachToShortcut(@"paste", OnPasteTriggered);
			shortcuts.AttachToShortcut(@"tbar", OnTbarChanged);
			shortcuts.AttachToShortcut(@"tbar-alt-mode", OnTbarAltModeTriggered);
			shortcuts.AttachToShortcut(@"publish", OnPublishTriggered);
			shortcuts.AttachToShortcut(@"grab", OnGrabTriggered);
			shortcuts.AttachToShortcut(@"goto-clip", OnGotoClipTriggered);
			shortcuts.AttachToShortcut(@"goto-angle", OnGotoAngleTriggered);
			shortcuts.AttachToShortcut(@"goto-angle-cue", OnGotoAngleTriggered);
			shortcuts.AttachToShortcut(@"goto-angle-offset", OnGoToAngleOffsetTriggered);
			shortcuts.AttachToShortcut(@"search", OnSearchTriggered);
			shortcuts.AttachToShortcut(@"navigation", OnNavigationTriggered);
			shortcuts.AttachToShortcut(@"navigation-sel", OnNavigationTriggered);
			shortcuts.AttachToShortcut(@"navigation-tabs", OnTabNavigationTriggered);
			shortcuts.AttachToShortcut(@"navigation-tag-tabs", OnTagTabNavigationTriggered);
			// Bitmask reports for the button groups are routed to OnGroupStatesChanged, which
			// derives the group name from the shortcut name.
			shortcuts.AttachToShortcut(@"navigation-states", OnGroupStatesChanged);
			shortcuts.AttachToShortcut(@"navigation-sel-states", OnGroupStatesChanged);
			shortcuts.AttachToShortcut(ms_DigitsGroupName + @"-states", OnGroupStatesChanged);
			shortcuts.AttachToShortcut(ms_SelectTransitionGroupName + @"-states", OnGroupStatesChanged);
			shortcuts.AttachToShortcut(@"goto-prev-clip", OnGotoPrevClipTriggered);
			shortcuts.AttachToShortcut(@"goto-next-clip", OnGotoNextClipTriggered);
			shortcuts.AttachToShortcut(@"goto-in-point", OnGotoInPointTriggered);
			shortcuts.AttachToShortcut(@"goto-out-point", OnGotoOutPointTriggered);
			shortcuts.AttachToShortcut(@"bulk-video-input-types-change", OnBulkChangeVideoTypesTriggered);
			shortcuts.AttachToShortcut(@"bulk-audio-input-types-change", OnBulkChangeAudioTypesTriggered);
			shortcuts.AttachToShortcut(@"dsk_take", OnDskTransitionTriggered);
			shortcuts.AttachToShortcut(@"dsk_auto", OnDskTransitionTriggered);

			// Output 0 maps to "prev_jog" and every later output to "prog_jog"; all of them are
			// handled by OnOutputJogTriggered.
			for(int offset = 0; offset < m_Parent.Model.NumOutputs; offset++)
			{
				string prev_or_prog = ((offset == 0) && (offset < 2)) ? @"prev" : @"prog";
				string jog = @"jog";
				shortcuts.AttachToShortcut(string.Format("{0}_{1}", prev_or_prog, jog), OnOutputJogTriggered);
			}
		}

		/// <summary>
		/// Clears the tags digit queue.
		/// </summary>
		public void ClearTagsDigitQueue()
		{
			m_TagDigitsQueue.Clear();
		}

		// -------------------------
		//      Utility Methods
		// -------------------------

		/// <summary>
		/// Swaps the specified LHS.
		/// </summary>
		private static void Swap<T>(ref T lhs, ref T rhs)
		{
			T temp = lhs;
			lhs = rhs;
			rhs = temp;
		}

		/// <summary>
		/// Sends a hex colour string to the "tbar-colors" state. Its hue follows the active
		/// output's mode and its brightness follows the T-bar position.
		/// </summary>
		public void SetTbarLighting()
		{
			// In alt mode the value becomes the distance from centre, scaled to 0..1: 0.75 and
			// 0.25 both give 0.5, and 0.5 gives 0.
			double tbar_center = 0.5;
			double sanitized_tbar_value = m_CurrTbarValue;
			if (TbarAltMode)
			{
				if (sanitized_tbar_value > tbar_center)
				{
					sanitized_tbar_value = (sanitized_tbar_value - tbar_center) / (1.0 - tbar_center);
				}
				else
				{
					sanitized_tbar_value = (tbar_center - sanitized_tbar_value) / tbar_center;
				}
			}
			// The exponent 2.35 keeps the light dim over most of the travel: 0.5 gives about 0.196
			// and 1 gives 1.
			float fperc = (float)Math.Pow(sanitized_tbar_value, 2.35);

			OutputModel output_model = m_Parent.Model.Output(m_Parent.Model.ActiveOutput);
			if (null == output_model)
			{
				return;
			}

			// Default Colors are all zero, so a mode outside the three branches produces
			// "0x000000".
			Color colorMax = new Color(); //light
			Color colorMin = new Color(); //dark
			if (output_model.ActiveMode == OutputModel.Mode.eClips)
			{
				colorMax = Color.FromRgb(0, 0, 100); //blue
				colorMin = Color.FromRgb(0, 0, 4); //dark
			}
			else if (output_model.ActiveMode == OutputModel.Mode.ePlaylist)
			{
				colorMax = Color.FromRgb(90, 30, 0); //red
				colorMin = Color.FromRgb(6, 3, 0); //dark
			}
			else if (output_model.ActiveMode == OutputModel.Mode.eLive || output_model.ActiveMode == OutputModel.Mode.eDelayed)
			{
				colorMax = Color.FromRgb(0, 90, 0); //green
				colorMin = Color.FromRgb(0, 6, 0); //dark
			}
			//create the color
			Color color = (colorMax - colorMin) * fperc + colorMin;
			// Six uppercase hex digits for R, G and B, prefixed with "0x".
			string sColorVal = string.Format(@"0x{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);

			Shortcuts.GetShortcuts().SetState("tbar-colors", sColorVal);
		}

		// -------------------------
		//     App Signal Handlers
		// -------------------------

		/// <summary>
		/// Shortcuts the connected.
		/// </summary>
		private void OnSurfaceConnected(object sender, ShortcutEventArgs e)
		{
			string value = e.Value as string;
			if (value == null)
			{
				return;
			}
			// The comparison ignores case. The two listed names keep fine steps, any other string
			// switches on large steps, and a non-string value changes nothing.
			value = value.ToLowerInvariant();
			if (value == @"shatner" || value == @"3p-830")
			{
				m_LargeStepSize = false;
				return;
			}
			m_LargeStepSize = true;
		}

		/// <summary>
		/// Shortcut the disconnected.
		/// </summary>
		private void OnSurfaceDisconnected(object sender, ShortcutEventArgs e)
		{
			m_LargeStepSize = false;
			m_CurrentJogValue = 0;
			m_JogAnchorValue = 0;
			m_LastJogEvent = DateTime.MinValue;
			// The keys are copied first because the loop writes to the dictionary. With no
			// snapshots left, the next report after reconnecting counts every set bit as a press.
			foreach(string key in m_GroupStates.Keys.ToList())
			{
				m_GroupStates[key] = null;
			}
			// Each repeater is cancelled and disposed so that none keeps firing shortcuts after
			// the surface is gone.
			foreach(ShortcutRepeater r in m_Repeaters)
			{
				r.Cancel();
				r.Dispose();
			}
			m_Repeaters.Clear();
			m_TagDigitsQueue.Clear();
		}

		/// <summary>
		/// Shortcut the display version.
		/// </summary>
		private void OnDisplayVersion(object sender, ShortcutEventArgs e)
		{
			String ApplicationName = FrameWork.Versions.CLR.Access.Setting("/product/verbose_name");
			String version = FrameWork.Versions.CLR.Access.Setting("/product/version_id");

			System.Version dll_version = Assembly.GetExecutingAssembly().GetName().Version;
			DateTime MYDATE = new DateTime(2000, 1, 1);
			MYDATE = MYDATE.AddDays(dll_version.Build);
			DateTime MYTIME = MYDATE.AddSeconds(dll_version.Revision * 2);

			// The message shows product name, version, and the build timestamp as year, month, day
			// and hour.
			String builddate = string.Format("{0} {1} {2:yyMMdd.HH}", ApplicationName, version, MYTIME);
			NotificationSystem.Instance.AddMessage(builddate, PriorityLevel.Critical);
		}

		/// <summary>
		/// Shortcut the record.
		/// To start (value null)
		/// To change recording state to match surface state buttons (use bool for value)
		/// </summary>
		private void OnRecordTriggered(object sender, ShortcutEventArgs e)
		{
			if (e.ShortcutName == @"record")
			{
				// An external "record" press while already recording resets the blink lamp and
				// triggers it again with the recording flag, so the surface button and lamp match
				// again.
				if (m_Parent.Model.Recording && e.SenderName == @"external")
				{
					Shortcuts.GetShortcuts().SetState(@"record_blink", false);
					Shortcuts.GetShortcuts().TriggerShortcut(@"record_blink", m_Parent.Model.Recording);
				}

				// A bool value forces recording to match it; any other value can only start
				// recording, never stop it.
				if (e.Value is bool)
				{
					m_Parent.Model.Recording = (bool)e.Value;
				}
				else if (m_Parent.Model.Recording == false)
				{
					m_Parent.Model.Recording = true;
				}
			}
			else if (e.ShortcutName == @"stop-record")
			{
				m_Parent.Model.Recording = false;
			}
		}

		/// <summary>
		/// Shortcut the record blink.
		/// To update the square and record button (Shortcuts.GetShortcuts().TriggerShortcut)
		/// </summary>
		private void OnRecordBlinkTriggered(object sender, ShortcutEventArgs e)
		{
			// Only a boxed true lights the blink state; false or any other value leaves it
			// unchanged.
			if(e.Value != null && e.Value.GetType() == typeof(bool))
			{
				bool? value = e.Value as bool?;
				if (value == true)
				{
					Shortcuts.GetShortcuts().SetState(@"record_blink", true);
				}
			}
		}

		/// <summary>
		/// Shortcut the output triggered.
		/// </summary>
		private void OnOutputTriggered(object sender, ShortcutEventArgs e)
		{
			if (!(e.Value is int))
			{
				return;
			}
			int new_output = (int)e.Value;
			// Out-of-range indices are ignored rather than clamped.
			if (new_output < 0 || new_output >= m_Parent.Model.NumOutputs)
			{
				return;
			}
			m_Parent.Model.ActiveOutput = new_output;
		}

		/// <summary>
		/// Shortcut the output sync triggered.
		/// </summary>
		private void OnOutputSyncTriggered(object sender, ShortcutEventArgs e)
		{
			// Toggles the current state unless an explicit bool is supplied.
			bool new_state = !m_Parent.Model.SynchronizedOutputs;
			if (e != null && e.Value != null && e.Value is bool)
			{
				new_state = (bool)e.Value;
			}
			// The state that was applied is written back into the event args, so whoever triggered
			// the shortcut sees it.
			e.Value = new_state;
			m_Parent.Model.SynchronizedOutputs = new_state;
		}

		/// <summary>
		/// Shortcut the mode triggered.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Components.UI.Shortcuts.ShortcutEventArgs"/> instance containing the event data.</param>
		private void OnModeTriggered(object sender, ShortcutEventArgs e)
		{
			if (!(e.Value is int))
			{
				return;
			}
			OutputModel output_model = m_Parent.Model.Output(m_Parent.Model.ActiveOutput);
			if (null == output_model)
			{
				return;
			}
			int button_index = (int)e.Value;

			// Maps the button index to a mode, for example 2 to eLive; indices outside 0..3 are
			// rejected below.
			OutputModel.Mode[] modes = new OutputModel.Mode[4] { OutputModel.Mode.eClips, OutputModel.Mode.ePlaylist, OutputModel.Mode.eLive, OutputModel.Mode.eDelayed };

			// Check shortcut button array bounds
			if (button_index < 0 || modes.Length <= button_index)
			{
				return;
			}
			// Sync all outputs to live mode
			if (m_Parent.Model.SynchronizedOutputs && modes[button_index] == OutputModel.Mode.eLive)
			{
				for (int i = 0; i < m_Parent.Model.NumOutputs; ++i)
				{
					output_model = m_Parent.Model.Output(i);
					if (null == output_model)
					{
						continue;
					}
					output_model.ActiveMode = modes[button_index];
				}
			}
			// Set the output mode to the given mode
			else
			{
				// Mode hasn't changed, so just restore the focus (which might have been lost if they click the LCD button)
				if (output_model.ActiveMode == modes[button_index])
				{
					MainWindow main_window = Application.Current.MainWindow as MainWindow;
					if (main_window != null)
					{
						// Re-selecting the current mode only restores keyboard focus.
						main_window.RestoreFocus();
					}
				}
				else if (Application.Current.MainWindow is MainWindow)
				{
					output_model.ActiveMode = modes[button_index];
				}
			}
		}

		/// <summary>
		/// Shortcut the mark in triggered.
		/// This links to the IN button, so it handles both setting and updating IN clips
		/// </summary>
		private void OnMarkInTriggered(object sender, ShortcutEventArgs e)
		{
			OutputModel output_model = m_Parent.Model.Output(m_Parent.Model.ActiveOutput);
			PlaybackController playa = m_Parent.GetActivePlaya();
			if ((null == output_model) || (playa == null))
			{
				return;
			}
			// is_update is never true in live mode, so mark-in-update there behaves like a plain
			// mark-in.
			bool is_delayed = output_model.ActiveMode == OutputModel.Mode.eDelayed;
			bool is_update = output_model.ActiveMode != OutputModel.Mode.eLive && e.ShortcutName.EndsWith(@"update");
			int track_no;
			double rec_timecode, play_timecode;
			double frames_per_second = m_Parent.TheApp.Settings.FrameRate;
			m_Parent.Model.GetRecordingStatus(out track_no, out play_timecode, out rec_timecode);

			if (is_delayed == false)
			{
				if (is_update)
				{
					playa.UpdateIn();
					return;
				}
				// When not recording, mark-in starts recording with reason eMarkIn, and
				// RecordStartedCallback creates the clip once the recording begins.
				if (m_Parent.Model.Recording == false)
				{
					m_Parent.Model.Record(MainModel.RecordReasonEnum.eMarkIn);
					return;
				}
			}
			else
			{
				// Update an existing delayed clip's IN point
				if(output_model.DelayedModeClip == null)
				{
					return;
				}
				if (!playa.ProjectActive)
				{
					return;
				}
				Debug.Assert(output_model.ActiveMode == OutputModel.Mode.eDelayed);
				// In delayed mode the IN point is taken from the HUD's current position instead.
				rec_timecode = output_model.HUD.CurrentItemTimecode;
				// When the delayed clip belongs to an older track than the one being recorded, a
				// finished clip is built on that track from its track bounds and the HUD position.
				// m_incomplete_clip is left untouched.
				if (output_model.DelayedModeClip.TrackNo != track_no)
				{
					double track_in;
					m_Parent.Model.GetTrackInfo(output_model.DelayedModeClip.TrackNo, out track_in, out play_timecode);
					Clip new_clip = new Clip(output_model.DelayedModeClip.TrackNo, frames_per_second, track_in, play_timecode, rec_timecode, play_timecode);
					output_model.Clips.Add(new_clip);
					output_model.Clips.ReSyncID(output_model.Clips.Count - 1, 1);
					m_Parent.ClipAdded(new_clip, output_model.LiveCamera);
					ShowClipCreationMessage(new_clip);
					return;
				}
			}

			bool was_incomplete_clip_null = m_incomplete_clip == null;

			// If we already have an incomplete clip, but we've selected a different output, then we might need to finalize
			// the incomplete clip. Otherwise we can simply update the incomplete out.
			if (m_incomplete_clip != null)
			{
				// If the open clip is still the last entry in this output's list, only its IN
				// point moves. Otherwise, because the list was switched or clips were added after
				// it, it is closed at this timecode and a new one is started.
				var original_clips = output_model.Clips;
				if(original_clips.Count > 0 && original_clips[original_clips.Count - 1] == m_incomplete_clip)
				{
					m_incomplete_clip.UpdateIn(rec_timecode, true);
				}
				else
				{
					m_incomplete_clip.Complete(rec_timecode, true);
					m_incomplete_clip = null;
				}
			}

			// If we don't have an incomplete clip, create a new one (or if InCompleteClip was already null, create a new one)
			if (m_incomplete_clip == null)
			{
				// A parent camera is recorded only in live and delayed modes; otherwise -1 is
				// passed.
				int parent_cam_id = -1;
				if (output_model.ActiveMode == OutputModel.Mode.eLive || output_model.ActiveMode == OutputModel.Mode.eDelayed)
				{
					parent_cam_id = output_model.LiveCamera;
				}
				m_incomplete_clip = new Clip(track_no, frames_per_second, play_timecode, rec_timecode);
				output_model.Clips.Add(m_incomplete_clip);
				// ReSyncID is called for the single entry just appended, before the parent is told
				// about the clip.
				output_model.Clips.ReSyncID(output_model.Clips.Count - 1, 1);
				m_Parent.ClipAdded(m_incomplete_clip, parent_cam_id);
				ShowClipCreationMessage(m_incomplete_clip);
			}
			// The lamp stays lit because an open clip now exists.
			Shortcuts.GetShortcuts().SetState("mark-in", m_incomplete_clip != null);
		}

		/// <summary>
		/// Shortcut the mark out triggered.
		/// This links to the OUT button, so it handles both setting and updating OUT clips
		/// </summary>
		private void OnMarkOutTriggered(object sender, ShortcutEventArgs e)
		{
			OutputModel output_model = m_Parent.Model.Output(m_Parent.Model.ActiveOutput);
			PlaybackController playa = m_Parent.GetActivePlaya();
			if ((null == output_model) || (playa == null))
			{
				return;
			}
			bool is_delayed = output_model.ActiveMode == OutputModel.Mode.eDelayed;
			bool is_update = output_model.ActiveMode != OutputModel.Mode.eLive && e.ShortcutName.EndsWith(@"update");
			int track_no;
			double rec_timecode, play_timecode;
			double frames_per_second = m_Parent.TheApp.Settings.FrameRate;
			m_Parent.Model.GetRecordingStatus(out track_no, out play_timecode, out rec_timecode);

			if (is_delayed == false)
			{
				if (is_update)
				{
					playa.UpdateOut();
					return;
				}
				
				if (m_Parent.Model.Recording == false)
				{
					// When not recording, mark-out starts recording with eMarkOut, and
					// RecordStartedCallback then creates a one-frame clip.
					m_Parent.Model.Record(MainModel.RecordReasonEnum.eMarkOut);
					return;
				}
			}
			else
			{
				if (output_model.DelayedModeClip == null)
				{
					return;
				}
				else if (!playa.ProjectActive)
				{
					return;
				}

				Debug.Assert(output_model.ActiveMode == OutputModel.Mode.eDelayed);
				rec_timecode = output_model.HUD.CurrentItemTimecode;
				// For an older track, the clip is placed on that track, and its start value comes
				// from the first output of GetTrackInfo.
				if (output_model.DelayedModeClip.TrackNo != track_no)
				{
					track_no = output_model.DelayedModeClip.TrackNo;
					double track_out;
					m_Parent.Model.GetTrackInfo(track_no, out play_timecode, out track_out);
				}
			}

			// An open clip is closed at the current timecode, turning mark-in plus mark-out into
			// one clip.
			if (m_incomplete_clip != null)
			{
				// If we have an incomplete clip, set its OUT point to the current timecode and finalize it
				m_incomplete_clip.Complete(rec_timecode, true);
				m_incomplete_clip = null;
			}
			else
			{
				int parent_cam_id = -1;
				if (output_model.ActiveMode == OutputModel.Mode.eLive || output_model.ActiveMode == OutputModel.Mode.eDelayed)
				{
					parent_cam_id = output_model.LiveCamera;
				}
				// With no open clip, the fifth argument is rec_timecode minus the preroll, clamped
				// up to play_timecode. With play 100 and rec 130, a preroll of 10 gives 120 and a
				// preroll of 40 gives 100; the sixth argument is 130.
				Clip new_clip = new Clip(track_no, frames_per_second,
										play_timecode, double.MaxValue,
										Math.Max(play_timecode, rec_timecode - GetMarkOutPreroll()), rec_timecode);
				output_model.Clips.Add(new_clip);
				output_model.Clips.ReSyncID(output_model.Clips.Count - 1, 1);
				m_Parent.ClipAdded(new_clip, parent_cam_id);
				ShowClipCreationMessage(new_clip);
			}
			Shortcuts.GetShortcuts().SetState("mark-in", m_incomplete_clip != null);
		}

		/// <summary>
		/// Gets the mark out preroll.
		/// </summary>
		/// <returns></returns>
		private double GetMarkOutPreroll()
		{
			double preroll_in_seconds = m_Parent.MarkOutPreroll;
			// Exactly 30.0 is replaced by parsing "30.0" as a timecode at the current frame rate;
			// any other stored value is returned as seconds.
			if(30.0 == preroll_in_seconds) //old default, but seconds can't be 30!
			{
				preroll_in_seconds = TimeCodeUtilities.ConvertStringToSeconds("30.0", m_Parent.TheApp.Settings.FrameRate);
			}
			return preroll_in_seconds;
		}

		/// <summary>
		/// Triggers BookMarks added in or gotoPrevious
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnBookMarkTriggered(object sender, ShortcutEventArgs e)
		{
			OutputModel output_model = m_Parent.Model.Output(m_Parent.Model.ActiveOutput);
			PlaybackController playa = m_Parent.GetActivePlaya();
			if ((null == output_model) || (playa == null))
			{
				return;
			}
			bool is_delayed = output_model.ActiveMode == OutputModel.Mode.eDelayed;
			bool is_gotoprevbookmark=e.ShortcutName.EndsWith(@"prevbookmark");
			double frames_per_second = m_Parent.TheApp.Settings.FrameRate;
			int track_no;
			double rec_timecode, play_timecode;


			// The third status value is stored as the bookmark time.
			m_Parent.Model.GetRecordingStatus(out track_no, out rec_timecode, out play_timecode);
			// set-bookmark does nothing while recording is off.
			if (is_gotoprevbookmark == false && m_Parent.Model.Recording)
			{
				m_BookMarkQueue.Add(play_timecode);
				// Keeps only the ten newest bookmarks and points the cursor at the newest one.
				if (m_BookMarkQueue.Count > 10)
				{
					m_BookMarkQueue.RemoveAt(0);
				}
				m_BookMarkIndex = m_BookMarkQueue.Count - 1;
				return;
			}

			// goto-prevbookmark renders the bookmark under the cursor, then steps back and wraps
			// from 0 to the newest; with three bookmarks, successive presses show 2, 1, 0, 2.
			if (m_BookMarkQueue.Count > 0 & is_gotoprevbookmark)
			{
				MainWindow m_MainWindow = Application.Current.MainWindow as MainWindow;
				if (m_MainWindow != null)
				{
					// The delayed-mode clip is cleared before rendering the bookmark position.
					output_model.DelayedModeClip = null;
					m_MainWindow.RenderBookMarkTime(playa, output_model.LiveCamera, m_BookMarkQueue[m_BookMarkIndex], is_delayed);
				}
				if (m_BookMarkIndex == 0)
				{
					m_BookMarkIndex = m_BookMarkQueue.Count - 1;
				}
				else
				{
					m_BookMarkIndex--;
				}
				return;
			}
		}
		
		/// <summary>
		/// Records the started callback.
		/// </summary>
		public void RecordStartedCallback(int track_no, double timecode, MainModel.RecordReasonEnum reason)
		{
			// An open clip from earlier is closed at the OUT of the previous track (track_no - 1)
			// when that track's info is available; either way it is dropped.
			if (m_incomplete_clip != null)
			{
				double track_in, track_out;
				if (m_Parent.Model.GetTrackInfo(track_no-1, out track_in, out track_out))
				{
					m_incomplete_clip.Complete(track_out, true);
				}

				m_incomplete_clip = null;
			}
			OutputModel output_model = m_Parent.Model.Output(m_Parent.Model.ActiveOutput);
			double frames_per_second = m_Parent.TheApp.Settings.FrameRate;

			int parent_cam_id = -1;
			if (output_model.ActiveMode == OutputModel.Mode.eLive || output_model.ActiveMode == OutputModel.Mode.eDelayed)
			{
				parent_cam_id = output_model.LiveCamera;
			}
			// eMarkIn opens a clip at the recording start, to be closed later by mark-out,
			// CompleteClip or the next recording.
			if (reason == MainModel.RecordReasonEnum.eMarkIn)
			{
				m_incomplete_clip = new Clip(track_no, frames_per_second, timecode, timecode);
				output_model.Clips.Add(m_incomplete_clip);
				output_model.Clips.ReSyncID(output_model.Clips.Count - 1, 1);
				m_Parent.ClipAdded(m_incomplete_clip, parent_cam_id);
				ShowClipCreationMessage(m_incomplete_clip);
			}
			else if (reason == MainModel.RecordReasonEnum.eMarkOut)
			{
				// eMarkOut builds a closed clip whose last argument is one frame after the start;
				// at 25 fps that is 0.04 s later.
				Clip new_clip = new Clip(track_no, frames_per_second, timecode, double.MaxValue,
													timecode, timecode + 1 / frames_per_second);
				output_model.Clips.Add(new_clip);
				output_model.Clips.ReSyncID(output_model.Clips.Count - 1, 1);
				m_Parent.ClipAdded(new_clip, parent_cam_id);
				ShowClipCreationMessage(new_clip);
				m_incomplete_clip = null;
			}
			// The lamp ends lit only after an eMarkIn start.
			Shortcuts.GetShortcuts().SetState("mark-in", m_incomplete_clip != null);
		}

		/// <summary>
		/// Shows the clip creation notification message.
		/// </summary>
		private void ShowClipCreationMessage(Clip clip)
		{
			// For example, ParentID 3 and ID 12 give "3-12", which is inserted at {0} of the
			// resource format.
			string id_string = string.Format(@"{0}-{1}", clip.ParentID, clip.ID);
			string message = string.Format(m_created_clip_str_format, id_string);
			NotificationSystem.Instance.AddMessage(message, PriorityLevel.Critical);
		}

		/// <summary>
		/// Shortcut the select previous row triggered.
		/// </summary>
		private void OnSelectPrevRowTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			// The "-shft" variants extend the selection instead of moving it.
			bool extend_selection = e.ShortcutName.EndsWith(@"shft");
			// Row moves pass true as the second argument and column moves pass false.
			main_window.MoveClipSelection(-1, true, false, extend_selection);
		}

		/// <summary>
		/// Shortcut the select previous column triggered.
		/// </summary>
		private void OnSelectPrevColumnTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			main_window.MoveClipSelection(-1, false, false, false);
		}

		/// <summary>
		/// Shortcut the select next row triggered.
		/// </summary>
		private void OnSelectNextRowTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			bool extend_selection = e.ShortcutName.EndsWith(@"shft");
			main_window.MoveClipSelection(1, true, false, extend_selection);
		}

		/// <summary>
		/// Shortcut the select next column triggered.
		/// </summary>
		private void OnSelectNextColumnTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			main_window.MoveClipSelection(1, false, false, false);
		}

		/// <summary>
		/// Shortcut the bank triggered.
		/// </summary>
		private void OnBankTriggered(object sender, ShortcutEventArgs e)
		{
			if (!(e.Value is int))
			{
				return;
			}
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			int new_bank_index = (int)e.Value;
			OutputModel output_model = m_Parent.Model.Output(m_Parent.Model.ActiveOutput);
			OutputModel.Mode mode = output_model.ActiveMode;
			if (mode == OutputModel.Mode.eClips)
			{
				ObservableCollection<ClipsModel> bank_collections = m_Parent.Model.Clips;
				// Selects the first page of the bank: with 4 pages per bank, bank 2 is page 8.
				// Banks past the end are ignored.
				int index = new_bank_index * main_window.MaxPagesPerBank;
				if (index < bank_collections.Count)
				{
					output_model.Clips = bank_collections[index];
				}
				return;
			}
			if (mode == OutputModel.Mode.ePlaylist)
			{
				ObservableCollection<PlaylistModel> bank_collections = m_Parent.Model.Playlists;
				int index = new_bank_index * main_window.MaxPagesPerBank;
				if (index < bank_collections.Count)
				{
					output_model.Playlist = bank_collections[index];
				}
				return;
			}
			if (mode == OutputModel.Mode.eLive || mode == OutputModel.Mode.eDelayed)
			{
				// With four or fewer inputs, bank buttons do nothing in live or delayed mode;
				// otherwise bank n selects camera n + 4, so bank 0 selects camera 4.
				if (m_Parent.Model.NumInputs <= 4)
				{
					return;
				}
				output_model.LiveCamera = new_bank_index + 4;
			}
		}

		/// <summary>
		/// Shortcut the page triggered.
		/// </summary>
		private void OnPageTriggered(object sender, ShortcutEventArgs e)
		{
			if (!(e.Value is int))
			{
				return;
			}
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			int new_page_delta = (int)e.Value;
			OutputModel output_model = m_Parent.Model.Output(m_Parent.Model.ActiveOutput);
			OutputModel.Mode mode = output_model.ActiveMode;
			if (mode == OutputModel.Mode.eClips)
			{
				ObservableCollection<ClipsModel> bank_collections = m_Parent.Model.Clips;
				// Integer division rounds the current page down to its bank's first page: page 6
				// with 4 pages per bank gives 4, so a delta of 2 selects page 6. A page that is
				// not found (-1) gives 0.
				int bank_index = bank_collections.IndexOf(output_model.Clips) / main_window.MaxPagesPerBank * main_window.MaxPagesPerBank;
				int page_index = bank_index + new_page_delta;
				if (page_index < bank_collections.Count)
				{
					output_model.Clips = bank_collections[page_index];
				}
				return;
			}
			if (mode == OutputModel.Mode.ePlaylist)
			{
				ObservableCollection<PlaylistModel> bank_collections = m_Parent.Model.Playlists;
				int bank_index = bank_collections.IndexOf(output_model.Playlist) / main_window.MaxPagesPerBank * main_window.MaxPagesPerBank;
				int page_index = bank_index + new_page_delta;
				if (page_index < bank_collections.Count)
				{
					output_model.Playlist = bank_collections[page_index];
				}
				return;
			}
			if (mode == OutputModel.Mode.eLive || mode == OutputModel.Mode.eDelayed)
			{
				// In live or delayed mode the page value is used directly as the camera index.
				output_model.LiveCamera = new_page_delta;
			}
		}

		/// <summary>
		/// Shortcut the digit triggered.
		/// </summary>
		private void OnDigitTriggered(object sender, ShortcutEventArgs e)
		{
			if (!(e.Value is int))
			{
				return;
			}
			int digit_to_apply = (int)e.Value;
			if (IsTagging == true)
			{
				MainWindow main_window = m_Parent.TheApp.MainWindow as MainWindow;
				if (main_window == null)
				{
					return;
				}
				// The digit must index an existing tag in the current tag group, and the tag text
				// box must be editable.
				if (main_window.CurrentTag == null || digit_to_apply < 0 || main_window.CurrentTag.Count <= digit_to_apply
					|| main_window.UniversalTextBox.IsReadOnly == true)
				{
					return;
				}

				m_TagDigitsQueue.Add(digit_to_apply);
				// For groups with more than ten tags, the first digit highlights a row and the
				// columns to guide the second digit.
				if (m_TagDigitsQueue.Count == 1 && main_window.CurrentTag.HasMoreThan10Tags == true)
				{
					main_window.HighlightTagRowAt(m_TagDigitsQueue[0]);
					main_window.HighlightTagColumns();
				}
				// Digits combine in typing order as a decimal number: [1, 3] gives 13, which goes
				// to ActivateTag.
				bool apply_tag = m_TagDigitsQueue.Count == main_window.NumDigitsToActivateTag;
				if (apply_tag)
				{
					int new_tag_number = 0;
					for (int digit_idx = 0; digit_idx < m_TagDigitsQueue.Count; ++digit_idx)
					{
						new_tag_number *= 10;
						new_tag_number += m_TagDigitsQueue[digit_idx];
					}
					m_TagDigitsQueue.Clear();
					main_window.ActivateTag(new_tag_number);
				}
				return;
			}
			// Outside tagging, the digit becomes a top-row key press, so 7 becomes Key.D7; values
			// outside 0..9 are rejected by the checks below.
			int window_digit_int = ((int)Key.D0) + digit_to_apply;
			if (!Enum.IsDefined(typeof(Key), window_digit_int))
			{
				return;
			}
			Key window_digit = (Key)Enum.ToObject(typeof(Key), window_digit_int);
			if (window_digit < Key.D0 || Key.D9 < window_digit)
			{
				return;
			}

			UiUtils.SendKeys(window_digit);
		}

		/// <summary>
		/// Shortcut the escape triggered.
		/// </summary>
		private void OnEscTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow mainWindow = m_Parent.TheApp.MainWindow as MainWindow;
			if(mainWindow != null)
			{
				mainWindow.ClosePopups();
				mainWindow.CancelEdits();
				// Highlighting is reset and then re-applied, in that order, so only the fresh
				// highlight remains.
				mainWindow.ResetTagsHighlighting();
				mainWindow.SetTagsHighlighting();
			}
			m_TagDigitsQueue.Clear();
			// Escape is forwarded to the UI after the internal state has been cleared.
			UiUtils.SendKeys(Key.Escape);
		}

		/// <summary>
		/// Shortcut the enter triggered.
		/// </summary>
		private void OnEnterTriggered(object sender, ShortcutEventArgs e)
		{
			// "enter-shft" sends Shift+Return, and other names send a plain Return.
			UiUtils.SendKeys(e.ShortcutName.EndsWith(@"shft") ? ModifierKeys.Shift : ModifierKeys.None, Key.Return);
		}

		/// <summary>
		/// Shortcut the add to list triggered.
		/// </summary>
		private void OnAddToListTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = m_Parent.TheApp.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			main_window.AddSelectedClipsToPlaylist();
		}

		/// <summary>
		/// Shortcut the play triggered.
		/// </summary>
		private void OnPlayTriggered(object sender, ShortcutEventArgs e)
		{
			PlaybackController playa = m_Parent.GetActivePlaya();
			if(playa == null)
			{
				return;
			}
			OutputModel output_model = m_Parent.Model.Output(m_Parent.Model.ActiveOutput);
			// Play is ignored while the active output shows live video.
			if(output_model != null && output_model.ActiveMode == OutputModel.Mode.eLive)
			{
				return;
			}
			if(m_Parent.Model.SynchronizedOutputs)
			{
				// In the first pass, live outputs are switched to delayed while recording and
				// still count as ready. A live output that is not recording, or any output already
				// running, blocks PlayAll; outputs stopped at the project end are rewound to the
				// first item.
				bool all_playas_ready_for_play_all = true;
				for(int offset = 0; offset < m_Parent.Model.NumOutputs; ++offset)
				{
					output_model = m_Parent.Model.Output(offset);
					playa = m_Parent.Playa(offset);
					if(output_model.ActiveMode == OutputModel.Mode.eLive)
					{
						if(m_Parent.Model.Recording)
						{
							output_model.ActiveMode = OutputModel.Mode.eDelayed;
							continue;
						}
						all_playas_ready_for_play_all = false;
						continue;
					}
					if(playa.IsStopped() == false)
					{
						//something is already running that's sync'ed, play from transport controls
						all_playas_ready_for_play_all = false;
						continue;
					}
					if(playa.IsStoppedAtProjectEnd())
					{
						playa.SeekToPlaylistItem(0);
					}
				}
				if(all_playas_ready_for_play_all)
				{
					m_Parent.PlayAll();
					return;
				}
				//not all playas are synchronized
				for(int offset = 0; offset < m_Parent.Model.NumOutputs; ++offset)
				{
					//not in live mode
					if(m_Parent.Model.Output(offset).ActiveMode != OutputModel.Mode.eLive)
					{
						m_Parent.Playa(offset).Play(true);
					}
				}
				return;
			}
			//no sync, use active playa
			if(playa.IsStoppedAtProjectEnd())
			{
				playa.SeekToPlaylistItem(0);
			}
			playa.Play(true);
		}

		/// <summary>
		/// Shortcut the stop triggered.
		/// </summary>
		private void OnStopTriggered(object sender, ShortcutEventArgs e)
		{
			PlaybackController playa = m_Parent.GetActivePlaya();
			if (null == playa)
			{
				return;
			}
			if (m_Parent.Model.SynchronizedOutputs)
			{
				// StopAll is used only when every output is running or is a live output switched
				// to delayed. Any stopped output, or a live output that is not recording, makes
				// each non-live output stop individually.
				bool can_stop_all = true;
				for(int offset = 0; offset < m_Parent.Model.NumOutputs; ++offset)
				{
					OutputModel output_model = m_Parent.Model.Output(offset);
					if(output_model.ActiveMode == OutputModel.Mode.eLive)
					{
						if(m_Parent.Model.Recording)
						{
							output_model.ActiveMode = OutputModel.Mode.eDelayed;
							continue;
						}
						can_stop_all = false;
						continue;
					}
					if(m_Parent.Playa(offset).IsStopped())
					{
						can_stop_all = false;
					}
				}
				if(can_stop_all)
				{
					m_Parent.StopAll();
					return;
				}
				//stop individually
				for(int offset = 0; offset < m_Parent.Model.NumOutputs; ++offset)
				{
					//not in live mode
					if(m_Parent.Model.Output(offset).ActiveMode != OutputModel.Mode.eLive)
					{
						m_Parent.Playa(offset).Stop();
					}
				}
				return;
			}
			OutputModel active_output_model = m_Parent.Model.Output (m_Parent.Model.ActiveOutput);
			// A live output that is recording is switched to delayed so the stop has something to
			// act on.
			if (active_output_model != null && (active_output_model.ActiveMode == OutputModel.Mode.eLive && m_Parent.Model.Recording))
			{
				active_output_model.ActiveMode = OutputModel.Mode.eDelayed;
			}
			//no sync, use active playa
			if (active_output_model.ActiveMode != OutputModel.Mode.eLive)
			{
				playa.Stop();
			}
		}

		/// <summary>
		/// Gets the tbar change origin.
		/// </summary>
		private double GetTbarChangeOrigin(double currTbarValue)
		{
			double prev_pos;
			// After two readings the origin is simply the previous value.
			if (m_tbarChanges > 1)
			{
				prev_pos = m_CurrTbarValue;
			}
			else
			{
				if (m_tbarChanges > 0)
				{
					// On the second reading the start is estimated. Coming up from near the bottom
					// it is 0; otherwise the step is extrapolated back twice, so a previous 0.40
					// and current 0.45 give 0.35, clamped to 0..1.
					double diff = currTbarValue - m_CurrTbarValue;
					if (m_CurrTbarValue < 0.05 && diff > 0)
					{
						prev_pos = 0;
					}
					else
					{
						prev_pos = currTbarValue - (2 * diff);
						prev_pos = Math.Max(0, Math.Min(1, prev_pos));
					}
				}
				// First time setting, no previous value available
				else
				{
					// The first reading's origin equals its own value, so the first reading never
					// changes speed.
					prev_pos = currTbarValue;
				}
				// The count stops at 2, because this line is only reached on the first two
				// readings.
				++m_tbarChanges;
			}
			return prev_pos;
		}

		/// <summary>
		/// Shortcut the t bar changed.
		/// </summary>
		private void OnTbarChanged(object sender, ShortcutEventArgs e)
		{
			if (!(e.Value is double))
			{
				return;
			}
			double val = (double)e.Value;
			double val1_speed = 0;
			// The origin must be computed before m_CurrTbarValue is overwritten, because
			// GetTbarChangeOrigin reads the old value.
			double val0 = GetTbarChangeOrigin(val);
			double val0_speed = 0;
			m_CurrTbarValue = val;
			if (TbarAltMode)
			{
				// With a 5 percent half-width the dead zone is 0.45..0.55; positions inside it
				// keep a speed factor of 0.
				double dead_zone_half = ms_TbarDeadZonePct / 100.0;
				double high_perc = 0.5 + dead_zone_half;
				double low_perc = 0.5 - dead_zone_half;
				if (val <= low_perc || high_perc <= val)
				{
					if (val < 0.5)
					{
						// The lower side maps to -1..0: 0 gives -1 and 0.225 gives -0.5, so times
						// 200 these become -200 and -100.
						val = (val / low_perc) - 1;
					}
					else
					{
						// The upper side maps to 0..1: 0.775 gives 0.5 and 1 gives 1, so times 200
						// these become 100 and 200.
						val = (val - high_perc) / (1 - high_perc);
					}
					val1_speed = ms_MaxPlaySpeedFromTbar;
				}
				if (val0 <= low_perc || high_perc <= val0)
				{
					if (val0 < 0.5)
					{
						val0 = (val0 / low_perc) - 1;
					}
					else
					{
						val0 = (val0 - high_perc) / (1 - high_perc);
					}
					val0_speed = ms_MaxPlaySpeedFromTbar;
				}
			}
			else
			{
				// Normal mode maps 0..1 straight to 0..100 hundredths, so 0.37 gives 37.
				val1_speed = val0_speed = 100;
			}
			// Math.Floor rounds negatives down: -0.504 × 200 = -100.8 gives -101.
			int new_speed = (int)Math.Floor(val1_speed * val);
			int prev_speed = (int)Math.Floor(val0_speed * val0);
			// Only crossing an integer speed boundary causes a change, so small jitter within one
			// hundredth is ignored.
			if (new_speed != prev_speed)
			{
				HandlePlaySpeedChange(new_speed, prev_speed);
			}
			SetTbarLighting();
		}

		/// <summary>
		/// Gets the current tbar speed.
		/// </summary>
		public void GetCurrentTbarSpeed(out int speedNum, out int speedDen)
		{
			double val = m_CurrTbarValue;
			double val1_speed = 0;
			if (TbarAltMode)
			{
				double dead_zone_half = ms_TbarDeadZonePct / 100.0;
				double high_perc = 0.5 + dead_zone_half;
				double low_perc = 0.5 - dead_zone_half;
				if (val <= low_perc || high_perc <= val)
				{
					if (val < 0.5)
					{
						val = (val / low_perc) - 1;
					}
					else
					{
						val = (val - high_perc) / (1 - high_perc);
					}
					val1_speed = ms_MaxPlaySpeedFromTbar;
				}
			}
			else
			{
				val1_speed = 100;
			}
			int new_speed = (int)Math.Floor(val1_speed * val);

			// The speed is reduced to a fraction of 100: 50 gives 1/2, 37 gives 37/100, -150 gives
			// -3/2, and 0 gives 0/1 because the GCD of 0 and 100 is 100.
			int gcd = ComputeGCD(new_speed, 100);
			gcd = gcd >= 0 ? gcd : -gcd;
			speedNum = new_speed / gcd;
			speedDen = 100 / gcd;
		}

		/// <summary>
		/// Shortcut the t bar alt mode triggered.
		/// </summary>
		private void OnTbarAltModeTriggered(object sender, ShortcutEventArgs e)
		{
			bool new_state;
			if (e.Value is bool)
			{
				new_state = (bool)(e.Value);
			}
			else
			{
				// Toggles unless an explicit bool is supplied; the applied value is echoed back
				// into the event args.
				new_state = !TbarAltMode;
			}
			e.Value = new_state;
			TbarAltMode = new_state;
		}

		/// <summary>
		/// Handles the play speed change.
		/// </summary>
		/// <param name="speed">The speed.</param>
		private void HandlePlaySpeedChange(int speed, int rampedFrom)
		{
			PlaybackController playa = m_Parent.GetActivePlaya();
			if (playa == null)
			{
				return;
			}
			// The old and new speeds become fractions of normal speed (100 gives 1.0), ordered
			// into a low and high bound.
			int speed_change = speed - rampedFrom;
			double speed_min_perc;
			double speed_max_perc;
			if (speed_change >= 0)
			{
				speed_min_perc = rampedFrom / 100.0;
				speed_max_perc = speed / 100.0;
			}
			else
			{
				speed_min_perc = speed / 100.0;
				speed_max_perc = rampedFrom / 100.0;
			}

			//If the speed change amount is zero then no reason to change the playback speed, same direction and speed that we're at now
			//OR we're currently in the middle of a clamped change... don't mess with it!
			bool can_apply_speed_change = true;
			// While playing, a T-bar move applies only if the player's current rate lies between
			// the old and new speeds. From 30 to 40 with the player at 0.35 it applies; with the
			// player at 1.0 it is ignored until the bar passes through that rate. In normal mode a
			// move to 0 skips this check.
			if (speed_change != 0 && playa.IsPlaying() == true)
			{
				if (speed != 0 || m_TbarAltMode)
				{
					int curr_num; int curr_den;
					playa.GetPlaySpeed(out curr_num, out curr_den);
					double dCurrSpeed = (double)curr_num / (double)curr_den;
					can_apply_speed_change = dCurrSpeed >= speed_min_perc && dCurrSpeed <= speed_max_perc;
				}
			}
			if (false == can_apply_speed_change)
			{
				return;
			}
			int num, den;
			// Moving away from zero is treated as starting playback.
			bool is_starting_playback = (rampedFrom == 0 && speed != 0);
			int gcd = ComputeGCD(speed, 100);
			gcd = gcd >= 0 ? gcd : -gcd;
			num = speed / gcd;
			den = 100 / gcd;
			if (m_Parent.Model.SynchronizedOutputs)
			{
				// SetPlaySpeedAll is used only when no output is live and each one should be
				// playing or is being started.
				bool all_playas_ready_for_play_all = true;
				for (int offset = 0; offset < m_Parent.Model.NumOutputs; ++offset)
				{
					if (m_Parent.Model.Output(offset).ActiveMode == OutputModel.Mode.eLive)
					{
						all_playas_ready_for_play_all = false;
						continue;
					}
					if (m_Parent.Playa(offset).ShouldBePlaying == false && is_starting_playback == false)
					{
						all_playas_ready_for_play_all = false;
						continue;
					}
				}
				if (all_playas_ready_for_play_all)
				{
					m_Parent.SetPlaySpeedAll(num, den);
					return;
				}
				// Fallback: the speed is set on every output, including live ones, and non-live
				// outputs are started when playback is starting.
				for(int offset = 0; offset < m_Parent.Model.NumOutputs; ++offset)
				{
					m_Parent.Playa(offset).SetPlaySpeed(num, den);
					if (is_starting_playback && m_Parent.Model.Output(offset).ActiveMode != OutputModel.Mode.eLive)
					{
						m_Parent.Playa(offset).Play(false);
					}
				}
				return;
			}
			int curr_num2;
			int curr_den2;
			playa.GetPlaySpeed(out curr_num2, out curr_den2);
			// The rate is set only when it differs from the player's current fraction.
			if (curr_num2 != num || curr_den2 != den)
			{
				playa.SetPlaySpeed(num, den);
			}
			if (is_starting_playback)
			{
				playa.Play(false);
			}
		}

		/// <summary>
		/// Shortcut the play speed triggered.
		/// </summary>
		private void OnPlaySpeedTriggered(object sender, ShortcutEventArgs e)
		{
			int speed;
			if (e.Value is double)
			{
				speed = (int)Math.Floor((double)e.Value);
			}
			else if (e.Value is int)
			{
				speed = (int)e.Value;
			}
			else
			{
				return;
			}
			// Passing the same value as both speeds makes the change zero, so no range check runs
			// and playback is never started; only the rate is set.
			HandlePlaySpeedChange(speed, speed);
			Shortcuts app_shortcuts = Shortcuts.GetShortcuts();
			// The received value is stored as the state of the shortcut that carried it.
			app_shortcuts.SetState(e.ShortcutName, e.Value);
		}

		/// <summary>
		/// Can perform a jog action
		/// </summary>
		private bool CanJog(ShortcutEventArgs /* const param */ e)
		{
			bool not_from_surface = e.SenderName != @"external";
			// Events whose sender is not "external" are always treated as large-step.
			bool large_step_size = m_LargeStepSize ? true : not_from_surface;
			OutputModel output_model = m_Parent.Model.Output(m_Parent.Model.ActiveOutput);
			HeadsUpDisplayModel.PBStateEnum playback_state = output_model.HUD.PlaybackState;
			bool isLiveMode = output_model.ActiveMode == OutputModel.Mode.eLive;
			long epsilon = 0;
			// A threshold applies only to external events while playing or in live mode: 2 ticks
			// with large steps and 120 ticks otherwise. Every other event jogs immediately.
			if (not_from_surface == false && (playback_state == HeadsUpDisplayModel.PBStateEnum.ePlay | isLiveMode == true))
			{
				epsilon = large_step_size ? 2 : 120;
			}
			return epsilon == 0 || Math.Abs(m_JogAnchorValue - m_CurrentJogValue) >= epsilon;
		}

		/// <summary>
		/// Shortcut the output jog triggered.
		/// </summary>
		private void OnOutputJogTriggered(object sender, ShortcutEventArgs e)
		{
			double val;
			if (e.Value is double)
			{
				val = (double)e.Value;
			}
			else if (e.Value is int)
			{
				val = (int)e.Value;
			}
			else
			{
				return;
			}
			int output_index = Operations.GetOutputIndexForShortcut(e.ShortcutName);
			bool use_cur_in_out_points = e.ShortcutName.StartsWith(@"local");
			double frames_per_second = m_Parent.TheApp.Settings.FrameRate;
			// Per-output jog always moves 0.5 frame per unit: a value of 2 at 25 fps moves one
			// frame, 0.04 s.
			double ticks_delta = val * ms_FastTickDelta;
			double seconds_delta = (1.0 / frames_per_second) * ticks_delta;
			OutputModel output_model = m_Parent.Model.Output(output_index);
			// A live output that is recording is switched to delayed first so the jog has recorded
			// material to move through.
			if (output_model != null && (output_model.ActiveMode == OutputModel.Mode.eLive && m_Parent.Model.Recording))
			{
				output_model.ActiveMode = OutputModel.Mode.eDelayed;
			}
			if (output_model.ActiveMode != OutputModel.Mode.eLive)
			{
				m_Parent.Playa(output_index).Jog(seconds_delta, use_cur_in_out_points);
			}
		}

		/// <summary>
		/// Shortcut the jog triggered.
		/// </summary>
		private void OnJogTriggered(object sender, ShortcutEventArgs e)
		{
			double val;
			if (e.Value is double)
			{
				val = (double)e.Value;
			}
			else if (e.Value is int)
			{
				val = (int)e.Value;
			}
			else
			{
				return;
			}
			// The fractional part is dropped from the running sum, but the full value is used for
			// the step below.
			m_CurrentJogValue += (int)val;
			// After a pause of more than two seconds the anchor is reset to a sum that already
			// includes this event, so a threshold-limited jog does not move on this event.
			if (DateTime.Now - m_LastJogEvent > TimeSpan.FromSeconds(2)) //timeout on holding down jog buttons
			{
				m_JogAnchorValue = m_CurrentJogValue;
			}
			m_LastJogEvent = DateTime.Now;
			if (!CanJog(e))
			{
				return;
			}
			// An accepted jog re-anchors, so the next threshold is measured from here.
			m_JogAnchorValue = m_CurrentJogValue;
			bool not_from_surface = e.SenderName != @"external";
			bool large_step_size = m_LargeStepSize ? true : not_from_surface;
			bool use_cur_in_out_points = e.ShortcutName.StartsWith(@"local");
			double frames_per_second = m_Parent.TheApp.Settings.FrameRate;
			// Frames per tick: fine surfaces use 1/16 slow and 0.5 fast, large-step ones use 1 and
			// 2. Fine and slow, a value of 16 at 25 fps moves one frame, 0.04 s.
			double slow_tick_delta = large_step_size ? 1.0 : ms_SlowTickDelta;
			double fast_tick_delta = large_step_size ? 2.0 : ms_FastTickDelta;
			double ticks_delta = val * (m_FastJog ? fast_tick_delta : slow_tick_delta);
			double seconds_delta = (1.0 / frames_per_second) * ticks_delta;
			if (m_Parent.Model.SynchronizedOutputs)
			{
				bool all_playas_ready_for_jog_all = true;
				// Live outputs are switched to delayed while recording; a live output that is not
				// recording prevents JogAll.
				for (int offset = 0; offset < m_Parent.Model.NumOutputs; ++offset)
				{
					OutputModel output_model = m_Parent.Model.Output(offset);
					if (output_model.ActiveMode == OutputModel.Mode.eLive)
					{
						if (m_Parent.Model.Recording == true)
						{
							output_model.ActiveMode = OutputModel.Mode.eDelayed;
						}
						else
						{
							all_playas_ready_for_jog_all = false;
							continue;
						}
					}
				}
				if (all_playas_ready_for_jog_all)
				{
					m_Parent.JogAll(seconds_delta, use_cur_in_out_points);
					return;
				}
				//not all playas are synchronized
				for(int offset = 0; offset < m_Parent.Model.NumOutputs; ++offset)
				{
					//not in live mode
					if(m_Parent.Model.Output(offset).ActiveMode != OutputModel.Mode.eLive)
					{
						m_Parent.Playa(offset).Jog(seconds_delta, use_cur_in_out_points);
					}
				}
				return;
			}
			// Sync is disabled so use active playa
			OutputModel output_model2 = m_Parent.Model.Output(m_Parent.Model.ActiveOutput);
			if (output_model2 != null && (output_model2.ActiveMode == OutputModel.Mode.eLive && m_Parent.Model.Recording))
			{
				output_model2.ActiveMode = OutputModel.Mode.eDelayed;
			}
			if (output_model2.ActiveMode != OutputModel.Mode.eLive)
			{
				m_Parent.GetActivePlaya().Jog(seconds_delta, use_cur_in_out_points);
			}
		}

		/// <summary>
		/// Shortcut the fast jog triggered.
		/// </summary>
		private void OnFastJogTriggered(object sender, ShortcutEventArgs e)
		{
			bool new_state;
			if (e.Value is bool)
			{
				new_state = (bool)(e.Value);
			}
			else
			{
				// Toggles unless an explicit bool is supplied; the applied state is echoed into
				// the event args.
				new_state = !FastJog;
			}
			e.Value = new_state;
			FastJog = new_state;
		}

		/// <summary>
		/// Sets the main window's auto-advance flag from an explicit bool or toggles it, and echoes
		/// the result back.
		/// </summary>
		private void OnAutoAdvanceTaggingTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = m_Parent.TheApp.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			bool auto_advance_tagging;
			if (e.Value is bool)
			{
				auto_advance_tagging = (bool)(e.Value);
			}
			else
			{
				auto_advance_tagging = !main_window.AutoAdvanceTags;
			}
			e.Value = auto_advance_tagging;
			main_window.AutoAdvanceTags = auto_advance_tagging;
		}

		/// <summary>
		/// Opens or closes the tags panel by setting the toggle button inside the tags splitter.
		/// </summary>
		private void OnToggleTagsPanelTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = m_Parent.TheApp.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			// Tags_GridSplitter
			ToggleButton btn = UiUtils.GetVisualChild<ToggleButton>(main_window.Tags_GridSplitter);
			// Only a ToggleButton whose name ends in "btn" is accepted.
			if (btn == null || !btn.Name.EndsWith(@"btn"))
			{
				return;
			}
			bool new_state;
			if (e.Value is bool)
			{
				new_state = (bool)(e.Value);
			}
			else
			{
				// An unset IsChecked counts as false, so toggling it checks the button.
				new_state = !(btn.IsChecked ?? false);
			}
			e.Value = new_state;
			btn.IsChecked = new_state;
		}

		/// <summary>
		/// Shortcut the tagging triggered.
		/// </summary>
		private void OnTaggingTriggered(object sender, ShortcutEventArgs e)
		{
			bool new_state;
			if (e.Value is bool)
			{
				new_state = (bool)(e.Value);
			}
			else
			{
				new_state = !IsTagging;
			}
			e.Value = new_state;
			IsTagging = new_state;
			Shortcuts app_shortcuts = Shortcuts.GetShortcuts();
			// The tags panel follows the tagging state, opening when tagging starts and closing
			// when it ends.
			app_shortcuts.TriggerShortcut(@"toggle-tags-panel", IsTagging);
		}

		/// <summary>
		/// Shortcut the edit jog triggered.
		/// </summary>
		private void OnEditJogTriggered(object sender, ShortcutEventArgs e)
		{
			double val;
			if (e.Value is double)
			{
				val = (double)e.Value;
			}
			else if (e.Value is int)
			{
				val = (int)e.Value;
			}
			else
			{
				return;
			}
			m_CurrentJogValue += (int)val;
			// The anchor moves to the running sum, so CanJog measures afresh after an edit.
			m_JogAnchorValue = m_CurrentJogValue;
			m_LastJogEvent = DateTime.Now;
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			// Only the connected surface's step size is used here, whereas OnJogTriggered also
			// treats non-external senders as large-step.
			double slow_tick_delta = m_LargeStepSize ? 1.0 : ms_SlowTickDelta;
			double fast_tick_delta = m_LargeStepSize ? 2.0 : ms_FastTickDelta;
			double ticks_delta = val * (m_FastJog ? fast_tick_delta : slow_tick_delta);
			main_window.AdjustCurrentCellValue(val, ticks_delta, -1.0, false);
		}

		/// <summary>
		/// Shortcut the edit t bar triggered.
		/// </summary>
		private void OnEditTBarTriggered(object sender, ShortcutEventArgs e)
		{
			int val;
			if (e.Value is double)
			{
				// Adding 0.5 before truncating rounds non-negative values half up: 37.6 gives 38,
				// which is passed on as 0.38.
				val = (int)((double)e.Value + 0.5);
			}
			else if (e.Value is int)
			{
				val = (int)e.Value;
			}
			else
			{
				return;
			}
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			main_window.AdjustCurrentCellValue(0, 0, val / 100.0, false);
		}

		/// <summary>
		/// Shortcut the edit speed triggered.
		/// </summary>
		private void OnEditSpeedTriggered(object sender, ShortcutEventArgs e)
		{
			int val;
			if (e.Value is double)
			{
				val = (int)((double)e.Value + 0.5);
			}
			else if (e.Value is int)
			{
				val = (int)e.Value;
			}
			else
			{
				return;
			}
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			// Same scaling as the T-bar edit; only the last argument, true, differs.
			main_window.AdjustCurrentCellValue(0, 0, val / 100.0, true);
		}

		/// <summary>
		/// Shortcut the loop triggered.
		/// </summary>
		private void OnLoopTriggered(object sender, ShortcutEventArgs e)
		{
			PlaybackController playa = m_Parent.GetActivePlaya();
			if (null == playa)
			{
				return;
			}
			bool new_loop_state;
			if (e.Value is bool)
			{
				new_loop_state = (bool)(e.Value);
			}
			else
			{
				new_loop_state = !playa.GetLoop();
			}
			// The state is applied to the player, echoed into the args and shown on the "loop"
			// lamp.
			playa.SetLoop(new_loop_state);
			e.Value = new_loop_state;
			Shortcuts app_shortcuts = Shortcuts.GetShortcuts();
			app_shortcuts.SetState("loop", new_loop_state);
		}

		/// <summary>
		/// Shortcut the remove triggered.
		/// </summary>
		private void OnRemoveTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = m_Parent.TheApp.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			main_window.TriggerDataGridDelete();
		}

		/// <summary>
		/// Shortcut the cut triggered.
		/// </summary>
		private void OnCutTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			main_window.TriggerDataGridCut();
		}

		/// <summary>
		/// Shortcut the copy triggered.
		/// </summary>
		private void OnCopyTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			main_window.TriggerDataGridCopy();
		}

		/// <summary>
		/// Shortcut the paste triggered.
		/// </summary>
		private void OnPasteTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			main_window.TriggerDataGridPaste();
		}

		/// <summary>
		/// Shortcut the publish triggered.
		/// </summary>
		private void OnPublishTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			// The selected items are passed on with a null argument.
			main_window.AddSelectedItemsToSocialMedia(null);
		}

		/// <summary>
		/// Shortcut the grab triggered.
		/// </summary>
		private void OnGrabTriggered(object sender, ShortcutEventArgs e)
		{
			m_Parent.GrabStill();
		}

		/// <summary>
		/// Shortcut the goto clip triggered.
		/// </summary>
		private void OnGotoClipTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			main_window.GoToClipNumber();
		}

		/// <summary>
		/// Shortcut the goto angle triggered.
		/// </summary>
		private void OnGotoAngleTriggered(object sender, ShortcutEventArgs e)
		{
			if (!(e.Value is int))
			{
				return;
			}
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			OutputModel.Mode playback_state = m_Parent.Model.Output(m_Parent.Model.ActiveOutput).ActiveMode;
			PlaybackController playa = m_Parent.GetActivePlaya();
			// Whether a clip was playing is recorded before the angle switch, which may interrupt
			// it.
			bool is_playing_clip = playback_state == OutputModel.Mode.eClips && playa.IsPlaying();
			bool is_angle_cue = e.ShortcutName.EndsWith(@"cue");
			// Angle buttons are 1-based and the window expects 0-based, so 1 selects angle 0.
			int new_angle = (int)(e.Value) - 1;
			main_window.SwitchClipAngle(new_angle, is_angle_cue);
			if (is_playing_clip == true)
			{
				// A clip that was playing is resumed on the new angle.
				playa.Play(false);
			}
		}

		/// <summary>
		/// Shortcut the go to angle offset triggered.
		/// </summary>
		private void OnGoToAngleOffsetTriggered(object sender, ShortcutEventArgs e)
		{
			if (!(e.Value is int))
			{
				return;
			}
			int angle_offset = (int)e.Value;
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			main_window.AdjustCurrentAngleByOffset(angle_offset);
		}

		/// <summary>
		/// Shortcut the search triggered.
		/// </summary>
		private void OnSearchTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			main_window.ShowSearchResults(true);
		}

		/// <summary>
		/// Shortcut the DSK transition triggered.
		/// </summary>
		private void OnDskTransitionTriggered(object sender, ShortcutEventArgs e)
		{
			int output_index = m_Parent.Model.ActiveOutput;
			string shortcut_name = e.ShortcutName;
			// The name's suffix chooses the second argument of FadeOnDSK; other names are ignored.
			if (shortcut_name.EndsWith(@"auto"))
			{
				m_Parent.TheApp.Controller.GetSwitcherConfig().FadeOnDSK(output_index, true);
				return;
			}
			if (shortcut_name.EndsWith(@"take"))
			{
				m_Parent.TheApp.Controller.GetSwitcherConfig().FadeOnDSK(output_index, false);
				return;
			}
		}

		/// <summary>
		/// Shortcut the left, up, right, down and select triggered.
		/// </summary>
		private void OnNavigationTriggered(object sender, ShortcutEventArgs e)
		{
			if (!(e.Value is int))
			{
				return;
			}
			int new_navigation_index = (int)e.Value;
			// The "-sel" variant holds Shift so the move extends the selection.
			ModifierKeys modifiers = e.ShortcutName.EndsWith(@"sel") ? ModifierKeys.Shift : ModifierKeys.None;
			// Indices 0..3 map to Left, Up, Right and Down; anything else is ignored.
			Key[] nav_keys = new Key[] { Key.Left, Key.Up, Key.Right, Key.Down };
			if (new_navigation_index < 0 || new_navigation_index >= nav_keys.Length)
			{
				return;
			}

			UiUtils.SendKeys(modifiers, nav_keys[new_navigation_index]);
		}

		/// <summary>
		/// Shortcut the group states changed.
		/// </summary>
		private void OnGroupStatesChanged(object sender, ShortcutEventArgs e)
		{
			if (!(e.Value is int))
			{
				return;
			}
			// The group is the text before the last hyphen: "digit-states" gives "digit". Only
			// groups registered in the constructor pass the check below.
			int hyphen_index = e.ShortcutName.LastIndexOf('-');
			if (hyphen_index < 0)
			{
				return;
			}
			string group_name = e.ShortcutName.Substring(0, hyphen_index);
			if (false == m_GroupStates.ContainsKey(group_name) ||
				false == m_RepeatableStates.ContainsKey(group_name))
			{
				return;
			}
			// The shortcut to fire is the name without its "-states" suffix.
			string base_shortcut_name = e.ShortcutName.Substring(0, e.ShortcutName.Length - @"-states".Length);
			// The int's four bytes become 32 bits, bit i standing for button i, in the byte order
			// BitConverter uses on this platform.
			BitArray new_state = new BitArray(BitConverter.GetBytes((int)e.Value));
			// Example: a previous 0b0101 and a new 0b0110 give a release at bit 0 and a press at
			// bit 1; bit 2 is unchanged.
			foreach (ButtonStatus button in (GetButtonsChanged(m_GroupStates[group_name], new_state)))
			{
				// In repeatable groups a press starts a repeater and a release stops it, with the
				// button position as the value.
				if(m_RepeatableStates[group_name])
				{
					switch(button.State)
					{
						case ButtonState.Pressed:
							StartRepeatingShortcut(base_shortcut_name, button.Position);
							break;
						case ButtonState.Released:
							StopRepeatingShortcut(base_shortcut_name, button.Position);
							break;
					}
					continue;
				}
				// In one-shot groups only presses fire the base shortcut with the position;
				// releases are ignored.
				if (button.State == ButtonState.Pressed)
				{
					ShortcutEventArgs e2 = new ShortcutEventArgs();
					e2.Value = button.Position;
					Shortcuts.GetShortcuts().TriggerShortcut(base_shortcut_name, e2);
				}
			}
			// Only allow one group of the select/transition group to drive the digits repeatable at a time
			if(base_shortcut_name == ms_SelectTransitionGroupName)
			{
				// Clearing the other group's snapshot makes its next report count every set bit as
				// a fresh press.
				m_GroupStates[ms_DigitsGroupName] = null;
				StopRepeatingShortcut(ms_DigitsGroupName);
			}
			else if(base_shortcut_name == ms_DigitsGroupName)
			{
				m_GroupStates[ms_SelectTransitionGroupName] = null;
			}
			// Stored after the diff; GetButtonsChanged has already altered the old snapshot in
			// place.
			m_GroupStates[group_name] = new_state;
		}
		
		/// <summary>
		/// Shortcut the tab navigation triggered.
		/// </summary>
		private void OnTabNavigationTriggered(object sender, ShortcutEventArgs e)
		{
			if (!(e.Value is int))
			{
				return;
			}
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			// 0 steps back and any other value steps forward.
			int new_index_delta = ((int)e.Value == 0 ? -1 : 1);
			OutputModel output_model = m_Parent.Model.Output(m_Parent.Model.ActiveOutput);
			OutputModel.Mode play_back_mode = output_model.ActiveMode;
			IList bank_collections = null;
			object output_selected_model = null;
			if (play_back_mode == OutputModel.Mode.eClips)
			{
				bank_collections = m_Parent.Model.Clips;
				output_selected_model = output_model.Clips;
			}
			else if (play_back_mode == OutputModel.Mode.ePlaylist)
			{
				bank_collections = m_Parent.Model.Playlists;
				output_selected_model = output_model.Playlist;
			}
			if (bank_collections == null || output_selected_model == null)
			{
				return; // for live mode
			}
			int original_index = bank_collections.IndexOf(output_selected_model);
			int new_index;
			// If the current page is not in the list, the first page is chosen.
			if (original_index < 0)
			{
				new_index = 0;
			}
			else
			{
				if (ms_WrapTabNavigation)
				{
					new_index = ((original_index + new_index_delta) % bank_collections.Count + bank_collections.Count) % bank_collections.Count;
				}
				else
				{
					new_index = original_index + new_index_delta;
				}
			}

			// Stepping past either end in clips mode while the search tab is not shown opens the
			// search results instead.
			if (new_index > bank_collections.Count - 1 || new_index < 0)
			{
				if (!main_window.IsSearchTabChecked[m_Parent.Model.ActiveOutput] && play_back_mode == OutputModel.Mode.eClips)
				{

					main_window.ShowSearchResults(false);
					return;
				}
			}

			// Leaving the search tab goes to the last page when stepping back or the first when
			// stepping forward; with 5 pages that is page 4 or 0.
			if (main_window.IsSearchTabChecked[m_Parent.Model.ActiveOutput] == true && play_back_mode == OutputModel.Mode.eClips)
			{
				new_index = new_index_delta < 0 ? bank_collections.Count - 1 : 0;
				main_window.IsSearchTabChecked[m_Parent.Model.ActiveOutput] = false;
				main_window.RefreshClipsTabStates();
			}

			// In playlist mode an out-of-range step simply does nothing.
			if (new_index < 0 || new_index > bank_collections.Count - 1)
			{
				return;
			}
			if (play_back_mode == OutputModel.Mode.eClips)
			{
				output_model.Clips = m_Parent.Model.Clips[new_index];
			}
			else if (play_back_mode == OutputModel.Mode.ePlaylist)
			{
				output_model.Playlist = m_Parent.Model.Playlists[new_index];
			}
		}

		/// <summary>
		/// Shortcut the tag tab navigation triggered.
		/// </summary>
		private void OnTagTabNavigationTriggered(object sender, ShortcutEventArgs e)
		{
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			if (!(e.Value is int))
			{
				return;
			}
			int new_index_delta = ((int)e.Value == 0 ? -1 : 1);
			IList collections = m_Parent.Model.TagsCollection;
			object selected = main_window.CurrentTag;
			int original_index = collections.IndexOf(selected);
			int new_index;
			if (original_index < 0)
			{
				new_index = 0;
			}
			else
			{
				if(ms_WrapTagTabNavigation)
				{
					// Wrap formula: with 3 tags, index 0 stepping back gives (-1 % 3 + 3) % 3 = 2,
					// and index 2 stepping forward gives 0.
					new_index = ((original_index + new_index_delta) % collections.Count + collections.Count) % collections.Count;
				}
				else
				{
					new_index = Math.Max(0, Math.Min((original_index + new_index_delta), collections.Count - 1));
				}
			}
			main_window.CurrentTag = m_Parent.Model.TagsCollection[new_index];
		}

		/// <summary>
		/// Goto clip helper
		/// </summary>
		private void GotoClip(bool next)
		{
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			OutputModel output_model = m_Parent.Model.Output(m_Parent.Model.ActiveOutput);
			PlaybackController playa = m_Parent.GetActivePlaya();
			bool is_sync = m_Parent.Model.SynchronizedOutputs;
			if (is_sync)
			{
				bool all_playlists = true;
				// The assignment in the update clause runs before the increment, so each output is
				// checked in order and the loop stops at the first one not in playlist mode;
				// all_playlists stays true only if every output is a playlist.
				for (int offset = 0; all_playlists && offset < m_Parent.Model.NumOutputs; all_playlists = m_Parent.Model.Output(offset).ActiveMode == OutputModel.Mode.ePlaylist, ++offset)
				{ }
				if (all_playlists)
				{
					m_Parent.SkipAll(next);
					return;
				}
			}
			else if (output_model.ActiveMode == OutputModel.Mode.ePlaylist)
			{
				playa.Skip(next);
				return;
			}
			// Past this point the synchronized outputs are not all playlists, or the active output
			// is not a playlist.
			int new_search_index_delta = next ? 1 : -1;
			for (int offset = 0; offset < m_Parent.Model.NumOutputs; ++offset)
			{
				OutputModel output = m_Parent.Model.Output(offset);
				PlaybackController playback = m_Parent.Playa(offset);
				// Captured before stopping, so playback resumes only if the output was really
				// playing.
				bool playa_ready_for_play = playback.IsPlaying() && playback.ShouldBePlaying;
				// With sync every output moves; otherwise only the active one.
				if (is_sync || offset == m_Parent.Model.ActiveOutput)
				{
					if (output.ActiveMode == OutputModel.Mode.eClips && main_window.IsSearchTabChecked[offset] == false)
					{
						Clip current_clip;
						int selected_angle;
						int current_clip_idx = m_Parent.Ops.FindClipOnOutput(output.Clips, offset, out current_clip, out selected_angle);
						if (current_clip != null)
						{
							// The output is stopped before the new clip is rendered.
							playback.Stop();
							//for go back more than 3 seconds, seek to clip in to a non native clip so you are restarting and not skipping the previous clip
							if (next == false && (output.HUD.CurrentItemTimecode - current_clip.InTC) >= 3.0)
							{
								// Native clips are rendered and seeked to their IN point, and
								// other clips are rendered from their start.
								if (current_clip.IsNative) { playback.RenderClipAndSeek(current_clip, selected_angle, current_clip.InTC); } else { playback.RenderClip(current_clip, selected_angle); }
								if (playa_ready_for_play)
								{
									playback.Play(false);
								}
								if (offset == m_Parent.Model.ActiveOutput)
								{
									main_window.SelectClip(current_clip, selected_angle >= 0 ? selected_angle : 0);
								}
							}
							else
							{
								current_clip_idx += new_search_index_delta;
								// There is no wrap: stepping off the first or last clip leaves the
								// output stopped.
								if (0 <= current_clip_idx && current_clip_idx < output.Clips.Count)
								{
									Clip new_clip = output.Clips[current_clip_idx];
									// A native clip with no chosen angle uses angle 0, and a
									// non-native clip uses -1.
									if (new_clip.IsNative && selected_angle < 0)
									{
										selected_angle = 0;
									}
									else if (!new_clip.IsNative)
									{
										selected_angle = -1;
									}
									playback.RenderClip(new_clip, selected_angle);
									if (playa_ready_for_play)
									{
										playback.Play(false);
									}
									if (offset == m_Parent.Model.ActiveOutput)
									{
										// Only the active output's selection in the window follows
										// the move.
										main_window.SelectClip(new_clip, selected_angle >= 0 ? selected_angle : 0);
									}
								}
							}
						}
					}
					else if(output.ActiveMode == OutputModel.Mode.ePlaylist)
					{
						playback.Skip(next);
					}
					else if (main_window.IsSearchTabChecked[offset] == true)
					{
						CompositeCollectionEx<ClipsModel, Clip> clip_search_collection = main_window.GetSearchCollection(offset);
						if (clip_search_collection != null)
						{
							playback.Stop();
							// The search results are navigated through their default collection
							// view.
							System.ComponentModel.ICollectionView clip_search_collection_view = CollectionViewSource.GetDefaultView(clip_search_collection);
							if (clip_search_collection_view != null)
							{
								int selected_search_angle;
								Clip current_clip = m_Parent.Ops.FindSearchClipOnOutput(clip_search_collection, offset, out selected_search_angle);
								if (current_clip != null)
								{
									//for go back more than 3 seconds, seek to clip in to a non native clip so you are restarting and not skipping the previous clip
									if (next == false && (output.HUD.CurrentItemTimecode - current_clip.InTC) >= 3.0)
									{
										if (current_clip.IsNative) { playback.RenderClipAndSeek(current_clip, selected_search_angle, current_clip.InTC); } else { playback.RenderClip(current_clip, selected_search_angle); }
										if (playa_ready_for_play)
										{
											playback.Play(false);
										}
										if (offset == m_Parent.Model.ActiveOutput)
										{
											main_window.SelectClip(current_clip, selected_search_angle >= 0 ? selected_search_angle : 0);
										}
									}
									else
									{
										// The view is moved to the current clip and then stepped;
										// beyond either end CurrentItem becomes null, so nothing
										// is rendered and the output stays stopped.
										clip_search_collection_view.MoveCurrentTo(current_clip);
										if (next)
										{
											clip_search_collection_view.MoveCurrentToNext();
										}
										else
										{
											clip_search_collection_view.MoveCurrentToPrevious();
										}
										Clip new_clip = clip_search_collection_view.CurrentItem as Clip;
										if (new_clip != null)
										{
											if (new_clip.IsNative && selected_search_angle < 0)
											{
												selected_search_angle = 0;
											}
											else if (!new_clip.IsNative)
											{
												selected_search_angle = -1;
											}
											playback.RenderClip(new_clip, selected_search_angle);
											if (playa_ready_for_play)
											{
												playback.Play(false);
											}
											if (offset == m_Parent.Model.ActiveOutput)
											{
												main_window.SelectClip(new_clip, selected_search_angle >= 0 ? selected_search_angle : 0);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Goto clip helper
		/// </summary>
		private void GotoEndPoint(bool next)
		{
			MainWindow main_window = Application.Current.MainWindow as MainWindow;
			if (main_window == null)
			{
				return;
			}
			OutputModel output_model = m_Parent.Model.Output(m_Parent.Model.ActiveOutput);
			PlaybackController playa = m_Parent.GetActivePlaya();
			bool is_sync = m_Parent.Model.SynchronizedOutputs;
			for (int offset = 0; offset < m_Parent.Model.NumOutputs; ++offset)
			{
				OutputModel output = m_Parent.Model.Output(offset);
				PlaybackController playback = m_Parent.Playa(offset);
				// Any output that is playing and meant to be playing ends the whole operation at
				// this point in the loop.
				if (playback.IsPlaying() && playback.ShouldBePlaying)
				{
					return;
				}
				if (is_sync || offset == m_Parent.Model.ActiveOutput)
				{
					if (output.ActiveMode == OutputModel.Mode.eClips)
					{
						Clip current_clip;
						int selected_angle;
						m_Parent.Ops.FindClipOnOutput(output.Clips, offset, out current_clip, out selected_angle);
						if (current_clip == null)
						{
							return;
						}
						// The previous direction seeks to the clip's IN point and the next
						// direction to its OUT point.
						if (next == false)
						{
							playback.RenderClipAndSeek(current_clip, selected_angle, current_clip.InTC);
							if (offset == m_Parent.Model.ActiveOutput)
							{
								main_window.SelectClip(current_clip, selected_angle >= 0 ? selected_angle : 0);
							}
						}
						else
						{
							playback.RenderClipAndSeek(current_clip, selected_angle, current_clip.OutTC);
							if (offset == m_Parent.Model.ActiveOutput)
							{
								main_window.SelectClip(current_clip, selected_angle >= 0 ? selected_angle : 0);
							}
						}
					}
					else if(output.ActiveMode == OutputModel.Mode.ePlaylist)
					{
						PlayListItem loop_item = null;
						// The loop keeps the last playlist item that is on this output.
						for (int plst_idx = 0; plst_idx < output.Playlist.Count; ++plst_idx)
						{
							PlayListItem plst_item = output.Playlist[plst_idx];
							if (plst_item.IsOnOutput(offset))
							{
								loop_item = plst_item;
							}
						}
						if (loop_item != null)
						{
							// The direction flag is passed on to the seek along with the item's
							// index.
							playback.SeekToPlaylistItem(output.Playlist.IndexOf(loop_item), next);
						}
					}
				}
			}
		}

		/// <summary>
		/// Shortcut the goto previous clip triggered.
		/// </summary>
		private void OnGotoPrevClipTriggered(object sender, ShortcutEventArgs e)
		{
			GotoClip(/* next = */ false);
		}

		/// <summary>
		/// Shortcut the goto next clip triggered.
		/// </summary>
		private void OnGotoNextClipTriggered(object sender, ShortcutEventArgs e)
		{
			GotoClip(/* next = */ true);
		}

		/// <summary>
		/// Shortcut the goto in point triggered.
		/// </summary>
		private void OnGotoInPointTriggered(object sender, ShortcutEventArgs e)
		{
			GotoEndPoint(/* next = */ false);
		}

		/// <summary>
		/// Shortcut the goto out point triggered.
		/// </summary>
		private void OnGotoOutPointTriggered(object sender, ShortcutEventArgs e)
		{
			GotoEndPoint(/* next = */ true);
		}

		/// <summary>
		/// Shortcut the Change input types triggered.
		/// </summary>
		private void ChangeInputTypes(int typeNum, bool video)
		{
			if (m_Parent.Model.Recording == true)
			{
				return;
			}
		}

		/// <summary>
		/// Shortcut the Change input types triggered.
		/// </summary>
		private void OnBulkChangeVideoTypesTriggered(object sender, ShortcutEventArgs e)
		{
			// CLIP INPUT TYPE CHANGE 
			KeyConverter KeyConvert = new KeyConverter();
			// KeyConverter turns the event value, such as a key name string, into a Key; keys not
			// in m_BulkChangeKeys are ignored.
			Key key = (Key)KeyConvert.ConvertFrom(e.Value);
			// find array index
			int kindex = m_BulkChangeKeys.IndexOf(key);
			if (kindex < 0)
			{
				return;
			}
			ChangeInputTypes(kindex, true);
		}

		/// <summary>
		/// Shortcut the Change input types triggered.
		/// </summary>
		private void OnBulkChangeAudioTypesTriggered(object sender, ShortcutEventArgs e)
		{
			// CLIP INPUT TYPE CHANGE 
			KeyConverter KeyConvert = new KeyConverter();
			// Same conversion as the video variant; the false flag selects audio.
			Key key = (Key)KeyConvert.ConvertFrom(e.Value);
			// find array index
			int kindex = m_BulkChangeKeys.IndexOf(key);
			if (kindex < 0)
			{
				return;
			}
			ChangeInputTypes(kindex, false);
		}

		/// <summary>
		/// Buttons the changed.
		/// </summary>
		private List<ButtonStatus> GetButtonsChanged(BitArray prevState, BitArray currState)
		{
			List<ButtonStatus> results = new List<ButtonStatus>();
			// A null current state yields no changes.
			if(currState == null)
			{
				return results;
			}
			if(prevState == null)
			{
				// A null previous state is treated as all released, so every set bit counts as a
				// press.
				prevState = new BitArray(currState.Count, false);
			}
			// BitArray.Xor changes prevState in place and returns it, so a snapshot the caller
			// passed in is overwritten here.
			BitArray changed_positions = prevState.Xor(currState);
			for(int i = 0; i < changed_positions.Count; ++i)
			{
				if(changed_positions[i])
				{
					ButtonStatus button;
					button.Position = i;
					// A changed bit that is now set is a press; one that is now clear is a
					// release.
					button.State = (currState[i]) ? ButtonState.Pressed : ButtonState.Released;
					results.Add(button);
				}
			}
			return results;
		}

		/// <summary>
		/// Fires a shortcut once and then keeps re-firing it through a ShortcutRepeater until a
		/// matching stop call.
		/// </summary>
		private void StartRepeatingShortcut(string shortcutName, object value)
		{
			// Nothing happens if a repeater for this name already has this value or a null value.
			if(m_Repeaters.Exists(r => r.Name == shortcutName && (r.Value == null || r.Value.Equals(value))))
			{
				return;
			}
			ShortcutEventArgs args = new ShortcutEventArgs();
			args.Value = value;
			ShortcutRepeater repeater = new ShortcutRepeater(shortcutName, args, ms_RepeatingShortcutDelay, ms_RepeatingShortcutSpeed);
			// The repeater is added before the first trigger, so a handler that re-enters this
			// method for the same name and value during that trigger finds it and returns.
			m_Repeaters.Add(repeater);
			// Fires once immediately; the repeater was built with the keyboard-delay and
			// repeat-rate timings.
			Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutName, args);
			repeater.Start();
		}

		private void StopRepeatingShortcut(string shortcutName, object value)
		{
			// FindAll returns a separate list, so removing from m_Repeaters inside the loop does
			// not disturb it; repeaters with a null value also match.
			foreach(ShortcutRepeater repeater in m_Repeaters.FindAll(r => r.Name == shortcutName && (r.Value == null || r.Value.Equals(value))))
			{
				repeater.Cancel();
				repeater.Dispose();
				m_Repeaters.Remove(repeater);
			}
		}

		private void StopRepeatingShortcut(string shortcutName)
		{
			// Stops every repeater with this name, whatever its value.
			foreach(ShortcutRepeater repeater in m_Repeaters.FindAll(r => r.Name == shortcutName))
			{
				repeater.Cancel();
				repeater.Dispose();
				m_Repeaters.Remove(repeater);
			}
		}

		/// <summary>
		/// Euclid's algorithm. The sign of the result follows C#'s remainder, so (-150, 100)
		/// returns -50 and callers take the absolute value; with b = 100 the result is never zero.
		/// </summary>
		private static int ComputeGCD(int a, int b)
		{
			while (b != 0)
			{
				int c = b;
				b = a % b;
				a = c;
			}
			return a;
		}

		private enum ButtonState : int
		{
			Pressed,
			Released
		}

		/// <summary>
		/// One change found by GetButtonsChanged: the bit index of the button and whether it is now
		/// pressed or released.
		/// </summary>
		private struct ButtonStatus
		{
			public int Position;
			public ButtonState State;
		}
	}
}
