/*
 * Selectable list entry with a Name and a Value string. Name and IsSelected are overridden to read
 * and write the base object's property store under keys matching the property names, instead of
 * using the plain auto-properties in SelectableItem.
 */
using Components.UI.Controls;

namespace Components.UI.RemoteStreaming.Items
{
    public sealed class FacebookSelectableItem : SelectableItem
    {
        public override string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue("Name", value); }
        }

        public string Value
        {
            get { return GetPropertyValue<string>("Value"); }
            set { SetPropertyValue("Value", value); }
        }

        public override bool IsSelected
        {
            get { return GetPropertyValue<bool>("IsSelected"); }
            set { SetPropertyValue("IsSelected", value); }
        }

        public FacebookSelectableItem()
        {
        }
    }
}
