/*
 * Registers view-state requesters under names and initializes them, each call taking a children
 * flag.
 */
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Interfaces.Services
{
    public interface IViewStateService
    {
        void RegisterRequester(string name, IViewStateRequester viewStateRequester, bool children);
        void Initialize(IViewStateRequester viewStateRequester, bool children);
    }
}
