/*
 * Defines the fixed set of aux-output sources as named entries and keeps them in one shared,
 * ordered list, so each source can be identified by its position in that list. Each entry is a
 * FrameworkElement so that it can carry a CustomShortName dependency property. At construction, an
 * entry binds that name one-way to the matching entry of the global ColumnList when one exists,
 * and otherwise keeps a fixed default. The list is built once from a static table when the class
 * is first used. Callers reach it through GetColumnList and look entries up by position, by name,
 * or by name together with the Clean flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Framework.Debug;
using System.IO;
using Components.UI.Controls;
using System.Windows.Media.Animation;
using Framework.UI;
using Components.UI.VideoControls;

namespace Components.UI.Switcher
{
    public class AuxOut_Column : FrameworkElement
    {
        public static readonly DependencyProperty CustomShortNameProperty =
            DependencyProperty.Register(
                "CustomShortName",
                typeof(String),
                typeof(AuxOut_Column),
                new UIPropertyMetadata(""));

        public string CustomShortName
        {
            get { return (string)GetValue(CustomShortNameProperty); }
            set { SetValue(CustomShortNameProperty, value); }
        }


        /// <summary>
        /// If ColumnList has an entry with this InternalName, the short name follows that entry
        /// through a one-way binding and DefaultShortName is ignored; otherwise DefaultShortName is
        /// stored as a plain local value. Because these objects are created from a static table,
        /// this lookup happens once, when AuxOut_ColumnList is first touched, and a column added to
        /// ColumnList afterwards is not picked up.
        /// </summary>
        public AuxOut_Column(string internalName, bool clean, string DefaultShortName)
        {
            InternalName = internalName;
            Clean = clean;


            //Get the global format, if there is one.
            Column column = ColumnList.GetColumnList().GetColumnByName(InternalName);
            if (column != null)
            {
                Binding binding = new Binding();
                binding.Source = column;
                binding.Mode = BindingMode.OneWay;
                binding.Path = new PropertyPath("CustomShortName");

                // Assigning CustomShortName directly later replaces this one-way binding with a
                // local value, which cuts the link to the global column.
                SetBinding(CustomShortNameProperty, binding);
            }
            else
                CustomShortName = DefaultShortName;
        }

        public string InternalName
        {
            get;
            set;
        }

        /// <summary>
        /// Tells apart two entries that share an InternalName, as with the two Program rows;
        /// Get_ConversionTable_Index needs both InternalName and Clean to separate them.
        /// </summary>
        public bool Clean
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Entries are added in table order by the private constructor, so GetColumn(i) returns the
    /// i-th table entry.
    /// </summary>
    public class AuxOut_ColumnList : Collection<AuxOut_Column>
    {
        /// <summary>
        /// This will contain the corresponding InternalName based on where it is in the list
        /// This is a static list of all possible column entries.
        /// </summary>
        private static readonly AuxOut_Column[] m_Index_ConversionTable = {
                                                                       new AuxOut_Column("Input1", false, "Default"),
                                                                       new AuxOut_Column("Input2", false, "Default"),
                                                                       new AuxOut_Column("Input3", false, "Default"),
                                                                       new AuxOut_Column("Input4", false, "Default"),
                                                                       new AuxOut_Column("Input5", false, "Default"),
                                                                       new AuxOut_Column("Input6", false, "Default"),
                                                                       new AuxOut_Column("Input7", false, "Default"),
                                                                       new AuxOut_Column("Input8", false, "Default"),
                                                                       new AuxOut_Column("Net1", false, "Default"),
                                                                       new AuxOut_Column("Net2", false, "Default"),
                                                                       new AuxOut_Column("DDR1", false, "Default"),
                                                                       new AuxOut_Column("DDR2", false, "Default"),
                                                                       new AuxOut_Column("GFX1", false, "Default"),
                                                                       new AuxOut_Column("GFX2", false, "Default"),
                                                                       new AuxOut_Column("FRM BFR", false, "Default"),

                                                                       new AuxOut_Column("Black", false, "Default"),
                                                                       new AuxOut_Column("Overlay_V1", false, "Default"),
                                                                       new AuxOut_Column("Overlay_V2", false, "Default"),
                                                                       new AuxOut_Column("Overlay_V3", false, "Default"),
                                                                       new AuxOut_Column("Overlay_V4", false, "Default"),
                                                                       new AuxOut_Column("Overlay_V5", false, "Default"),
                                                                       new AuxOut_Column("Overlay_V6", false, "Default"),
                                                                       new AuxOut_Column("Overlay_V7", false, "Default"),
                                                                       new AuxOut_Column("Overlay_V8", false, "Default"),
                                                                       new AuxOut_Column("Preview", false, "Prev"),
                                                                       new AuxOut_Column("Program", false, "Pgm"),
                                                                       new AuxOut_Column("Program", true, "Pgm Cln"),
                                                                       new AuxOut_Column("FX", false, "FX"),
                                                                       new AuxOut_Column("Reserved", true, "Default"),
                                                                       new AuxOut_Column("Reserved", true, "Default"),
                                                                       new AuxOut_Column("Reserved", true, "Default"),
                                                                       new AuxOut_Column("Reserved", true, "Default"),
                                                                       };

        /// <summary>
        /// This is a private Singleton Object- ie only one Column List
        /// and only one constructor call
        /// </summary>
        private static AuxOut_ColumnList m_ColumnListSingleton = new AuxOut_ColumnList();
        /// <summary>
        /// Runs from the static initializer of m_ColumnListSingleton. C# runs static field
        /// initializers in textual order, so the 32-entry table declared above is already filled
        /// when this loop reads it; placing the singleton above the table would make this loop see
        /// null.
        /// </summary>
        private AuxOut_ColumnList()
        {
            foreach (AuxOut_Column col in m_Index_ConversionTable)
                Add(col);
        }

        /// <summary>
        /// Table positions run from 0 to 31. An index at or past Count returns null, and a negative
        /// index also yields null because ElementAtOrDefault returns the default for it. Example:
        /// GetColumn(15) is Black and GetColumn(26) is the clean Program entry.
        /// </summary>
        public AuxOut_Column GetColumn(int index)
        {
            if (index < this.Count)
                return Items.ElementAtOrDefault(index);
            else
                return null;
        }

        /// <summary>
        /// Compares lower-cased names, so "program" matches. With duplicate names the first one in
        /// order wins, so this returns the non-clean Program at 25 and never the clean one at 26.
        /// It returns null when nothing matches, and a null columnName throws on ToLower.
        /// </summary>
        public AuxOut_Column GetColumnByName(string columnName)
        {
            return Items.FirstOrDefault(col => col.InternalName.ToLower().Equals(columnName.ToLower()));
        }

        /// <summary>
        /// Searches the static table rather than the collection and needs both the name and Clean
        /// to match; it returns the first hit or -1. Example: ("Program", false) gives 25,
        /// ("PROGRAM", true) gives 26, ("Reserved", false) gives -1 because every Reserved row is
        /// Clean, and ("Reserved", true) gives 28, the first of four identical rows.
        /// </summary>
        public int Get_ConversionTable_Index(string InternalName, bool Clean)
        {
            for (int i = 0; i < m_Index_ConversionTable.Length; i++)
            {
                if ((m_Index_ConversionTable[i].InternalName.ToLower() == InternalName.ToLower()) && (Clean == m_Index_ConversionTable[i].Clean))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// This is a static call to access the Singleton
        /// </summary>
        /// <returns>The single column list</returns>
        public static AuxOut_ColumnList GetColumnList()
        {
            return m_ColumnListSingleton;
        }
    }
}
