using System.Windows;
using System.Windows.Threading;
using Components.UI.VideoControls.PresetDock;
using System.Collections;


namespace Modules.UI
{
    public partial class PresetDelegate : FrameworkElement, I_TabWithPresets
    {
        static PresetDelegate()
        {
            // Picks up the default style keyed on this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PresetDelegate), new FrameworkPropertyMetadata(typeof(PresetDelegate)));
        }

        #region I_TabWithPresets Members

        /// <summary>
        /// What components in the module will add itself to this dock setting?
        /// </summary>
        private ArrayList m_Components = new ArrayList();
        public ArrayList Components
        {
            get { return m_Components; }
            set { m_Components = value; }
        }

        private PresetDock m_Dock = null;
        public PresetDock Dock
        {
            get { return m_Dock; }
            set { m_Dock = value; }
        }



        public void GenerateThumbnailForPreset(Preset pli)
        {
        }

        /// <summary>
        /// The components keep their own data; the preset file itself is written by the dock.
        /// </summary>
        public void SaveToPreset(Preset pli)
        {
        }

        /// <summary>
        /// The components keep their own data, so there is nothing to load: true for any preset.
        /// </summary>
        public bool LoadFromPreset(Preset pli)
        {
            return pli != null;
        }

        public string[] AcceptableTags
        {
            // Null rather than an empty array; callers must handle null.
            get { return null; }
        }

        public bool IsPresetXml { get { return true; } }


        #endregion

        #region IComponentGetAndSetData
        bool m_isLoading = false;

        public void ComponentPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Changes raised while a preset is being loaded are ignored, so loading does not save
            // back into the preset it reads.
            if (m_isLoading) return;

            // Save to current preset
            SaveToPreset(Dock.SelectedPreset);
        }
        #endregion
    }
}
