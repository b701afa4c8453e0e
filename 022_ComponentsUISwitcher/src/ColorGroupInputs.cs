/*
 * Keeps a fixed set of color input sources, four when the color-group feature is enabled and none
 * otherwise, each paired by position with a group color. A shared group value is kept equal across
 * every switcher row attached to one source. ColorInputSource subscribes to each attached row's
 * two shortcuts; when one fires, SynchAll writes the value to the rest of that source's rows.
 * ColorGroupInputs links source 0 to the "main_fx_select_named_input" shortcut in both directions.
 * Changes to source 0 update that shortcut's state and the session, and the shortcut's handler
 * pushes its column back into source 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Components.UI.Config;
using Config;
using Components.UI.Controls;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Entities;
using Framework.UI.Services;
using Utilities.LiveSet.Containers;
using System.Windows.Media;

namespace Components.UI.Switcher
{
    using Shortcuts = Components.UI.Shortcuts.Shortcuts;

    public class ColorGroupInputs
    {
        public static ColorGroupInputs Instance { get; private set; }
        private static Shortcuts ShortcutsHandler = Shortcuts.GetShortcuts();
        /// <summary>
        /// Created once per process, so every ColorGroupInputs instance and every lookup by index
        /// share these same source objects.
        /// </summary>
        private static readonly ColorInputSource[] DefinedInputSources = Versioning.IsColorGroupEnabled ? new[] {new ColorInputSource(0), new ColorInputSource(1), new ColorInputSource(2), new ColorInputSource(3)} : new ColorInputSource[0];

        private static int _selectedFXIndex = -1;

        /// <summary>
        /// Holds which source's SourceChanged feeds the FX shortcut; -1 means none is subscribed
        /// yet.
        /// </summary>
        private static int SelectedFXIndex
        {
            get
            {
                return _selectedFXIndex;
            }
            set
            {
                // Assigning the current index again returns early, so the handler is never
                // attached twice to the same source.
                if (_selectedFXIndex == value)
                {
                    return;
                }

                // The old source is unsubscribed first, so only one source at a time drives the FX
                // state.
                if (_selectedFXIndex >= 0)
                {
                    DefinedInputSources[_selectedFXIndex].SourceChanged -= Input_SourceChanged;
                }

                _selectedFXIndex = value;
                DefinedInputSources[value].SourceChanged += Input_SourceChanged;
            }
        }

        /// <summary>
        /// In design mode this returns before anything is wired, leaving Instance null. Otherwise
        /// source 0 is subscribed before Instance exists. The FX handler is attached next, then the
        /// shortcut state is restored from the session, falling back to "input1" when nothing was
        /// stored.
        /// </summary>
        static ColorGroupInputs()
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
            {
                return;
            }
            if (DefinedInputSources.Length > 0)
            {
                SelectedFXIndex = 0;
            }
            Instance = new ColorGroupInputs();

            ShortcutsHandler.AttachToShortcut("main_fx_select_named_input", FXHandler);
            string value = SessionHandler.GetSessionHandler().GetAttribute("inputname", "green_color_group");
            ShortcutsHandler.SetState ("main_fx_select_named_input", (string.IsNullOrEmpty(value)) ? "input1" : value);
        }

        /// <summary>
        /// Receives the source itself as sender, because SelectedNamedInput raises SourceChanged
        /// with this.
        /// </summary>
        private static void Input_SourceChanged(object sender, EventArgs e)
        {
            UpdateFXState((sender as IColorInputSource).SelectedNamedInput);
        }

        /// <summary>
        /// Takes the shortcut value as an input name, stores it as FX state, then gives source 0
        /// the column whose lower-cased Id equals it. Any exception, such as a non-string value, is
        /// caught and ignored, so the handler returns quietly.
        /// </summary>
        private static void FXHandler(object sender, ShortcutEventArgs e)
        {
            try
            {
                var newInput = (string) e.Value;
                UpdateFXState(newInput);

                var col = Switcher.TheColumnList.FirstOrDefault(x => x.Id.ToLower() == newInput);

                // SetAll returns without effect when the column is null or source 0 has no rows
                // attached.
                DefinedInputSources[0].SetAll(col);
            }
            catch { }
        }

        /// <summary>
        /// Null or empty names are ignored. The shortcut state is stored in lower case, but the
        /// session keeps the name with its case unchanged.
        /// </summary>
        private static void UpdateFXState (string inputName)
        {
            if ( ! string.IsNullOrEmpty (inputName))
            {
                ShortcutsHandler.SetState("main_fx_select_named_input", inputName.ToLower());
                SessionHandler.GetSessionHandler().SetAttribute("inputname", inputName, "green_color_group", false);
            }
        }

        /// <summary>
        /// Gives each source the color at its own index, so source 0 gets Green, then Gold, Blue
        /// and Red. Because the sources are static, each new instance assigns them again.
        /// </summary>
        public ColorGroupInputs()
        {
            foreach (var item in DefinedInputSources.Select((x, i) => new {Value = x, Index = i}))
            {
                item.Value.Color = GetGroupColors().ElementAt(item.Index);
                
            }
        }

        public ColorInputSource[] ColorSources
        {
            get { return DefinedInputSources; }
        }

        /// <summary>
        /// Its body is empty; calling it only makes the runtime run the static constructor if that
        /// has not happened yet.
        /// </summary>
        public static void Initialize()
        {
            
        }

        #region ColorGroupButton

        /// <summary>
        /// Built on first use by GetGroupColors and reused afterwards by this instance.
        /// </summary>
        private List<ColorPack> m_ListOfGrpColors;

        /// <summary>
        /// Matches by comparing the string forms of each ColorPack and the brush. Returns the first
        /// matching position, or -1 when nothing matches.
        /// </summary>
        public int GetColorIndex(Brush brush)
        {
            var colorIndex = -1;
            foreach (var item in GetGroupColors().Select((x,i) => new { Value = x, Index = i }))
            {
                if(item.Value.ToString().Equals(brush.ToString())) 
                {
                    colorIndex = item.Index;
                    break;
                }
            }
            return colorIndex;
        }

        /// <summary>
        /// The list order defines the index of each color, and that index is also the index of its
        /// input source.
        /// </summary>
        public List<ColorPack> GetGroupColors()
        {
            if (m_ListOfGrpColors == null)
            {
                m_ListOfGrpColors = new List<ColorPack>()
                {
                    new ColorPack(new SolidColorBrush(Color.FromArgb(255, 36, 76, 36))
                    {
                    }, "Green"),
                    new ColorPack(new SolidColorBrush(Color.FromArgb(255, 145, 118, 70)){} , "Gold"),
                    new ColorPack(new SolidColorBrush(Color.FromArgb(255, 71, 111, 148)){} , "Blue"),
                    new ColorPack(new SolidColorBrush(Color.FromArgb(255, 100, 48, 48)){} , "Red"),
                }.ToList();

                return m_ListOfGrpColors;
            }
            return m_ListOfGrpColors;
        }

        /// <summary>
        /// Returns null for a null brush or when no group color matches. Otherwise it returns the
        /// source at the same position as the matching color.
        /// </summary>
        public IColorInputSource GetClrInpSrcByGrpClr(Brush color)
        {
            if (color == null) return null;

            foreach (var item in GetGroupColors().Select((x, i) => new { Value = x, Index = i }))
            {
                if (item.Value.ToString().Equals(color.ToString()))
                {
                    return DefinedInputSources.ElementAt(item.Index);
                }
            }
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Represents one color group: a list of attached switcher rows whose named and numeric input
    /// selections are kept equal through their shortcuts.
    /// </summary>
    public class ColorInputSource : IColorInputSource
    {
        #region Attached Input Handling Functions and Exposures

        /// <summary>
        /// Records which row shortcut names this source has subscribed to. AttachInputSource uses
        /// it to avoid pushing the group value into a row it already handles.
        /// </summary>
        private readonly List<string> AttachedShortCuts = new List<string>();
        readonly List<IViewModelSwitcherRow> _attachedInputSources;

        public event EventHandler SourceChanged;

        /// <summary>
        /// Restores the last available named input for this index from the "color_groups" session
        /// section, defaulting to "black".
        /// </summary>
        public ColorInputSource(int index)
        {
            Index = index;
            _attachedInputSources = new List<IViewModelSwitcherRow>();
            _shortcuts = Shortcuts.GetShortcuts();
            var available = SessionHandler.GetSessionHandler().GetAttribute(string.Format("available_named_input_{0}", Index), "color_groups");
            AvailableNamedInput = string.IsNullOrEmpty(available) ? "black" : available;
        }

        /// <summary>
        /// Rejects a null row, a row with neither a named nor a numeric input, and a row whose
        /// RowNamedInput matches an attached row whose SelectedNameInput is set. Because &amp;&amp;
        /// binds tighter than ||, the middle test needs both the name to be empty and SelectedInput
        /// to have no value.
        /// </summary>
        public bool AttachInputSource(IViewModelSwitcherRow inputSource)
        {
            if (inputSource == null || string.IsNullOrEmpty (inputSource.SelectedNameInput) && ! inputSource.SelectedInput.HasValue || _attachedInputSources.Any(switRow => switRow.SelectedNameInput != null && switRow.RowNamedInput.Equals(inputSource.RowNamedInput)))
            {
                return false;
            }

            _attachedInputSources.Add(inputSource);

            // If the group already has a selection, it is pushed into the new row through the
            // row's shortcut, named value first. If the group has no selection, it adopts the
            // row's selection instead.
            if (!string.IsNullOrEmpty(SelectedNamedInput))
            {
                if (Switcher.bFinishedLoading && !AttachedShortCuts.Contains(inputSource.RowNamedInput))
                {
                    Column col = Switcher.TheColumnList.GetColumnByName(SelectedNamedInput);
                    _shortcuts.TriggerShortcut(inputSource.RowNamedInput, SelectedNamedInput);
                }
            }
            else if (SelectedInput.HasValue)
            {
                if (Switcher.bFinishedLoading && !AttachedShortCuts.Contains(inputSource.RowInput))
                {
                    if (SelectedInput != null)
                    {
                        Column col = Switcher.TheColumnList.GetColumn((int)SelectedInput);
                    }
                    _shortcuts.TriggerShortcut(inputSource.RowInput, SelectedInput);
                }
            }
            else
            {
                SelectedInput = inputSource.SelectedInput;
                SelectedNamedInput = inputSource.SelectedNameInput;
            }

            // This flag makes ShortcutTriggered and SynchAll ignore anything fired while the two
            // shortcut handlers are being attached.
            _ignoreShortcutAtAttach = true;

            _shortcuts.AttachToShortcut(inputSource.RowNamedInput, ShortcutTriggered);
            AttachedShortCuts.Add(inputSource.RowNamedInput);
            _shortcuts.AttachToShortcut(inputSource.RowInput, ShortcutTriggered);
            AttachedShortCuts.Add(inputSource.RowInput);

            _ignoreShortcutAtAttach = false;

            inputSource.ColorInputSource = this;

            // Only for source 0 and rows whose RowInput ends in "_row": for example, "in2_row"
            // sets the state of "in2_toggle_color_group" to true.
            if (inputSource.RowInput.EndsWith("_row") && this == ColorGroupInputs.Instance.ColorSources[0])
            {
                Shortcuts.GetShortcuts().SetState (inputSource.RowInput.Replace("_row", "") + "_toggle_color_group", true);
            }
            return true;
        }

        /// <summary>
        /// Finds the attached row by RowNamedInput and unsubscribes both of its shortcuts. When the
        /// last row leaves, the group selection is cleared. Returns false for null or an unknown
        /// row.
        /// </summary>
        public bool ReleaseInputSource(IViewModelSwitcherRow inputSource)
        {
            if (inputSource == null)
            {
                return false;
            }
            IViewModelSwitcherRow refInput = _attachedInputSources.FirstOrDefault(switRow => switRow.RowNamedInput.Equals(inputSource.RowNamedInput));
            if (refInput == null)
            {
                return false;
            }

            _attachedInputSources.Remove(refInput);

            _shortcuts.RemoveFromShortcut(refInput.RowNamedInput,
                ShortcutTriggered);
            AttachedShortCuts.Remove(refInput.RowNamedInput);
            _shortcuts.RemoveFromShortcut(refInput.RowInput, ShortcutTriggered);
            AttachedShortCuts.Remove(refInput.RowInput);

            inputSource.ColorInputSource = null;

            if (_attachedInputSources.Count < 1)
            {
                SelectedNamedInput = string.Empty;
                SelectedInput = null;
            }

            if (inputSource.RowInput.EndsWith("_row") && this == ColorGroupInputs.Instance.ColorSources[0])
            {
                Shortcuts.GetShortcuts().SetState(inputSource.RowInput.Replace("_row", "") + "_toggle_color_group", false);
            }

            return true;
        }

        private string m_SelectedNamedInput;
        /// <summary>
        /// Setting the same value does nothing and raises no event. A non-empty value also becomes
        /// AvailableNamedInput and is saved to the session. Example: after "in3" then an empty
        /// string, AvailableNamedInput stays "in3". If AvailableNamedInput is empty, clearing sets
        /// it to "black".
        /// </summary>
        public string SelectedNamedInput
        {
            get
            {
                return m_SelectedNamedInput;
            }
            set
            {
                if (m_SelectedNamedInput == value) return;

                m_SelectedNamedInput = value;
                if (string.IsNullOrEmpty(AvailableNamedInput) || !string.IsNullOrEmpty(value))
                {
                    AvailableNamedInput = string.IsNullOrEmpty(value) ? "black" : value;
                    SessionHandler.GetSessionHandler().SetAttribute(string.Format("available_named_input_{0}", Index), AvailableNamedInput, "color_groups", false);
                }

                if (SourceChanged != null)
                {
                    // Raised with null event args; the static handler in ColorGroupInputs only
                    // reads the sender.
                    SourceChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Holds the last non-empty named input, or "black", and outlives a cleared selection.
        /// </summary>
        public string AvailableNamedInput
        {
            get;
            private set;
        }

        public int? SelectedInput { get; set; }
        public ColorPack Color { get; set; }

        /// <summary>
        /// Works on a copied list because ReleaseInputSource removes entries from
        /// _attachedInputSources during the loop.
        /// </summary>
        public void DetachAll()
        {
            _attachedInputSources.
                ToList().ForEach(source => { source.Detach(); ReleaseInputSource(source); });
            SelectedInput = null;
            SelectedNamedInput = string.Empty;
        }

        /// <summary>
        /// Lazy projection: it reflects the list as it is when enumerated, not when called.
        /// </summary>
        public IEnumerable<string> GetAttachedRowNamedInputs()
        {
            return _attachedInputSources.Select(f => f.RowNamedInput);
        }

        public IEnumerable<string> GetAttachedRowInputs()
        {
            return _attachedInputSources.Select(f => f.RowInput);
        }

        #endregion

        #region Synching and Updating

        public int Index { get; private set; }
        bool _lockShortcutTriggers;
        bool _ignoreShortcutAtAttach;
        readonly Shortcuts _shortcuts;

        /// <summary>
        /// Maps the sender name to the tri-state used by SynchAll: "external" is true, "keyboard"
        /// is false, and any other sender is null.
        /// </summary>
        void ShortcutTriggered(object sender, ShortcutEventArgs e)
        {
            // don't trigger while attaching
            if (_ignoreShortcutAtAttach || e.Value == null)
            {
                return;
            }

            bool? bIsExtOrKB = null;
            if (e.SenderName != null && !string.IsNullOrEmpty(e.SenderName))
            {
                if (e.SenderName.Equals("external"))
                {
                    bIsExtOrKB = true;
                }
                else if (e.SenderName.Equals("keyboard"))
                {
                    bIsExtOrKB = false;
                }
            }

            SynchAll(e.ShortcutName, e.Value, bIsExtOrKB);
        }

        /// <summary>
        /// Returns true without syncing while attaching or when the value is null, so callers see
        /// those cases as handled.
        /// </summary>
        public bool SynchAll(string shortcutName, object value)
        {
            if (_ignoreShortcutAtAttach || value == null)
            {
                return true;
            }
            return SynchAll(shortcutName, value, null);
        }

        /// <summary>Synchs all.</summary>
        /// <param name="shortcutName">Name of the shortcut.</param>
        /// <param name="value">The value.</param>
        /// <param name="bIsExtKB">True for an external sender, false for the keyboard, null otherwise.</param>
        /// <returns>True if any other input is modified.</returns>
        public bool SynchAll(string shortcutName, object value, bool? bIsExtKB)
        {
            // Returns true while attaching. Returns false when a sync is already running, so
            // SynchAll calls reached from shortcuts it triggers do not loop back. The return value
            // tells whether any other row's shortcut was triggered.
            if (_ignoreShortcutAtAttach)
            {
                return true;
            }
            if (_lockShortcutTriggers)
            {
                return false;
            }

            bool bCalledShortCut = false;
            try
            {
                _lockShortcutTriggers = true;

                // Invoke blocks until the delegate finishes, so the lock and bCalledShortCut cover
                // the whole update.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                {
                    var bIsString = value is string;
                    bool bIsInt = false;
                    int nInputToSet = -2;

                    // mainly for the color group buttons

                    if (bIsString)
                    {
                        // A numeric string is taken as a column index. For example, "2" sets
                        // SelectedInput to 2 and the name to column 2's Id, and the value is then
                        // treated as an integer in the match test.
                        if (int.TryParse((string)value, out nInputToSet)) // map from idx to name if an INT has been passed as NAME
                        {
                            if (SelectedInput == null || (SelectedInput != null && SelectedInput != nInputToSet))
                            {
                                SelectedInput = nInputToSet;
                            }
                            Column col = Switcher.TheColumnList.GetColumn((int)SelectedInput);
                            if (col != null)
                            {
                                SelectedNamedInput = col.Id;
                            }
                            bIsInt = true;
                        }
                        else if (string.IsNullOrEmpty(SelectedNamedInput) || !SelectedNamedInput.Equals(value))
                        {
                            // A non-numeric string that differs from the current name updates the
                            // index from its column when one exists, then sets the name.
                            var col = Switcher.TheColumnList.GetColumnByName((string)value);
                            if (col != null)
                            {
                                SelectedInput = col.ColumnIndex;
                            }
                            SelectedNamedInput = (string)value;
                        }
                    }
                    else
                    {
                        // By precedence this reads (value is int and nothing selected) or
                        // (something selected and different from the value).
                        if (value is int && SelectedInput == null || SelectedInput != null && SelectedInput != (int)value)
                        {
                            SelectedInput = Convert.ToInt32(value);
                            Column col = Switcher.TheColumnList.GetColumn((int)SelectedInput);
                            if (col != null)
                            {
                                SelectedNamedInput = col.Id;
                            }
                            bIsInt = true;
                        }
                    }

                    // If every attached row already holds the new selection, nothing is triggered
                    // and the method returns false. An empty row list also passes this test.
                    if (_attachedInputSources.All(inputSource => !bIsInt && inputSource.SelectedNameInput != null && inputSource.SelectedNameInput.Equals(SelectedNamedInput) || bIsInt && inputSource.SelectedInput != null && SelectedInput!= null && (int) inputSource.SelectedInput == (int) SelectedInput))
                    {
                        return;
                    }

                    // The row whose own shortcut fired is excluded from propagation, and if it is
                    // in FX view mode the whole sync stops.
                    var triggeringInputSource = _attachedInputSources.FirstOrDefault(x => bIsString && x.RowNamedInput == shortcutName || !bIsString && x.RowInput == shortcutName);
                    if (triggeringInputSource.IsInFXViewMode) return;

                    // The origin is forwarded, so rows receiving the value see the same external
                    // or keyboard sender.
                    string senderName = string.Empty;
                    if (bIsExtKB != null && (bool)bIsExtKB)
                    {
                        senderName = "external";
                    }
                    if (bIsExtKB != null && !(bool)bIsExtKB )
                    {
                        senderName = "keyboard";
                    }

                    if (bIsString)
                    {
                        // Groups the triggered shortcuts into one batch between BeginChanges and
                        // FinishChanges. Only rows whose name differs from the new value are
                        // triggered.
                        SwitcherOutXmlMsg.BeginChanges();
                        foreach (var inputSource in _attachedInputSources.Where(x => x != triggeringInputSource && !x.IsInFXViewMode))
                        {
                            var newVal = (string)value;

                            if (inputSource.SelectedNameInput.NotEquals(newVal))
                            {
                                var args = new ShortcutEventArgs(inputSource.RowNamedInput, newVal)
                                {
                                    SenderName = senderName
                                };

                                _shortcuts.TriggerShortcut(inputSource.RowNamedInput, args, ShortcutProcessing.Post, false);
                                bCalledShortCut = true;
                            }
                        }

                        SwitcherOutXmlMsg.FinishChanges();
                    }
                    else
                    {
                        Column col = Switcher.TheColumnList.GetColumn ((int) value);
                        
                        SwitcherOutXmlMsg.BeginChanges();
                        foreach (var inputSource in _attachedInputSources.Where(x => x != triggeringInputSource && !x.IsInFXViewMode))
                        {
                            var newVal = (int)value;
                            // In the integer path, rows without a numeric input are skipped, as
                            // are rows already at the value.
                            if (inputSource.SelectedInput != null && (int)inputSource.SelectedInput != newVal)
                            {
                                var args = new ShortcutEventArgs(inputSource.RowInput, newVal)
                                {
                                    SenderName = senderName
                                };

                                _shortcuts.TriggerShortcut (inputSource.RowInput, args, ShortcutProcessing.Post, false);
                                bCalledShortCut = true;
                            }
                        }

                        SwitcherOutXmlMsg.FinishChanges();
                    }
                }));
            }
            finally
            {
                _lockShortcutTriggers = false;
            }

            return bCalledShortCut;
        }

        /// <summary>
        /// Triggers the first attached row's named shortcut with the column Id as an external
        /// change. Nothing happens for an empty group or a null column.
        /// </summary>
        public void SetAll(Column col)
        {
            if (_attachedInputSources.Count < 1)
            {
                return;
            }

            IViewModelSwitcherRow triggeringInputSource = _attachedInputSources.First();

            string senderName = "external";

            if ( col != null)
            {
                _shortcuts.TriggerShortcut(triggeringInputSource.RowNamedInput, new ShortcutEventArgs(triggeringInputSource.RowNamedInput, col.Id) { SenderName = senderName }, false);
            }
        }

        #endregion
    }
}
