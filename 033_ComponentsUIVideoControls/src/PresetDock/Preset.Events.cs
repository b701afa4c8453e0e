using System;

namespace Components.UI.VideoControls.PresetDock
{
    public partial class Preset
    {
        /// <summary>Raised when the preset's file is removed.</summary>
        public event EventHandler Deleted;

        /// <summary>Raised after a preset file was taken in, so the owner reads it.</summary>
        public event EventHandler Imported;

        /// <summary>Raised before the preset file is written out, so the owner saves it first.</summary>
        public event EventHandler PreviewExport;

        private I_TabWithPresets ancestorTab;

        /// <summary>The tab that owns this slot, for a slot whose tab is not above it in the tree.</summary>
        public void SetAncestorTab(I_TabWithPresets tab)
        {
            ancestorTab = tab;
        }
    }
}
