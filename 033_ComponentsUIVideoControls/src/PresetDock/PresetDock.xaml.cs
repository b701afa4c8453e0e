/*
 * A WPF user control holding named Preset elements, Preset0 upward, showing the first NumPresets
 * and keeping at most one selected. m_presetList is filled once in the constructor and maps each
 * index to its element; that index is the preset number used by shortcuts, macros and
 * SelectedIndex. Selection changes go through the SelectedPreset setter, which raises the preview
 * event, flips selection flags, loads the attached tab, records shortcut state and syncs
 * SelectedIndex. Handlers attached under ShortcutsPrefix act on presets by index, and the Spoof
 * methods send matching shortcuts to macros. Pointer movement drives slide and magnify animations,
 * and the collapse back runs after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Shortcuts;

namespace Components.UI.VideoControls.PresetDock
{
    using Shortcuts = Components.UI.Shortcuts.Shortcuts;

    public partial class PresetDock : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Horizontal pointer distance from Preset0 inside which MouseOverSpace slides the dock on
        /// and magnifies it; the wide value applies while TriggerOpenOnWideArea is true.
        /// </summary>
        public static readonly double SkinnyTriggerDistance = 58.0;
        public static readonly double WideTriggerDistance = 140.0;
        /// <summary>
        /// Only chooses which trigger distance SlidingPresetsTriggerDistance returns; setting it
        /// raises no change notification.
        /// </summary>
        private bool _TriggerOpenOnWideArea;
        public bool TriggerOpenOnWideArea
        {
            get { return _TriggerOpenOnWideArea; }
            set
            {
                if (value == _TriggerOpenOnWideArea) { return; }
                _TriggerOpenOnWideArea = value;
            }
        }
        private double SlidingPresetsTriggerDistance
        {
            get
            {
                return
                    _TriggerOpenOnWideArea
                        ? WideTriggerDistance
                        : SkinnyTriggerDistance;
            }
        }


        /// <summary>
        /// Upper bound that NumPresetsChanged clamps NumPresets to, and the number of Preset0,
        /// Preset1, ... names the constructor and the name-scanning loops look up.
        /// </summary>
        public static int MaxNumPresets = 20;
        public static int DefaultNumPresets = 12;

        /// <summary>
        /// Raised inside the SelectedPreset setter before any selection flag changes, so handlers
        /// still see the old selection; the new index is -1 when the value is null or not in the
        /// list.
        /// </summary>
        public event EventHandler<PresetSelectionChangedEventArgs> PreviewPresetSwitch;
        /// <summary>
        /// Raised by the SelectedPreset setter after the flags, the tab load and PropertyChanged,
        /// but before SelectedIndex is updated.
        /// </summary>
        public event EventHandler PresetSwitch;
        public event EventHandler CurrentPresetDeleted;

        /// <summary>
        /// Visible preset count, defaulting to DefaultNumPresets; every change passes through
        /// NumPresetsChanged, which clamps it, may move the selection and sets each preset's
        /// visibility.
        /// </summary>
        public static readonly DependencyProperty NumPresetsProperty =
            DependencyProperty.Register("NumPresets",
                                        typeof(int),
                                        typeof(PresetDock),
                                        new UIPropertyMetadata(DefaultNumPresets,
                                                               NumPresetsChanged));
        public int NumPresets
        {
            get { return (int)GetValue(NumPresetsProperty); }
            set { SetValue(NumPresetsProperty, value); }
        }

        /// <summary>
        /// Name prefix for every shortcut the dock attaches to, e.g. prefix P gives
        /// P_select_preset; with the default empty string no handlers are attached.
        /// </summary>
        public static readonly DependencyProperty ShortcutsPrefixProperty =
            DependencyProperty.Register("ShortcutsPrefix",
                                        typeof(string),
                                        typeof(PresetDock),
                                        new UIPropertyMetadata("",
                                                               OnShortcutsPrefixChanged));
        public string ShortcutsPrefix
        {
            get { return (string)GetValue(ShortcutsPrefixProperty); }
            set { SetValue(ShortcutsPrefixProperty, value); }
        }

        //This is for DockPanel :DP binding #384
        private static void DP_SelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Maps a new SelectedIndex onto SelectedPreset. An out-of-range index such as -1 makes
            // ArrayList throw, and the catch swallows that along with any exception from the
            // setter or its event handlers, so the selection stays as it was. Because the setter
            // ends by assigning SelectedIndex, a change made through the setter re-enters here
            // once and runs the setter again with the same preset; that second pass assigns an
            // unchanged index and stops.
            var dockControl = d as PresetDock;
            try
            {
                dockControl.SelectedPreset = 
                    dockControl.m_presetList[Convert.ToInt32(e.NewValue)] as Preset;
            }
            catch
            {
                //index out of range?
            }
        }

        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex",
                                        typeof(int),
                                        typeof(PresetDock),
                                        new PropertyMetadata(-1,DP_SelectedIndexChanged));
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }


        /// <summary>
        /// Slot i holds element Preset{i}. Only the constructor adds to the list and nothing
        /// reorders it, so a list index is a stable preset number. A name FindName cannot resolve
        /// leaves null in its slot, and the shortcut handlers test slots for null or for the Preset
        /// type before use.
        /// </summary>
        ArrayList m_presetList = new ArrayList();
        /// <summary>
        /// Records whether SlideOn or SlideOff last ran from the hover logic, so each storyboard is
        /// begun only when the state changes.
        /// </summary>
        AnimatingState m_AnimatingState = AnimatingState.NotAnimating;
        
        /// <summary>
        /// Resting preset size, shared by every dock because it is static. Zero means not yet
        /// captured: MouseOverSpace captures it from the first preset whose ActualHeight truncates
        /// to a nonzero int, and ProcessClearDock skips resizing until then.
        /// </summary>
        static int s_minimumWidth = 0;
        static int s_minimumHeight = 0;

        // We copy the preset when "copy preset" shortcut is sent.
        int m_copiedPresetIndex = -1;

        /// <summary>
        /// Looks up Preset0 through Preset{MaxNumPresets-1} in index order. Elements at or past the
        /// current NumPresets start Hidden, which keeps their layout space, whereas
        /// NumPresetsChanged later switches them to Collapsed.
        /// </summary>
        public PresetDock()
        {
            this.InitializeComponent();

            for (int index = 0; index < MaxNumPresets; index++)
            {
                string name = "Preset" + index.ToString();
                Preset pres = this.FindName(name) as Preset;
                m_presetList.Add(pres);
                if (index >= this.NumPresets)
                {
                    pres.Visibility = Visibility.Hidden;
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        void NotifyPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion

        /// <summary>
        /// Moves every handler from the old prefix's shortcuts to the new prefix's. For a change
        /// from A to B, A_next_preset loses OnSelectNextPreset and B_next_preset gains it; both
        /// _select_preset and _select_dockpreset route to OnSelectPresetShortcut. In the designer
        /// it returns early, so design mode never calls Shortcuts.GetShortcuts().
        /// </summary>
        protected static void OnShortcutsPrefixChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            PresetDock dock = o as PresetDock;
            if (dock == null)
            {
                return;
            }

            if (DesignerProperties.GetIsInDesignMode(dock))
            {
                return;
            }

            if (e.OldValue != e.NewValue)
            {
                string oldName = e.OldValue as string;
                string newName = e.NewValue as string;
                // A null or empty old prefix had nothing attached under the attach condition
                // below, so removal is skipped.
                if (!string.IsNullOrEmpty(oldName))
                {
                    //Detach from conduit
                    Shortcuts.GetShortcuts().RemoveFromShortcut(oldName + "_select_preset",
                        dock.OnSelectPresetShortcut);
                    Shortcuts.GetShortcuts().RemoveFromShortcut(oldName + "_select_dockpreset",
                        dock.OnSelectPresetShortcut);
                    Shortcuts.GetShortcuts().RemoveFromShortcut(oldName + "_previous_preset",
                        dock.OnSelectPreviousPreset);
                    Shortcuts.GetShortcuts().RemoveFromShortcut(oldName + "_next_preset",
                        dock.OnSelectNextPreset);

                    Shortcuts.GetShortcuts().RemoveFromShortcut(oldName + "_copy_preset",
                        dock.OnCopyPresetShortcut);
                    Shortcuts.GetShortcuts().RemoveFromShortcut(oldName + "_paste_preset",
                        dock.OnPastePresetShortcut);
                    Shortcuts.GetShortcuts().RemoveFromShortcut(oldName + "_delete_preset",
                        dock.OnDeletePresetShortcut);
                    Shortcuts.GetShortcuts().RemoveFromShortcut(oldName + "_import_preset",
                        dock.OnImportPresetShortcut);
                    Shortcuts.GetShortcuts().RemoveFromShortcut(oldName + "_export_preset",
                        dock.OnExportPresetShortcut);
                    Shortcuts.GetShortcuts().RemoveFromShortcut(oldName + "_rename_preset",
                        dock.OnRenamePresetShortcut);
                }
                if (!string.IsNullOrEmpty(newName))
                {
                    //Attach to conduit
                    Shortcuts.GetShortcuts().AttachToShortcut(newName + "_select_preset",
                        dock.OnSelectPresetShortcut);
                    Shortcuts.GetShortcuts().AttachToShortcut(newName + "_select_dockpreset",
                        dock.OnSelectPresetShortcut);
                    Shortcuts.GetShortcuts().AttachToShortcut(newName + "_previous_preset",
                        dock.OnSelectPreviousPreset);
                    Shortcuts.GetShortcuts().AttachToShortcut(newName + "_next_preset",
                        dock.OnSelectNextPreset);

                    Shortcuts.GetShortcuts().AttachToShortcut(newName + "_copy_preset",
                        dock.OnCopyPresetShortcut);
                    Shortcuts.GetShortcuts().AttachToShortcut(newName + "_paste_preset",
                        dock.OnPastePresetShortcut);
                    Shortcuts.GetShortcuts().AttachToShortcut(newName + "_delete_preset",
                        dock.OnDeletePresetShortcut);
                    Shortcuts.GetShortcuts().AttachToShortcut(newName + "_import_preset",
                        dock.OnImportPresetShortcut);
                    Shortcuts.GetShortcuts().AttachToShortcut(newName + "_export_preset",
                        dock.OnExportPresetShortcut);
                    Shortcuts.GetShortcuts().AttachToShortcut(newName + "_rename_preset",
                        dock.OnRenamePresetShortcut);
                }
            }
        }

        /// <summary>
        /// Write-only: marks the preset at the given index as playing and clears IsPlaying on all
        /// others, so -1 or any index past MaxNumPresets - 1 clears every preset.
        /// </summary>
        public int PlayheadIndex
        {
            set
            {
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }

                for (int index = 0; index < MaxNumPresets; index++)
                {
                    string name = "Preset" + index.ToString();
                    Preset pres = (Preset)this.FindName(name);
                    if (pres != null)
                    {
                        pres.IsPlaying = (index == value);
                    }
                }
            }
        }

        public Preset SelectedPreset
        {
            // Scans the named elements in index order and returns the first with IsSelected set;
            // null when none is selected or in the designer.
            get
            {
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return null;
                }

                for (int index = 0; index < MaxNumPresets; index++)
                {
                    string name = "Preset" + index.ToString();
                    Preset pres = (Preset)this.FindName(name);
                    if (pres != null)
                    {
                        if (pres.IsSelected)
                        {
                            return pres;
                        }
                    }
                }
                return null;
            }
            // Steps run in a fixed order: preview event, flag update and tab load, shortcut state,
            // PropertyChanged, PresetSwitch, then SelectedIndex. Assigning the preset that is
            // already selected still repeats every step.
            set
            {
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }

                // Skipped when nothing is selected yet or the current preset is being deleted, so
                // a first selection and a switch away from a deleting preset raise no preview.
                if (this.PreviewPresetSwitch != null && this.SelectedPreset != null && !this.SelectedPreset.IsDeleting)
                {
                    this.PreviewPresetSwitch(this,
                        new PresetSelectionChangedEventArgs(this.m_presetList.IndexOf(this.SelectedPreset),
                                                            this.m_presetList.IndexOf(value)));
                }

                // Selects only the preset equal to value and clears every other, so a null or
                // unknown value leaves nothing selected.
                for (int index = 0; index < MaxNumPresets; index++)
                {
                    string name = "Preset" + index.ToString();
                    Preset pres = (Preset)this.FindName(name);
                    if (pres != null)
                    {
                        if (pres == value)
                        {
                            pres.IsSelected = true;
                            // load the tab if there is one attached
                            I_TabWithPresets tab = pres.AncestorTab;
                            if (tab != null)
                            {
                                // The tab loads from the preset while holding a lock on that
                                // preset instance, then the tab element is registered with the
                                // session handler under this preset's index.
                                lock (pres)
                                {
                                    tab.LoadFromPreset(pres);
                                }
                                SessionHandler.GetSessionHandler().AddTabElement(pres.AncestorTabElement, index, "", false);
                            }
                        }
                        else
                        {
                            pres.IsSelected = false;
                        }
                    }
                }

                // Read back after the loop, so the stored shortcut state is the preset actually
                // selected; nothing is stored when none is selected or no prefix is set.
                int selectedIndex = this.m_presetList.IndexOf(this.SelectedPreset);
                if (selectedIndex >= 0 && !string.IsNullOrEmpty(this.ShortcutsPrefix))
                {
                    Shortcuts.GetShortcuts().SetState(this.ShortcutsPrefix + "_select_preset", selectedIndex);
                }

                this.NotifyPropertyChanged("SelectedPreset");
                if (this.PresetSwitch != null)
                {
                    this.PresetSwitch(this, new EventArgs());
                }

                SelectedIndex = this.m_presetList.IndexOf(value);
            }
        }

        bool m_IsContextMenuOpen = false;
        /// <summary>
        /// Opening begins SlideOn unconditionally and cancels any pending slide-off; closing
        /// schedules one through ClearDockAnim. While open, ClearDockAnim does nothing and
        /// MouseOverSpace treats the pointer as inside the trigger area.
        /// </summary>
        public bool IsContextMenuOpen
        {
            get { return m_IsContextMenuOpen; }
            set
            {
                m_IsContextMenuOpen = value;
                if (m_IsContextMenuOpen)
                {
                    Storyboard animation = this.FindResource("SlideOn") as Storyboard;
                    if (animation != null)
                    {
                        animation.Begin();
                    }

                    if (m_SlideOffTimer != null)
                    {
                        m_SlideOffTimer.Stop();
                        m_SlideOffTimer = null;
                    }

                    m_AnimatingState = AnimatingState.On;
                }
                else
                {
                    this.ClearDockAnim();
                }
            }
        }


        /// <summary>
        /// Non-null only while a delayed slide-off is pending; ClearDockAnim uses it as that flag,
        /// and the tick handler, IsContextMenuOpen and MouseOverSpace reset it to null when they
        /// stop it.
        /// </summary>
        DispatcherTimer m_SlideOffTimer;

        /// <summary>
        /// Schedules ProcessClearDock 800 ms later on a one-shot timer that stops itself after its
        /// tick. While the context menu is open, or a slide-off is already pending, it returns
        /// without scheduling, so repeated mouse-leave events do not restart the delay.
        /// MouseOverSpace cancels the timer if the pointer comes back inside the trigger area.
        /// </summary>
        public void ClearDockAnim()
        {
            if (m_IsContextMenuOpen)
            {
                return;
            }

            if (m_SlideOffTimer != null)
            {
                return;
            }

            m_SlideOffTimer = new DispatcherTimer();
            m_SlideOffTimer.Interval = TimeSpan.FromMilliseconds(800.0);
            m_SlideOffTimer.Tick += (sndr, ee) =>
            {
                ProcessClearDock();
                (sndr as DispatcherTimer).Stop();
                m_SlideOffTimer = null;
            };
            m_SlideOffTimer.Start();
        }

        /// <summary>
        /// Once the resting size is known, returns each visible preset to it with font size 10,
        /// then begins SlideOff unless the dock is already off.
        /// </summary>
        private void ProcessClearDock()
        {
            if (s_minimumHeight > 0)
            {
                for (int index = 0; index < this.NumPresets; index++)
                {
                    Preset pres = (Preset)this.m_presetList[index];

                    pres.Height = s_minimumHeight;
                    pres.Width = s_minimumWidth;

                    TextBlock text = pres.Template.FindName("TheRegularTextBox", pres) as TextBlock;
                    if (text != null)
                    {
                        text.FontSize = 10.0;
                    }

                    ClickAwayTextBox cat = pres.Template.FindName("theTextBox", pres) as ClickAwayTextBox;
                    if (cat != null)
                    {
                        cat.FontSize = 10.0;
                    }
                }
            }

            if (m_AnimatingState != AnimatingState.Off)
            {
                Storyboard animation = this.FindResource("SlideOff") as Storyboard;
                if (animation != null)
                {
                    animation.Begin();
                }
                m_AnimatingState = AnimatingState.Off;
            }
        }

        private void LayoutRoot_MouseLeave(object sender, MouseEventArgs e)
        {
            this.ClearDockAnim();
        }

        /// <summary>occurs when a mouse is over the space surrounding the dock or the dock itself (PresetDock.xaml)</summary>
        public void MouseOverSpace(object sender, MouseEventArgs e)
        {
            // Horizontal distance from the pointer to Preset0's left edge, measured from 43 units
            // further right when the dock is on the right side.
            Point firstPos = e.GetPosition(this.Preset0);
            double distX = Math.Abs(firstPos.X);

            if (m_OnRight)
            {
                distX = Math.Abs(firstPos.X - 43.0);
            }

            if (distX < this.SlidingPresetsTriggerDistance ||
                this.IsContextMenuOpen)
            {
                if (m_SlideOffTimer != null)
                {
                    m_SlideOffTimer.Stop();
                    m_SlideOffTimer = null;
                }

                if (m_AnimatingState != AnimatingState.On)
                {
                    Storyboard animation2 = this.FindResource("SlideOn") as Storyboard;
                    if (animation2 != null)
                    {
                        animation2.Begin();
                    }
                    m_AnimatingState = AnimatingState.On;
                }

                // Each preset's scale falls off with the pointer's vertical distance d from that
                // preset's centre as (135 - d) / 80, clamped to 1..4: d = 0 gives 1.6875, d = 55
                // gives exactly 1, and anything farther stays at 1.
                double[] scale = new double[NumPresets];

                for (int index = 0; index < NumPresets; index++)
                {
                    Preset pres = (Preset)this.m_presetList[index];
                    if (s_minimumHeight == 0)
                    {
                        s_minimumWidth = (int)pres.ActualWidth;
                        s_minimumHeight = (int)pres.ActualHeight;
                    }
                    Point pt = e.GetPosition(pres);
                    pt.Y -= pres.ActualHeight / 2.0;

                    // The square root of the square is the absolute vertical offset.
                    double yDist = Math.Sqrt(Math.Pow(pt.Y, 2.0));

                    double winningScale = (135.0 - yDist) / 80.0;
                    if (winningScale < 1.0)
                    {
                        winningScale = 1.0;
                    }
                    if (winningScale > 4.0)
                    {
                        winningScale = 4.0;
                    }

                    scale[index] = winningScale;
                }

                // Sums the excess over 1 across all presets. Each preset then gets 1 plus its
                // share of that sum, so the shares total 1: excesses 0.6875 and 0.3 give norms
                // 1.696 and 1.304, and a single magnified preset gets 2.0 however close the
                // pointer is. When the sum is 0, no scale exceeds 1 and the division is never
                // reached.
                double totscale = scale.Select(x => x - 1).Sum();
                for (int index = 0; index < this.NumPresets; index++)
                {
                    Preset pres = (Preset)this.m_presetList[index];

                    double norm = 1.0;
                    if (scale[index] > 1.0)
                    {
                        norm = 1.0 + ((1.0 * ((scale[index] - 1.0)) / totscale));
                    }
                    // Size and font follow the norm: norm 1 restores the resting size and font 10,
                    // while norm 2 doubles the size and gives font 17.
                    pres.Width = norm * s_minimumWidth;
                    pres.Height = norm * s_minimumHeight;

                    TextBlock text = pres.Template.FindName("TheRegularTextBox", pres) as TextBlock;

                    Grid grid = pres.Template.FindName("TitleGrid", pres) as Grid;

                    if (text != null)
                    {
                        text.FontSize = 10.0 + ((norm - 1) * 7.0);
                    }

                    ClickAwayTextBox cat = pres.Template.FindName("theTextBox", pres) as ClickAwayTextBox;
                    // The edit box takes the font size just computed for the regular text block.
                    if (cat != null)
                    {
                        (cat as Control).FontSize = text.FontSize;
                    }
                }
            }
            else
            {
                this.ClearDockAnim();
            }
        }
        bool m_OnRight;
        /// <summary>
        /// Records the side for MouseOverSpace's offset. Passing true also right-aligns Preset0
        /// through Preset19 and forwards the flag to each; passing false only clears the flag and
        /// leaves the presets' alignment unchanged.
        /// </summary>
        public void SetOnRight(bool right)
        {
            m_OnRight = right;
            if (right)
            {
                for (int i = 0; i <= 19; i++)
                {
                    string name = i.ToString();
                    Preset p = (Preset)this.FindName("Preset" + name);
                    p.HorizontalAlignment = HorizontalAlignment.Right;
                    p.SetOnRight(right);
                }
            }
        }

        /// <summary>
        /// The selection path that is recorded: when the preset differs from the current one, its
        /// select shortcut goes to macros before the switch, provided the preset is in the list and
        /// a prefix is set. Passing the current selection does nothing.
        /// </summary>
        public void SetSelectedPreset(Preset newSelection)
        {
            int index = this.m_presetList.IndexOf(newSelection);

            // Calling this with the already selected preset does not do anything.
            if (this.SelectedPreset != newSelection)
            {
                // Send shortcut through macros to be saved.
                if (index >= 0 && !string.IsNullOrEmpty(this.ShortcutsPrefix))
                {
                    ShortcutEventArgs args =
                        new ShortcutEventArgs(this.ShortcutsPrefix + "_select_preset",
                                              index);
                    Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);
                }

                this.SelectedPreset = newSelection;
            }
        }

        /// <summary>
        /// Selects the preset at the shortcut's integer value directly, sending nothing to macros;
        /// a non-integer value, an index outside the list or a null slot is ignored.
        /// </summary>
        public void OnSelectPresetShortcut(object sender, ShortcutEventArgs e)
        {
            int presetIndex = 0;
            if (ShortcutEventArgs.GetValueAsInteger(e, out presetIndex))
            {
                if (presetIndex >= 0 && presetIndex < this.m_presetList.Count && this.m_presetList[presetIndex] != null)
                {
                    this.SelectedPreset = this.m_presetList[presetIndex] as Preset;
                }
            }
        }

        /// <summary>
        /// Only remembers the index. It is validated when a paste arrives and is never cleared
        /// afterwards, so one copy can be pasted repeatedly.
        /// </summary>
        public void OnCopyPresetShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.Value is int)
            {
                this.m_copiedPresetIndex = (int)e.Value;
            }
        }

        /// <summary>
        /// A non-integer value leaves the index at -1, so the shortcut is ignored; a valid index
        /// makes that preset delete itself.
        /// </summary>
        public void OnDeletePresetShortcut(object sender, ShortcutEventArgs e)
        {
            int presetIndex = -1;
            if (e.Value is int)
            {
                presetIndex = (int)e.Value;
            }

            if (presetIndex >= 0 && this.m_presetList.Count > presetIndex && (this.m_presetList[presetIndex] is Preset))
            {
                ((Preset)this.m_presetList[presetIndex]).DeletePreset();
            }
        }

        /// <summary>
        /// Acts only when the arguments carry an int under index and a string under path, and the
        /// slot at that index holds a Preset. Export and rename below apply the same checks, with
        /// rename reading new_name in place of path.
        /// </summary>
        public void OnImportPresetShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.HasValue("index") && (e.GetValue("index") is int) &&
                e.HasValue("path") && (e.GetValue("path") is string))
            {
                int presetIndex = (int)e.GetValue("index");
                if (presetIndex >= 0 && this.m_presetList.Count > presetIndex && (this.m_presetList[presetIndex] is Preset))
                {
                    ((Preset)this.m_presetList[presetIndex]).ImportPath((string)e.GetValue("path"));
                }
            }
        }

        public void OnExportPresetShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.HasValue("index") && (e.GetValue("index") is int) &&
                e.HasValue("path") && (e.GetValue("path") is string))
            {
                int presetIndex = (int)e.GetValue("index");
                if (presetIndex >= 0 && this.m_presetList.Count > presetIndex && (this.m_presetList[presetIndex] is Preset))
                {
                    ((Preset)this.m_presetList[presetIndex]).ExportToPath((string)e.GetValue("path"));
                }
            }
        }

        public void OnRenamePresetShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.HasValue("index") && (e.GetValue("index") is int) &&
                e.HasValue("new_name") && (e.GetValue("new_name") is string))
            {
                int presetIndex = (int)e.GetValue("index");
                if (presetIndex >= 0 && this.m_presetList.Count > presetIndex && (this.m_presetList[presetIndex] is Preset))
                {
                    ((Preset)this.m_presetList[presetIndex]).Nametag = (string)e.GetValue("new_name");
                }
            }
        }

        /// <summary>
        /// Copies the remembered source preset into the slot given by the value. This happens only
        /// when both indexes are in range with non-null slots, the two differ, and no earlier
        /// handler has marked the shortcut Handled.
        /// </summary>
        public void OnPastePresetShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.Value is int)
            {
                int pastingAt = (int)e.Value;

                // if we have something to paste, are given a valid place to paste, and are not pasting onto the preset that we are copying,
                // be sure to have not already handled the paste.
                if (this.m_copiedPresetIndex >= 0 && pastingAt >= 0 && this.m_copiedPresetIndex < this.m_presetList.Count &&
                    pastingAt < this.m_presetList.Count && this.m_presetList[this.m_copiedPresetIndex] != null &&
                    this.m_presetList[pastingAt] != null && pastingAt != this.m_copiedPresetIndex && !e.Handled)
                {
                    ((Preset)this.m_presetList[pastingAt]).CopyFromPreset((Preset)this.m_presetList[this.m_copiedPresetIndex]);
                }
            }
        }

        /// <summary>
        /// numFit is how many presets of Preset0's current height fit in the dock's height: a
        /// 400-unit dock with 60-unit presets gives floor(6.67) = 6, so moving forward stops at
        /// index 5. The target must also be below NumPresets; with nothing selected, the current
        /// index is -1 and this selects Preset0.
        /// </summary>
        public void OnSelectNextPreset(object sender, ShortcutEventArgs e)
        {
            if (this.m_presetList.Count < 1 || this.m_presetList[0] == null)
                return;

            int numFit = (int)Math.Floor(this.ActualHeight / ((this.m_presetList[0] as Preset).ActualHeight));

            int nextPreset = this.GetSelectedIndex() + 1;
            if (nextPreset >= 0 && nextPreset < this.m_presetList.Count &&
                nextPreset < numFit && nextPreset < this.NumPresets &&
                this.m_presetList[nextPreset] != null)
            {
                this.SelectedPreset = this.m_presetList[nextPreset] as Preset;
            }
        }

        public void OnSelectPreviousPreset(object sender, ShortcutEventArgs e)
        {
            // Going back from index 0, or from no selection (-1), gives a negative index and is
            // ignored.
            int nextPreset = this.GetSelectedIndex() - 1;
            if (nextPreset >= 0 && nextPreset < this.m_presetList.Count && this.m_presetList[nextPreset] != null)
            {
                this.SelectedPreset = this.m_presetList[nextPreset] as Preset;
            }
        }

        /// <summary>
        /// Stores the deleted preset's index as the delete shortcut's state, only when the preset
        /// is in the list and a handler pair is found for that shortcut.
        /// </summary>
        public void NotifyPresetDeleted(Preset deletedPres)
        {
            int presIndex = this.m_presetList.IndexOf(deletedPres);
            ShortcutHandlerPair shortcutPair = Shortcuts.GetShortcuts().FindShortcutHandlerPair(this.ShortcutsPrefix + "_delete_preset", true);
            if (presIndex > -1 && shortcutPair != null)
            {
                Shortcuts.GetShortcuts().SetState(shortcutPair.Shortcut, presIndex);
            }
        }

        /// <summary>
        /// Fires the dock's own delete shortcut with the preset's index instead of deleting
        /// directly; a preset not in the list is ignored.
        /// </summary>
        public void SpoofPresetDeleted(Preset deletedPres)
        {
            int presIndex = this.m_presetList.IndexOf(deletedPres);
            if (presIndex > -1)
            {
                Shortcuts.GetShortcuts().TriggerShortcut(this.ShortcutsPrefix + "_delete_preset", presIndex);
            }
        }

        /// <summary>
        /// Builds arguments with the same index and path keys that OnImportPresetShortcut reads,
        /// and sends them to macros only, without running the import here. Export and rename below
        /// follow the same pattern under their own shortcut names.
        /// </summary>
        public void SpoofPresetImported(Preset importingPreset, string path)
        {
            int presetIndex = this.m_presetList.IndexOf(importingPreset);
            if (presetIndex > -1)
            {
                ShortcutEventArgs arg = new ShortcutEventArgs();
                arg.SetValue("path", path);
                arg.SetValue("index", presetIndex);
                arg.ShortcutName = this.ShortcutsPrefix + "_import_preset";
                Shortcuts.GetShortcuts().SendShortcutToMacro(arg.ShortcutName, arg);
            }
        }

        public void SpoofPresetExported(Preset exportingPreset, string path)
        {
            int presetIndex = this.m_presetList.IndexOf(exportingPreset);
            if (presetIndex > -1)
            {
                ShortcutEventArgs arg = new ShortcutEventArgs();
                arg.SetValue("path", path);
                arg.SetValue("index", presetIndex);
                arg.ShortcutName = this.ShortcutsPrefix + "_export_preset";
                Shortcuts.GetShortcuts().SendShortcutToMacro(arg.ShortcutName, arg);
            }
        }

        public void SpoofPresetRenamed(Preset renamedPreset, string newName)
        {
            int presetIndex = this.m_presetList.IndexOf(renamedPreset);
            if (presetIndex > -1)
            {
                ShortcutEventArgs arg = new ShortcutEventArgs();
                arg.SetValue("new_name", newName);
                arg.SetValue("index", presetIndex);
                arg.ShortcutName = this.ShortcutsPrefix + "_rename_preset";
                Shortcuts.GetShortcuts().SendShortcutToMacro(arg.ShortcutName, arg);
            }
        }

        /// <summary>
        /// Clamping by setting NumPresets again re-enters this callback once when the value
        /// changes: 25 becomes 20, the nested call finds nothing to clamp, and then the outer call
        /// repeats the remaining steps. Zero or negative values are not clamped; they skip
        /// reselection and collapse every preset.
        /// </summary>
        private static void NumPresetsChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            PresetDock dock = (sender as PresetDock);
            dock.NumPresets = Math.Min(MaxNumPresets, dock.NumPresets);
            // A selection beyond the new count moves to the last visible preset, e.g. a count of 5
            // with index 8 selected selects index 4.
            if (dock.NumPresets > 0 && dock.GetSelectedIndex() >= dock.NumPresets)
            {
                // Switch to the last preset
                dock.SelectedPreset = (Preset)dock.m_presetList[dock.NumPresets - 1];
            }

            // Collapsed, unlike the constructor's Hidden, so presets past the count take no layout
            // space.
            for (int index = 0; index < MaxNumPresets; index++)
            {
                (dock.m_presetList[index] as Preset).Visibility = dock.NumPresets <= index ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        // returns -1 if no preset provided is selected
        public int GetSelectedIndex()
        {
            // Compares each slot by reference with SelectedPreset, which rescans the named
            // elements on every iteration.
            for (int index = 0; index < MaxNumPresets; index++)
            {
                if (this.m_presetList[index] == this.SelectedPreset)
                {
                    return index;
                }
            }
            return -1;
        }

        public int GetPresetIndex(Preset preset)
        {
            // Returns -1 for a preset not in the list, otherwise its fixed slot number.
            if (!this.m_presetList.Contains(preset))
            {
                return -1;
            }

            return this.m_presetList.IndexOf(preset);
        }

        public Preset GetPreset(int index)
        {
            // Returns null for an out-of-range index; an in-range slot whose element was not found
            // is null as well.
            if (index < 0 || index >= this.m_presetList.Count)
            {
                return null;
            }

            return this.m_presetList[index] as Preset;
        }

        public IEnumerable<Preset> TraversePresets()
        {
            // Yields every slot lazily in index order, including presets hidden past NumPresets.
            foreach (Preset preset in this.m_presetList)
            {
                yield return preset;
            }
        }

        public void TriggerCurrentPresetDeleted()
        {
            if (this.CurrentPresetDeleted != null)
            {
                this.CurrentPresetDeleted(this, EventArgs.Empty);
            }
        }
    }
}
