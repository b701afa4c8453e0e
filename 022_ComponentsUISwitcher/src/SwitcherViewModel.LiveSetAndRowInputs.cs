/*
 * Handles a switcher pane's live set mode (a background that zooms and pans), its effect-audio
 * commands, switching between live set, DSK and background modes, and the mapping of row-input
 * shortcuts onto sources A to D. Most handlers write to the outgoing simulated input data between
 * SwitcherOutXmlMsg.BeginChanges and FinishChanges, raise TbarGrabbed through GrabTbar for
 * "background", and then call DeferSaveToPreset. UpdateMode picks the mode from the first live set
 * and DSK models and calls LiveSet_InfoChanged with null arguments to apply the live set config.
 * Audio load commands are cached in a static per-slot dictionary so RefreshEffectAudio can resend
 * them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using Components.UI.Controls;
using Components.UI.LiveSetControls;
using Versioning = Components.UI.Switcher.Entities.Versioning;
using Components.UI.LiveSetControls.Entities;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.Switcher.Models;
using Constants = Components.UI.Switcher.Interfaces.Constants;

namespace Components.UI.Switcher
{
	public sealed partial class SwitcherViewModel
	{
		#region Methods

		#region Private Methods

		/// <summary>
		/// Copies the PreViz pane's session into this pane. PrepareForPreViz supplies a task, and
		/// the load runs in its continuation only if the wait within _PreVizTime succeeds. With a
		/// view attached, the view reloads from PreViz: the first pane for main, the last
		/// otherwise. Without a view, the session XML is deserialized directly.
		/// </summary>
		internal void PreVizTAKE()
		{
			// A main pane does not take from PreViz while PreViz is in live set mode.
			if (IsMain && Switcher.PREVIZSwitcherVIewModel.SwitcherPaneMode == Constants.SwitcherConfigurationMode.LiveSet)
			{
				return;
			}
			// Set before preparing, so the flag covers the whole take. It is cleared only at the
			// end of the successful load branch.
			IsTakingFromPreViz = true;
			SwitcherViewModel ModelTarget = this;
			SwitcherViewModel ModelSource = Switcher.PREVIZSwitcherVIewModel;
			Task TaskToDoAfter = null;
			if (PrepareForPreViz(ModelTarget, ModelSource, out TaskToDoAfter, false) && TaskToDoAfter != null)
			{
				TaskToDoAfter.ContinueWith(
					(Task ant) =>
					{
						if (ant.Wait(_PreVizTime))
						{
							if (ConnectedToSwitcherView)
							{
								// The continuation runs on a thread-pool thread, so view work is
								// marshalled to the WPF dispatcher thread.
								Application.Current.Dispatcher.Invoke(new Action(() =>
								{
									if (IsMain)
									{
										Switcher.ListOfTheSwitcherViews.First<ISwticherViewPane>().LoadSession(SwitcherViewModel.LoadSwitcherXml.FromPreViz);
									}
									else
									{
										Switcher.ListOfTheSwitcherViews.Last<ISwticherViewPane>().LoadSession(SwitcherViewModel.LoadSwitcherXml.FromPreViz);
									}
								}));
							}
							else
							{
								XElement xePreVizSession = ModelSource.RetrieveSessionXml();
								// The retrieved root wraps the pane session, so its first child
								// element is what gets loaded. It is null when the root has no
								// children.
								xePreVizSession = xePreVizSession.Elements().FirstOrDefault<XElement>();
								// The source count is loaded before the dispatched
								// deserialization, which reads the same element.
								LoadSourceCount(xePreVizSession);
								Application.Current.Dispatcher.Invoke(new Action(() =>
								{
									DeSerialization(xePreVizSession, true, false);
									LoadExtraData4CompBinAliases(xePreVizSession);
								}));
							}
							IsTakingFromPreViz = false;
						}
					}
				);
			}
		}

		/// <summary>
		/// Resends the cached load command for each slot whose filename is non-empty. Slots last
		/// loaded with an empty or null filename are skipped.
		/// </summary>
		public static void RefreshEffectAudio()
		{
			foreach (int slot in _cachedAudioEffectLoadCommands.Keys)
			{
				string audioFile = _cachedAudioEffectLoadCommands[slot];
				if (!string.IsNullOrEmpty(audioFile))
				{
					// For slot 3 and file "a.wav" this gives <audio_effects_update><slot no="3"
					// filename="a.wav" /></audio_effects_update>.
					XElement value = new XElement("audio_effects_update", new XElement("slot", new object[] { new XAttribute("no", slot), new XAttribute("filename", audioFile) }));
					Switcher.SendFrmWrkCom3("audioeffects|1:command", value.ToString());
				}
			}
		}

		/// <summary>
		/// Sends an audio load for one slot and caches the filename for RefreshEffectAudio.
		/// </summary>
		public static void LoadEffectAudio(string audiofile, int slot)
		{
			// XAttribute rejects a null value, so null becomes empty. That sends an empty
			// filename, and the empty cache entry is then skipped on refresh.
			if (audiofile == null)
			{
				audiofile = string.Empty;
			}
			XElement value = new XElement("audio_effects_update", new XElement("slot", new object[] { new XAttribute("no", slot), new XAttribute("filename", audiofile) }));
			Switcher.SendFrmWrkCom3("audioeffects|1:command", value.ToString());
			_cachedAudioEffectLoadCommands[slot] = audiofile;
		}

		/// <summary>
		/// PreViz panes never play effect audio.
		/// </summary>
		public void PlayEffectAudio(int slot, bool reverse)
		{
			if (SwitcherPaneType == eSwitcherPaneType.PreViz)
			{
				return;
			}
			// Reverse audio uses a second bank of slots after the DSK count. With 4 DSKs, reverse
			// slot 2 becomes slot 6.
			if (reverse)
			{
				slot += Switcher.iTotalNumberOfDSKs;
			}
			XElement value = new XElement("audio_effects_play", new object[] { new XAttribute("no", slot), new XAttribute("play_rate", "1.0") });
			Switcher.SendFrmWrkCom3("audioeffects|1:command", value.ToString());
		}

		/// <summary>
		/// Stops a slot exactly as given. Unlike PlayEffectAudio, no reverse offset is added here.
		/// </summary>
		public void StopEffectAudio(int slot)
		{
			if (SwitcherPaneType == eSwitcherPaneType.PreViz)
			{
				return;
			}
			XElement value = new XElement("audio_effects_stop", new XAttribute("no", slot));
			Switcher.SendFrmWrkCom3("audioeffects|1:command", value.ToString());
		}

		/// <summary>
		/// Applies the first live set's config to the outgoing data. A null e marks the internal
		/// call from UpdateMode: auto is then cleared and hidden sources are not locked. A real
		/// event that changes the effect file marks the live set as manually loaded.
		/// </summary>
		internal void LiveSet_InfoChanged(object sender, EventArgs e)
		{
			if (SwitcherPaneMode != Constants.SwitcherConfigurationMode.LiveSet)
			{
				return;
			}
			LiveSetConfig info = TheSwitcherPaneData.LiveSet.First<LiveSetModel>().Info;
			if (info != null)
			{
				// Begin and finish are both inside the null check, so a null config sends nothing.
				SwitcherOutXmlMsg.BeginChanges();
				TheSwitcherPaneData.OutSimInpData.BCKDDefaultEffect = "zoom";
				if (SwitcherPaneMode != Constants.SwitcherConfigurationMode.LiveSet)
				{
					SwitcherPaneMode = Constants.SwitcherConfigurationMode.LiveSet;
				}
				if (TheSwitcherPaneData.OutSimInpData.BKGDTBarReverse)
				{
					TheSwitcherPaneData.OutSimInpData.BKGDTBarReverse = false;
				}
				// On a new effect file, both the outgoing and incoming effect are updated, the
				// pages are refreshed, and smoothing is zeroed on all four axes.
				if (!TheSwitcherPaneData.OutSimInpData.BCKDEffect.Equals(info.FilePath))
				{
					TheSwitcherPaneData.OutSimInpData.BCKDEffect = info.FilePath;
					TheSwitcherPaneData.IncSimInpData.BCKDEffect = info.FilePath;
					UpdateEffectBingPage();
					Switcher.UpdatePage();
					if (!TheSwitcherPaneData.OutSimInpData.BKGDTBarSmoothStr.Equals("0,0,0,0"))
					{
						TheSwitcherPaneData.OutSimInpData.BKGDTBarSmoothStr = "0,0,0,0";
					}
					if (e != null)
					{
						_manuallyLoadedNewLiveSet = true;
					}
				}
				if (e == null)
				{
					SetAUTOing(false);
				}
				TheSwitcherPaneData.ActualSourcesCount = info.SourcesCount;
				// Clamps the display count to the range MinLivesetSources to MaxLivesetSources,
				// while ActualSourcesCount keeps the config's raw value.
				TheSwitcherPaneData.SourcesCount = (info.SourcesCount < MinLivesetSources) ? MinLivesetSources : ((info.SourcesCount > Versioning.MaxLivesetSources) ? Versioning.MaxLivesetSources : info.SourcesCount);
				// A single-source live set pins source B to the column named "Black".
				if (TheSwitcherPaneData.ActualSourcesCount == 1)
				{
					TheSwitcherPaneData.OutSimInpData.SourceBSource = _columnList.GetColumnByName("Black").ColumnIndex.ToString();
				}
				// Locking runs only for event-driven calls made outside a preset load.
				if (!(TheSwitcherPaneData.IsLoadingPreset || e == null))
				{
					LockHiddenSourceCAndOrD();
				}
				// A config is legacy when its Version is null, "2" or "2.0". Legacy live sets
				// drive scalar T-bar fields, and newer ones drive four-value comma strings for
				// zoom, X, Y and a fixed fourth value.
				_isLiveSetLegacy = ((info.Version == null) || info.Version.Equals("2")) || info.Version.Equals("2.0");
				SwitcherOutXmlMsg.FinishChanges();
			}
		}

		/// <summary>
		/// Before all presets have loaded, this only mirrors the FX mix preset index into shortcut
		/// state. After loading finishes and while in live set mode, it drives the outgoing
		/// background T-bar toward the event's new scale and offset.
		/// </summary>
		internal void LivesetCntrlPresetChanged(object sender, LiveSetPresetChangedEventArgs e)
		{
			if (!Switcher.bLoadedAllSwitcherPreset)
			{
				shortCuts.SetState(ShortcutPrefix + "_set_mix_effect_bin_index", TheSwitcherPaneData.FXMIXModel.PresetIndex);
			}
			if (Switcher.bFinishedLoading)
			{
				if (SwitcherPaneMode != Constants.SwitcherConfigurationMode.LiveSet)
				{
					return;
				}
				SimulatedInputData theSimulatedInputData = null;
				SwitcherOutXmlMsg.BeginChanges();
				theSimulatedInputData = TheSwitcherPaneData.OutSimInpData;
				LiveSetConfig config = TheSwitcherPaneData.LiveSet.First<LiveSetModel>().Info;
				// A changed live set file also counts as a manual load, which snaps the first move
				// instead of smoothing it.
				if ((config != null) && !theSimulatedInputData.BCKDEffect.Equals(config.FilePath))
				{
					theSimulatedInputData.BCKDEffect = config.FilePath;
					_manuallyLoadedNewLiveSet = true;
				}
				// During a preset load, a tab change, or ME tab switching after all presets have
				// loaded, the batch is only finished and no move is sent or saved.
				if (((TheSwitcherPaneData.bLoadingLiveSetFromPreset || (LoadSwitcherXmlStatus == SwitcherViewModel.LoadSwitcherXml.FromTabChange)) || (Switcher.bLoadedAllSwitcherPreset && IsMETabIndexChanging)))
				{
					SwitcherOutXmlMsg.FinishChanges();
					if (_manuallyLoadedNewLiveSet)
					{
						_manuallyLoadedNewLiveSet = false;
					}
				}
				else
				{
					if (_isLiveSetLegacy)
					{
						// The legacy speed is the reciprocal of TransitionSpeed. A TransitionSpeed
						// of 0 yields infinity and takes the cut branch below.
						double InTransitionSpeed = 1.0 / TheSwitcherPaneData.LiveSet.First<LiveSetModel>().TransitionSpeed;
						double? newBKGDTBarSpeedDbl = null;
						// Dragging or tracking jumps straight to the position with zero speed and
						// no barrier. Smoothing is 2.0 when dragging and 1.0 when tracking.
						if (TheSwitcherPaneData.bDragModeEnabled || e.IsTracking)
						{
							theSimulatedInputData.BKGDTBarPositionDbl = new double?(e.NewScale);
							theSimulatedInputData.BKGDTBarSpeedDbl = new double?(0.0);
							theSimulatedInputData.BKGDTBarBarrierStr = "-1";
							theSimulatedInputData.BKGDTBarSmoothStr = TheSwitcherPaneData.bDragModeEnabled ? "2.0" : "1.0";
						}
						else if ((TheSwitcherPaneData.LiveSet.First<LiveSetModel>().TransitionSpeed == 0.0) || IsDoubleInfinity(InTransitionSpeed))
						{
							// Cut: the new position is applied at once with no smoothing.
							theSimulatedInputData.BKGDTBarPositionDbl = new double?(e.NewScale);
							theSimulatedInputData.BKGDTBarSpeedDbl = 0.0;
							theSimulatedInputData.BKGDTBarBarrierStr = "-1";
							theSimulatedInputData.BKGDTBarSmoothStr = "0.0";
						}
						else
						{
							// Animated move: the T-bar runs at the computed speed until it reaches
							// the barrier, which is the target scale.
							newBKGDTBarSpeedDbl = new double?(InTransitionSpeed);
							theSimulatedInputData.BKGDTBarSpeedDbl = newBKGDTBarSpeedDbl;
							theSimulatedInputData.BKGDTBarBarrierStr = e.NewScale.ToString();
							theSimulatedInputData.BKGDTBarSmoothStr = "2.0";
						}
						theSimulatedInputData.BKGDTBarAutoDirn = true;
					}
					else
					{
						// Per-axis speeds are scaled by the largest change, so all three axes
						// arrive together. For example, from z=1,x=0,y=0 to z=2,x=0.5,y=0 with
						// TransitionSpeed 2, the scale is 1*2=2, giving speeds 0.5, 0.25 and 0.
						double z = 0.0;
						double x = 0.0;
						double y = 0.0;
						z = TheSwitcherPaneData.IncSimInpData.BKGD_Z_TBarPositionDbl;
						x = TheSwitcherPaneData.IncSimInpData.BKGD_X_TBarPositionDbl;
						y = TheSwitcherPaneData.IncSimInpData.BKGD_Y_TBarPositionDbl;
						double newZ = e.NewScale;
						double newX = e.NewOffset.X;
						double newY = e.NewOffset.Y;
						double transitionSpeed = TheSwitcherPaneData.LiveSet.First<LiveSetModel>().TransitionSpeed;
						double deltaZ = newZ - z;
						double deltaX = newX - x;
						double deltaY = newY - y;
						transitionSpeed = (Math.Max(Math.Abs(deltaZ), Math.Max(Math.Abs(deltaX), Math.Abs(deltaY)))) * transitionSpeed;
						// When nothing moves and the scaled speed is 0, 0/0 gives NaN, which is
						// treated as 0. A non-zero change over 0 gives infinity and leads to the
						// cut branch.
						double speedZ = double.IsNaN(deltaZ / transitionSpeed) ? 0.0 : (deltaZ / transitionSpeed);
						double speedX = double.IsNaN(deltaX / transitionSpeed) ? 0.0 : (deltaX / transitionSpeed);
						double speedY = double.IsNaN(deltaY / transitionSpeed) ? 0.0 : (deltaY / transitionSpeed);
						if (TheSwitcherPaneData.bDragModeEnabled || e.IsTracking)
						{
							// With invariant culture this gives, for example,
							// "2.000,0.500,0.000,0.000". The fourth component is always 0.
							string InBKGD_NEW_TBarPositionStr = string.Format(CultureInfo.InvariantCulture, "{0:0.000},{1:0.000},{2:0.000},0.000", e.NewScale, e.NewOffset.X, e.NewOffset.Y);
							theSimulatedInputData.BKGDTBarPositionStr = InBKGD_NEW_TBarPositionStr;
							theSimulatedInputData.BKGDTBarSpeedDbl = new double?(0.0);
							theSimulatedInputData.BKGDTBarBarrierStr = "-1";
							// Smoothing is zero right after a manual live set load so the preview
							// snaps. Otherwise it is 2 per axis while dragging and 1 per axis
							// while tracking.
							theSimulatedInputData.BKGDTBarSmoothStr = _manuallyLoadedNewLiveSet ? "0,0,0,0" : (TheSwitcherPaneData.bDragModeEnabled ? "2,2,2,2" : "1,1,1,1");
							theSimulatedInputData.BKGDTBarAutoDirn = false;
							_isTrackingLiveSet = e.IsTracking;
							if (_manuallyLoadedNewLiveSet)
							{
								// After a manual load, the live set preview is also moved to the
								// new position.
								TheSwitcherPaneData.LiveSet.First<LiveSetModel>().SetPreview(e.NewScale, e.NewOffset.X, e.NewOffset.Y);
							}
						}
						else if (((transitionSpeed == 0.0) || IsDoubleInfinity(speedZ)) || (IsDoubleInfinity(speedX) || IsDoubleInfinity(speedY)))
						{
							LiveSetTBarCut(theSimulatedInputData, e.NewScale, e.NewOffset.X, e.NewOffset.Y);
						}
						else
						{
							// The speed and barrier strings use the same four-field layout. The
							// barrier is the target position, and auto direction lets the T-bar
							// run to it.
							string InBKGD_NEW_TBarSpeedStr = string.Format(CultureInfo.InvariantCulture, "{0:0.000},{1:0.000},{2:0.000},0.000", speedZ, speedX, speedY);
							string InBKGD_NEW_TBarBarrierStr = string.Format(CultureInfo.InvariantCulture, "{0:0.000},{1:0.000},{2:0.000},0.000", e.NewScale, e.NewOffset.X, e.NewOffset.Y);
							theSimulatedInputData.BKGDTBarSpeedStr = InBKGD_NEW_TBarSpeedStr;
							theSimulatedInputData.BKGDTBarBarrierStr = InBKGD_NEW_TBarBarrierStr;
							theSimulatedInputData.BKGDTBarSmoothStr = "2,2,2,2";
							theSimulatedInputData.BKGDTBarAutoDirn = true;
							GrabTbar(new List<string> { "background" });
						}
					}
					SwitcherOutXmlMsg.FinishChanges();
					// The manual-load flag applies to one move only and is cleared after the batch
					// is sent.
					if (_manuallyLoadedNewLiveSet)
					{
						_manuallyLoadedNewLiveSet = false;
					}
					DeferSaveToPreset();
				}
			}
		}

		/// <summary>
		/// Cuts the background T-bar to a position: speed 0, barrier "-1", zero smoothing and no
		/// auto direction. A null sid does nothing. Each field is assigned only when it differs
		/// from the cut value.
		/// </summary>
		internal void LiveSetTBarCut(SimulatedInputData sid, double NewScale, double NewOffsetX, double NewOffsetY)
		{
			if (sid != null)
			{
				string InBKGD_NEW_TBarPositionStr = string.Format(CultureInfo.InvariantCulture, "{0:0.000},{1:0.000},{2:0.000},0.000", NewScale, NewOffsetX, NewOffsetY);
				if (sid.BKGDTBarPositionStr.NotEquals(InBKGD_NEW_TBarPositionStr))
				{
					sid.BKGDTBarPositionStr = InBKGD_NEW_TBarPositionStr;
				}
				// Reading .Value requires BKGDTBarSpeedDbl to hold a value here; a null value
				// throws.
				if (sid.BKGDTBarSpeedDbl.Value != 0.0)
				{
					sid.BKGDTBarSpeedDbl = 0.0;
				}
				if (sid.BKGDTBarBarrierStr != "-1")
				{
					sid.BKGDTBarBarrierStr = "-1";
				}
				if (sid.BKGDTBarSmoothStr.NotEquals("0,0,0,0"))
				{
					sid.BKGDTBarSmoothStr = "0,0,0,0";
				}
				if (sid.BKGDTBarAutoDirn)
				{
					sid.BKGDTBarAutoDirn = false;
				}
				GrabTbar(new List<string> { "background" });
				Switcher.UpdatePage();
			}
		}

		/// <summary>
		/// Applies a new T-bar speed in live set mode only. Legacy live sets take the zoom speed
		/// alone. Newer ones take per-axis speeds, and their smoothing is passed 1/ZoomSpeed, which
		/// becomes infinity when ZoomSpeed is 0.
		/// </summary>
		public void LiveSet_TBarSpeedChanged(object sender, TBarSpeedChangedEventArgs e)
		{
			if (TheSwitcherPaneData.SwitcherPaneMode == Constants.SwitcherConfigurationMode.LiveSet)
			{
				SwitcherOutXmlMsg.BeginChanges();
				if (_isLiveSetLegacy)
				{
					TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl = e.ZoomSpeed;
					TheSwitcherPaneData.OutSimInpData.BKGDTBarSmoothStr = "2.0";
					TheSwitcherPaneData.OutSimInpData.BKGDTBarAutoDirn = false;
				}
				else
				{
					TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedStr = string.Format(CultureInfo.InvariantCulture, "{0:0.000},{1:0.000},{2:0.000},0.000", e.ZoomSpeed, e.PanXSpeed, e.PanYSpeed);
					TheSwitcherPaneData.OutSimInpData.SetBKGDTBarSmooth("2,2,2,2", new double?(1.0 / e.ZoomSpeed));
					TheSwitcherPaneData.OutSimInpData.BKGDTBarAutoDirn = false;
					if (e.IsHoloset)
					{
						// A holoset gets a barrier of 1000 on every axis.
						TheSwitcherPaneData.OutSimInpData.BKGDTBarBarrierStr = "1000.0,1000.0,1000.0,1000.0";
					}
					else
					{
						// The pan barrier signs follow the pan directions: PanXSpeed 0.2 and
						// PanYSpeed -0.1 give "1.1,1.500,-0.900,0.000". A speed of exactly 0
						// counts as negative.
						TheSwitcherPaneData.OutSimInpData.BKGDTBarBarrierStr = string.Format("1.1,{0:0.000},{1:0.000},0.000", ((e.PanXSpeed > 0.0) ? 1 : -1) * 1.5, ((e.PanYSpeed > 0.0) ? 1 : -1) * 0.9);
					}
				}
				SwitcherOutXmlMsg.FinishChanges();
				// The T-bar is grabbed only when a switcher view is attached.
				if (_connectedToSwitcherView)
				{
					GrabTbar(new List<string> { "background" });
				}
				DeferSaveToPreset();
			}
		}
		#endregion

		/// <summary>
		/// Raises TbarGrabbed with the delegate names. Any name containing '_' triggers a debugger
		/// break first, but the event is still raised. With no subscribers, nothing is raised.
		/// </summary>
		public void GrabTbar(List<string> delegates)
		{
			Func<string, bool> predicate = dsk => dsk.Contains('_');
			if (delegates.Any<string>(predicate))
			{
				Switcher.DebuggerBreak();
			}
			if (TbarGrabbed != null)
			{
				TbarGrabbedEventArgs e = new TbarGrabbedEventArgs(delegates);
				TbarGrabbed(this, e);
			}
		}

		public void OnNotifyViewToSave()
		{
			if (NotifyViewToSave != null)
			{
				NotifyViewToSave(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// With a view attached, the mode change is left to ModeChanged subscribers, and if there
		/// are none nothing happens. Without a view, UpdateMode runs directly.
		/// </summary>
		private void OnModeChanged()
		{
			if ((ModeChanged != null) && ConnectedToSwitcherView)
			{
				ModeChanged(this, EventArgs.Empty);
			}
			else if (!ConnectedToSwitcherView)
			{
				UpdateMode();
			}
		}

		/// <summary>
		/// Raised only when a view is attached and has subscribers.
		/// </summary>
		public void OnForcePresetSaveChanged()
		{
			if (ConnectedToSwitcherView && (ForcePresetSaveChanged != null))
			{
				ForcePresetSaveChanged(this, EventArgs.Empty);
			}
		}

		internal void OnSwitcherPaneModeChanged(SimulatedInputNumChangedEventArgs e)
		{
			if (SwitcherPaneModeChanged != null)
			{
				SwitcherPaneModeChanged(this, e);
			}
		}

		/// <summary>
		/// Recomputes the pane mode and reconfigures the outgoing background data inside one change
		/// batch. IsModeChanging is true while that batch is open.
		/// </summary>
		internal void UpdateMode()
		{
			SwitcherOutXmlMsg.BeginChanges();
			TheSwitcherPaneData.IsModeChanging = true;
			// Priority is an active first live set, then an active first DSK (Dsk mode), otherwise
			// Background.
			SwitcherPaneMode = TheSwitcherPaneData.LiveSet.First<LiveSetModel>().IsActive ? Constants.SwitcherConfigurationMode.LiveSet : ((!TheSwitcherPaneData.DSKs.First<DskModel>().IsActive) ? Constants.SwitcherConfigurationMode.Background : Constants.SwitcherConfigurationMode.Dsk);
			TheSwitcherPaneData.FXMIXModel.Mode = SwitcherPaneMode;
			SimulatedInputData theSimulatedInputData = null;
			theSimulatedInputData = TheSwitcherPaneData.OutSimInpData;
			if (SwitcherPaneMode == Constants.SwitcherConfigurationMode.LiveSet)
			{
				theSimulatedInputData.BCKDDefaultEffect = "zoom";
				// The null arguments take the internal path of LiveSet_InfoChanged.
				LiveSet_InfoChanged(null, null);
				theSimulatedInputData.BKGDTBarSwapAtEnd = false;
				if (Switcher.bFinishedLoading && !TheSwitcherPaneData.IsLoadingPreset)
				{
					// Previous row positioning is restored only once loading has finished and no
					// preset is loading.
					LoadRowOptPositioningPrevValues();
				}
			}
			else
			{
				// Outside live set mode only two sources are used.
				TheSwitcherPaneData.SourcesCount = 2;
				double? bKGDTBarPositionDbl = TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl;
				// If the incoming T-bar sits at the end (1.0), program and preview are swapped,
				// the T-bar is reset to 0, and a background_value of 0 is sent to macros.
				if (bKGDTBarPositionDbl.HasValue && (TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl == 1.0))
				{
					SwapProgPrevXML();
					theSimulatedInputData.BKGDTBarPositionDbl = 0.0;
					theSimulatedInputData.BKGDTBarSpeedDbl = 0.0;
					ShortcutEventArgs args = new ShortcutEventArgs();
					args.ShortcutName = SwitcherName.ToString() + "_background_value";
					args.Value = 0.0;
					shortCuts.SendShortcutToMacro(SwitcherName.ToString() + "_background_value", args);
				}
				theSimulatedInputData.BCKDDefaultEffect = "fade";
				if (!TheSwitcherPaneData.IsLoadingPreset)
				{
					IDsk dsk = TheSwitcherPaneData.DSKs.First<DskModel>();
					// The background effect follows the first DSK's transition. With no transition
					// effect, a non-blank current effect is cleared instead.
					if (dsk.Transition.EffectPath != null)
					{
						UpdateBKGDEffect(dsk.Transition.EffectPath, dsk.Transition.AudioPathFwd, dsk.Transition.AudioPathRev);
					}
					else if (TheSwitcherPaneData.OutSimInpData.BCKDEffect.IsNOTNullOrEmptyOrEmptySpace())
					{
						UpdateBKGDEffect(string.Empty, string.Empty, string.Empty);
					}
					if (Switcher.bLoadedAllSwitcherPreset)
					{
						bKGDTBarPositionDbl = theSimulatedInputData.BKGDTBarPositionDbl;
						// This is true when the position is null or non-zero, so the position is
						// reset to 0 unless it is already exactly 0.
						if (((bKGDTBarPositionDbl.GetValueOrDefault() == 0.0) ? !bKGDTBarPositionDbl.HasValue : true))
						{
							theSimulatedInputData.BKGDTBarPositionDbl = 0.0;
						}
					}
				}
				theSimulatedInputData.BKGDTBarSwapAtEnd = true;
				// Once loading has finished, the background is reset to fade with cut-style T-bar
				// settings, and non-main panes restore the default row positioning.
				if (Switcher.bFinishedLoading)
				{
					theSimulatedInputData.BKGDTBarSmoothStr = "0,0,0,0";
					theSimulatedInputData.BCKDDefaultEffect = "fade";
					theSimulatedInputData.BKGDTBarSwapAtEnd = true;
					theSimulatedInputData.BKGDTBarAutoDirn = false;
					theSimulatedInputData.BKGDTBarBarrierStr = "-1";
					if (!IsMain)
					{
						LoadRowOptPositioningDefaultValues();
					}
				}
			}
			LockHiddenSourceCAndOrD();
			ResetRowToggleABCD();
			SwitcherOutXmlMsg.FinishChanges();
			TheSwitcherPaneData.IsModeChanging = false;
			// Datalinks are refreshed for every index up to MaxLivesetSources, but only for panes
			// with a positive VirtualInputIndex.
			if (VirtualInputIndex > 0)
			{
				for (int i = 0; i < Versioning.MaxLivesetSources; i++)
				{
					UpdateSwitcherDatalink(i);
				}
			}
			// With no view attached, listeners are told the simulated input number instead.
			if (!ConnectedToSwitcherView)
			{
				OnSwitcherPaneModeChanged(new SimulatedInputNumChangedEventArgs(TheSwitcherPaneData.iSimulatedInputNumber));
			}
		}

		/// <summary>
		/// Once all presets are loaded and a Gemini is connected, the AC and BD row-toggle delegate
		/// flags are set to 1 for each delegated strip.
		/// </summary>
		public void ResetRowToggleABCD()
		{
			if (Switcher.bLoadedAllSwitcherPreset && Switcher.IsGeminiConnected)
			{
				MaMeGeminiDelegated.ForEach<string>(
					delegate(string strip)
					{
						shortCuts.SetState(strip + "_select_rowtoggle_ac_delegate_flags", 1);
						shortCuts.SetState(strip + "_select_rowtoggle_bd_delegate_flags", 1);
					}
				);
			}
		}

		/// <summary>
		/// Tracks which strips are delegated to this pane. A value containing this pane's
		/// ShortcutPrefix adds the strip, and any other non-empty value removes it. The strip is
		/// the shortcut name up to its first '_', so "m1_select_x" gives "m1". Empty values are
		/// ignored.
		/// </summary>
		private void OnGeminiStripDelegateStateChanged(object sender, FeedbackEventArgs e)
		{
			string str = (string)e.Value;
			if (!string.IsNullOrEmpty(str))
			{
				if (str.Contains(ShortcutPrefix))
				{
					MaMeGeminiDelegated.Add(e.ShortcutName.Split(new char[] { '_' }).FirstOrDefault<string>());
				}
				else
				{
					MaMeGeminiDelegated.Remove(e.ShortcutName.Split(new char[] { '_' }).FirstOrDefault<string>());
				}
			}
		}

		/// <summary>
		/// Sets Dsk mode, not Background, then runs the mode change and defers a save.
		/// </summary>
		private void SelectBackgroundModeHandler(ICommandState commandState)
		{
			SwitcherPaneMode = Constants.SwitcherConfigurationMode.Dsk;
			OnModeChanged();
			DeferSaveToPreset();
		}

		private void SelectEffectModeHandler(ICommandState commandState)
		{
			SwitcherPaneMode = Constants.SwitcherConfigurationMode.LiveSet;
			OnModeChanged();
			DeferSaveToPreset();
		}

		/// <summary>
		/// Only indices 0 (A) and 1 (B) are checked, and only a value that differs from the current
		/// outgoing source acts. A change to B also relocks hidden C/D and defers a save.
		/// </summary>
		internal void CheckIfNeedToUpdateOutgoingSourceAOrSourceB(string Value, int iSourceIndex)
		{
			SimulatedInputData sid = TheSwitcherPaneData.OutSimInpData;
			if ((iSourceIndex == 0) && !sid.SourceASource.Equals(Value))
			{
				UpdateSwitBtnStateAndColorGrp(iSourceIndex);
			}
			else if (((iSourceIndex == 1) && !sid.SourceBSource.Equals(Value)))
			{
				UpdateSwitBtnStateAndColorGrp(iSourceIndex);
				LockHiddenSourceCAndOrD();
				DeferSaveToPreset();
			}
		}

		/// <summary>
		/// Handles a row-input shortcut without recording undo. A null column does nothing. The
		/// save is deferred only after loading and when IgnoreSaving is false.
		/// </summary>
		private void ProcessRowInputShrCutChanged(string ShortcutName, string XASource, Column Col, bool IgnoreSaving)
		{
			if (Col != null)
			{
				ProcessRowInputShortcutChanged(ShortcutName, XASource, Col, false);
				if ((!IgnoreSaving && Switcher.bFinishedLoading))
				{
					DeferSaveToPreset();
				}
			}
		}

		/// <summary>
		/// Same as ProcessRowInputShrCutChanged, but with undo recording allowed.
		/// </summary>
		private void ProcessRowInputNamedShrCutChanged(string ShortcutName, string XASource, Column Col, bool IgnoreSaving)
		{
			if (Col != null)
			{
				ProcessRowInputShortcutChanged(ShortcutName, XASource, Col, true);
				if ((!IgnoreSaving && Switcher.bFinishedLoading))
				{
					DeferSaveToPreset();
				}
			}
		}

		/// <summary>
		/// Routes a row-input shortcut to an outgoing source and updates the button colour groups.
		/// Blank names return early. Non-main panes ignore virtual-input columns unless re-entrancy
		/// is enabled.
		/// </summary>
		private void ProcessRowInputShortcutChanged(string ShortcutName, string SourceName, Column Col, bool ProcessUndoRedo = true)
		{
			if (!(ShortcutName.IsNOTNullOrEmptyOrEmptySpace() && SourceName.IsNOTNullOrEmptyOrEmptySpace()))
			{
				return;
			}
			if (Col != null)
			{
				if ((!Versioning.ReEntrancy_Enabled && (IsMain == false)) && (Col.Type == Constants.ColumnType.VirtualInput))
				{
					return;
				}
				SwitcherOutXmlMsg.BeginChanges();
				SetSourceABCDOut(SourceName, Col.SwitcherModuleId);
				if ((!IsMain && !ConnectedToSwitcherView) && !MEsHaveNotBeenExpanded())
				{
					UpdateSwitcherButtonColorGroupInfo(ShortcutName, Col.SwitcherModuleId);
				}
				else if (MEsHaveNotBeenExpanded())
				{
					UpdateSwitcherButtonColorGroupInfo(ShortcutName, Col.SwitcherModuleId);
				}
				UpdateSwitcherButtonColorGroupInfo(ShortcutName, Col.SwitcherModuleId);
				SwitcherOutXmlMsg.FinishChanges();
				DeferSaveToPreset();
				// An undo step is recorded only for the main pane's source A with undo enabled,
				// and never while undoing, redoing, or loading or importing a preset.
				if (((((Versioning.SwitcherUndo && IsMain) && SourceName.Equals("source_a")) && ProcessUndoRedo) && (!Undoing && !Redoing)) && (!TheSwitcherPaneData.IsLoadingPreset && !TheSwitcherPaneData.IsImportingPreset))
				{
					// The ME state is captured now, so the queued delegate saves the state from
					// this moment rather than from when it later runs.
					Dictionary<XElement, XElement> MaMEPresetAndSimInpXML = GetMaMEsCurrentPresetState();
					SwitcherUndoRedoSaveMessages.Add(
						delegate
						{
							urss.URST = UndoRedoSaveState.UndoRedoSaveType.SaveA2;
							urss.SICT = SwitcherViewModel.SaveOriginatingFrom.MainSourceA;
							urss.PresetToSave = MaMEPresetAndSimInpXML;
						}
					);
					TriggerUndoRedoSaveAll();
				}
			}
		}

		/// <summary>
		/// True only after loading has finished, before the ME tab is first opened, and for the
		/// pane whose VirtualInputIndex is 1.
		/// </summary>
		private bool MEsHaveNotBeenExpanded()
		{
			return !Switcher.bMETabOpenedFirstTime && Switcher.bFinishedLoading && VirtualInputIndex == 1;
		}

		/// <summary>
		/// Writes a module id into the named outgoing source. Missing higher sources mirror lower
		/// ones: with MaxLivesetSources 2, B also fills C and D, and with 3, C also fills D. A
		/// blank name only breaks into the debugger, and look-ahead processing runs even when
		/// nothing changed.
		/// </summary>
		public void SetSourceABCDOut(string XASource, string SwitcherNum)
		{
			if (!XASource.IsNOTNullOrEmptyOrEmptySpace())
			{
				Switcher.DebuggerBreak();
			}
			SimulatedInputData theSimulatedInputData = TheSwitcherPaneData.OutSimInpData;
			if (XASource.Equals("source_a") && !theSimulatedInputData.SourceASource.Equals(SwitcherNum))
			{
				theSimulatedInputData.SourceASource = SwitcherNum;
				// A new source A ends any swap in progress.
				if (IsSwapping)
				{
					IsSwapping = false;
				}
			}
			else if (XASource.Equals("source_b") && !theSimulatedInputData.SourceBSource.Equals(SwitcherNum))
			{
				theSimulatedInputData.SourceBSource = SwitcherNum;
				if (Versioning.MaxLivesetSources == 2)
				{
					theSimulatedInputData.SourceCSource = SwitcherNum;
					theSimulatedInputData.SourceDSource = SwitcherNum;
				}
			}
			else if ((((XASource.Equals("source_c") && (Versioning.MaxLivesetSources != 2)) && !theSimulatedInputData.SourceCSource.Equals(SwitcherNum))))
			{
				theSimulatedInputData.SourceCSource = SwitcherNum;
				if (Versioning.MaxLivesetSources == 3)
				{
					theSimulatedInputData.SourceDSource = SwitcherNum;
				}
			}
			else if (((XASource.Equals("source_d") && (Versioning.MaxLivesetSources != 2)) && (Versioning.MaxLivesetSources != 3)) && !theSimulatedInputData.SourceDSource.Equals(SwitcherNum))
			{
				theSimulatedInputData.SourceDSource = SwitcherNum;
			}
			ProcessLookAheadCurrentDelegate();
		}
		#endregion
	}
}
