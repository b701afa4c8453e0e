using System.Linq;
using System.Text;
using System.Collections.Generic;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Components.UI.Controls.Utilities;

using Components.UI.Switcher.Interfaces.Constants;
using sw = Components.UI.Switcher.Switcher;

using Components.UI.Services.Services;

using Components.UI.Services.Interfaces.Services;

namespace Modules.UI.Shortcut_Delegates.Gemini
{
    /// <summary>
    /// This class reacts to commands on the CS and the Gemini's crosspoints
    /// and communicate this state with a interface which display the pressed buttons (out / mix xpoints).
    /// </summary>
    public class GeminiOutCrosspoint : Delegate
    {
        public const string BaseName = "strip";
        private int _Index;
        public int Index 
        {
            get { return _Index; }
            set { _Index = value; }
        }

        public string Prefix
        {
            get
            {
                return BaseName + Index.ToString();
            }
        }

        // shortcuts to be used when they come from the gemini (string does not have _ suffixes)
        StringBuilder sbGeminiMixOutShortcut = new StringBuilder();

        // shortcuts to be used when they go to the gemini from the cs : ()_

        StringBuilder sbMixOutShortcut = new StringBuilder();

        /// <summary>
        /// Shortcut that is used to set the crosspoint state when the Gemini triggers the shortcut
        /// </summary>        
        StringBuilder sbMixOutState = new StringBuilder();

        /// <summary>
        /// Shortcut that is used to set the source name when the Gemini changes throw the shortcut
        /// </summary>        
        StringBuilder sbMixOutName = new StringBuilder();

        private Dictionary<int, List<string>> OutTable = new Dictionary<int, List<string>>();
        private Dictionary<int, List<string>> MixTable = new Dictionary<int, List<string>>();

        private ControlSurface _controlSurf = LazySingleton<ControlSurface>.Instance;
        private Shortcuts m_shortCuts = Shortcuts.GetShortcuts();
        private ColumnList m_columnList = ColumnList.GetColumnList();
        private bool _geminiConnected = false;

        public GeminiOutCrosspoint(int index, List<string> outpoints) : base(BaseName + index, BaseName + index + "_out_crosspoint")
        {
            Index = index;
            Init();
            // Each suffix is attached twice. The prefixed name receives presses from the control
            // surface, and the bare name receives state changes from the switcher.
            outpoints.ForEach((suf) =>
            {
                var toCs = Prefix + "_" + suf;
                m_shortCuts.AttachToShortcut(toCs, HandleShortcut);
                m_shortCuts.AttachToStateChange(suf, TranslateStateChange);
            });
            // The tables take the columns present at construction, so columns added later are not
            // mapped.
            PrepareTheTables();
            Switcher.GeminiChanged += Switcher_GeminiChanged;
            _controlSurf.ModifierKeyChanged += (o, e) =>
            {
                // Modifier changes are ignored until every switcher preset has loaded.
                if (!Switcher.bLoadedAllSwitcherPreset) return;
                var control = o as ControlSurface;
                if (control == null) return;
                if (control.Shift && control.Ctrl)
                {
                }
            };
        }

        private void Switcher_GeminiChanged(object sender, GeminiEventArgs e)
        {
            // The flag is true only for the plain "gemini" variant.
            _geminiConnected = e.GeminiConnected == GeminiEventArgs.Geminis.gemini;
        }

