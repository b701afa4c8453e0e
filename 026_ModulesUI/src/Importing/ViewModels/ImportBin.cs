using Components.UI.Controls;
using System;
using System.ComponentModel;

namespace Modules.UI.Importing.ViewModels
{
    /// <summary>
    /// Represents a Bin in the Importing GUI
    /// </summary>
    public sealed class ImportBin : DynamicBindableObject
    {
        /// <summary>
        /// Get/Set the unique id for this bin
        /// </summary>
        public String ID { get { return GetPropertyValue<String>("ID"); } set { SetPropertyValue("ID", value); } }
        /// <summary>
        /// Get/Set the Name of this bin
        /// </summary>
        public String DisplayName { get { return GetPropertyValue<String>("DisplayName"); } set { SetPropertyValue("DisplayName", value); } }
        /// <summary>
        /// Get/Set the flag indicating whether this Bin is selected or not
        /// </summary>
        public Boolean IsSelected { get { return GetPropertyValue<Boolean>("IsSelected"); } set { SetPropertyValue("IsSelected", value); } }

        /// <summary>
        /// Creates a new instance of the <see cref="ImportBin"/> class
        /// </summary>
        /// <param name="id">The unique ID to assign to this bin</param>
        /// <param name="displayName">The display name for this bin</param>
        /// <param name="isSelected">A flag indicating if is selected when the Bin is created</param>
        public ImportBin(String id, String displayName, Boolean isSelected = false)
        {
            // Each assignment goes through the bindable property store, so bound views get change
            // notifications from construction on.
            ID = id;
            DisplayName = displayName;
            // Defaults to false so a new bin does not take selection unless asked.
            IsSelected = isSelected;
        }
    }
}
