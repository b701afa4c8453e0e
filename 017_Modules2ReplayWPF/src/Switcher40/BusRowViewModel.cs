/*
 * Connects the input row of one switcher output to the shortcut system. The constructor attaches
 * handlers for input-number selection on the live, clip and playlist options, for the play
 * controls and for the skip controls. It also creates state binders that publish play, stop, speed
 * and the selected input back to the shortcuts. The select handlers write to the output model or
 * go through ClipPlaybackMonitor, and the play and skip handlers drive the output's
 * PlaybackController. Changes on the output model or its HUD funnel into RefreshView, so the
 * published state follows the model whatever started the change. Output index 0 uses the "prev"
 * prefix and any other index uses "prog".
 */
using System;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using Components.UI.Shortcuts;
using Components.UI.Macros;

namespace Modules2.Replay.WPF.Switcher40
{
	// ------------------------------------------------------
	// viewModel for the "Switch Input Rows" on S40 macro UI
	//
	public class BusRowViewModel
	{
		/// <summary>
		/// Each suffix becomes part of a shortcut name (group + suffix + SelectNumSuffix), and
		/// HandleSelectSourceInstNumShortcut tells the options apart by looking for "live", "clip"
		/// or "list" in that name.
		/// </summary>
		public static readonly string[] DelegateOptionSuffixes = { "_live", "_clip", "_list" };

		public
		BusRowViewModel (ViewModel parent, int outputIndex)
		{
			m_parent = parent;
			m_outputIndex = outputIndex;

			// Example: outputIndex 0 gives delegate_group "prev_input", so the live option listens
			// on "prev_input_live" followed by SelectNumSuffix.
			string shortcutPrefix = (outputIndex == 0) ? "prev" : "prog";			// is 0 preview or program output
			string delegate_group = shortcutPrefix+"_input";

			// input select
			//
			// listen to num keys
			Shortcuts shortcuts = Shortcuts.GetShortcuts ();	
			// The row delegate receives the same group and suffixes that the shortcut names below
			// are built from, so RefreshView can later name the active option as group + suffix.
			m_input_delegate = new RowInputDelegate (delegate_group, DelegateOptionSuffixes);

			for (int row_option = 0; row_option < DelegateOptionSuffixes.Length; row_option++)
				{
				string shortcut = delegate_group + DelegateOptionSuffixes [row_option] + RowInputDelegate.SelectNumSuffix;
				// One handler serves all three options; the suffix inside e.ShortcutName decides
				// which one fired.
				shortcuts.AttachToShortcut (shortcut, new EventHandler<ShortcutEventArgs> (HandleSelectSourceInstNumShortcut));
				}


			// listen to play controls
			string[] play_controls = { "_set_play_speed", "_stop", "_play" };

			for (int i = 0;  i < play_controls.Length;  i++)
				{
				string shortcut = shortcutPrefix + play_controls[i];
				// All three play controls share one handler, which tells them apart by whether a
				// value is carried and by the shortcut name.
				shortcuts.AttachToShortcut (shortcut, new EventHandler<ShortcutEventArgs> (HandlePlaySpeedShortcut));
				}


			// listen to skip controls
			shortcuts.AttachToShortcut (shortcutPrefix + "_skip_back", new EventHandler<ShortcutEventArgs> (HandleSkipShortcut));
			// Both skip shortcuts share one handler; a name containing "back" means backward and
			// anything else means forward.
			shortcuts.AttachToShortcut (shortcutPrefix + "_skip_forward", new EventHandler<ShortcutEventArgs> (HandleSkipShortcut));

			
			// These binders are only written by RefreshView; the selected-number binder uses the
			// group without an option suffix, so one state covers all three options.
			m_PlayState = new ShortcutStateBinder (shortcutPrefix + "_play");
			m_StopState = new ShortcutStateBinder (shortcutPrefix + "_stop");
			m_SetPlaySpeedState = new ShortcutStateBinder (shortcutPrefix + "_set_play_speed");
			m_InputNumSelectedState = new ShortcutStateBinder (delegate_group + RowInputDelegate.SelectNumSuffix);

			// Model changes from any source reach RefreshView through these two handlers, which
			// filter by property name.
			OutputModel outModel = m_parent.MainController.Model.Output (m_outputIndex);
			outModel.PropertyChanged += OutputModelPropertyChanged;
			outModel.HUD.PropertyChanged += HudModelPropertyChanged;

			// Each bus row builds its own monitor, and that monitor subscribes to every playback
			// controller it can find.
			m_clipPlayback = new ClipPlaybackMonitor (m_parent.MainController);
			}


