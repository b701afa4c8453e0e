/*
 * Selectable entry holding a Name, a UrlTemplate string and an IsDefault flag, with Name and
 * IsSelected rerouted to the base property store.
 */
using Components.UI.Controls;

namespace Components.UI.RemoteStreaming.Items
{
    public sealed class TwitchSelectableItem : SelectableItem
    {
        public override string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue("Name", value); }
        }

        /// <summary>
        /// In every accessor pair the getter and setter must use the same key string, or the getter
        /// reads a slot the setter never writes.
        /// </summary>
        public string UrlTemplate
        {
            get { return GetPropertyValue<string>("UrlTemplate"); }
            set { SetPropertyValue("UrlTemplate", value); }
        }

        public bool IsDefault
        {
            get { return GetPropertyValue<bool>("IsDefault"); }
            set { SetPropertyValue("IsDefault", value); }
        }

        public override bool IsSelected
        {
            get { return GetPropertyValue<bool>("IsSelected"); }
            set { SetPropertyValue("IsSelected", value); }
        }

        public TwitchSelectableItem()
        {
        }
    }
}