        /// <summary>
        /// Builds the per-bank lists whose list index is the button position. The order of the Add
        /// calls decides which button selects which source.
        /// </summary>
        private void PrepareTheTables()
        {
            // switcher assumptions inside the CS-gemini:

            // output 1 - program
            //        2 - program clean
            //        3 - input or OFF
            // source 4 - mix 1
            //        5 - mix 2
            //        6 - mix 3
            //        7 - mix 4

            // maps:
            // mainbank: all inputs, all mixes, preview and program  in which order???
            // second bank: 1: input 1-16
            //              2: mix 1-4
            //              3: mix 5-8
            //              4: program preview (and clean program too)

            OutTable = new Dictionary<int, List<string>>();
            // we do forget about the black source since there is a black generator on the clients

            // first bank
            // we have the sources in the order as this comes back from the switcher
            OutTable.Add(1, new List<string>() { "MIX 1", "MIX 2", "MIX 3", "MIX 4" });

            // Bank 1 of the output table holds the four mixes at positions 0 to 3, then the first
            // 16 inputs, then PGMPRV or Like columns and mix effect columns.
            m_columnList.GetColumnByType(ColumnType.Input).Take(16).ToList().ForEach((Column col) =>
            {
                OutTable[1].Add(col.Id);
            });

            foreach (var col in m_columnList.GetColumnByType(ColumnType.PGMPRV | ColumnType.Like))
            {
                OutTable[1].Add(col.Id);
            }

            foreach (var col in m_columnList.GetColumnByType(ColumnType.MixEffect))
            {
                OutTable[1].Add(col.Id);
            }

            // mix 1, mix 2 mix 3 mix 4
            OutTable.Add(2, new List<string>() { "MIX 1", "MIX 2", "MIX 3", "MIX 4" });
            // Bank 2 holds the four mixes followed by inputs 17 to 36. Inputs beyond 36 go to bank
            // 3, which ends with the fixed "Black" entry.
            m_columnList.GetColumnByType(ColumnType.Input).Skip(16).Take(20).ToList().ForEach((Column col) =>
            {
                OutTable[2].Add(col.Id);
            });

            OutTable.Add(3, new List<string>());
            m_columnList.GetColumnByType(ColumnType.Input).Skip(16 + 20).ToList().ForEach((Column col) =>
            {
                OutTable[3].Add(col.Id);
            });
            m_columnList.GetColumnByType(ColumnType.MixBaM).ToList().ForEach((Column col) =>
            {
                OutTable[3].Add(col.Id);
            });
            OutTable[3].Add("Black");

            // first bank
            // we have the sources in the order as this comes back from the switcher
            // since this is a mix table the program output is essential too.
            MixTable = new Dictionary<int, List<string>>();
            // Mix bank 1 starts with the program, clean program, preview and "color:0" entries at
            // positions 0 to 3, ahead of the same inputs and columns as output bank 1.
            MixTable.Add(1, new List<string>() { "Program", "Program (Clean)", "Preview", "color:0" });
            m_columnList.GetColumnByType(ColumnType.Input).Take(16).ToList().ForEach((Column col) =>
            {
                MixTable[1].Add(col.Id);
            });
            foreach (var col in m_columnList.GetColumnByType(ColumnType.PGMPRV | ColumnType.Like))
            {
                MixTable[1].Add(col.Id);
            }
            foreach (var col in m_columnList.GetColumnByType(ColumnType.MixEffect))
            {
                MixTable[1].Add(col.Id);
            }


            // 17 - 36

            // here six matters the order will be wrong
            // we will correct it in the shortcut
            MixTable.Add(2, new List<string>());
            // Mix bank 2 starts with the first four MixFromBank columns, and the rest of those
            // columns go to the end of mix bank 3.
            m_columnList.GetColumnByType(ColumnType.MixFromBank).Take(4).ToList().ForEach((Column col) =>
            {
                MixTable[2].Add(col.Id);
            });
            // and the others:
            m_columnList.GetColumnByType(ColumnType.Input).Skip(16).Take(20).ToList().ForEach((Column col) =>
            {
                MixTable[2].Add(col.Id);
            });

            MixTable.Add(3, new List<string>());
            m_columnList.GetColumnByType(ColumnType.Input).Skip(16 + 20).ToList().ForEach((Column col) =>
            {
                MixTable[3].Add(col.Id);
            });
            m_columnList.GetColumnByType(ColumnType.MixBaM).Take(12).ToList().ForEach((Column col) =>
            {
                MixTable[3].Add(col.Id);
            });
            // here mix 1 until 8 matters the order will be wrong
            m_columnList.GetColumnByType(ColumnType.MixFromBank).Skip(4).ToList().ForEach((Column col) =>
            {
                MixTable[3].Add(col.Id);
            });
        }

        public override string[] Options
        {
            get
            {
                return new string[] { string.Empty };
            }
        }

        public override string[] ClientShortcuts
        {
            get
            {
                return new string[] { string.Empty };
            }
        }

