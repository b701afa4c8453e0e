/*
 * Base for selectable list entries. Name, IsSelected and IsSelectable are plain virtual
 * auto-properties that subclasses may reroute to the bindable property store.
 */
using Components.UI.Controls;

namespace Components.UI.RemoteStreaming.Items
{
    public class SelectableItem : DynamicBindableObject
    {
        public virtual string Name { get; set; }
        public virtual bool IsSelected { get; set; }
        public virtual bool IsSelectable { get; set; }

        public SelectableItem()
        {
        }
    }
}
