/*
 * Defines the delegate for one DSK row, building its options and client shortcuts from a single
 * prefix string. Options are made by replacing "_dskrow" inside the prefix with per-keyer, fx and
 * output suffixes. Shortcuts are made by appending action suffixes to the prefix. The constructor
 * stores the prefix before calling base.Init(), so any read of Options or ClientShortcuts during
 * Init sees it.
 */
using System;
using Components.UI.Controls;
using Components.UI.Shortcuts;

using Delegate = Components.UI.Shortcuts.Delegate;

namespace Modules.UI
{
    public class DskRowDelegate : Delegate
	{
	    private string m_Prefix;
        public string Prefix
        {
            get { return m_Prefix; }
        }

        /// <summary>
        /// A new array is built on every read. For example, prefix "me1_dskrow" gives "me1_dsk1"
        /// through "me1_dsk4", then "me1_fx" and "me1_output2". A prefix without "_dskrow" yields
        /// six copies of itself.
        /// </summary>
        public string[] DskRowOptions
        {
            get
            {
                return new string[]
                {                    
			        Prefix.Replace("_dskrow","_dsk1"),
		            Prefix.Replace("_dskrow","_dsk2"),
		            Prefix.Replace("_dskrow","_dsk3"),
		            Prefix.Replace("_dskrow","_dsk4"),
		            Prefix.Replace("_dskrow","_fx"),
		            Prefix.Replace("_dskrow","_output2"),
                };
            }
        }
        /// <summary>
        /// The suffixes are appended to the whole prefix. For example, "me1_dskrow" gives
        /// "me1_dskrow_select".
        /// </summary>
        public string[] DskRowShortcuts
        {
            get
            {
                return new string[]
                {
                 	Prefix + "_select",
                    Prefix + "_select_named_input",
                    Prefix + "_select_color_group",
                    Prefix + "_switch_color_group",
                    Prefix + "_toggle_color_group",
                };
            }
        }

        /// <summary>
        /// The base receives the prefix and the prefix plus "_delegate" as its two names.
        /// </summary>
        public DskRowDelegate(string prefix)
            : base(prefix, prefix + "_delegate")
        {
            m_Prefix = prefix;
            base.Init();
        }
        
        #region Delegate Overloads
 
        public override string[] Options
        {
            get
            {
                return DskRowOptions;
            }
        }

        public override string[] ClientShortcuts
        {
            get
            {
                return DskRowShortcuts;
            }
        }



        #endregion

	}
}