        /// <summary>
        /// Turns a button position from the control surface into a source name for the active bank
        /// and sends it on as the unprefixed shortcut.
        /// </summary>
        protected void HandleShortcut(object sender, ShortcutEventArgs args)
        {
            int? bank = Switcher.GeminiBank;
            // The value must be a numeric string, and int.Parse throws on anything else. The
            // position is a zero-based index into the bank table, and a press past the end is
            // ignored.
            int position = int.Parse((string)args.Value);
            // Only banks 1 to 3 have tables, so with no bank or another bank the press is ignored.
            if (!bank.HasValue || bank.Value < 1 || bank.Value > 3) return;

            string source = string.Empty;
            if (args.ShortcutName.EndsWith("_crosspoint_source"))
                source = OutTable[bank.Value].ElementAtOrDefault(position);
            else
                source = MixTable[bank.Value].ElementAtOrDefault(position);
            if (source == null) return;

            ShortcutEventArgs forwarded = args.Clone();
            // Removes this strip's prefix, e.g. "strip2_x_crosspoint_source" becomes
            // "x_crosspoint_source", which is the name the switcher side listens on.
            forwarded.ShortcutName = args.ShortcutName.Replace(Prefix + "_", string.Empty);
            forwarded.CreatedByDelegate = true;
            forwarded.Value = source;
            // Marks the original as handled here, because the forwarded copy carries the source
            // name.
            args.Delegated = true;
            m_shortCuts.TriggerShortcut(forwarded.ShortcutName, forwarded, ShortcutProcessing.Asynchronous, args.IsLogged);
        }

        /// <summary>
        /// Turns a source name reported by the switcher back into a button position and sets it as
        /// the state of this strip's prefixed shortcut.
        /// </summary>
        protected void TranslateStateChange(object sender, FeedbackEventArgs args)
        {
            if (!(args.Value is string)) return;

            int? bank = Switcher.GeminiBank;
            int position = -1;
            string source = (string)args.Value;

            // When a bank is known, only that table is searched. A bank value outside 1 to 3 has
            // no table here, and the change is ignored.
            if (bank.HasValue && (bank.Value < 1 || bank.Value > 3)) return;
            if (bank.HasValue)
            {
                if (args.ShortcutName.EndsWith("_crosspoint_source"))
                    position = OutTable[bank.Value].IndexOf(source);
                else
                    position = MixTable[bank.Value].IndexOf(source);
            }
            else
            {
                // With no known bank, banks 1 to 3 are searched in order and the first match wins,
                // so a source listed in more than one bank resolves to the lowest of them.
                foreach (int tableBank in Enumerable.Range(1, 3))
                {
                    if (args.ShortcutName.EndsWith("_crosspoint_source"))
                        position = OutTable[tableBank].IndexOf(source);
                    else
                        position = MixTable[tableBank].IndexOf(source);
                    if (position != -1)
                        break;
                }
            }

            // A source found in no table leaves the button state unchanged.
            if (position == -1) return;

            string stateShortcut = Prefix + "_" + args.ShortcutName;
            m_shortCuts.SetState(stateShortcut, position);
        }

        static readonly string[] _stripe_mix_out_middle = new[] { "mix4", "mix3", "mix2", "mix1", "out8", "out7", "out6", "out5", "out4", "out3", "out2", "out1" };
        static readonly string[] _stripe_output_crosspoint_suffix = new[] { "_output_source", "_crosspoint_source" };

        // assumptions made here:
        // mix 1 in the gemini will be translated in Mix 1 in the CS-gemini

        static Dictionary<string, string> dictMixOutSpecial = new Dictionary<string, string>()
        {
            { "Program","Prg"},
            { "Program (Clean)","Prg Clean"},
            { "Preview","Prv"},
            { "color:0","FX"},
            { "MIX 1","MIX 1"},
            { "MIX 2","MIX 2"},
            { "MIX 3","MIX 3"},
            { "MIX 4","MIX 4"},
        };

        private static Dictionary<int, List<string>> dictStripesMapped2GeminiCSes = new Dictionary<int, List<string>>()
        {
            { 1, new List<string>(){"CS-gemini","CS-gemini_26","CS-gemini_Jr"} },
            { 2, new List<string>(){"CS-gemini","CS-gemini_26","CS-gemini_Jr"} },
            { 3, new List<string>(){"CS-gemini_23"} },
            { 4, new List<string>(){"CS-gemini_23"} },
        };
    }
}