		// ------------------------------------------------------
		// 
		private void
		HandleSelectSourceInstNumShortcut (object sender, ShortcutEventArgs e)
		{
			// Stays 0 when the value is neither an "input…" string nor an int, and 0 selects
			// nothing.
			int selected_inst_num = 0;
	
			// protect, if caught via function or macro, value maybe typed as string in form of "input1"s
			if (e.Value is string)
				{
				// extract the input number passed in shortcut
				string selected_input = (string)e.Value;
				// A string that does not start with "input" leaves the number at 0.
				if (selected_input.StartsWith ("input"))
					{
					// Example: "input3" becomes "3" after the replace, then 3, which selects
					// zero-based source 2.
					selected_inst_num = Convert.ToInt32 (selected_input.Replace ("input", ""));
					}
				}

			else if (e.Value.GetType() == typeof(int) || e.Value.GetType() == typeof(Int32))
				selected_inst_num = (int)e.Value;


			// make the Source selection
			if (0 < selected_inst_num)
				{
				// input selections are 1 based (0 means undefined) and their shortcuts pass value as a string in form of "input1"
				OutputModel outModel = m_parent.MainController.Model.Output (m_outputIndex);

				// The group prefix ("prev_input"/"prog_input") contains none of the three words,
				// so only the option suffix decides the branch.
				if (e.ShortcutName.Contains ("live"))
					{
					// remove 1 to make 0 based
					outModel.LiveCamera = selected_inst_num - 1;
					outModel.ActiveMode = OutputModel.Mode.eLive;
					}

				else if (e.ShortcutName.Contains ("clip"))
					{
					// remove 1 to make 0 based
					m_clipPlayback.RenderClipAngle( m_outputIndex, selected_inst_num - 1 );
					}

				else if (e.ShortcutName.Contains ("list"))
					{
					// playlist effectively is assigned by angle - but config at 1 based -> 0 based index will trip assert
					if (selected_inst_num <= m_parent.MainController.Model.Playlists.Count)
						outModel.Playlist = m_parent.MainController.Model.Playlists [selected_inst_num - 1];

					// The mode switches to playlist even when the number exceeds Playlists.Count;
					// in that case the output keeps its previous playlist.
					outModel.ActiveMode = OutputModel.Mode.ePlaylist;
					}
				}
			}

		// ------------------------------------------------------
		// 
		private void
		HandlePlaySpeedShortcut (object sender, ShortcutEventArgs e)
		{
			// Play controls are ignored while the output shows a live camera.
			if (m_parent.MainController.Model.Output (m_outputIndex).ActiveMode == OutputModel.Mode.eLive)
				return;

			PlaybackController playback = m_parent.MainController.Playa (m_outputIndex);
			// A carried value is unboxed as int and played with Play(false); with no value, the
			// shortcut name decides between stop and normal play.
			if (e.Value != null)
				{
				// will be 0 of non-zero
				int speed = (int)e.Value;
				playback.SetPlaySpeed (speed, 100);
				playback.Play (false);
				}
			else
				{
				// Without a value, any name containing "stop" stops playback; "_play", or a speed
				// shortcut with no value, falls through to normal play.
				if (e.ShortcutName.Contains ("stop") )		// kludge
					{
					playback.Stop();
					}
				else
					{
					// Normal play uses speed 1/1 and Play(true), unlike the valued branch above,
					// which passes false.
					playback.SetPlaySpeed (1, 1);
					playback.Play (true);
					}
				}
			}


