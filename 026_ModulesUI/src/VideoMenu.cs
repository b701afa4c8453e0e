using System;
using System.Collections.Generic;
using System.Linq;
using Framework.UI.Video.External;
using Components.UI.Ext;
using Components.UI.Switcher;

namespace Modules.UI
{
    /// <summary>
    /// Control-surface menu that chooses a video input, then adjusts its colour (procamp) or picks
    /// its machine, external source and connection: the video side of AudioMenu.
    /// </summary>
    public class VideoMenu : SurfaceMenu.Menu
    {
        /// <summary>
        /// Lists one option per entry of DisplayNames; the option index is the switcher input.
        /// </summary>
        public class ConfigMenu : SurfaceMenu.SubMenu
        {
            public event EventHandler<AudioMenu.SelectedIndexChangedEventArgs> SelectedIndexChanged;

            public ConfigMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType, params object[] options)
                    : base(selectedIndexFlags, buttonType, options)
            {
                for (int i = 0; i < DisplayNames.Count(); i++)
                    Options.Add(new SurfaceMenu.Option(i, DisplayNames[i]));
            }

            public override bool HandleOptionPressed(int optionIndex)
            {
                if (SelectedIndexChanged != null)
                    SelectedIndexChanged(this, new AudioMenu.SelectedIndexChangedEventArgs() { SelectedIndex = optionIndex });
                return true;
            }
        }

        /// <summary>
        /// Option 0 goes on to the source choice (past the adjust menu); the others pick the procamp
        /// value that the adjust menu changes.
        /// </summary>
        public class ColorMenu : SurfaceMenu.SubMenu
        {
            public event EventHandler<AudioMenu.SelectedIndexChangedEventArgs> ColorChanged;

            public ColorMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType, params object[] options)
                    : base(selectedIndexFlags, buttonType, options)
            {
                Options.Add(new SurfaceMenu.Option(0, "SET SRC"));
                for (int i = 0; i < ColorNames.Length; i++)
                    Options.Add(new SurfaceMenu.Option(i + 1, ColorNames[i]));
            }

