using System.Collections.ObjectModel;
using Framework.UI;

namespace Framework.UI.Video
{
    public partial class SettingsUI
    {
        /// <summary>
        /// The switcher's video sources with their tally state (026's tally sets them, 032's PTZ
        /// tally reads them).
        /// </summary>
        [VmBinding("VideoSourcesList")]
        public ObservableCollection<VideoSourceDesc> VideoSources { get; set; }
    }

    /// <summary>
    /// One video source of the switcher's UI settings: its name, its switcher row and its tally.
    /// </summary>
    public class VideoSourceDesc : ViewModel<FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Builder>
    {
        public VideoSourceDesc(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        [VmBinding]
        public string DefaultName { get; set; }

        [VmBinding]
        public int SwitcherRowNumber { get; set; }

        [VmBinding]
        public VideoSourceTally Tally { get; set; }
    }

    /// <summary>
    /// Whether a video source is on program and on preview.
    /// </summary>
    public class VideoSourceTally : ViewModel<FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Types.tally_type.Builder>
    {
        public VideoSourceTally(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        [VmBinding]
        public bool IsOnProgram { get; set; }

        [VmBinding]
        public bool IsOnPreview { get; set; }
    }
}
