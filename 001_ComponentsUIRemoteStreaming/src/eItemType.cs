/*
 * Defines item categories with explicit values: 0 for all items, 1 for stream items and 2 for
 * record items.
 */
using System.Windows;

using Framework.Data.Transfer;
using Framework.Data.Directory;
using Components.UI.Services;
using Components.UI.RemoteStreaming.ViewModels;

namespace Components.UI.RemoteStreaming
{
     public enum eItemType
    {
        AllItems = 0,
        StreamItems = 1,
        RecordItems = 2
    }
}