            public override bool HandleOptionPressed(int optionIndex)
            {
                if (optionIndex < 0)
                    return false;
                if (ColorChanged != null)
                    ColorChanged(this, new AudioMenu.SelectedIndexChangedEventArgs() { SelectedIndex = optionIndex - 1 });
                return true;
            }
        }

        /// <summary>
        /// Each option adds its step (-5, -1, +1, +5 units) to the chosen procamp value of the chosen
        /// input; the menu stays until it is cycled away.
        /// </summary>
        public class ColorAdjMenu : SurfaceMenu.SubMenu
        {
            private static readonly int[] Steps = { -5, -1, 1, 5 };
            private readonly Dictionary<string, string> _unitTable = new Dictionary<string, string>();

            public ColorAdjMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType, params object[] options)
                    : base(selectedIndexFlags, buttonType, options)
            {
                _unitTable["{unit}"] = "";
            }

            public int InputIdx { get; set; } = -1;

            /// <summary>Index into ColorNames, or -1 when no value is chosen.</summary>
            public int ColorIdx
            {
                get { return _colorIdx; }
                set
                {
                    _colorIdx = value;
                    _unitTable["{unit}"] = (value >= 0 && value < ColorUnits.Length) ? ColorUnits[value] : "";
                }
            }
            private int _colorIdx = -1;

            public override Dictionary<string, string> GetReplacementTable()
            {
                return _unitTable;
            }

            public override bool HandleOptionPressed(int optionIndex)
            {
                if (optionIndex < 0 || optionIndex >= Steps.Length || ColorIdx < 0 || ColorIdx >= ColorNames.Length)
                    return false;

                var column = ColumnList.GetColumnList().FirstOrDefault(c => c.SwitcherInputNumber == InputIdx);
                var procamp = (column != null && column.Input != null) ? column.Input.Procamp : null;
                if (procamp != null)
                    AdjustProcamp(procamp, ColorIdx, Steps[optionIndex]);
                return false;
            }
        }

        public class MachineMenu : AudioMenu.MachineMenu
        {
            public MachineMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType, params object[] options)
                    : base(selectedIndexFlags, buttonType, options)
            {
            }
        }

        public class SrcMenu : AudioMenu.SrcMenu
        {
            public SrcMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType, params object[] options)
                    : base(selectedIndexFlags, buttonType, options)
            {
            }
        }

        public class ConnectionMenu : SurfaceMenu.SubMenu
        {
            public ExternalSourceModel Source { get; set; }

            public ConnectionMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType, params object[] options)
                    : base(selectedIndexFlags, buttonType, options)
            {
            }

            /// <summary>Sets the format number on the current video input from the pressed index.</summary>
            public override bool HandleOptionPressed(int optionIndex)
            {
                var input = Source == null ? null : Source.CurrentVideoInput as VideoInput;
                if (input != null && optionIndex >= 0)
                    input.FormatNo = optionIndex;
                return true;
            }
        }

        public static readonly string[] DisplayNames = new string[] { "IN 1", "IN 2", "IN 3", "IN 4", "IN 5", "IN 6", "IN 7", "IN 8" };
        public static readonly string[] ColorNames = new string[] { "BRIGHT", "CONTRAST", "SAT", "HUE" };
        public static readonly string[] ColorUnits = new string[] { "%", "%", "%", "DEG" };

        /// <summary>
        /// Adds steps units to one procamp value: a unit is 1% (0.01) of brightness, contrast and
        /// saturation, and one degree of hue; the procamp clamps the result to its range.
        /// </summary>
        public static void AdjustProcamp(Framework.UI.Video.Procamp procamp, int colorIdx, int steps)
        {
            switch (colorIdx)
            {
                case 0: procamp.Brightness += steps * 0.01f; break;
                case 1: procamp.Contrast += steps * 0.01f; break;
                case 2: procamp.Saturation += steps * 0.01f; break;
                case 3: procamp.Hue += steps; break;
            }
        }

        private List<ExternalInputSourceController> _VideoSourceControllers;
        private int _SelectedVideoIdx = -1;
        private string _MachineName = null;
        private List<ExternalSourceModel> _AvailSrcList = new List<ExternalSourceModel>();

        /// <summary>
        /// Hooks every submenu of each kind to this menu, so selections move along the input,
        /// colour, machine, source, connection chain.
        /// </summary>
        public VideoMenu(SurfaceMenu.Mode mode, params object[] subMenus)
                : base(mode, subMenus)
        {
            foreach (ConfigMenu cm in SubMenus.OfType<ConfigMenu>())
                cm.SelectedIndexChanged += (sender, args) => SelectedVideoIdx = args.SelectedIndex;

            foreach (ColorMenu cm in SubMenus.OfType<ColorMenu>())
                cm.ColorChanged += (sender, args) =>
                {
                    foreach (ColorAdjMenu am in SubMenus.OfType<ColorAdjMenu>())
                        am.ColorIdx = args.SelectedIndex;
                    // "SET SRC" skips the adjust menu: this step and the press's own advance
                    // land on the machine menu.
                    if (args.SelectedIndex < 0)
                        AdvanceToNextSubMenu();
                };

            foreach (MachineMenu mm in SubMenus.OfType<MachineMenu>())
                mm.MachineChanged += (sender, args) => SetNewMachineName(args.MachineName);

            foreach (SrcMenu sm in SubMenus.OfType<SrcMenu>())
                sm.SourceIndexChanged += (sender, args) =>
                {
                    args.Advance = SetNewSource(args.Index < 0 || args.Index >= _AvailSrcList.Count ? null : _AvailSrcList[args.Index]);
                };
        }

        public List<ExternalInputSourceController> VideoSourceControllers
        {
            get { return _VideoSourceControllers; }
            set { _VideoSourceControllers = value; }
        }

        public ExternalSourceModel Source { get; private set; }

        public int SelectedVideoIdx
        {
            get { return _SelectedVideoIdx; }
            set
            {
                foreach (ColorAdjMenu am in SubMenus.OfType<ColorAdjMenu>())
                    am.InputIdx = value;

                if (_SelectedVideoIdx == value)
                    return;
                _SelectedVideoIdx = value;
                _MachineName = null;
                Source = null;

                if (_SelectedVideoIdx < 0 || VideoSourceControllers == null || _SelectedVideoIdx >= VideoSourceControllers.Count)
                    return;

                // The unique machine (CC device) names: a source's display category, else its name.
                var machines = VideoSourceControllers[_SelectedVideoIdx].IPSourceView.OfType<ExternalSourceModel>()
                    .Select(src => src.DisplayCategory ?? src.Name).Where(name => name != null).Distinct().ToList();
                foreach (MachineMenu mm in SubMenus.OfType<MachineMenu>())
                {
                    mm.Options.Clear();
                    for (int i = 0; i < machines.Count; i++)
                        mm.Options.Add(new SurfaceMenu.Option(i, machines[i]));
                }
            }
        }

        public override void ExitMenu()
        {
            base.ExitMenu();
            foreach (ColorAdjMenu am in SubMenus.OfType<ColorAdjMenu>())
                am.ColorIdx = -1;
        }

        /// <summary>
        /// Lists the sources of the chosen machine; an empty list skips ahead.
        /// </summary>
        public void SetNewMachineName(string newMachineName)
        {
            _MachineName = newMachineName;
            Source = null;
            if (_MachineName == null || _SelectedVideoIdx < 0 || VideoSourceControllers == null || _SelectedVideoIdx >= VideoSourceControllers.Count)
                return;

            foreach (SrcMenu sm in SubMenus.OfType<SrcMenu>())
            {
                var names = new List<string>();
                _AvailSrcList = new List<ExternalSourceModel>();
                foreach (var extSrc in VideoSourceControllers[_SelectedVideoIdx].IPSourceView.OfType<ExternalSourceModel>())
                {
                    if (extSrc.DisplayCategory == null && string.Equals(extSrc.Name, _MachineName, StringComparison.OrdinalIgnoreCase))
                    {
                        _AvailSrcList.Add(extSrc);
                        names.Add(extSrc.Name);
                    }
                    else if (string.Equals(extSrc.DisplayCategory, _MachineName, StringComparison.OrdinalIgnoreCase))
                    {
                        _AvailSrcList.Add(extSrc);
                        names.Add(extSrc.Name.Replace(_MachineName, "").Replace("(", "").Replace(")", "").Trim());
                    }
                }

                sm.Options.Clear();
                for (int i = 0; i < _AvailSrcList.Count; i++)
                    sm.Options.Add(new SurfaceMenu.Option(i, names[i]));

                if (sm.CheckIfEmptyMenu())
                    AdvanceToNextSubMenu();
            }
        }

        /// <summary>
        /// Makes the source current on the input's controller and lists its connections; returns
        /// false when it has none, after stepping back two submenus.
        /// </summary>
        public bool SetNewSource(ExternalSourceModel newSource)
        {
            Source = newSource;
            bool advance = true;

            foreach (ConnectionMenu cm in SubMenus.OfType<ConnectionMenu>())
                cm.Source = newSource;

            if (Source != null && VideoSourceControllers != null && _SelectedVideoIdx >= 0 && _SelectedVideoIdx < VideoSourceControllers.Count)
            {
                VideoSourceControllers[_SelectedVideoIdx].CurrentExternalSource = Source;

                foreach (ConnectionMenu cm in SubMenus.OfType<ConnectionMenu>())
                {
                    var input = Source.CurrentVideoInput as VideoInput;
                    var connections = input != null ? input.FormatNamesList.ToList() : new List<string>();
                    cm.Options.Clear();
                    for (int i = 0; i < connections.Count; i++)
                        cm.Options.Add(new SurfaceMenu.Option(i, connections[i]));

                    if (cm.CheckIfEmptyMenu())
                    {
                        RetreatToPreviousSubMenu();
                        RetreatToPreviousSubMenu();
                        advance = false;
                    }
                }
            }

            return advance;
        }
    }
}
