/*
 * Runs a composition: it loads a saved XML preset from a comp bin file and animates the switcher's
 * background T-bar, source rows and DSK overlays from their current state to the saved one, then
 * waits for the motion to settle. LetTheGamesBegin marks the composition AutoStarted and passes
 * the file to LoadCompBinPositioningData2SourceB. That method writes speed, barrier and smoothing
 * values into the output SimulatedInputData inside a BeginChanges/FinishChanges batch. Each T-bar
 * change reported to TBarChanged schedules one deferred slot per bar, and those slots schedule
 * AutoingPosComplete. AutoingPosComplete resets automation smoothness and speed and moves the
 * status through AutoComplete and Finished back to None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.IO;

using Components.UI.Switcher.Startup;
using Components.UI.CG;
using Framework.UI;
using Components.UI.FileBrowsers;
using Components.UI.Controls;
using Framework.UI.Video;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;
using Components.UI.Styles;
using Components.UI.LiveSetControls;
using Components.UI.Switcher.Interfaces.Constants;
using Utilities.LiveSet.Compiler;
using Components.UI.Switcher.Entities.Animation;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Entities;

using Components.UI.WindowedControls;

namespace Components.UI.Switcher
{
	public class Compositions
	{
		#region Variable Members
		/// <summary>
		/// Set once in the constructor; supplies the pane data (composition speed, LiveSet, DSK
		/// kinds) and the T-bar grab call.
		/// </summary>
		ISwitcherViewModel iSwitModel = null;
		/// <summary>
		/// Root of the last comp bin file loaded; replaced on each load and read again for row
		/// options and DSK data.
		/// </summary>
		private XElement _xeCompBinItemPreset = null;
		private XElement _savedCurrentPresetStateWithNames = null;
        private XElement _savedCurrentPresetState = null;
		/// <summary>
		/// Output simulated input data taken from the pane at construction; every animation step
		/// writes its speed, barrier and smoothing values here.
		/// </summary>
		private SimulatedInputData _mameSimInpData = null;// MAMEIncSimInpData = _mameSimInpData.Twin;
		private CompositionEventArgs.CompositionAction _compositionActinStatus = CompositionEventArgs.CompositionAction.None;
		/// <summary>
		/// Pane mode captured when a composition starts; together with the file's mode it chooses
		/// between LiveSet and background T-bar animation.
		/// </summary>
		private SwitcherConfigurationMode SwitcherPaneMode = SwitcherConfigurationMode.Preset;//preset to compare for LiveSet
		/// <summary>
		/// Mode read from the loaded file: LiveSet when its configmode element says so, otherwise
		/// Dsk.
		/// </summary>
		private SwitcherConfigurationMode CompBinItemPresetSwitMode = SwitcherConfigurationMode.Preset;//fron xml file to compare for LiveSet
        /// <summary>
        /// Runs AutoingPosComplete; scheduled by the slots in DeferTBarPosChanged.
        /// </summary>
        private DeferredAction DeferAutomationPositions;
		/// <summary>
		/// One slot per bar: index 0 for background, 1 to 4 for DSK1 to DSK4, created in the
		/// constructor from the DSK count.
		/// </summary>
		private List<DeferredAction> DeferTBarPosChanged = new List<DeferredAction>();
        /// <summary>
        /// Set once in the constructor from the DSK count of the main or ME switcher; the reset and
        /// T-bar tracking code skips a DSK whose flag is false.
        /// </summary>
        private bool dsk1exist = false;
        private bool dsk2exist = false;
        private bool dsk3exist = false;
        private bool dsk4exist = false;
		/// <summary>
		/// Longest DSK positioning duration seen so far, used directly as the millisecond delay in
		/// TBarChanged; it starts at 0 and only grows.
		/// </summary>
		private double _tBarChangedTimeSpan = 0;
		#endregion

		#region Event Members
		/// <summary>
		/// These events are raised by the On... methods at the end of the class, always with a null
		/// sender.
		/// </summary>
		public event EventHandler<CompBinItemUpdateRequestEventArgs> CompBinItemUpdateRequestChanged = null;
		public event EventHandler OpenCompBinChanged = null;
		public event EventHandler CloseCompBinChanged = null;
		#endregion

		#region Properties
		/// <summary>
		/// Current state read through the output data's Twin; the animation methods take the
		/// current background X, Y and Z positions from it.
		/// </summary>
		public SimulatedInputData MAMEIncSimInpData
		{
			get
			{
				return _mameSimInpData.Twin;
			}
		}
		public bool IsCompositionActive 
		{
			get
			{
				// Any status except None, including Finished and Abort until ResetStatus runs,
				// counts as active.
				return CompositionActinStatus != CompositionEventArgs.CompositionAction.None;
			}
		}
		public CompositionEventArgs.CompositionAction CompositionActinStatus 
		{
			get
			{
				return _compositionActinStatus;
			}
			// Only a real change is pushed to the pane data's CompActStatus, and it is pushed
			// before the field is stored, so setting the same status twice does nothing.
			private set
			{
				if (_compositionActinStatus != value)
				{
					CompositionEventArgs.CompositionAction status = value;
					iSwitModel.TheSwitcherPaneData.CompActStatus = status;
					_compositionActinStatus = value;
				}
			}
		}
		/// <summary>
		/// All row flags are true after construction; a false flag keeps a LiveSet composition from
		/// animating that row's source (rows 1 to 4 map to source_a to source_d).
		/// </summary>
		public bool ApplyCompToRow1 { get; set; }
		public bool ApplyCompToRow2 { get; set; }
		public bool ApplyCompToRow3 { get; set; }
		public bool ApplyCompToRow4 { get; set; }
		/// <summary>
		/// DSK flags start true only for DSKs that exist; a false flag keeps that DSK's overlay
		/// from being animated.
		/// </summary>
		public bool ApplyCompToDsk1 { get; set; }
		public bool ApplyCompToDsk2 { get; set; }
		public bool ApplyCompToDsk3 { get; set; }
		public bool ApplyCompToDsk4 { get; set; }
		/// <summary>
		/// Saved preset snapshots exposed for other switcher code; this class only stores them.
		/// </summary>
		public XElement SaveCurrentPresetStateWithNames 
		{
			get
			{
				return _savedCurrentPresetStateWithNames;
			}
			internal set
			{
				_savedCurrentPresetStateWithNames = value;	
			}
		}
		public XElement SaveCurrentPresetState
		{
			get
			{
				return _savedCurrentPresetState;
			}
			internal set
			{
				_savedCurrentPresetState = value;
			}
		}
		#endregion

		/// <summary>
		/// Expects the view model's pane data and its OutSimInpData to be set already. Example: a
		/// main switcher with 2 DSKs gets 3 deferred slots (background, DSK1, DSK2), dsk1exist and
		/// dsk2exist true, and the DSK3 and DSK4 apply flags left false.
		/// </summary>
		internal Compositions(ISwitcherViewModel iSVM)
		{
			iSwitModel = iSVM;
			this.IsMain = iSwitModel.IsMain;
			_mameSimInpData = iSwitModel.TheSwitcherPaneData.OutSimInpData;
			DeferAutomationPositions = DeferredAction.Create(() => { AutoingPosComplete(); });
			ControlsHelper.ForEach(Enumerable.Range(0, 1 + (IsMain ? Switcher.iMain_num_dsks : Switcher.iME_num_dsks)),
				(dskIndex) =>
				{
					// When a slot fires, it schedules completion 1555.5 ms later through the
					// shared DeferAutomationPositions action.
					DeferTBarPosChanged.Add(DeferredAction.Create(() => { DeferAutomationPositions.Defer(TimeSpan.FromMilliseconds(1555.5)); }));
				});
            dsk1exist = IsMain ? Switcher.iMain_num_dsks > 0 : Switcher.iME_num_dsks > 0;
            dsk2exist = IsMain ? Switcher.iMain_num_dsks > 1 : Switcher.iME_num_dsks > 1;
            dsk3exist = IsMain ? Switcher.iMain_num_dsks > 2 : Switcher.iME_num_dsks > 2;
            dsk4exist = IsMain ? Switcher.iMain_num_dsks > 3 : Switcher.iME_num_dsks > 3;
            if (dsk1exist) ApplyCompToDsk1 = true;
            if (dsk2exist) ApplyCompToDsk2 = true;
            if (dsk3exist) ApplyCompToDsk3 = true;
            if (dsk4exist) ApplyCompToDsk4 = true;
            this.ApplyCompToRow1 = true;
			this.ApplyCompToRow2 = true;
			this.ApplyCompToRow3 = true;
			this.ApplyCompToRow4 = true;
		}
		private bool IsMain { get; set; }
		/// <summary>
		/// Entry point for an automatic composition. It starts only for a non-blank path to an
		/// existing file while output data is present. The status becomes AutoStarted before
		/// loading, so a failed load can put it back to None.
		/// </summary>
		internal void LetTheGamesBegin(string filePath)
		{
			if (filePath.IsNOTNullOrEmptyOrEmptySpace() && File.Exists(filePath) && _mameSimInpData != null)
			{
				CompositionActinStatus = CompositionEventArgs.CompositionAction.AutoStarted;
				SwitcherPaneMode = _mameSimInpData.SwitcherPaneMode;
				CompAutoStart(filePath);
			}
		}
		/// <summary>
		/// Manual start: forces a preset save first, then captures the pane mode and sets the
		/// status to Start; unlike LetTheGamesBegin it loads no file.
		/// </summary>
		internal void CompStart()
		{
			iSwitModel.OnForcePresetSaveChanged();
			SwitcherPaneMode = _mameSimInpData.SwitcherPaneMode;
			CompositionActinStatus = CompositionEventArgs.CompositionAction.Start;
		}
		internal void CompAutoStart(string filePath)
		{
			LoadCompBinPositioningData2SourceB(filePath);
		}
		/// <summary>
		/// Called from AutoingPosComplete once the bars have settled, so the per-bar automation
		/// speeds set for the animation are cleared.
		/// </summary>
		internal void CompAutoComplete()
		{
			CompositionActinStatus = CompositionEventArgs.CompositionAction.AutoComplete;
			LoadCompDataItemPreset();
		}
		internal void CompFinished()
		{
			CompositionActinStatus = CompositionEventArgs.CompositionAction.Finished;
			ResetCompAandB();
		}
		internal void ResetCompAandB()
		{
		}
		internal void ResetStatus()
		{
			CompositionActinStatus = CompositionEventArgs.CompositionAction.None;
		}
		/// <summary>
		/// Goes through Abort to None; a pending AutoingPosComplete then finds a status other than
		/// AutoStarted and does nothing.
		/// </summary>
		internal void CompAbort()
		{
			CompositionActinStatus = CompositionEventArgs.CompositionAction.Abort;
			ResetCompAandB();
			ResetStatus();
		}
		/// <summary>
		/// Reads the file and sets up every animation in one batch. If the file is not well-formed
		/// XML, is refused for its mode, or has no simulated_input data, the status is reset to
		/// None and nothing is animated. Completion is not triggered here; it comes only through
		/// TBarChanged while the status is AutoStarted.
		/// </summary>
		private void LoadCompBinPositioningData2SourceB(string filePath)
		{
			try { _xeCompBinItemPreset = XElement.Load(filePath); }
			catch (XmlException) { ResetStatus(); return; }
			// True only when the root has a configmode child whose text is exactly LiveSet.
			bool CompBinFileIsLiveSet = _xeCompBinItemPreset.Element("configmode") != null ? _xeCompBinItemPreset.Element("configmode").Value.Equals("LiveSet") : false;
            // Without the CompWithKeys versioning flag, only LiveSet files are accepted.
            if (Entities.Versioning.CompWithKeys == false && CompBinFileIsLiveSet == false) { ResetStatus(); return; }
            CompBinItemPresetSwitMode = (CompBinFileIsLiveSet ? SwitcherConfigurationMode.LiveSet : SwitcherConfigurationMode.Dsk);
			// Animation data sits at root/siminp/simulated_input; if either element is missing,
			// the else branch resets the status.
			XElement xeCompBinItemSimInp = _xeCompBinItemPreset.Element("siminp") == null ? null : _xeCompBinItemPreset.Element("siminp").Element("simulated_input");
			if (xeCompBinItemSimInp != null)
			{
				bool isLiveSetAnimation = false;
				// Both return paths below close this batch with FinishChanges before leaving.
				SwitcherOutXmlMsg.BeginChanges();
				// LiveSet animation runs only when both the pane and the file are LiveSet. A mode
				// mismatch skips the background and row steps, but the DSK steps still run.
				if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet && SwitcherPaneMode == CompBinItemPresetSwitMode)
				{
					AnimateLiveSetTBarPosition(xeCompBinItemSimInp);
                    // Without CompWithKeys, only the LiveSet T-bar is animated; row options, rows
                    // and DSKs are left alone.
                    if (Entities.Versioning.CompWithKeys == false)
                    {
                        SwitcherOutXmlMsg.FinishChanges();
                        this._mameSimInpData.SwitModel.DeferSaveToPreset();
                        return;
                    }
					int NumSources = _mameSimInpData.SwitModel.TheSwitcherPaneData.SourcesCount;
					_mameSimInpData.SwitModel.DeserializeRowOptionsColorGroup(_xeCompBinItemPreset);
					// A row beyond SourcesCount passes 0 instead of its source value. Example:
					// with 2 sources, rows 3 and 4 pass 0 rather than source_c and source_d.
					if (ApplyCompToRow1) AnimateSrcABCDPosition(NumSources > 0 ? SimulatedInputData.eElements.source_a : 0, xeCompBinItemSimInp);
					if (ApplyCompToRow2) AnimateSrcABCDPosition(NumSources > 1 ? SimulatedInputData.eElements.source_b : 0, xeCompBinItemSimInp);
					if (ApplyCompToRow3) AnimateSrcABCDPosition(NumSources > 2 ? SimulatedInputData.eElements.source_c : 0, xeCompBinItemSimInp);
					if (ApplyCompToRow4) AnimateSrcABCDPosition(NumSources > 3 ? SimulatedInputData.eElements.source_d : 0, xeCompBinItemSimInp);
					// Tells the DSK steps not to also drive the preview data.
					isLiveSetAnimation = true;
				}
				else if (SwitcherPaneMode == SwitcherConfigurationMode.Dsk && SwitcherPaneMode == CompBinItemPresetSwitMode)
				{
					AnimateBKGDTBarPosition(xeCompBinItemSimInp);
				}
				// DSK data from the file is deserialized in every mode before the DSK T-bars are
				// animated.
				_mameSimInpData.SwitModel.DeserializeDSKs(_xeCompBinItemPreset, false, true, true);
				if (ApplyCompToDsk1) AnimateDskTBarPosition(dsk1exist ? SimulatedInputData.eElements.dsk1 : 0, xeCompBinItemSimInp, isLiveSetAnimation);
                if (ApplyCompToDsk2) AnimateDskTBarPosition(dsk2exist ? SimulatedInputData.eElements.dsk2 : 0, xeCompBinItemSimInp, isLiveSetAnimation);
                if (ApplyCompToDsk3) AnimateDskTBarPosition(dsk3exist ? SimulatedInputData.eElements.dsk3 : 0, xeCompBinItemSimInp, isLiveSetAnimation);
                if (ApplyCompToDsk4) AnimateDskTBarPosition(dsk4exist ? SimulatedInputData.eElements.dsk4 : 0, xeCompBinItemSimInp, isLiveSetAnimation);
				SwitcherOutXmlMsg.FinishChanges();
				this._mameSimInpData.SwitModel.DeferSaveToPreset();
			}
			else
				ResetStatus();
		}
        /// <summary>
        /// Indices 1 to 4 map to DSK1 to DSK4; any other index is ignored.
        /// </summary>
        public void SetDskApplyToComp(int DskIndex, bool ApplyYiez)
        {
            if (DskIndex == 1) ApplyCompToDsk1 = ApplyYiez;
            else if (DskIndex == 2) ApplyCompToDsk2 = ApplyYiez;
            else if (DskIndex == 3) ApplyCompToDsk3 = ApplyYiez;
            else if (DskIndex == 4) ApplyCompToDsk4 = ApplyYiez;
        }
        public bool GetDskApplyToComp(int DskIndex)
        {
            if (DskIndex == 1) return ApplyCompToDsk1;
            else if (DskIndex == 2) return ApplyCompToDsk2;
            else if (DskIndex == 3) return ApplyCompToDsk3;
            else if (DskIndex == 4) return ApplyCompToDsk4;
            // Any index outside 1 to 4 reports true.
            return true;
        }
        /// <summary>
        /// Indices 1 to 4 map to rows 1 to 4; any other index is ignored.
        /// </summary>
        public void SetRowApplyToComp(int RowIndex, bool ApplyYiez)
        {
            if (RowIndex == 1) ApplyCompToRow1 = ApplyYiez;
            else if (RowIndex == 2) ApplyCompToRow2 = ApplyYiez;
            else if (RowIndex == 3) ApplyCompToRow3 = ApplyYiez;
            else if (RowIndex == 4) ApplyCompToRow4 = ApplyYiez;
        }
        public bool GetRowApplyToComp(int RowIndex)
        {
            if (RowIndex == 1) return ApplyCompToRow1;
            else if (RowIndex == 2) return ApplyCompToRow2;
            else if (RowIndex == 3) return ApplyCompToRow3;
            else if (RowIndex == 4) return ApplyCompToRow4;
            // Any index outside 1 to 4 reports true.
            return true;
        }
		/// <summary>
		/// Clears the automation smoothness and speed the animation set: source rows 1 to 4 only in
		/// LiveSet mode, and each existing DSK in every mode. The batch is closed silently.
		/// </summary>
		private void LoadCompDataItemPreset()
		{
			SwitcherOutXmlMsg.BeginChanges();
			if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
			{
				_mameSimInpData.ResetSourceABCDAutomationSmoothnessAndSpeedByIndex(1);
				_mameSimInpData.ResetSourceABCDAutomationSmoothnessAndSpeedByIndex(2);
				_mameSimInpData.ResetSourceABCDAutomationSmoothnessAndSpeedByIndex(3);
				_mameSimInpData.ResetSourceABCDAutomationSmoothnessAndSpeedByIndex(4);
			}
            if (dsk1exist) _mameSimInpData.ResetDskAutomationSmoothnessAndSpeedByIndex(1);
            if (dsk2exist) _mameSimInpData.ResetDskAutomationSmoothnessAndSpeedByIndex(2);
            if (dsk3exist) _mameSimInpData.ResetDskAutomationSmoothnessAndSpeedByIndex(3);
            if (dsk4exist) _mameSimInpData.ResetDskAutomationSmoothnessAndSpeedByIndex(4);
			SwitcherOutXmlMsg.FinishChangesSilently();
		}
		public void TBarChanged(eDSK eDsk, double dNewValue)
		{
			// Only T-bar moves during an automatic composition count. The moved bar's slot is
			// scheduled after _tBarChangedTimeSpan ms, so the final completion follows the last
			// reported move. A DSK that does not exist, or a bar of any other kind, is ignored.
			if (CompositionActinStatus == CompositionEventArgs.CompositionAction.AutoStarted)
			{
                //dsks arrive with lag if shorcut key was pressed befoe Comp started. which is user"s right or eventually a software feature
				if (eDsk == iSwitModel.TheSwitcherPaneData.eDSK_BGKD)
					DeferTBarPosChanged.ElementAt(0).Defer(TimeSpan.FromMilliseconds(this._tBarChangedTimeSpan));
                else if (dsk1exist&& eDsk == iSwitModel.TheSwitcherPaneData.eDSK_DSK1)
					DeferTBarPosChanged.ElementAt(1).Defer(TimeSpan.FromMilliseconds(this._tBarChangedTimeSpan));
				else if (dsk2exist && eDsk == iSwitModel.TheSwitcherPaneData.eDSK_DSK2)
                    DeferTBarPosChanged.ElementAt(2).Defer(TimeSpan.FromMilliseconds(this._tBarChangedTimeSpan));
				else if (dsk3exist && eDsk == iSwitModel.TheSwitcherPaneData.eDSK_DSK3)
                    DeferTBarPosChanged.ElementAt(3).Defer(TimeSpan.FromMilliseconds(this._tBarChangedTimeSpan));
				else if (dsk4exist && eDsk == iSwitModel.TheSwitcherPaneData.eDSK_DSK4)
                    DeferTBarPosChanged.ElementAt(4).Defer(TimeSpan.FromMilliseconds(this._tBarChangedTimeSpan)); 
			}
		}
		/// <summary>
		/// The status check drops the completion if the composition was aborted or finished in the
		/// meantime. Otherwise it resets smoothing and speed in a silent batch, then steps through
		/// Finished back to None.
		/// </summary>
		private void AutoingPosComplete()
		{
			if (CompositionActinStatus == CompositionEventArgs.CompositionAction.AutoStarted)
			{
				SwitcherOutXmlMsg.BeginChanges();
				CompAutoComplete();
				SwitcherOutXmlMsg.FinishChangesSilently();
				CompFinished();
				ResetStatus();
			}
		}
		/// <summary>
		/// Works only when both trees are present and have children. Both are flattened into
		/// descendant elements in document order and paired by index only if the counts match. A
		/// target element is replaced by its source partner when their local names match and the
		/// name is positioning, position or tbar.
		/// </summary>
		private void MergePositioningData(ref XElement xeTarget, XElement xeSource)
		{
			if (xeTarget != null && xeSource != null
				&& xeTarget.HasElements && xeSource.HasElements)
			{
				List<String> ListElements = new List<string>() { "positioning", "position", "tbar" };
				var xe1Elmts = xeTarget.DescendantNodes().OfType<XElement>().ToList();
				var xe2Elmts = xeSource.DescendantNodes().OfType<XElement>().ToList();
				if (xe1Elmts.Count == xe2Elmts.Count)
				{
					ControlsHelper.ForEach(
						xe1Elmts.Select((x, i) => new IndexedItem<XElement, int>(x, i)),
						(xe1Ele) =>
						{
							XElement xe2Ele = xe2Elmts.ElementAt(xe1Ele.Index);
							if (String.CompareOrdinal(xe1Ele.Value.Name.LocalName, xe2Ele.Name.LocalName) == 0
								&& ListElements.Any((name) => String.CompareOrdinal(name, xe2Ele.Name.LocalName) == 0))
								xe1Ele.Value.ReplaceWith(xe2Ele);
						});
				}
			}
		}
		private void AnimateLiveSetTBarPosition(XElement xeCompBinItemSimInp)
		{
			// Does nothing unless simulated_input has a tbar element with a position attribute.
			if (xeCompBinItemSimInp.Element("tbar") != null && xeCompBinItemSimInp.Element("tbar").IsXAttributeExistAndNotNull("position"))
			{
				// A comma list is split as it is; a single value is padded with two zero entries.
				// Example: "0.5,0.2" has two items, so the current Y position is appended as the
				// third.
				List<string> btpstts = xeCompBinItemSimInp.Element("tbar").Attribute("position").Value.Contains(',') ? xeCompBinItemSimInp.Element("tbar").Attribute("position").Value.Split(',').ToList() : new List<string>() { xeCompBinItemSimInp.Element("tbar").Attribute("position").Value, "0.0", "0.0 " };
				if (btpstts.Count == 1)
				{
					btpstts.Add(MAMEIncSimInpData.BKGD_X_TBarPositionDbl.ToString());
					btpstts.Add(MAMEIncSimInpData.BKGD_Y_TBarPositionDbl.ToString());
				}
				else if (btpstts.Count == 2)
				{
					btpstts.Add(MAMEIncSimInpData.BKGD_Y_TBarPositionDbl.ToString());
				}
				if (btpstts.Count >= 3)
				{
					// The file's three values are the target the bar moves to, held in xStart,
					// yStart and zStart in the file's order.
					double xStart = Convert.ToDouble(btpstts.ElementAt(0));
					double yStart = Convert.ToDouble(btpstts.ElementAt(1));
					double zStart = Convert.ToDouble(btpstts.ElementAt(2));
					double xEnd = 0;
					double yEnd = 0;
					double zEnd = 0;
                    // The current state is read as Z, X and Y, matching the file's order (the
                    // fallback in AnimateSrcABCDPosition uses the same order). If reading through
                    // Twin throws, the output data is read directly.
                    try
                    {
                        xEnd = MAMEIncSimInpData.BKGD_Z_TBarPositionDbl;
                        yEnd = MAMEIncSimInpData.BKGD_X_TBarPositionDbl;
                        zEnd = MAMEIncSimInpData.BKGD_Y_TBarPositionDbl;
                    }
                    catch
                    {
                        xEnd = _mameSimInpData.BKGD_Z_TBarPositionDbl;
                        yEnd = _mameSimInpData.BKGD_X_TBarPositionDbl;
                        zEnd = _mameSimInpData.BKGD_Y_TBarPositionDbl;
                    }
					double Speed = (double)this.iSwitModel.TheSwitcherPaneData.CompSpeed;
					double xraw = xStart - xEnd;
					double yraw = yStart - yEnd;
					double zraw = zStart - zEnd;
					// Per-axis speeds are scaled so all axes arrive together. Example: target (1,
					// 0.5, 0), current (0, 0, 0), CompSpeed 2: the largest difference is 1, so
					// Speed is 2, and the speeds are 0.5, 0.25 and 0, formatted as
					// "0.500,0.250,0.000,0.000".
					Speed = Math.Max(Math.Abs(xraw), Math.Max(Math.Abs(yraw), Math.Abs(zraw))) * Speed;
					double xspeed = Double.IsNaN(xraw / Speed) ? 0 : xraw / Speed;
					double yspeed = Double.IsNaN(yraw / Speed) ? 0 : yraw / Speed;
					double zspeed = Double.IsNaN(zraw / Speed) ? 0 : zraw / Speed;
					String speeddata = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000},{1:0.000},{2:0.000},0.000", xspeed, yspeed, zspeed);
					String barrierdata = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000},{1:0.000},{2:0.000},0.000", xStart, yStart, zStart);
					// Nothing is done when the file already matches the current position.
					if (xEnd != xStart || yEnd != yStart || zEnd != zStart)
					{
                        foreach (SimulatedInputData simInpData in new SimulatedInputData[] { _mameSimInpData })
						{
							// A zero composition speed jumps straight to the target: position set,
							// speed and smoothing zero, barrier -1.
							if (Speed == 0)
							{
								simInpData.BKGDTBarPositionStr = barrierdata;
								simInpData.BKGDTBarSpeedStr = "0,0,0,0";
								simInpData.BKGDTBarBarrierStr = "-1,-1,-1,-1";
								simInpData.BKGDTBarSmoothStr = "0,0,0,0";
								simInpData.BKGDTBarAutoDirn = true;
							}
							else
							{
								// Otherwise the bar moves at the computed speeds and stops at the
								// barrier, which holds the target values.
								simInpData.BKGDTBarSpeedStr = speeddata;
								simInpData.BKGDTBarBarrierStr = barrierdata;
								simInpData.SetBKGDTBarSmooth("2,2,2,2", Speed);
								simInpData.BKGDTBarAutoDirn = true;
							}
						}
						// Grabs the background T-bar after the values are written.
						iSwitModel.GrabTbar(new List<string>() { "background" });
					}
				}
			}
		}
		/// <summary>
		/// Background T-bar animation for Dsk mode. The target is the first comma item of the tbar
		/// position, or the whole value, or 0 when the attribute is missing. When the current
		/// position is unknown it equals the target, so nothing moves.
		/// </summary>
		private void AnimateBKGDTBarPosition(XElement xeCompBinItemSimInp)
		{
			double BKGDNewTBarPos = 0;
			if (xeCompBinItemSimInp.Element("tbar") != null && xeCompBinItemSimInp.Element("tbar").IsXAttributeExistAndNotNull("position"))
				BKGDNewTBarPos = xeCompBinItemSimInp.Element("tbar").Attribute("position").Value.Contains(',')
												 ? Convert.ToDouble(xeCompBinItemSimInp.Element("tbar").Attribute("position").Value.Split(',').ToList().ElementAt(0))
												 : (Double)xeCompBinItemSimInp.Element("tbar").Attribute("position");

			double BKGDCurrentTBarPos = _mameSimInpData.SwitModel.TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl.HasValue ? _mameSimInpData.SwitModel.TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl.Value : BKGDNewTBarPos;
			double DeltaBKGDNewTBarPos = (BKGDNewTBarPos - BKGDCurrentTBarPos);
			if (DeltaBKGDNewTBarPos != 0)
			{
				double Speed = (double)this.iSwitModel.TheSwitcherPaneData.CompSpeed;
				// Example: current 0, target 1, CompSpeed 4: DeltaSpeed is 4, the T-bar speed is
				// 0.25 and the barrier is 1. A negative delta gives a negative speed.
				double DeltaSpeed = Speed * DeltaBKGDNewTBarPos;
				double InvDeltaSpeed = 1 / DeltaSpeed;
				// A zero composition speed sets the position directly, clears the barrier with
				// -1.0 and turns smoothing off.
				if (Speed == 0)
				{
					_mameSimInpData.BKGDTBarPositionDbl = BKGDNewTBarPos;
					_mameSimInpData.BKGDTBarBarrierStr = "-1.0";
					_mameSimInpData.BKGDTBarSmoothStr = "0.0";
					return;
				}
				else
				{
					_mameSimInpData.BKGDTBarBarrierStr = BKGDNewTBarPos.ToString();
					_mameSimInpData.BKGDTBarSpeedDbl = InvDeltaSpeed;
					_mameSimInpData.SetBKGDTBarSmooth("1.0", DeltaSpeed);
				}
			}
		}
		/// <summary>
		/// Picks the source_a to source_d element that matches src and animates it as index 1 to 4.
		/// The target used is only the first value of the background T-bar position.
		/// </summary>
		private void AnimateSrcABCDPosition(SimulatedInputData.eElements src, XElement xeCompBinItemSimInp)
		{
			XElement xeSource = null;
			if (xeCompBinItemSimInp != null)
			{
				List<String> btpstts = null;
				if (xeCompBinItemSimInp.Element("tbar").Attribute("position") != null)
				{
					// Same parsing as the LiveSet T-bar: a comma list, or one value padded with
					// two zero entries.
					btpstts = xeCompBinItemSimInp.Element("tbar").Attribute("position").Value.Contains(',') 
						? xeCompBinItemSimInp.Element("tbar").Attribute("position").Value.Split(',').ToList() 
						: new List<string>() { xeCompBinItemSimInp.Element("tbar").Attribute("position").Value.ToString(), "0.0", "0.0 " };
				}
				else
				{
					//does not happen as siminp seializes this data, just in case
					double BKGDCurrentTBarPosZDbl = MAMEIncSimInpData.BKGD_Z_TBarPositionDbl;
					double BKGDCurrentTBarPosXDbl = MAMEIncSimInpData.BKGD_X_TBarPositionDbl;
					double BKGDCurrentTBarPosYDbl = MAMEIncSimInpData.BKGD_Y_TBarPositionDbl;
					btpstts = new List<string>() { BKGDCurrentTBarPosZDbl.ToString(), BKGDCurrentTBarPosXDbl.ToString(), BKGDCurrentTBarPosYDbl.ToString()};
				}
				if (btpstts.Count >= 3)
				{
					// Only the first value, the Z position in the fallback order, is passed on as
					// the target.
					double xStartZ = Convert.ToDouble(btpstts.ElementAt(0));
					if (src == SimulatedInputData.eElements.source_a && xeCompBinItemSimInp.Element("source_a") != null)
					{
						xeSource = xeCompBinItemSimInp.Element("source_a");
						AnimateSourceABCDByIndex(1, xeSource, xStartZ);
					}
					else if (src == SimulatedInputData.eElements.source_b && xeCompBinItemSimInp.Element("source_b") != null)
					{
						xeSource = xeCompBinItemSimInp.Element("source_b");
						AnimateSourceABCDByIndex(2, xeSource, xStartZ);
					}
					else if (src == SimulatedInputData.eElements.source_c && xeCompBinItemSimInp.Element("source_c") != null)
					{
						xeSource = xeCompBinItemSimInp.Element("source_c");
						AnimateSourceABCDByIndex(3, xeSource, xStartZ);
					}
					else if (src == SimulatedInputData.eElements.source_d && xeCompBinItemSimInp.Element("source_d") != null)
					{
						xeSource = xeCompBinItemSimInp.Element("source_d");
						AnimateSourceABCDByIndex(4, xeSource, xStartZ);
					}
				}
			}
		}
		/// <summary>
		/// Runs only when the source has a position element and the pane has a LiveSet. The
		/// duration comes from the composition speed and the background T-bar change.
		/// </summary>
		private void AnimateSourceABCDByIndex(int SrcIndex, XElement xeSource, double BKGDNewTBarPos)
		{
            if (xeSource != null && xeSource.Element("position") != null && iSwitModel.TheSwitcherPaneData.LiveSet!=null)
			{
				double BKGDNewTBarPosZDbl = BKGDNewTBarPos;
				double BKGDCurrentTBarPosZDbl = _mameSimInpData.SwitModel.TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl.HasValue ? _mameSimInpData.SwitModel.TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl.Value : BKGDNewTBarPos;
				double DeltaBKGDNewTBarPosZ = (BKGDNewTBarPosZDbl - BKGDCurrentTBarPosZDbl);
				double Speed = (double)this.iSwitModel.TheSwitcherPaneData.CompSpeed;
				// Example: target 1, current 0.5, CompSpeed 4 gives 1/(4*0.5) = 0.5. With no
				// change and target 0.8 it gives 1/(4*0.8) = 0.3125. A speed of 0 gives 0, meaning
				// no animation. The value is signed when the bar moves down.
				double duration = Speed == 0 ? 0 
					: DeltaBKGDNewTBarPosZ == 0 && BKGDNewTBarPosZDbl == 0 ? 1 / Speed
					: DeltaBKGDNewTBarPosZ == 0 ? 1 / (Speed * BKGDNewTBarPosZDbl)
					: 1 / (Speed * DeltaBKGDNewTBarPosZ);

				foreach (SimulatedInputData simInpData in new SimulatedInputData[] { _mameSimInpData })
				{						
					// Writes only when the file's positioning differs from the current data; row
					// options are copied along with it.
					if (simInpData.SourceABCDPositioningDataNotEqualByIndex(SrcIndex, xeSource.Element("position")))
					{
						bool IncludeSwitcherRowOptions = true;
						simInpData.CopySourceABCDPositionData(xeSource.Element("position"), SrcIndex, IncludeSwitcherRowOptions);
						// Smoothing is set to 1/duration (2 for the 0.5 example); a zero duration
						// clears smoothing and speed instead, so the copied position takes effect
						// at once.
						if (duration != 0)
						{
							simInpData.SetSrcABCDSmooth(SrcIndex, 1, 1 / duration);
							simInpData.SetSourceABCDAnimPosSpeedByIndex(SrcIndex, duration); 
						}
						else simInpData.ResetSourceABCDAutomationSmoothnessAndSpeedByIndex(SrcIndex); 
					}
				}
			}
		}
		/// <summary>
		/// Finds the overlay for the DSK by z_order_position "0" to "3" for DSK1 to DSK4, taking
		/// the first match. When none matches, null is passed on and nothing changes.
		/// </summary>
		private void AnimateDskTBarPosition(SimulatedInputData.eElements dsk, XElement xeCompBinItemSimInp, bool bIsLiveSet)
		{
			XElement xeOverlay = null;
			if (xeCompBinItemSimInp != null)
			{
				if (dsk == SimulatedInputData.eElements.dsk1)
				{
					xeOverlay = xeCompBinItemSimInp.Elements("overlay")
						.FirstOrDefault(elem => elem.Attribute("z_order_position") != null && elem.Attribute("z_order_position").Value.Equals("0"));
					AnimateDskByIndex(1, xeOverlay, bIsLiveSet);
				}
				else if (dsk == SimulatedInputData.eElements.dsk2)
				{
					xeOverlay = xeCompBinItemSimInp.Elements("overlay")
						.FirstOrDefault(elem => elem.Attribute("z_order_position") != null && elem.Attribute("z_order_position").Value.Equals("1"));
					AnimateDskByIndex(2, xeOverlay, bIsLiveSet);
				}
				else if (dsk == SimulatedInputData.eElements.dsk3)
				{
					xeOverlay = xeCompBinItemSimInp.Elements("overlay")
						.FirstOrDefault(elem => elem.Attribute("z_order_position") != null && elem.Attribute("z_order_position").Value.Equals("2"));
					AnimateDskByIndex(3, xeOverlay, bIsLiveSet);
				}
				else if (dsk == SimulatedInputData.eElements.dsk4)
				{
					xeOverlay = xeCompBinItemSimInp.Elements("overlay")
						.FirstOrDefault(elem => elem.Attribute("z_order_position") != null && elem.Attribute("z_order_position").Value.Equals("3"));
					AnimateDskByIndex(4, xeOverlay, bIsLiveSet);
				}
			}

		}
		private void AnimateDskByIndex(int DskIndex, XElement xeOverlay, bool bIsLiveSet)
		{
			// Requires a tbar with a position attribute and a position element in the overlay.
			if (xeOverlay != null
				 && xeOverlay.Element("tbar") != null && xeOverlay.Element("tbar").IsXAttributeExistAndNotNull("position")
				 && xeOverlay.Element("position") != null)
			{
				double NewDskTBarPos = (Double)xeOverlay.Element("tbar").Attribute("position");
				double CurrentDskTBarPos = _mameSimInpData.SwitModel.TheSwitcherPaneData.OutSimInpData.GetDSKTBarPositionByIndex(DskIndex);
				double DeltaDskTBarPos = (NewDskTBarPos - CurrentDskTBarPos);
				// Each DSK uses its own transition speed, not the composition speed, in the same
				// duration formula as the source rows.
				double Speed = _mameSimInpData.SwitModel.TheSwitcherPaneData.DSKs[DskIndex].Transition.Speed;
				double duration = Speed == 0 ? 0
						: DeltaDskTBarPos == 0 && NewDskTBarPos == 0 ? 1 / Speed
						: DeltaDskTBarPos == 0 ? 1 / (Speed * NewDskTBarPos)
						: 1 / (Speed * DeltaDskTBarPos);
				bool execChanges = false;
                List<SimulatedInputData> daDa = new List<SimulatedInputData>();
                daDa.Add(_mameSimInpData);
                // Non-LiveSet compositions also drive the main or ME preview data. The delta is
                // measured on the output data only and applied to both.
                if(!bIsLiveSet)    
                    // even if all positions are smoothly adjusted liveset may fail to show the comp in progress, preview may slightly lag, so preview aditional adjustment is done
                    daDa.Add(iSwitModel.IsMain ? Switcher.AllSimulatedInputData[eSimInpDataType.PREVIEW] 
                        : Switcher.AllSimulatedInputData[eSimInpDataType.ME_PREVIEW]);
                foreach (SimulatedInputData simInpData in daDa)
				{
					// A DSK whose T-bar is already at the target skips this step.
					if (DeltaDskTBarPos != 0)
					{
						if (duration != 0)
						{
							simInpData.SetDSKTBarBarrierByIndex(DskIndex, NewDskTBarPos);
							simInpData.SetDSKTBarSpeedByIndex(DskIndex, duration);
							simInpData.SetDskTBarSmooth(DskIndex, 1, 1 / duration);
						}
						else
						{
							// A zero duration jumps: position set directly, barrier -1 and
							// smoothing 0.
							simInpData.SetDSKTBarPositionByIndex(DskIndex, NewDskTBarPos);
							simInpData.SetDSKTBarSpeedByIndex(DskIndex, duration);
							simInpData.SetDSKTBarBarrierByIndex(DskIndex, -1);
							simInpData.SetDSKTBarSmoothByIndex(DskIndex, 0);
						}
						execChanges = true;
					}
					// Overlay positioning is copied only when it differs. With a non-zero duration
					// it is smoothed at 1/duration.
					if (simInpData.DskPositioningDataNotEqualByIndex(DskIndex, xeOverlay.Element("position")))
					{//and positioning data (size pip,pip,logo) is not same, fix it also:)
						bool IncludeSwitcherRowOptions = true;
						simInpData.CopyDskPositionData(xeOverlay.Element("position"), DskIndex, IncludeSwitcherRowOptions);
						if (duration != 0)
						{
							simInpData.SetDskPosSmooth(DskIndex, 1, 1 / duration);
							//update also preview BET speed, so animation gets added to preview BET'2BET
							simInpData.SetDSKAnimPosSpeedByIndex(DskIndex, duration);
                            // Keeps the longest duration for TBarChanged's delay. Example:
                            // durations 0.5 then 0.25 leave it at 0.5.
                            if(this._tBarChangedTimeSpan < duration)
								this._tBarChangedTimeSpan = duration;
						}
						else simInpData.ResetDskAutomationSmoothnessAndSpeedByIndex(DskIndex);
						execChanges = true;
					}
                    // If the output data needed no change, the loop stops before the preview
                    // entry; once a change was made, the flag stays set and the preview is
                    // processed too.
                    if (!execChanges) break;
				}
			}
		}
		internal void OnCompBinItemUpdateRequestChanged(CompBinItemUpdateRequestEventArgs e) 
		{
			if (CompBinItemUpdateRequestChanged != null) CompBinItemUpdateRequestChanged(null, e);
		}
		internal void OnOpenCompBinChanged() 
		{
			if (OpenCompBinChanged != null) OpenCompBinChanged(null, EventArgs.Empty);
		}
		internal void OnCloseCompBinChanged() 
		{
			if (CloseCompBinChanged != null) CloseCompBinChanged(null, EventArgs.Empty);
		}
	}
}
