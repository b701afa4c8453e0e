/*
 * Holds the combined input settings: the physical and simulated input lists plus a hot-spot
 * switch. The lists are bound by attribute to the same-named fields of both the input_settings_ui
 * and input_settings builders; the hot-spot switch is bound to the UI builder only. Each setter
 * notifies only when the stored value actually changes.
 */
using System.Collections.Generic;

namespace Framework.UI.Video
{
    public class CombInputSettings : RootViewModel
    {
        #region Backing fields
        private List<PhysicalInput> _PhysicalInputs;
        private List<SimulatedInput> _SimulatedInputs;

        private bool _AreHotSpotsEnabled;
        #endregion

        #region Constructors
        /// <summary>
        /// fcName and uiFcName go to separate state objects, so the data source and the UI source
        /// are selected independently.
        /// </summary>
        public CombInputSettings(string fcName, string uiFcName)
            : base(new IVmStateData[2] { new VmStateData<FrameWork.Data.Switcher.input_settings_ui.Builder>(uiFcName), new VmStateData<FrameWork.Data.Switcher.input_settings.Builder>(fcName) })
        {
        }
        #endregion

        #region Properties
        [VmBinding("PhysicalList", typeof(FrameWork.Data.Switcher.input_settings_ui.Builder))]
        [VmBinding("PhysicalList", typeof(FrameWork.Data.Switcher.input_settings.Builder))]
        public List<PhysicalInput> PhysicalInputs
        {
            get
            {
                return _PhysicalInputs;
            }
            set
            {
                // This is a reference comparison. Assigning the same list instance again raises no
                // notification, even if its items changed, so bindings refresh only when a new
                // list is assigned.
                if (value == _PhysicalInputs)
                    return;
                _PhysicalInputs = value;
                NotifyPropertyChanged("PhysicalInputs");
            }
        }

        [VmBinding("SimulatedList", typeof(FrameWork.Data.Switcher.input_settings_ui.Builder))]
        [VmBinding("SimulatedList", typeof(FrameWork.Data.Switcher.input_settings.Builder))]
        public List<SimulatedInput> SimulatedInputs
        {
            get
            {
                return _SimulatedInputs;
            }
            set
            {
                if (value == _SimulatedInputs)
                    return;
                _SimulatedInputs = value;
                NotifyPropertyChanged("SimulatedInputs");
            }
        }

        /// <summary>
        /// Bound only to the UI builder, with a custom default of true given through Fc4Default.
        /// </summary>
        [VmBinding("HotspotsEnabled", typeof(FrameWork.Data.Switcher.input_settings_ui.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, true)]
        [ShortcutsSuffix("_are_hotspots_enabled")]
        public bool AreHotSpotsEnabled
        {
            get
            {
                return _AreHotSpotsEnabled;
            }
            set
            {
                if (value == _AreHotSpotsEnabled)
                    return;
                _AreHotSpotsEnabled = value;
                NotifyPropertyChanged("AreHotSpotsEnabled");
            }
        }
        #endregion
    }
}
