/*
 * Exposes whether a recording was started locally, as a read-only flag.
 */
namespace Components.UI.Record.Interfaces
{
    public interface IRemoteRecordSupporter
    {
        bool LocalyStarted { get; }
    }
}
