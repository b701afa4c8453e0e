/*
 * Bindable record of a recently changed file that exposes its location, clip flag and creation
 * time through the recent-file interface. The location is set at construction and stamped with the
 * local time at that moment.
 */
using Components.UI.Controls;
using Components.UI.Services.Interfaces.Entities;
using System;

namespace Modules.UI.Importing.ViewModels
{
    public sealed class RecentChangedFile :
        DynamicBindableObject,
        IRecentFile
    {
        public String FileLocation { get { return GetPropertyValue<String>("FileLocation"); } internal set { SetPropertyValue("FileLocation", value); } }
        public String FileName { get { return GetPropertyValue<String>("FileName"); } private set { SetPropertyValue("FileName", value); } }
        public Boolean IsClip { get { return GetPropertyValue<Boolean>("IsClip"); } private set { SetPropertyValue("IsClip", value); } }
        public DateTime DateCreated { get { return GetPropertyValue<DateTime>("DateCreated"); } private set { SetPropertyValue("DateCreated", value); } }

        public RecentChangedFile(String fileLocation)
        {
            FileLocation = fileLocation;
            DateCreated = DateTime.Now;
        }

        /// <summary>
        /// Sets IsClip only when a location is present; with a null or empty location the call does
        /// nothing.
        /// </summary>
        public void Initialize(Boolean isClip = false)
        {
            if (!String.IsNullOrEmpty(FileLocation))
            {
                IsClip = isClip;
            }
        }
    }
}
