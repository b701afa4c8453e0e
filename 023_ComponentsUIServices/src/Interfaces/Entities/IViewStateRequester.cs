/*
 * Describes a view-state hierarchy node with parent and child links, an element name, an assigned
 * IViewStateElement, and begin/end initialization hooks.
 */
namespace Components.UI.Services.Interfaces.Entities
{
    public interface IViewStateRequester
    {
        IViewStateRequester ParentViewStateRequester { get; set; }
        string ViewStateElementName { get; set; }
        IViewStateRequester[] ViewStateRequesterChildren { get; }
        IViewStateElement ViewState { get; set; }
        void ViewStateInitializeBegin();
        void ViewStateInitializeEnd();
    }
}
