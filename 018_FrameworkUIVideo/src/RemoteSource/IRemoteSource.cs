/*
 * Remote source contract: description, category, and an address stored as a 32-bit unsigned
 * integer.
 */
using System;
using static FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types;

namespace Framework.UI.Video.RemoteSource
{
    public interface IRemoteSource
    {
        string Description { get; set; }
        source_category SourceType { get; set; }
        UInt32 IPAddress { get; set; }
    }
}
