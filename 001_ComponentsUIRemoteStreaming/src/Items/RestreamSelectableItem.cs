/*
 * Same shape as the other selectable items: Name, Value and IsSelected are kept in the base
 * property store under keys equal to their property names.
 */
using Components.UI.Controls;

namespace Components.UI.RemoteStreaming.Items
{
    /// <summary>
    /// Declared with no access modifier, so it is internal to its assembly, and unlike its siblings
    /// it is not sealed.
    /// </summary>
    class RestreamSelectableItem : SelectableItem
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

        public RestreamSelectableItem()
        {
        }
    }
}
