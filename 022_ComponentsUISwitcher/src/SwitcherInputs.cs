namespace Components.UI.Switcher
{
    using System.Collections.Generic;
    using System.Linq;

    using Components.UI.Controls;

    /// <summary>
    /// This class is used to retain a read-only view of available Inputs to the Switcher Controls.
    /// </summary>
    public class SwitcherInputs
    {
        /// <summary>
        /// Keyed by the int value of a Page. It starts null and is never set here, so it must be
        /// assigned before GetInputSwitcherBtnRowInternalnamesForPage is called.
        /// </summary>
        internal static Dictionary<int, List<string>> ListOfInputSwitcherBtnOrder
        {
            get;
            set;
        }

        public static int NumberOfPages = 1;

        protected static List<PhysicalInputSwitcher> ListOfPhysInputs
        {
            get;
            set;
        }

        protected static List<SimulatedInputSwitcher> ListOfSimuInputs
        {
            get;
            set;
        }

        protected static List<AudioInput> ListOfSoundBins
        {
            get;
            set;
        }

        /// <summary>
        /// A page of input switcher buttons
        /// </summary>
        public enum Page
        {
            First = 0,
            Second = 1,
            Third = 2,
            Fourth = 3,
            None = 4
        }

        #region Constructor

        /// <summary>
        /// Initializes static members of the <see cref="SwitcherInputs"/> class.
        /// </summary>
        static SwitcherInputs()
        {
            ListOfPhysInputs = new List<PhysicalInputSwitcher>();
            ListOfSimuInputs = new List<SimulatedInputSwitcher>();
            ListOfSoundBins = new List<AudioInput>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SwitcherInputs"/> class.
        /// </summary>
        public SwitcherInputs()
        {
        }
        #endregion

        #region Functions

        /// <summary>
        /// This adds an Input that is provided. This is all handled in in the COnfiguration file.
        /// </summary>
        /// <param name="isi"> - The ISwitcherInput that is being added</param>
        internal static void AddInput(ISwitcherInput isi)
        {
            // Each input goes into exactly one list by its runtime type. An unrecognised type or
            // null is dropped without any error.
            if (isi is PhysicalInputSwitcher)
            {
                ListOfPhysInputs.Add((PhysicalInputSwitcher)isi);
            }
            else if (isi is SimulatedInputSwitcher)
            {
                ListOfSimuInputs.Add((SimulatedInputSwitcher)isi);
            }
            else if (isi is AudioInput)
            {
                ListOfSoundBins.Add((AudioInput)isi);
            }
        }

        /// <summary>
        /// This provides a read-only copy of the list of Physical inputs available to the control. This should only be used to query info.
        /// </summary>
        /// <returns>Returns a list of available Physical inputs from the switcher</returns>
        public static IReadOnlyList<PhysicalInputSwitcher> GetPhysicalInputs()
        {
            // The cast is only a view: the same shared list is returned, and later AddInput calls
            // show up in it.
            return ListOfPhysInputs;
        }

        /// <summary>
        /// This provides a read-only copy of the list of Simulated inputs available to the control. This should only be used to query info.
        /// </summary>
        /// <returns>List of available Simulated inputs from the SimC</returns>
        public static IReadOnlyList<SimulatedInputSwitcher> GetSimulatedInputs()
        {
            return ListOfSimuInputs;
        }

        /// <summary>
        /// Returns the list of all of the sound bins
        /// </summary>
        /// <returns>A read-only list of the sound bins</returns>
        public static IReadOnlyList<AudioInput> GetSoundBins()
        {
            return ListOfSoundBins;
        }

        /// <summary>
        /// This function is used internally by other classes to get the index of a physical input. In the Linq query, this iterates the List of Physical inputs, and ensures that the name is not Null or Empty
        ///, after this if the Passed in internalname of the physical input is found the index of the physical input will be returned. If not found, -1 will be returned instead
        /// </summary>
        /// <param name="Name">The internal name of the physical input to search for</param>
        /// <returns>The index of the physical input</returns>
        public static int GetPhysicalInputIndexByName(string Name)
        {
            int tempreturn = -1;

            // The name match ignores case, so "Cam1" finds "CAM1". Only the first match counts, so
            // with duplicate names the later ones are never found. A null Name throws on ToLower.
            PhysicalInputSwitcher PIS = ListOfPhysInputs.Where<PhysicalInputSwitcher>(pi => pi.InternalName.NotNullAndEmpty()).FirstOrDefault(id => id.InternalName.ToLower().Equals(Name.ToLower()));
            if (PIS != null)
            {
                // IndexOf runs on the full list, so blank entries still take up positions. With
                // entries "A", "", "B", looking up "B" gives 2.
                tempreturn = ListOfPhysInputs.IndexOf(PIS);
            }

            return tempreturn;
        }

        /// <summary>
        /// This function is used internally by other classes to get the index of a simulated input. In the Linq query, this iterates the List of simulated inputs, and ensures that the name is not Null or Empty
        ///, after this if the Passed in internalname of the simulated input is found the index of the simulated input will be returned. If not found, -1 will be returned instead
        /// </summary>
        /// <param name="Name">The internal name of the simulated input to search for</param>
        /// <returns>The index of the simulated input</returns>
        public static int GetSimulatedInputIndexByName(string Name)
        {
            int tempreturn = -1;

            // Same rules as the physical lookup: the match ignores case, the first match wins, and
            // a null Name throws.
            SimulatedInputSwitcher SIS = ListOfSimuInputs.Where<SimulatedInputSwitcher>(si => si.InternalName.NotNullAndEmpty()).FirstOrDefault(id => id.InternalName.ToLower().Equals(Name.ToLower()));
            if (SIS != null)
            {
                // This position counts blank entries as well, because it comes from the whole
                // list.
                tempreturn = ListOfSimuInputs.IndexOf(SIS);
            }

            return tempreturn;
        }

        /// <summary>
        /// Gets the index of the Physical inputs for use in the Physical inputs for physical input switcher objects
        /// </summary>
        /// <param name="pis">The Physical Input Switcher to get the index of</param>
        /// <returns> the index of the physical input for other controls</returns>
        public static int GetPhysicalInputIndex(PhysicalInputSwitcher pis)
        {
            if (pis == null)
            {
                return -1;
            }
            else
            {
                // This returns the input's configured number, not its position in the list, so the
                // result can differ from GetPhysicalInputIndexByName.
                return pis.SwitcherInputNumber;
            }
        }

        /// <summary>
        /// Gets the index of the Physical inputs for use in type of physical input switcher objects
        /// This will ignore inputs that are blank
        /// </summary>
        /// <param name="pis">The Physical Input Switcher to get the index of</param>
        /// <returns> the index of the Physical input for other controls</returns>
        public static int GetPhysicalInputIndexSkippingEmpty(PhysicalInputSwitcher pis)
        {
            if (pis == null)
            {
                return -1;
            }
            else
            {
                // Blank and whitespace-only names are dropped before IndexOf. With entries "A",
                // "", "B", input "B" gives 1 here but 2 by name. An input that is not registered,
                // or is itself blank, gives -1.
                return ListOfPhysInputs.Where<PhysicalInputSwitcher>(lopi => lopi.InternalName.IsNOTNullOrEmptyOrEmptySpace()).ToList().IndexOf(pis);
            }
        }

        /// <summary>
        /// Gets the index of the simulated inputs for use in the simulated inputs for physical input switcher objects
        /// </summary>
        /// <param name="sis">The Simulated Input Switcher to get the index of</param>
        /// <returns> the index of the simulated input for other controls</returns>
        public static int GetSimulatedInputIndex(SimulatedInputSwitcher sis)
        {
            if (sis == null)
            {
                return -1;
            }
            else
            {
                // This returns the configured number, not the list position.
                return sis.SwitcherInputNumber;
            }
        }

        /// <summary>
        /// Gets the index of the simulated inputs for use in type of simulated input switcher objects
        /// This will ignore inputs that are blank
        /// </summary>
        /// <param name="sis">The Simulated Input Switcher to get the index of</param>
        /// <returns> the index of the simulated input for other controls</returns>
        public static int GetSimulatedInputIndexSkippingEmpty(SimulatedInputSwitcher sis)
        {
            if (sis == null)
            {
                return -1;
            }
            else
            {
                // Positions count only non-blank names, so they line up with the indexes from the
                // parameterless overload below.
                return ListOfSimuInputs.Where<SimulatedInputSwitcher>(lopi => lopi.InternalName.IsNOTNullOrEmptyOrEmptySpace()).ToList().IndexOf(sis);
            }
        }

        /// <summary>
        /// Returns a list of indexes of the simulated inputs that contain data
        /// </summary>
        /// <returns>List of indexes</returns>
        public static List<int> GetSimulatedInputIndexSkippingEmpty()
        {
            // This returns 0..n-1, where n is the number of non-blank simulated inputs; it does
            // not give their positions in the full list. With no such inputs the list is empty.
            return Enumerable.Range(0, ListOfSimuInputs.Where<SimulatedInputSwitcher>(lopi => lopi.InternalName.IsNOTNullOrEmptyOrEmptySpace()).Count()).ToList();
        }

        /// <summary>
        /// Gets a joined list of the physical, simulated and audio inputs. Used in some collections switcher inputs and simulated inputs together like in input switcher buttons.
        /// </summary>
        /// <returns>A list of the physical, simulated and audio inputs</returns>
        internal static List<ISwitcherInput> GetMergedPhyAndSimInputsList()
        {
            List<ISwitcherInput> tempReturn = new List<ISwitcherInput>();

            // The order is physical, then simulated, then audio. A caller that indexes into this
            // list depends on that order.
            tempReturn.AddRange(ListOfPhysInputs);
            tempReturn.AddRange(ListOfSimuInputs);
            tempReturn.AddRange(ListOfSoundBins);     

            return tempReturn;
        }

        /// <summary>
        /// This function is used internally by other controls to get the internal names of the input switcher button row on a certain page
        /// </summary>
        /// <param name="page">The page to get the button row for</param>
        /// <returns>The list of buttons for the row</returns>
        internal static List<string> GetInputSwitcherBtnRowInternalnamesForPage(Page page)
        {
            // Pages with no entry, including Page.None when fewer than five pages are configured,
            // get an empty row. The check assumes the keys run from 0 without gaps; a missing key
            // below Count would throw.
            if ((int)page < ListOfInputSwitcherBtnOrder.Count)
            {
                // This hands back the stored list itself, so a caller that changes it changes the
                // shared order.
                return ListOfInputSwitcherBtnOrder[(int)page];
            }
            else
            {
                return new List<string>();
            }
        }
        #endregion Functions
    }
}
