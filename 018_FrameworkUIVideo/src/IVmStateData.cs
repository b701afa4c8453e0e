/*
 * Contract for view-model state backed by a protocol buffer builder, with a change event, sync
 * operations and a restore-default query.
 */
using Google.ProtocolBuffers;

namespace Framework.UI.Video
{
    public interface IVmStateData
    {
        event System.EventHandler DataChanged;

        IBuilderLite GetBuilder();

        bool Sync();

        bool SyncNeeded();

        bool ChangedAndSync();

        bool RequiresRestoreDefaults();
    }
}
