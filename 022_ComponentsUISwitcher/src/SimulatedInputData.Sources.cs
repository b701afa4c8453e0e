using System.Collections.Generic;
using System.Linq;

namespace Components.UI.Switcher
{
    public partial class SimulatedInputData
    {
        /// <summary>
        /// The pane's layers in T-bar index order (background, DSK1 to DSK4, FTB; the keys of
        /// TBarDirections) with the source each shows: row A for the background, none for FTB.
        /// </summary>
        public Dictionary<eDSK, eAllSwitcherSources> ListOfSimulatedInputSources
        {
            get
            {
                eAllSwitcherSources[] sources = { eSourceA, eDSK1Source, eDSK2Source, eDSK3Source, eDSK4Source, eAllSwitcherSources.None };
                return TBarDirections.Keys.Select((k, i) => new { k, i }).ToDictionary(x => x.k, x => sources[x.i]);
            }
        }
    }
}
