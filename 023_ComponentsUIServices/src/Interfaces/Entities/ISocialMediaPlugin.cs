/*
 * A plugin identified by a Guid, with a display name, logos of image type TImage, an active flag,
 * and video, still and audio support flags.
 */
using System;

namespace Components.UI.Services.Interfaces.Entities
{
    public interface ISocialMediaPlugin<TImage>
    {
        Guid Id { get; }

        string DisplayName { get; }

        TImage MainLogoImage { get; }

        TImage SmallLogoImage { get; }

        bool IsActive { get; }

        bool SupportsVideo { get; }
        bool SupportsStill { get; }
        bool SupportsAudio { get; }
    }
}
