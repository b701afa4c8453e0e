/*
 * Drives an eight-button LCD control surface through a list of Menus, each tied to a Mode and
 * holding ordered SubMenus whose string Options are shown eight to a page. Shortcut events for
 * button flags, menu selection, scrolling and cycling are routed to the current Menu's current
 * SubMenu. The SubMenu's HandleOptionPressed result decides whether the Menu moves to its next
 * SubMenu. Moving past either end wraps around and raises RequestExit, which sends SurfaceMenu
 * back to DefaultMenu. Refresh requests pass from SubMenu to Menu to SurfaceMenu, which redraws
 * the LCD and option lights only for the current menu. The focus light follows the auto-focus
 * state and blinks briefly when the joystick button is pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components.UI.Shortcuts;
using System.Windows;

namespace Modules.UI
{
    public class SurfaceMenu
    {
        #region Nested Classes
        /// <summary>
        /// Groups SubMenus under one Mode and tracks which is current. Constructor arguments that
        /// are not SubMenu instances are ignored.
        /// </summary>
        public class Menu
        {
            #region Constructor
            public Menu(Mode mode, params object[] subMenus)
            {
                Mode = mode;

                foreach (var subMenu in subMenus)
                {
                    if (subMenu is SubMenu)
                    {
                        SubMenus.Add(subMenu as SubMenu);
                        (subMenu as SubMenu).RequestRefresh += ((sender2, args2) =>
                        {
                            // A refresh is forwarded only while that sub-menu is current, so
                            // sub-menus that are not showing cannot redraw the LCD.
                            if (subMenu == CurrentSubMenu && RequestRefresh != null)
                                RequestRefresh(this, EventArgs.Empty);
                        });
                    }
                }

                // With no sub-menus, CurrentSubMenu stays null and both navigation methods do
                // nothing.
                if (SubMenus.Count() > 0)
                    CurrentSubMenu = SubMenus[0];
            }
            #endregion

            #region Events

            public event EventHandler RequestExit;
            public event EventHandler RequestRefresh;
            #endregion

            #region Properties
            public Mode Mode
            {
                get;
                set;
            }

            private SubMenu _CurrentSubMenu = null;
            /// <summary>
            /// Null and unchanged assignments are ignored, so once set the current sub-menu cannot
            /// be cleared. On a change the field is updated first, then the previous sub-menu's
            /// ExitSubMenu runs, then RequestRefresh fires.
            /// </summary>
            public SubMenu CurrentSubMenu
            {
                get
                {
                    return _CurrentSubMenu;
                }
                set
                {
                    if (_CurrentSubMenu != value && value != null)
                    {
                        var previousSubMenu = _CurrentSubMenu;
                        _CurrentSubMenu = value;
                        if(previousSubMenu != null)
                            previousSubMenu.ExitSubMenu();

                        if (RequestRefresh != null)
                            RequestRefresh(this, EventArgs.Empty);
                    }
                }
            }
            private List<SubMenu> _SubMenus = new List<SubMenu>();
            /// <summary>
            /// Assigning a new list does not attach refresh forwarding to its items; only sub-menus
            /// passed to the constructor have it.
            /// </summary>
            public List<SubMenu> SubMenus
            {
                get
                {
                    return _SubMenus;
                }
                set
                {
                    _SubMenus = value;
                }
            }
            #endregion

            #region Methods

            /// <summary>
            /// Hook called by SurfaceMenu.CurrentMenu after this menu becomes current; the base
            /// does nothing.
            /// </summary>
            public virtual void EnterMenu()
            {
            }

            /// <summary>
            /// Rewinds to the first sub-menu so the menu starts at the beginning when it is entered
            /// again. The refresh this raises is ignored by SurfaceMenu because this menu is no
            /// longer current by then.
            /// </summary>
            public virtual void ExitMenu()
            {
                if (SubMenus.Count() > 0)
                    CurrentSubMenu = SubMenus[0];
            }

            /// <summary>
            /// With three sub-menus and the third current, index becomes 3, which is not below the
            /// count, so it wraps to the first and raises RequestExit. With a single sub-menu,
            /// every advance exits. A current sub-menu that is no longer in the list makes this a
            /// no-op.
            /// </summary>
            public virtual void AdvanceToNextSubMenu()
            {
                if (CurrentSubMenu != null)
                {
                    var index = SubMenus.IndexOf(CurrentSubMenu);
                    if (index < 0) return;

                    index++;
                    if (index >= SubMenus.Count())
                    {
                        // Rewinds before raising RequestExit so the menu is already at its start
                        // when the handler switches away.
                        CurrentSubMenu = SubMenus[0];
                        if (RequestExit != null)
                            RequestExit(this, EventArgs.Empty);
                    }
                    else
                    {
                        CurrentSubMenu = SubMenus[index];
                    }
                }
            }

            /// <summary>
            /// Mirror of AdvanceToNextSubMenu: from the first sub-menu it wraps to the last one and
            /// raises RequestExit.
            /// </summary>
            public virtual void RetreatToPreviousSubMenu()
            {
                if (CurrentSubMenu != null)
                {
                    var index = SubMenus.IndexOf(CurrentSubMenu);
                    if (index < 0) return;

                    index--;
                    if (index < 0)
                    {
                        CurrentSubMenu = SubMenus[SubMenus.Count() - 1];
                        if (RequestExit != null)
                            RequestExit(this, EventArgs.Empty);
                    }
                    else
                    {
                        CurrentSubMenu = SubMenus[index];
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// One page-able list of options. The base hooks light nothing, ignore flag presses and ask
        /// for an advance on every press, so derived sub-menus override them.
        /// </summary>
        public class SubMenu
        {
            #region Constructor
            public SubMenu(int selectedIndexFlags, ButtonType buttonType, params object[] options)
            {
                // Each Option's Index is its argument position. Non-string arguments are skipped
                // but still use up a position, so Index can differ from the option's place in the
                // list.
                for (int i = 0; i < options.Count(); ++i)
                {
                    if (options[i] is string)
                        Options.Add(new Option(i, options[i] as string));
                }
                ButtonType = buttonType;
                this.SelectedIndexFlags = selectedIndexFlags;
                DisplayOffset = 0;
            }
            #endregion

            #region Events
            /// <summary>
            /// The base accessors discard handlers, so the forwarding that Menu attaches has an
            /// effect only in subclasses that override this event.
            /// </summary>
            public virtual event EventHandler RequestRefresh
            {
                add { }
                remove { }
            }
            #endregion

            #region Properties

            private int _SelectedIndexFlags = 0;
            public int SelectedIndexFlags
            {
                get
                {
                    return _SelectedIndexFlags;
                }
                set
                {
                    if (_SelectedIndexFlags != value)
                    {
                        _SelectedIndexFlags = value;
                    }
                }
            }

            private int _DisplayOffset;
            /// <summary>
            /// First option index on the shown page. A negative value jumps to the start of the
            /// last page: with 19 options, 19 % 8 = 3, so the offset is 16; with 16 options the
            /// remainder 0 becomes 8, giving 8. A value at or past the count wraps to 0, so paging
            /// forward from 16 with 19 options gives 24, which becomes 0.
            /// </summary>
            public int DisplayOffset
            {
                get
                {
                    return _DisplayOffset;
                }
                set
                {
                    if (_DisplayOffset != value)
                    {
                        if (value < 0)
                        {
                            int finalPage = Options.Count() % 8;
                            if (finalPage == 0) finalPage = 8;
                            _DisplayOffset = Options.Count() - finalPage;
                        }
                        else
                        {
                            _DisplayOffset = value;
                        }

                        if (_DisplayOffset >= Options.Count())
                            _DisplayOffset = 0;
                    }
                }
            }
            private List<Option> _Options = new List<Option>();

            /// <summary>
            /// Default returned by GetReplacementTable; protected so subclasses can fill or replace
            /// it.
            /// </summary>
            protected Dictionary<string, string> _emptyReplacementTable = new Dictionary<string, string>();
            public List<Option> Options
            {
                get
                {
                    return _Options;
                }
                set
                {
                    _Options = value;
                }
            }

            public ButtonType ButtonType
            {
                get;
                set;
            }

            /// <summary>
            /// Builds up to eight strings for the current page starting at DisplayOffset, fewer on
            /// a short last page. In each name, every key of GetReplacementTable is replaced by its
            /// value in dictionary enumeration order, and the table is fetched again for each
            /// option.
            /// </summary>
            public List<string> LcdOutput
            {
                get
                {
                    var _outputList = new List<string>();

                    int index = DisplayOffset;

                    for (int i = 0; i < 8; ++i)
                    {
                        index = DisplayOffset + i;
                        if (index >= Options.Count())
                        {
                            break;
                        }
                        var displayName = Options[index].DisplayName;
                        var replacementTable = GetReplacementTable();
                        foreach (var key in replacementTable.Keys)
                            displayName = displayName.Replace(key, replacementTable[key]);

                        _outputList.Add(displayName);
                    }

                    return _outputList;
                }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Bit n set means option n is selected and its button should be lit; see
            /// RefreshOptionLights.
            /// </summary>
            public virtual int GetSelectedOptionFlags()
            {
                return 0;
            }

            /// <summary>
            /// Receives option-space bits from ConvertButtonFlagsToOptionFlags; the base ignores
            /// them.
            /// </summary>
            public virtual void HandleOptionFlagsPressed(Int64 newOptionFlags)
            {
            }

            /// <summary>
            /// Receives an option index, or -1 when no visible button bit matched. Returning true
            /// asks the Menu to advance to the next sub-menu.
            /// </summary>
            public virtual bool HandleOptionPressed(int optionIndex)
            {
                return true;
            }

            public virtual Dictionary<string, string> GetReplacementTable()
            {
                return _emptyReplacementTable;
            }

            public virtual void ExitSubMenu()
            {

            }

            /// <summary>
            /// Shifts button bit i to option bit DisplayOffset + i, ignoring buttons past the last
            /// option. With DisplayOffset 8 and buttonFlags 0b101, options 8 and 10 give 256 + 1024
            /// = 1280.
            /// </summary>
            public Int64 ConvertButtonFlagsToOptionFlags(int buttonFlags)
            {
                Int64 ret = 0;
                for (int i = 0; i < 8; ++i)
                {
                    int index = DisplayOffset + i;
                    if (index >= Options.Count())
                    {
                        break;
                    }
                    Int64 buttonFlag = (Int64)Math.Pow(2, i);
                    Int64 optionFlag = (Int64)Math.Pow(2, index);
                    if ((buttonFlags & buttonFlag) == buttonFlag)
                    {
                        ret += optionFlag;
                    }
                }
                return ret;
            }

            /// <summary>
            /// Returns the option index of the lowest set button bit on the current page, or -1.
            /// With DisplayOffset 8 and buttonFlags 0b110, button 1 matches first and the result is
            /// 9.
            /// </summary>
            public int ConvertButtonFlagsToOptionIndex(int buttonFlags)
            {
                for (int i = 0; i < 8; ++i)
                {
                    int index = DisplayOffset + i;
                    if (index >= Options.Count())
                    {
                        break;
                    }                   
                    Int64 buttonFlag = (Int64)Math.Pow(2, i);
                    if ((buttonFlags & buttonFlag) == buttonFlag)
                    {
                        return index;
                    }
                }
                return -1;
            }

            /// <summary>
            /// One option means it is pressed automatically and its advance request is returned. No
            /// options returns true and two or more return false.
            /// </summary>
            public bool CheckIfEmptyMenu()
            {
                if (Options.Count == 1)
                {
                    return HandleOptionPressed(0);
                }
                else if (Options.Count == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Inverse of ConvertButtonFlagsToOptionFlags: option bits on the current page from
            /// GetSelectedOptionFlags move down to button bits 0 to 7. With DisplayOffset 8 and
            /// option bit 9 set, button bit 1 (value 2) is lit. The result is published on
            /// "surface_menu_option_flags".
            /// </summary>
            public void RefreshOptionLights()
            {
                int value = 0;
                int optionFlags = GetSelectedOptionFlags();
                for (int i = 0; i < 8; ++i)
                {
                    int index = DisplayOffset + i;
                    if (index >= Options.Count())
                    {
                        break;
                    }

                    int buttonFlag = (int)Math.Pow(2, i);
                    int optionFlag = (int)Math.Pow(2, index);
                    if ((optionFlags & optionFlag) == optionFlag)
                    {
                        value = value + buttonFlag;
                    }
                }
                Shortcuts.GetShortcuts().SetAndSendState("surface_menu_option_flags", value);
            }

            /// <summary>
            /// Throws IndexOutOfRangeException for an out-of-range index or a null entry. It does
            /// not redraw the LCD itself.
            /// </summary>
            public void SetOptionDisplayName(int index, string displayname)
            {
                if (index >= 0 && index < Options.Count() && Options[index] != null)
                    Options[index].DisplayName = displayname;
                else
                    throw new IndexOutOfRangeException("No SurfaceMenu Option at this index.");
            }
            #endregion
        }

        /// <summary>
        /// Index is the constructor argument position assigned by SubMenu; Id defaults to null.
        /// </summary>
        public class Option
        {
            public Option(int index, string displayName, string id = null)
            {
                Index = index;
                DisplayName = displayName;
                Id = id;
            }

            #region Properties
            public int Index
            {
                get;
                set;
            }
            public string DisplayName
            {
                get;
                set;
            }
            public string Id
            {
                get;
                set;
            }
            #endregion
        }

        public enum ButtonType
        {
            Push,
            Toggle
        };

        public enum Mode
        {
            CfgAudio,
            CfgInput,
            SelTrans,
            PtzPreset,
            Ptz,
            Count,
            Pip,
            TitlePreset,
            Osd,
        };
        #endregion

        #region Constants
        public const string LcdShortcut = "lcd_panel_hlc";
        public const int NumLcdOptions = 8;
        public const int NumPtzOptions = 8;
        #endregion

        #region Fields
        /// <summary>
        /// All LCD text goes through this panel helper, which is filled from the current sub-menu's
        /// LcdOutput and then sent.
        /// </summary>
        private Components.UI.Services.Services.ControlSurfaceLCDPanels _lcdPanel = new Components.UI.Services.Services.ControlSurfaceLCDPanels(1, 1, LcdShortcut);
        #endregion

        #region Constructor
        public SurfaceMenu()
        {
            // On save-for-exit, fixed text is written to strip 1, panel 0 and sent, so the surface
            // shows static text.
            Components.UI.Config.SessionHandler.GetSessionHandler().SaveForExit += (sender, args) =>
            {
                _lcdPanel.FillByStripAndPanel(1, 0, "               AV-HLC100                        Live Production Center");
                _lcdPanel.SendLCDStateForAll();
            };

            // Order matters: Menus[0], the PTZ menu, becomes the initial DefaultMenu.
            Menus.Add(new Menu(Mode.Ptz,
                new PtzSubMenu(0, ButtonType.Toggle, new object[] { "IN 1 PTZ", "IN 2 PTZ", "IN 3 PTZ", "IN 4 PTZ", "IN 5 PTZ", "IN 6 PTZ", "IN 7 PTZ", "IN 8 PTZ" })));
            Menus.Add(new Menu(SurfaceMenu.Mode.PtzPreset,
                new PtzPresetSubMenu(0, ButtonType.Push)));

            Menus.Add(new Menu(SurfaceMenu.Mode.Pip,
                new PipSubMenu(0, ButtonType.Toggle, "IN 1", "IN 2", "IN 3", "IN 4", "IN 5", "IN 6", "IN 7", "IN 8", "CLIP", "STIL")
                ));

            Menus.Add(new Menu(SurfaceMenu.Mode.TitlePreset,
                new TitlePresetMenu(0, ButtonType.Push, "TTL 1", "TTL 2", "TTL 3", "TTL 4", "TTL 5", "TTL 6", "TTL 7", "TTL 8")));

            Menus.Add(new Menu(SurfaceMenu.Mode.SelTrans,
                new TransPresetMenu(0, ButtonType.Push, "TRNS 1", "TRNS 2", "TRNS 3", "TRNS 4", "TRNS 5", "TRNS 6", "TRNS 7", "TRNS 8")));

            Menus.Add(new AudioMenu(SurfaceMenu.Mode.CfgAudio,
                new AudioMenu.ConfigMenu(0, ButtonType.Toggle),
                new AudioMenu.GainMenu(0, ButtonType.Toggle),
                new AudioMenu.MachineMenu(0, ButtonType.Toggle),
                new AudioMenu.SrcMenu(0, ButtonType.Toggle),
                new AudioMenu.ConnectionMenu(0, ButtonType.Toggle)));

            Menus.Add(new VideoMenu(SurfaceMenu.Mode.CfgInput,
                new VideoMenu.ConfigMenu(0, ButtonType.Toggle),
                new VideoMenu.ColorMenu(0, ButtonType.Toggle),
                new VideoMenu.ColorAdjMenu(0, ButtonType.Toggle, "-5 {unit}", "-1 {unit}", "+1 {unit}", "+5 {unit}"),
                new VideoMenu.MachineMenu(0, ButtonType.Toggle),
                new VideoMenu.SrcMenu(0, ButtonType.Toggle),
                new VideoMenu.ConnectionMenu(0, ButtonType.Toggle)));

            Menus.Add(new OsdMenu(SurfaceMenu.Mode.Osd,
                new OsdSubMenu(0, ButtonType.Push)));

            // Every menu exits to DefaultMenu. A refresh redraws only when the sender is current,
            // so the refresh raised by ExitMenu on the menu just left is ignored.
            foreach (Menu menu in Menus)
            {
                menu.RequestExit += (sender, args) =>
                {
                    CurrentMenu = DefaultMenu;
                };

                menu.RequestRefresh += (sender, args) =>
                {
                    if (sender == CurrentMenu)
                    {
                        SendToLcd();
                        RefreshOptionLights();
                    }
                };
            }

            // For the same press, the bitmask hook runs before the index hook. The under-64 check
            // keeps every option bit inside an Int64. A true result from HandleOptionPressed
            // advances, which may wrap and exit to DefaultMenu.
            Shortcuts.GetShortcuts().AttachToShortcut("surface_menu_option_flags", (sender, args) =>
            {
                if (CurrentMenu != null && CurrentMenu.CurrentSubMenu != null && args.Value is int)
                {
                    if (CurrentMenu.CurrentSubMenu.Options.Count < 64)
                    {
                        Int64 optionFlags = CurrentMenu.CurrentSubMenu.ConvertButtonFlagsToOptionFlags((int)args.Value);
                        CurrentMenu.CurrentSubMenu.HandleOptionFlagsPressed(optionFlags);
                    }

                    var index = CurrentMenu.CurrentSubMenu.ConvertButtonFlagsToOptionIndex((int)args.Value);
                    var requestMenuAdvance = CurrentMenu.CurrentSubMenu.HandleOptionPressed(index);

                    if (requestMenuAdvance)
                        CurrentMenu.AdvanceToNextSubMenu();
                }
            });

            // Choosing the mode that is already current toggles back to DefaultMenu; any other
            // name goes through SelectMenu.
            Shortcuts.GetShortcuts().AttachToShortcut("surface_menu_select_menu", (sender, args) =>
            {
                if (string.Equals( CurrentMenu.Mode.ToString(), args.Value as string, StringComparison.OrdinalIgnoreCase))
                    CurrentMenu = DefaultMenu;
                else
                    SelectMenu(args.Value as string);
            });

            // Keeps the focus light in step with auto-focus; the call that follows sets it once at
            // startup.
            Shortcuts.GetShortcuts().AttachToStateChange("ptzs_set_auto_focus", (sender, args) =>
            {
                SendFocusLight();
            });
            SendFocusLight();

            // Any running blinker is stopped first. On a press, a new 80 ms timer sets the light
            // on the first tick and alternates it through tick six. On the seventh tick, about 560
            // ms after the press, the blink state is cleared and the light returns to the
            // auto-focus state. A release clears it at once.
            Shortcuts.GetShortcuts().AttachToStateChange("hlc_joystick_button_down", (sender, args) =>
            {
                if (_JoystickZeeModeBlinker != null)
                    _JoystickZeeModeBlinker.Stop();

                if (args.Value is bool && (bool)args.Value)
                {
                    _ZeeModeBlinks = 0;
                    _JoystickZeeModeBlinker = new System.Windows.Threading.DispatcherTimer();
                    _JoystickZeeModeBlinker.Interval = new TimeSpan(0, 0, 0, 0, 80);
                    _JoystickZeeModeBlinker.Tick += (tsender, targs) =>
                    {
                        _ZeeModeBlinks++;
                        if (_ZeeModeBlinks > 6)
                        {
                            _FocusLightBlink = null;
                            SendFocusLight();
                            _JoystickZeeModeBlinker.Stop();
                        }
                        else
                        {
                            if (_FocusLightBlink == null)
                                _FocusLightBlink = true;
                            else
                                _FocusLightBlink = !_FocusLightBlink.Value;
                            SendFocusLight();
                        }
                    };
                    _JoystickZeeModeBlinker.Start();
                }
                else
                {
                    _FocusLightBlink = null;
                    SendFocusLight();
                }
            });

            Shortcuts.GetShortcuts().AttachToShortcut("surface_menu_cycle", OnCycle);

            DefaultMenu = Menus[0];

            // Switches to the menu for the matched delegate and makes it the default, so later
            // exits return there. "ptzs" is checked before "dsk1" and "dsk2", and unmatched values
            // change nothing.
            Shortcuts.GetShortcuts().AttachToStateChange("joystick_delegate", (sender, args) =>
            {
                String msStr = args.Value as String;
                if (msStr.Contains("ptzs"))
                {
                    SelectMenu(Mode.Ptz);
                    DefaultMenu = CurrentMenu;
                }
                else if (msStr.Contains("dsk1"))
                {
                    SelectMenu(Mode.Pip);
                    DefaultMenu = CurrentMenu;
                }
                else if (msStr.Contains("dsk2"))
                {
                    SelectMenu(Mode.TitlePreset);
                    DefaultMenu = CurrentMenu;
                }
            });
            
            // _CurrentMenu starts null, so this assignment runs the full setter: it publishes the
            // mode, draws the LCD and lights, and calls EnterMenu.
            CurrentMenu = DefaultMenu;

            // setup lcd panels
            _lcdPanel.Init();
            // Blanking clears the panels, so the menu is drawn again right after.
            _lcdPanel.BlankAllLCDs();
            SendToLcd();
            RefreshOptionLights();

            Shortcuts.GetShortcuts().AttachToShortcut("surface_menu_scroll", OnScroll);
        }
        #endregion

        #region Properties
        private Menu _CurrentMenu = null;
        protected bool? _FocusLightBlink = null;
        /// <summary>
        /// The new menu's Mode is read unconditionally, so callers pass a non-null menu. Order:
        /// publish the mode name, redraw, then ExitMenu on the previous menu (already not current,
        /// so its refresh is dropped), then EnterMenu.
        /// </summary>
        public Menu CurrentMenu
        {
            get
            {
                return _CurrentMenu;
            }
            set
            {
                if (_CurrentMenu != value)
                {
                    Menu previousMenu = _CurrentMenu;
                    _CurrentMenu = value;

                    Shortcuts.GetShortcuts().SetState("surface_menu_select_menu", _CurrentMenu.Mode.ToString());
                    // Refresh lcd panel
                    SendToLcd();
                    RefreshOptionLights();

                    if (previousMenu != null)
                        previousMenu.ExitMenu();
                    if (_CurrentMenu != null)
                        _CurrentMenu.EnterMenu();
                }
            }
        }

        /// <summary>
        /// Target of RequestExit and of choosing the current mode again; the joystick delegate
        /// handler reassigns it.
        /// </summary>
        public Menu DefaultMenu
        {
            get;
            set;
        }

        private List<Menu> _Menus = new List<Menu>();
        public List<Menu> Menus
        {
            get
            {
                return _Menus;
            }
            set
            {
                _Menus = value;
            }
        }

        protected System.Windows.Threading.DispatcherTimer _JoystickZeeModeBlinker = null;
        protected int _ZeeModeBlinks = 0;
        #endregion

        #region Methods
        /// <summary>
        /// Case-insensitive, so "ptz" selects Mode.Ptz. Names that fail to parse are ignored, and
        /// "Count" parses but is rejected by the overload it calls.
        /// </summary>
        public void SelectMenu(string menuModeStr)
        {
            Mode menuMode = Mode.Count;
            if (Enum.TryParse<Mode>(menuModeStr, true, out menuMode))
            {
                SelectMenu(menuMode);
            }
        }

        public void SelectMenu(Mode menuMode)
        {
            // The first menu with the mode wins. Mode.Count or no match leaves the current menu
            // unchanged.
            Menu menu = Menus.Where(m => m.Mode == menuMode).FirstOrDefault();
            if (menu != null && menuMode != Mode.Count)
                CurrentMenu = menu;
        }

        // Send LCD menu display only
        public void SendToLcd()
        {
            // Reads the current menu's current sub-menu without a null check, so both must be set.
            _lcdPanel.FillAllPanelsFromList(CurrentMenu.CurrentSubMenu.LcdOutput);
            _lcdPanel.SendLCDStateForAll();
        }

        public void RefreshOptionLights()
        {
            // Unlike SendToLcd, this skips quietly when either the menu or its sub-menu is
            // missing.
            if (CurrentMenu != null && CurrentMenu.CurrentSubMenu != null)
            {
                CurrentMenu.CurrentSubMenu.RefreshOptionLights();
            }
        }

        protected void SendFocusLight()
        {
            // An active blink state overrides the light. Otherwise it mirrors
            // "ptzs_set_auto_focus" when that state is a bool, and is left unchanged when it is
            // not.
            if (_FocusLightBlink != null)
            {
                Shortcuts.GetShortcuts().SetState("hlc_focus_light", _FocusLightBlink.Value);
            }
            else
            {
                var focus = Shortcuts.GetShortcuts().GetState("ptzs_set_auto_focus") as bool?;
                if (focus != null)
                {
                    Shortcuts.GetShortcuts().SetState("hlc_focus_light", focus.Value);
                }
            }
        }

        private void OnScroll(object sender, ShortcutEventArgs args)
        {
            if (args.Value is int)
            {
                // Each step moves one page. From 0, a step of -1 gives -8, which DisplayOffset
                // turns into the last page; from 8 it gives 0.
                CurrentMenu.CurrentSubMenu.DisplayOffset += ((int)args.Value * 8);
                SendToLcd();
                RefreshOptionLights();
            }
        }

        /// <summary>
        /// Only the sign matters: positive advances, negative retreats, and zero or non-int values
        /// do nothing.
        /// </summary>
        private void OnCycle(object sender, ShortcutEventArgs args)
        {
            if (args.Value is int && (int)args.Value > 0)
            {
                CurrentMenu.AdvanceToNextSubMenu();
            }
            else if (args.Value is int && (int)args.Value < 0)
            {
                CurrentMenu.RetreatToPreviousSubMenu();
            }
        }
        #endregion
    }
}
