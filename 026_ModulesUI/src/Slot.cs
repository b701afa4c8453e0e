/*
 * Keeps a named slot's template key and display name in the session, stored under the section
 * "slot_<ParentName>_<Name>". The constructor reads both values back and assigns them through
 * their setters, which write them to the session again.
 */
using System.Collections.ObjectModel;
using Components.UI.Config;
using Components.UI.IsoMonitors;

namespace Modules.UI
{
    public class Slot
    {
        private string templateKey = null;
        private string displayName = null;
        private SessionHandler session = SessionHandler.GetSessionHandler();
        
        public ObservableCollection<IsoMonitorData> IsoDataList
        {
            get;
            set;
        }

        public string TemplateKey
        {
            get
            {
                return templateKey;
            }
            set
            {
                templateKey = value;
                // Every set writes to the session at once, and the section uses ParentName and
                // Name, so the constructor assigns those two first.
                session.SetAttribute("template_key", templateKey, "slot_" + ParentName + "_" + Name);
            }
        }

        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
                session.SetAttribute("display_name", displayName, "slot_" + ParentName + "_" + Name);
            }
        }

        public string ParentName
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string SavePrefix
        {
            get
            {
                // For example, parent "a" and name "b" give "slot_a_b_isodata_".
                return "slot_" + ParentName + "_" + Name + "_isodata_";
            }
        }

        public Slot(string name, string parentName)
        {
            Name = name;
            ParentName = parentName;
            string displayNameAttr = session.GetAttribute("display_name", "slot_" + ParentName + "_" + Name);
            // Assigning through the setter stores the value just read back into the session.
            TemplateKey = session.GetAttribute("template_key", "slot_" + ParentName + "_" + Name);
            // A missing or empty stored name falls back to the upper-cased name, so "cam1" becomes
            // "CAM1".
            DisplayName = string.IsNullOrEmpty(displayNameAttr) ? name.ToUpper() : displayNameAttr;
            IsoDataList = new ObservableCollection<IsoMonitorData>();
        }
    }
}
