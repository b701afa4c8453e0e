/*
 * Maintains text for LCD panels on control-surface strips and publishes it as shortcut states.
 * Each strip has a list of top-row builders and a list of bottom-row builders, one per panel, each
 * limited to 40 characters (8 sections of 5). Fill methods write into these builders under the
 * write side of a static lock shared by all instances; FillByStripFromList splits each label over
 * the two rows, while FillByStripAndPanel writes raw text. Send methods read the builders under
 * the read side and push each panel's top-plus-bottom text through SetState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Components.UI.Shortcuts;

namespace Components.UI.Services.Services
{
    public class ControlSurfaceLCDPanels
    {
        /// <summary>
        /// Only TopAndBottom is ever assigned to SecType below, so the two-row branches are the
        /// ones that run.
        /// </summary>
        [Flags]
        public enum SectionType
        {
            Top = 0x1,
            Bottom = 0x2,
            TopAndBottom = 0x3,
        }

        /// <summary>
        /// Our locker.
        /// </summary>
        private static readonly ReaderWriterLockSlim rwlock = new ReaderWriterLockSlim();

        /// <summary>
        /// Forty spaces, one full row; BlankAllLCDs passes it to FillByStripAndPanel, which pads it
        /// to 80 so both rows come out blank.
        /// </summary>
        private StringBuilder sbBlank = new StringBuilder(string.Concat(Enumerable.Repeat<string>(" ", 5*8)), 5*8);  
     
        readonly int NumOfPanels;
        readonly int NumOfStrips;
        /// <summary>
        /// A row is NumOfSections × NumCharPerSecion = 8 × 5 = 40 characters; each section shows up
        /// to NumCharsAllowedPerSection characters followed by one separating space.
        /// </summary>
        readonly int NumOfSections = 8;
        readonly int NumCharPerSecion = 5;
        //We going to allow only first N chars -- we need a space after
        readonly int NumCharsAllowedPerSection = 4;
        
        readonly SectionType SecType = SectionType.TopAndBottom;

        /// <summary>
        /// Set to strips 1–4 by Init whatever numOfStrips is; a strip's index in this list becomes
        /// the {1} row number in the published state name.
        /// </summary>
        private List<int> OrderOfStrip;

        Dictionary<int, List<StringBuilder>> PanelsPerStripTopText = new Dictionary<int, List<StringBuilder>>();
        Dictionary<int, List<StringBuilder>> PanelsPerStripBotText = new Dictionary<int, List<StringBuilder>>();

        StringBuilder sbLCDText;

        string ShorcutStateName = string.Empty;

        bool Initialized = false;

        StringBuilder sbTop = new StringBuilder();
        StringBuilder sbBot = new StringBuilder();

        object objFillLock = new object();

        public ControlSurfaceLCDPanels(int numOfStrips = 4, int numOfPanels = 3, string StateName = "panel{0}_row{1}_gemini")
        {
            NumOfStrips = numOfStrips;
            NumOfPanels = numOfPanels;
            ShorcutStateName = StateName;

            Init();
        }

        public void Init()
        {
            // The guard makes repeated calls no-ops, so builders filled earlier are kept.
            if (Initialized)
                return;

            Initialized = true;

            OrderOfStrip = new List<int>() { 1, 2, 3, 4 };

            var TheListTop = new List<StringBuilder>(NumOfPanels);
            var TheListBot = new List<StringBuilder>(NumOfPanels);

            // A fresh pair of lists is created after each strip is registered, so no two strips
            // share builders. Each builder has capacity and MaxCapacity 40, so appending beyond 40
            // characters throws.
            foreach (var strip in OrderOfStrip)
            {
                foreach (var panel in Enumerable.Range(0, NumOfPanels))
                    TheListTop.Add(new StringBuilder(NumOfSections * NumCharPerSecion, NumOfSections * NumCharPerSecion));
                PanelsPerStripTopText.Add(strip, TheListTop);

                foreach (var panel in Enumerable.Range(0, NumOfPanels))
                    TheListBot.Add(new StringBuilder(NumOfSections * NumCharPerSecion, NumOfSections * NumCharPerSecion));
                PanelsPerStripBotText.Add(strip, TheListBot);

                TheListTop = new List<StringBuilder>(NumOfPanels);
                TheListBot = new List<StringBuilder>(NumOfPanels);
            }

            sbLCDText = new StringBuilder() { Capacity = 2 * (NumOfSections * NumCharPerSecion) };
        }

        /// <summary>
        /// Every strip from 1 to NumOfStrips receives the same list; strip numbers without builders
        /// (above 4) fail the lookup in FillByStripFromList and are skipped.
        /// </summary>
        public void FillAllPanelsFromList(List<string> TheList)
        {
            foreach (var s in Enumerable.Range(1, NumOfStrips))
                FillByStripFromList(Strip: s, TheList: TheList);
        }


        public void FillByStripFromList(int Strip, List<string> TheList)
        {
            using (rwlock.Write())
            {
                List<StringBuilder> topbuilders, botbuilders;
                if (PanelsPerStripTopText.TryGetValue(Strip, out topbuilders) &&
                    PanelsPerStripBotText.TryGetValue(Strip, out botbuilders))
                {
                    topbuilders.ForEach(sb => sb.Length = 0);
                    botbuilders.ForEach(sb => sb.Length = 0);

                    if (SecType == SectionType.TopAndBottom)
                    {
                        // Panel p takes list items 8p to 8p+7, one per section; a shorter list
                        // leaves later sections or panels empty until DoFullPadding pads them.
                        foreach (var PannelNum in Enumerable.Range(0, NumOfPanels))
                        {
                            foreach (var strVal in TheList.Skip(NumOfSections * PannelNum).Take(NumOfSections))
                            {
                                // Items must be non-null, because TrimStart runs before the blank
                                // check.
                                var trimmed = strVal.TrimStart(' ');

                                //Is Blank, no Sapace or Space at end of string
                                if (string.IsNullOrWhiteSpace(strVal) || (!trimmed.Contains(' ') || strVal.IndexOf(' ') >= strVal.Count() - 1))
                                {
                                    // With no space to split on (blank, one word after any leading
                                    // spaces, or the first space being the last character) the
                                    // label is cut by position: the text goes to the top row and
                                    // the text from index 4 on to the bottom, each through
                                    // TruncateAndPadRight with length 4 and then a space. For
                                    // "VOLUME" the bottom is built from "ME".
                                    sbTop.Append(TruncateAndPadRight(strVal, NumCharsAllowedPerSection)).Append(" ");
                                    sbBot.Append(TruncateAndPadRight(new string(strVal.Skip(NumCharsAllowedPerSection).ToArray()), NumCharsAllowedPerSection)).Append(" ");
                                }
                                else
                                {
                                    // Otherwise the split is at a space. Leading spaces are
                                    // counted so indexes found in trimmed map back into strVal,
                                    // and the split moves to the second space when its index is at
                                    // most 4; with no second space IndexOf gives -1, which falls
                                    // below the leading-space count. For "A B CDEF" the spaces are
                                    // at 1 and 3, so top comes from "A B" and bottom from "CDEF";
                                    // for "EQ HI MID" the second space is at 5, so the split stays
                                    // at 2, giving "EQ" and "HI MID".
                                    var AfterIndexESpaces = strVal.Length - trimmed.Length;
                                    var locOfFrstSpc = trimmed.IndexOf(' ') + AfterIndexESpaces;
                                    var locOfSecSpc = trimmed.IndexOf(' ', locOfFrstSpc + 1 - AfterIndexESpaces) + AfterIndexESpaces;

                                    if (locOfSecSpc >= AfterIndexESpaces && locOfSecSpc <= NumCharsAllowedPerSection)
                                    {
                                        locOfFrstSpc = locOfSecSpc;
                                    }
                                    sbTop.Append(TruncateAndPadRight(strVal.Substring(0, locOfFrstSpc), NumCharsAllowedPerSection)).Append(" ");
                                    sbBot.Append(TruncateAndPadRight(strVal.Substring(locOfFrstSpc + 1), NumCharsAllowedPerSection)).Append(" ");
                                }

                                // A section is appended only while the panel's builder is under 40
                                // characters; exceptions from ElementAt or from appending past
                                // MaxCapacity are caught and ignored, leaving that section out.
                                try
                                {
                                    if (topbuilders.ElementAt(PannelNum).Length < topbuilders.ElementAt(PannelNum).MaxCapacity)
                                        topbuilders.ElementAt(PannelNum).Append(sbTop.ToString());

                                    if (botbuilders.ElementAt(PannelNum).Length < botbuilders.ElementAt(PannelNum).MaxCapacity)
                                        botbuilders.ElementAt(PannelNum).Append(sbBot.ToString());
                                }
                                catch { }
                                
                                sbTop.Length = 0;
                                sbBot.Length = 0;
                            }
                        }

                        // Runs over the builders of every strip, not only this one.
                        DoFullPadding();
                    }
                }
            }
        }

        public void FillByStripAndPanel(int Strip, int Panel, string TxtMsg)
        {
            // Panel numbers at or above NumOfPanels are ignored; unknown strips fail the lookup
            // below and change nothing.
            if (Panel >= NumOfPanels)
                return;

            using (rwlock.Write())
            {
                List<StringBuilder> topbuilders, botbuilders;

                var AllText = string.Empty;
                // The message is padded to 80 characters and split into two 40-character halves:
                // the top gets characters 0–39, the bottom 40–79, and anything past 80 is dropped.
                // For "HELLO" the top row is "HELLO" plus 35 spaces and the bottom row is all
                // spaces.
                if (SecType == SectionType.TopAndBottom)
                    AllText = TxtMsg.PadRight(2 * (NumOfSections * NumCharPerSecion));
                else
                    AllText = TxtMsg.PadRight(NumOfSections * NumCharPerSecion);

                if (PanelsPerStripTopText.TryGetValue(Strip, out topbuilders) &&
                    PanelsPerStripBotText.TryGetValue(Strip, out botbuilders))
                {
                    topbuilders.ElementAt(Panel).Length = 0;
                    botbuilders.ElementAt(Panel).Length = 0;

                    if (SecType == SectionType.TopAndBottom)
                    {
                        topbuilders.ElementAt(Panel).Append(AllText.Substring(0, NumOfSections * NumCharPerSecion));
                        botbuilders.ElementAt(Panel).Append(AllText.Substring(NumOfSections * NumCharPerSecion, NumOfSections * NumCharPerSecion));

                        sbTop.Length = 0;
                        sbBot.Length = 0;
                    }
                }
            }
        }

        void DoFullPadding()
        {
            foreach (var list in PanelsPerStripTopText.Values)
            {
                list.ForEach(sbList =>
                {
                    // Rewrites a builder through TruncateAndPadRight with length 40 whenever its
                    // UTF-8 byte count differs from 40, covering short rows and rows with
                    // multi-byte characters.
                    if (Encoding.UTF8.GetByteCount(sbList.ToString()) != NumOfSections * NumCharPerSecion)
                    {
                        var script = sbList.ToString();
                        sbList.Length = 0;
                        sbList.Append(TruncateAndPadRight(script, NumOfSections * NumCharPerSecion));
                    }
                });
            }
            
            foreach (var list in PanelsPerStripBotText.Values)
            {
                list.ForEach(sbList =>
                {
                    if (Encoding.UTF8.GetByteCount(sbList.ToString()) != NumOfSections * NumCharPerSecion)
                    {
                        var script = sbList.ToString();
                        sbList.Length = 0;
                        sbList.Append(TruncateAndPadRight(script, NumOfSections * NumCharPerSecion));
                    }
                });
            }
        }

        public void SendLCDStateForAll()
        {
            // Strips are sent in OrderOfStrip order, limited to the first NumOfStrips entries.
            if (OrderOfStrip.Count == 0) return;

            foreach (var Strip in OrderOfStrip.Take(NumOfStrips))
            {
                SendLCDStateForStrip(Strip);
            }
        }

        public void SendLCDStateForStrip(int Strip)
        {
            using (rwlock.Read())
            {
               List<StringBuilder> Topbuilders, Botbuilders;
               if(Strip <= NumOfStrips &&
                    PanelsPerStripTopText.TryGetValue(Strip, out Topbuilders) &&
                    PanelsPerStripBotText.TryGetValue(Strip, out Botbuilders))
               {
                    foreach (var PanelNum in Enumerable.Range(0, NumOfPanels))
                    {
                        // With the default pattern, strip 1 (index 0 in OrderOfStrip) and panel 2
                        // give "panel2_row0_gemini"; the published value is the top row followed
                        // by the bottom row.
                        var Stripe = string.Format(ShorcutStateName, PanelNum, OrderOfStrip.IndexOf(Strip));

                        sbLCDText.Length = 0;
                        sbLCDText.Append(Topbuilders.ElementAt(PanelNum)).Append(Botbuilders.ElementAt(PanelNum));
                        Shortcuts.Shortcuts.GetShortcuts().SetState(Stripe, sbLCDText.ToString());
                    }
               }
            }
        }

        public string TruncateAndPadRight(string source, int length)
        {
            return ControlsHelper.TruncateAndPadRightByteLength(source, length);
        }

        public void BlankAllLCDs()
        {
            // Blanks strips 1–4, panels 0–2; with fewer panels configured the higher panel numbers
            // are dropped by the guard in FillByStripAndPanel. The result is then published for
            // all strips.
            FillByStripAndPanel(1, 0, sbBlank.ToString());
            FillByStripAndPanel(1, 1, sbBlank.ToString());
            FillByStripAndPanel(1, 2, sbBlank.ToString());

            FillByStripAndPanel(2, 0, sbBlank.ToString());
            FillByStripAndPanel(2, 1, sbBlank.ToString());
            FillByStripAndPanel(2, 2, sbBlank.ToString());

            FillByStripAndPanel(3, 0, sbBlank.ToString());
            FillByStripAndPanel(3, 1, sbBlank.ToString());
            FillByStripAndPanel(3, 2, sbBlank.ToString());

            FillByStripAndPanel(4, 0, sbBlank.ToString());
            FillByStripAndPanel(4, 1, sbBlank.ToString());
            FillByStripAndPanel(4, 2, sbBlank.ToString());

            SendLCDStateForAll();
        }
    }
}
