/*
 * Read-only view of a recordable source: title, name, tag object, and whether it can record or is
 * remote.
 */
using Components.UI.Record.Drives;

using Common.Net;
using CommServer.Requests;

namespace Components.UI.Record.Interfaces
{
    public interface IRecordSource
    {
        string Title { get; }
        object Tag { get; }
        string Name { get; }
        bool CanRecord { get; }
        bool IsRemote { get; }
    }
}
