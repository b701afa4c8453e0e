/*
 * Handles the background and DSK transition side of the switcher view model and exposes the pane
 * to other components through ISwitcherPane. Outgoing switcher state is written to
 * TheSwitcherPaneData.OutSimInpData, and writes that must go together are batched between
 * SwitcherOutXmlMsg.BeginChanges and FinishChanges. Incoming state is read from IncSimInpData.
 * CompleteAuto can record a pending column pair in SourceASourceB, which VerifyAutoCompletion
 * later consumes and clears. Auto flags and T-bar lighting live in shortcut state under keys built
 * from the switcher name or a layer prefix. SetTbarLighting looks up the static colour tables, so
 * SetupTBarColours must have filled them first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Models;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using FrameWork.Versions.Base.CLR;
using FrameWork.Win32Utilities;


namespace Components.UI.Switcher
{
    public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel, IPreviewModeSupport, IShortcutProvider, ISwitcherPane
    {
        #region Custom Events
        /// <summary>
        /// Copying the event to a local before the null check means a handler removed on another
        /// thread between the check and the call cannot cause a null invocation.
        /// </summary>
        public void OnBkgdHasTakenChanged()
        {
            var ev = BkgdHasTakenChanged;
            if (ev != null) ev(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// A null column returns before BeginChanges, so no batch is left open. Otherwise exactly
        /// one of three branches writes inside a single batch.
        /// </summary>
        internal void CompleteAuto(Column colNewB)
        {
            if (null == colNewB)
                return;
            var colPgm = TheSwitcherPaneData.OutSimInpData.SourceAColumn();
            var colPrev = TheSwitcherPaneData.OutSimInpData.SourceBColumn();
            SwitcherOutXmlMsg.BeginChanges();
            // The new column is already on preview, so the background T-bar is reset and program
            // and preview swap. Example: program column 3 and preview column 5, with colNewB being
            // column 5, gives SourceA 5 and SourceB 3.
            if (null != colPrev && ControlsHelper.FastEquals(colNewB.Id, colPrev.Id))
            {
                TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl = 0;
                TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl = 0;
                //Swap PGM and PREV:
                TheSwitcherPaneData.OutSimInpData.SourceASource = colNewB.SwitcherModuleId;
                // When no program column is resolved, SourceB keeps its current value.
                if (null != colPgm) TheSwitcherPaneData.OutSimInpData.SourceBSource = colPgm.SwitcherModuleId;
            }
            else if (null != colPgm && ControlsHelper.FastEquals(colNewB.Id, colPgm.Id))
            {
                //take back-ground to PGM:
                TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl = 0;
                TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl = 0;
            } 
            else //any other column
            {
                // Recording the pair lets VerifyAutoCompletion later take First to program if the
                // incoming program column does not match it yet.
                TheSwitcherPaneData.SourceASourceB.Update(colNewB, colPgm);
                TheSwitcherPaneData.OutSimInpData.SourceBSource = colNewB.SwitcherModuleId;
            }
            SwitcherOutXmlMsg.FinishChanges();
        }

        /// <summary>
        /// Acts only when CompleteAuto recorded both columns. It compares the incoming program
        /// column, not the outgoing one, with the recorded First. On a mismatch it puts First on
        /// preview and calls TakeWithBackground inside one batch. The pair is cleared in every
        /// case, so each record is acted on at most once.
        /// </summary>
        internal void VerifyAutoCompletion()
        {
            if (null == TheSwitcherPaneData.SourceASourceB.First || null == TheSwitcherPaneData.SourceASourceB.Second)
            {
                return;
            }
            var colPgm = TheSwitcherPaneData.IncSimInpData.SourceAColumn();
            var colNewB = TheSwitcherPaneData.SourceASourceB.First;
            if (null == colPgm || ControlsHelper.FastNotEquals(colPgm.Id, colNewB.Id))
            {
                SwitcherOutXmlMsg.BeginChanges();
                TheSwitcherPaneData.OutSimInpData.SourceBSource = colNewB.SwitcherModuleId;
                TakeWithBackground();
                SwitcherOutXmlMsg.FinishChanges();
            }
            TheSwitcherPaneData.SourceASourceB.Update(null, null);
        }

        private void ButtonPressed(object o)
        { 
            
        }

        /// <summary>
        /// Returns null for "no decision", false for off-key and true for on-key. The
        /// "&lt;LayerPrefix&gt;_direction" state must be unset or a boxed int, because it is
        /// unboxed with an int cast.
        /// </summary>
        private bool? FigureOutDirectionForDSK(TBarDirection tbar_dir, string LayerPrefix, bool bIsTake)
        {
            object oSwitcherDir = shortCuts.GetState(LayerPrefix + "_direction");
            // Outside a take, a moving T-bar yields no decision. During a take, movement falls
            // through to the checks below.
            if (!bIsTake)
            {
                if (tbar_dir == TBarDirection.GOING_DOWN || tbar_dir == TBarDirection.GOING_UP)
                {
                    return null;
                }
            }
            
            //first check if the TBAR is at the bottom
            if (tbar_dir == TBarDirection.AT_BOTTOM)
            {
                return false;
            }

            if (null == oSwitcherDir)
            {
                return true; //default TOP
            }

            if ((int)oSwitcherDir == 1)
            {
                return true; //high - have the DSK go to key
            }
            else if ((int)oSwitcherDir == -1)
            {
                return false;//low - have the DSK go off key
            }

            // Any stored direction other than 1 or -1 is treated like 1.
            return true;
        }

        /// <summary>
        /// Writes "&lt;SwitcherName&gt;_auto" only when it is unset or holds the opposite value, so
        /// repeating the same state triggers no change.
        /// </summary>
        public void SetBKGDAUTOState(bool bON)
        {
            string sKEY = SwitcherName + "_auto";
            var oState = GetBKGDAUTOState();
            
            if (!oState.HasValue || oState.Value != bON)
                shortCuts.SetState(sKEY, bON);
        }

        public bool? GetBKGDAUTOState()
        {
            string sKEY = SwitcherName + "_auto";
            // An unset state casts to null; the stored value must otherwise be a boxed bool.
            return (bool?)shortCuts.GetState(sKEY);
        }

        /// <summary>
        /// BKGD uses "&lt;SwitcherName&gt;_background_auto", and every other type uses
        /// "&lt;LayerPrefix&gt;_auto". Example: LayerPrefix "main_dsk3" with a non-BKGD type writes
        /// "main_dsk3_auto".
        /// </summary>
        public void SetAUTOState(string LayerPrefix, eTransitionTypes eTT, bool bON)
        {
            string suffix = "_auto";

            string sPrefix = (eTT == eTransitionTypes.BKGD ? SwitcherName + "_background" : LayerPrefix);
            string sKey = sPrefix + suffix;

            shortCuts.SetState(sKey, bON);
        }

        public bool GetAUTOState(string LayerPrefix, eTransitionTypes eTT)
        {
            string suffix = "_auto";

            string sPrefix = (eTT == eTransitionTypes.BKGD ? SwitcherName + "_background" : LayerPrefix );
            string sKey = sPrefix + suffix;

            object oState = shortCuts.GetState(sKey);
            // Unlike GetBKGDAUTOState, an unset or non-bool state reads as false rather than null.
            return (null != oState && oState is bool && (bool)oState);
        }

        #region Border Swipe TBar Change Handling

        /// <summary>
        /// Only in Dsk pane mode, and only when the value is exactly 1, does it reset the
        /// background T-bar and take.
        /// </summary>
        internal void CheckIfBKGDTBarAtBottom(double dBKGDTBarValue)
        {
            if (this.SwitcherPaneMode == SwitcherConfigurationMode.Dsk && dBKGDTBarValue == 1)
            {
                PerformTBarAtZeroAndBKGDTake();
            }
        }


        /// <summary>
        /// Zeroing position and speed before BKGD_Take lets the take start from the reset bar.
        /// TheSwitcherPaneData.DSKs must contain at least one model, because First() throws on an
        /// empty sequence.
        /// </summary>
        private void PerformTBarAtZeroAndBKGDTake()
        {
            Action setTBardAtZero = (() =>
            {
                TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl = 0;
                TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl = 0;
            });
            setTBardAtZero();
            DskModel dskModel = TheSwitcherPaneData.DSKs.First();
            //fake the TBar to go to 0 and Take the transition so that
            //the transition completes as expected:
            BKGD_Take(dskModel.TransitionType, TheSwitcherPaneData.SwitcherName.ToString());
        }

        #endregion

        #region Validation for the screen controls
        /// <summary>
        /// Returns true for either infinity, and false for NaN and all finite values.
        /// </summary>
        private static bool IsDoubleInfinity(double Speed)
        {
            return double.IsInfinity(Speed) ||
                   double.IsNegativeInfinity(Speed) ||
                   double.IsPositiveInfinity(Speed);
        }

        /// <summary>
        /// Only the upper bound is checked; a null list gives false.
        /// </summary>
        private bool VerifyListOfSwitcherRows(int iIndex)
        {
            return (null != this.ListOfSwitcherRows && iIndex < this.ListOfSwitcherRows.Count());
        }
        #endregion

        #region Setup TBar Colours

        /// <summary>
        /// The tables are static and filled once. After both are non-empty, later calls return
        /// immediately whatever product type they pass. Keys are "main", "v1" to "v8" and "previz",
        /// and every bottom entry except "main" is black.
        /// </summary>
        private static void SetupTBarColours(ProductType producttype)
        {
            if (TopColors.Count != 0 && BottomColors.Count != 0)
                return;
            
            // ExpressMix gets its own table and returns early, so the two tables are never mixed.
            bool isWidePID = producttype == ProductType.ExpressMix;

            var black = Color.FromRgb(0, 0, 0);
            // Expanded TBars (4k) are used in ExpressMix
            if (isWidePID)
            {
                TopColors.Add("main", Color.FromRgb(255, 0, 0));
                TopColors.Add("v1", Color.FromRgb(0, 178, 247));
                TopColors.Add("v2", Color.FromRgb(60, 255, 60));
                TopColors.Add("v3", Color.FromRgb(255, 104, 56));
                TopColors.Add("v4", Color.FromRgb(255, 118, 25));
                TopColors.Add("v5", Color.FromRgb(2, 130, 255));
                TopColors.Add("v6", Color.FromRgb(255, 59, 255));
                TopColors.Add("v7", Color.FromRgb(168, 255, 1));
                TopColors.Add("v8", Color.FromRgb(255, 1, 59));
                TopColors.Add("previz", Color.FromRgb(170, 187, 204));

                BottomColors.Add("main", Color.FromRgb(0, 255, 0));
                BottomColors.Add("v1", black);
                BottomColors.Add("v2", black);
                BottomColors.Add("v3", black);
                BottomColors.Add("v4", black);
                BottomColors.Add("v5", black);
                BottomColors.Add("v6", black);
                BottomColors.Add("v7", black);
                BottomColors.Add("v8", black);
                BottomColors.Add("previz", black);
                return;
            }
            
            //first add the top Colours:

            TopColors.Add("main", Color.FromRgb(80, 0, 0));
            TopColors.Add("v1", Color.FromRgb(0, 224, 208));
            TopColors.Add("v2", Color.FromRgb(0, 50, 10));
            TopColors.Add("v3", Color.FromRgb(35, 10, 2));
            TopColors.Add("v4", Color.FromRgb(225, 50, 0));
            TopColors.Add("v5", Color.FromRgb(0, 20, 206));
            TopColors.Add("v6", Color.FromRgb(230, 80, 40));
            TopColors.Add("v7", Color.FromRgb(110, 255, 0));
            TopColors.Add("v8", Color.FromRgb(67, 7, 7));
            TopColors.Add("previz", Color.FromRgb(170, 187, 204));

            //then the bottom colours:

            BottomColors.Add("main", Color.FromRgb(0, 80, 0));
            BottomColors.Add("v1", black);
            BottomColors.Add("v2", black);
            BottomColors.Add("v3", black);
            BottomColors.Add("v4", black);
            BottomColors.Add("v5", black);
            BottomColors.Add("v6", black);
            BottomColors.Add("v7", black);
            BottomColors.Add("v8", black);
            BottomColors.Add("previz", black);
        }

        /// <summary>
        /// Lighting the main bar
        /// switcherIndex = MAMEIndex (mix_a_mic_index,mix_b_mix_index ), or MixFXIndex(mix_m_mic_index)
        /// </summary>
        public static void SetTbarLighting(string prefix, string Delegates, double MainTBarValue, int MAMEIndex)
        {
            // Parameters are copied into locals that the thread-pool lambda captures. The method
            // returns before any state is written.
            var tbarString = prefix;
            var delegates = Delegates;
            var TBarValue = MainTBarValue;
            var switcherIndex = MAMEIndex;

            Task.Run(() =>
            {
                // An index at or past the end of ListOfTheSwitcherViewModels selects the PREVIZ
                // view model instead.
                var tbarSwitcher = switcherIndex >= Switcher.ListOfTheSwitcherViewModels.Count ? Switcher.PREVIZSwitcherVIewModel : Switcher.ListOfTheSwitcherViewModels.ElementAt(switcherIndex);
                if (tbarSwitcher == null) return;
                if (delegates == null) return;
                string SwitcherName = tbarSwitcher.TheSwitcherPaneData.SwitcherName.ToString();
                // Prefixes starting with "strip" keep the full interpolated channel values in the
                // "_rgb" string. All other prefixes have each channel halved.
                bool useHalfBrightness = tbarString.StartsWith("strip");
                bool containsDSK = delegates.Contains("dsk") || delegates.Contains("ftb");
                // Matches the switcher name, or its "_background" form, either as the whole
                // delegate string or followed by "|". Example: SwitcherName "v1" with delegates
                // "v1|main_dsk1" gives containsName true and containsDSK true.
                bool containsName = delegates.Equals(SwitcherName) || delegates.Equals(SwitcherName + "_background")
           || delegates.Contains(SwitcherName + "|") || delegates.Contains(SwitcherName + "_background" + "|");

                var mode = tbarSwitcher.SwitcherPaneMode;
                // DSK
                var DSKGradientFirst = Color.FromRgb(23, 0, 33);
                var DSKGradientLast = Color.FromRgb(220, 0, 238);
                // Transition
                var KeyGradientFirst = Color.FromRgb(0, 0, 35);
                var KeyGradientLast = Color.FromRgb(0, 0, 255);

                var HighColor = Colors.White;
                var LowColor = Colors.White;

                // The colour pair is chosen as follows. Name plus DSK uses the key gradient; name
                // only uses this switcher's table entries; DSK only uses the DSK gradient; neither
                // leaves white to white. The name-only branch needs a table entry whose key equals
                // the switcher name.
                if (containsName && containsDSK)
                {
                    HighColor = KeyGradientFirst;
                    LowColor = KeyGradientLast;
                }
                else if (containsName && !containsDSK)
                {
                    HighColor = SwitcherViewModel.TopColors[tbarSwitcher.SwitcherName.ToString()];
                    LowColor = SwitcherViewModel.BottomColors[tbarSwitcher.SwitcherName.ToString()];
                }
                else if (!containsName && containsDSK)
                {
                    HighColor = DSKGradientFirst;
                    LowColor = DSKGradientLast;
                }

                var InterpolatedColor = new float[3];
                RGBHSL.InterpolateColor(new float[] { HighColor.R, HighColor.G, HighColor.B },
                    new float[] { LowColor.R, LowColor.G, LowColor.B }, InterpolatedColor, (float)TBarValue);

                // The interpolated channels are truncated to ints before formatting.
                var red = (int)InterpolatedColor[0];
                var green = (int)InterpolatedColor[1];
                var blue = (int)InterpolatedColor[2];
                // Example: red 200, green 0 and blue 100 on a non-strip prefix gives "0x640032",
                // while a "strip" prefix gives "0xC80064".
                var gradientColour = "0x" + (red / (useHalfBrightness ? 1 : 2)).ToString("X2") +
                                           (green / (useHalfBrightness ? 1 : 2)).ToString("X2") +
                                           (blue / (useHalfBrightness ? 1 : 2)).ToString("X2");

                Shortcuts.Shortcuts kp = Shortcuts.Shortcuts.GetShortcuts();
                kp.SetState(tbarString + "_rgb", gradientColour);
                // The separate channel states are always halved, whatever the prefix.
                kp.SetState(tbarString + "_red", red / 2);
                kp.SetState(tbarString + "_green", green / 2);
                kp.SetState(tbarString + "_blue", blue / 2);

            }).ConfigureAwait(false);

        }

        #endregion

        private void OnTCHDExit(object sender, EventArgs args)
        {
        }

        private static void LetTheWorldKnowMyProblems(string ErrorMsg, string FromWho, PriorityLevel PriorityLevel)
        {
            // The same message goes to debug output and to the notification system at the given
            // priority.
            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(ErrorMsg, FromWho);
            NotificationSystem.Instance.AddMessage(ErrorMsg, PriorityLevel);
        }

        #region ISwitcherPane Implementations
        /// <summary>
        /// Only Dsk pane mode counts as mix mode.
        /// </summary>
        bool ISwitcherPane.MixMode => SwitcherPaneMode == SwitcherConfigurationMode.Dsk;

        string[] ISwitcherPane.TransitionPresets
        {
            get
            {
                // Returns null when there are no DSKs and an FX/MIX model is present, or when
                // there is no FX/MIX model at all.
                if (TheSwitcherPaneData == null || TheSwitcherPaneData.DSKs == null || (TheSwitcherPaneData.DSKs.Count < 1 &&
                        TheSwitcherPaneData.FXMIXModel != null) || TheSwitcherPaneData.FXMIXModel == null)
                {
                    return null;
                }
                //MAME switchers are a special case
                if (TheSwitcherPaneData.FXMIXModel.SwitcherIndex != 0)
                {
                    return TheSwitcherPaneData.FXMIXModel.CompPresets.Select(x => x.Filename).ToArray(); 
                } 
                return (from x in TheSwitcherPaneData.FXMIXModel.DskModel.CompPresets select x.Filename).ToArray();
            }
        }

        int ISwitcherPane.SelectedTransitionIndex
        {
            get
            {
                // Returns -1 when there is no DSK, otherwise the first DSK's preset index.
                if (TheSwitcherPaneData == null || TheSwitcherPaneData.DSKs == null ||
                    TheSwitcherPaneData.DSKs.Count < 1)
                {
                    return -1;
                }

                return TheSwitcherPaneData.DSKs[0].PresetIndex;
            }
        }
       
        public double TBarPosition { get; private set; }
        /// <summary>
        /// Reports false whenever there is no DSK to check.
        /// </summary>
        bool ISwitcherPane.BackgroundTransitionIsTaking =>
            TheSwitcherPaneData != null && TheSwitcherPaneData.DSKs != null && TheSwitcherPaneData.DSKs.Count >= 1
                && TheSwitcherPaneData.DSKs[0].TBar.IsTaking;

        double ISwitcherPane.BackgroundTransitionSpeed 
        {
            get {
                // Without a DSK the speed defaults to 1.
                if (TheSwitcherPaneData == null || TheSwitcherPaneData.DSKs == null || TheSwitcherPaneData.DSKs.Count < 1)
                {
                    return 1;
                }

                return TheSwitcherPaneData.DSKs[0].Transition.Speed;
            }
        }
        /// <summary>
        /// Maps the outgoing program source's module id back to a column. The lookup must find a
        /// column, because ColumnIndex is read from its result directly.
        /// </summary>
        int ISwitcherPane.ColumnIndexOnProgramRow => this._columnList.GetColumnByInternalSwitcherModuleId(TheSwitcherPaneData.OutSimInpData.SourceASource).ColumnIndex;
        int ISwitcherPane.ColumnIndexOnPreviewRow => this._columnList.GetColumnByInternalSwitcherModuleId(TheSwitcherPaneData.OutSimInpData.SourceBSource).ColumnIndex;
        /// <summary>
        /// Returns -1 when no column is attached.
        /// </summary>
        int ISwitcherPane.SwitcherPaneColumnIndex => TheSwitcherPaneData.OutSimInpData.TheeColumn?.ColumnIndex ?? -1;

        /// <summary>
        /// transitionIndex is one-based and the shortcut value is zero-based, so index 1 sends 0.
        /// The main switcher selects a background index, while other switchers set a mix-effect bin
        /// index.
        /// </summary>
        void ISwitcherPane.SetAutoPlayTransition(int transitionIndex)
        {
            if (this.IsMain)
            {
                var shortCutEventArgs = new ShortcutEventArgs
                {
                    Value = transitionIndex - 1
                };
                this.shortCuts.TriggerShortcut($"{TheSwitcherPaneData.SwitcherName}_background_select_index", shortCutEventArgs, ShortcutProcessing.AppThread, false);

                return;
            }

            var shortCutEventArgs1 = new ShortcutEventArgs
            {
                Value = transitionIndex - 1
            };
            this.shortCuts.TriggerShortcut($"{TheSwitcherPaneData.SwitcherName}_set_mix_effect_bin_index", shortCutEventArgs1, ShortcutProcessing.AppThread, false);
        }

        /// <summary>
        /// The source name is upper-cased before it is sent as the A-row named input, so it must
        /// not be null.
        /// </summary>
        void ISwitcherPane.SetRowA(string sourceForPreview)
        {
            var shortCutEventArgs = new ShortcutEventArgs($"{TheSwitcherPaneData.SwitcherName}_a_row_named_input", sourceForPreview.ToUpper());
            this.shortCuts.TriggerShortcut($"{TheSwitcherPaneData.SwitcherName}_a_row_named_input", shortCutEventArgs, ShortcutProcessing.AppThread, false);
        }

        /// <summary>
        /// A cut triggers "&lt;SwitcherName&gt;_background_take", and otherwise "_background_auto".
        /// The done callback runs only after that trigger.
        /// </summary>
        void ISwitcherPane.DoAutoPlay(string sourceForPreview, bool cut, Action done)
        {
            Action TakeAutoAction = () =>
            {
                shortCuts.TriggerShortcut($"{TheSwitcherPaneData.SwitcherName}_background{(cut ? "_take" : "_auto")}",
                    new ShortcutEventArgs { SenderName = "ui.switcher" }, ShortcutProcessing.AppThread, false);
                done?.Invoke();
            };

            if (!string.IsNullOrEmpty(sourceForPreview))
            {
                var shortCutEventArgs = new ShortcutEventArgs($"{TheSwitcherPaneData.SwitcherName}_b_row_named_input", sourceForPreview.ToUpper());
                this.shortCuts.TriggerShortcut($"{TheSwitcherPaneData.SwitcherName}_b_row_named_input", shortCutEventArgs, ShortcutProcessing.AppThread, false);

                //The order of execution here is fragile. Ensure that the preview bus has set to the output of shortcutEventArgs 
                // then proceed to doing the auto-stuff.
                var column = _columnList.GetColumnByName(sourceForPreview.ToUpper());
                // If no column has the upper-cased name, the take and the done callback never run.
                if (column != null)
                {
                    var source = column.SwitcherModuleId;
                    // Polls every 50 ms on a thread-pool thread until the incoming preview source
                    // equals the requested column's module id. Only then does it take, so the take
                    // never happens against the old preview.
                    Task.Run(() =>
                    {
                        while (TheSwitcherPaneData.IncSimInpData.SourceBSource != source)
                        {
                            System.Threading.Thread.Sleep(50);
                        }
                        TakeAutoAction();
                    });
                }
            }
            else
            {
                TakeAutoAction();
            }

        }

        bool ISwitcherPane.IsMainTBarMoving
        {
            get
            {
                // Reads the incoming direction entry for the eDSK_BGKD slot, and treats either
                // moving direction as motion.
                TBarDirection direction = TheSwitcherPaneData.IncSimInpData.TBarDirections[eDSK_BGKD].Value;
                return direction == TBarDirection.GOING_DOWN || direction == TBarDirection.GOING_UP;
            }
        }

        bool ISwitcherPane.IsMainTBarAtTop => TheSwitcherPaneData.IncSimInpData.TBarDirections[eDSK_BGKD].Value == TBarDirection.AT_TOP;
        /// <summary>
        /// Watchers are attached to that direction entry's PropertyChanged. They stay attached
        /// until passed to RemoveMainTBarStatusWatcher.
        /// </summary>
        void ISwitcherPane.AddMainTBarStatusWatcher(PropertyChangedEventHandler watcher) {
            TheSwitcherPaneData.IncSimInpData.TBarDirections[eDSK_BGKD].PropertyChanged += watcher;
        }

        void ISwitcherPane.RemoveMainTBarStatusWatcher(PropertyChangedEventHandler watcher)
        {
            TheSwitcherPaneData.IncSimInpData.TBarDirections[eDSK_BGKD].PropertyChanged -= watcher;
        }

        #endregion ISwitcherPane Implementations 

        /// <summary>
        /// Acts only for virtual input 0 in express mode, and returns an empty string otherwise. An
        /// empty argument means the current "main_delegate" state is read instead.
        /// </summary>
        public string SetEXPRESSDelegate(string mainDelState = "")
        {
            if (VirtualInputIndex == 0 && TheSwitcherPaneData.IsExpressMode)
            {
                bool readFromState = string.IsNullOrEmpty(mainDelState);
                object oDelegateState = null;
                if (readFromState)
                {
                    oDelegateState = shortCuts.GetState("main_delegate");
                    if (oDelegateState != null && oDelegateState is string && ControlsHelper.IsNOTNullOrEmptyOrEmptySpace((string)oDelegateState))
                    {
                        mainDelState = (string)oDelegateState;
                    }
                }

                // Example: "main|main_dsk3|main_dsk4" becomes "main||" after both replacements,
                // and "main" after the pipe trim.
                mainDelState = mainDelState.Replace("main_dsk3", string.Empty);
                mainDelState = mainDelState.Replace("main_dsk4", string.Empty);
                mainDelState = mainDelState.Trim('|');

                // When the value came from state, the shortcut fires only if stripping changed it.
                // A value passed in by the caller is always sent.
                if ((readFromState && ControlsHelper.FastNotEquals((string)oDelegateState, mainDelState)) || !readFromState)
                {
                    shortCuts.TriggerShortcut("main_delegate", new ShortcutEventArgs("main_delegate", mainDelState), ShortcutProcessing.AppThread, false);
                }

                Trace.WriteLine(mainDelState, "MAIN DELEGATGE");
                return mainDelState;
            }

            return string.Empty;
        }

        /// <summary>
        /// Every instance reads one static list. The static constructor registers a single instance
        /// with ServiceResolver the first time the type is used, for example by AddSwitcherPane.
        /// </summary>
        private class SwitcherPanesCollection : ISwitcherPanesCollection
        {
            private static readonly List<ISwitcherPane> _switcherPanes;

            static SwitcherPanesCollection()
            {
                _switcherPanes = new List<ISwitcherPane>();
                ServiceResolver.Register<ISwitcherPanesCollection>(new SwitcherPanesCollection());
            }
            private SwitcherPanesCollection() { }
            public static void AddSwitcherPane(ISwitcherPane switcherPane)
            {
                _switcherPanes.Add(switcherPane);
            }
            public int Count => _switcherPanes.Count;

            public ISwitcherPane this[int index]
            {
                get
                {
                    // An out-of-range index returns null instead of throwing.
                    if (index < 0 || index >= Count)
                        return null;

                    return _switcherPanes[index];
                }
            }
        }
    }
}