		// ------------------------------------------------------
		// 
		private void
		HandleSkipShortcut (object sender, ShortcutEventArgs e)
		{
			// Skipping only applies when the output plays a playlist.
			if (m_parent.MainController.Model.Output (m_outputIndex).ActiveMode != OutputModel.Mode.ePlaylist)
				return;

			// Example: "prog_skip_forward" gives true and "prev_skip_back" gives false.
			bool forward = !e.ShortcutName.Contains ("back");
			m_parent.MainController.Playa (m_outputIndex).Skip (forward);
			}


		// ------------------------------------------------------
		// 
		public void
		OutputModelPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			// Only the three properties that RefreshView reads from the output model trigger a
			// refresh.
			if (e.PropertyName == "ActiveMode"  ||  e.PropertyName == "Playlist"  ||  e.PropertyName == "LiveCamera")
				RefreshView();
			}

		//
		public void
		HudModelPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			// HUD properties that change what RefreshView publishes: play state, speed and clip
			// angle.
			if ("PlaybackState" == e.PropertyName ||  "PlaybackSpeed" == e.PropertyName ||  "PlaybackCameraAngle" == e.PropertyName)
				RefreshView ();
			}

		// ------------------------------------------------------
		// 
		private void
		RefreshView ()
		{
			OutputModel outModel = m_parent.MainController.Model.Output (m_outputIndex);
			HeadsUpDisplayModel hudModel = outModel.HUD;

			// Stopped simply means not playing; the live case below clears both flags.
			bool isPlaying = (hudModel.PlaybackState == HeadsUpDisplayModel.PBStateEnum.ePlay);
			bool isStopped = !isPlaying;

			// These stay "undefined" when the mode matches none of the cases below.
			string delegate_option = "undefined";
			string selection_num =   "undefined";

			string prefix = (m_outputIndex == 0) ? "prev" : "prog";			// is 0 preview or program output

			switch (outModel.ActiveMode)
				{
					case OutputModel.Mode.eClips:
					case OutputModel.Mode.eDelayed:
						delegate_option = prefix + "_input_clip";
						// Zero-based angle to the one-based string form the select handler parses;
						// for example, angle 2 publishes "input3".
						selection_num = "input" + (hudModel.PlaybackCameraAngle+1);
						break;

					case OutputModel.Mode.ePlaylist:
						delegate_option = prefix + "_input_list";
						selection_num = "input" + (outModel.Playlist.ID+1);
						break;

					case OutputModel.Mode.eLive:
						delegate_option = prefix + "_input_live";
						selection_num = "input" + (outModel.LiveCamera+1);
						// A live feed shows neither play nor stop.
						isPlaying = isStopped = false;
						break;
				}

			// Speed is published times 100 and rounded; for example, PlaybackSpeed 0.756 gives
			// 75.6 + 0.5 = 76.1, which truncates to 76. When not playing it publishes 0.
			int playSpeed = isPlaying ?  (int)(100.0 * hudModel.PlaybackSpeed + 0.5)  :  0;

			m_PlayState.Set (isPlaying);
			m_StopState.Set (isStopped);
			m_SetPlaySpeedState.Set (playSpeed);

			// The option is set on the row delegate before the number is published through its
			// binder.
			m_input_delegate.SetDelegateOption(delegate_option);

			m_InputNumSelectedState.Set (selection_num);
			}


		// private vars
		private ClipPlaybackMonitor m_clipPlayback;
		private ViewModel m_parent;
		private int m_outputIndex;
		private RowInputDelegate m_input_delegate;
		private ShortcutStateBinder m_PlayState;
		private ShortcutStateBinder m_StopState;
		private ShortcutStateBinder m_SetPlaySpeedState;
		private ShortcutStateBinder m_InputNumSelectedState;
		}
	}
