/*
 * Keeps four preset streaming formats (Low, Medium, High and a Session preset derived from the
 * switcher's resolution and frame rate) in step with one editable CurrentFormat. Selecting a
 * preset copies its settings into CurrentFormat. Editing CurrentFormat or loading it from XML
 * rematches it against the presets, selecting the first equal one or else flagging a custom
 * format. After each selection change or rematch, CurrentFormat.StreamingQuality is recomputed
 * from pixel rate and bitrate. Two flags stop the copy and rematch steps from re-entering each
 * other through the format events.
 */
using Components.UI.Controls;
using Components.UI.RemoteStreaming.ViewModels;
using Components.UI.VideoControls;
using System;
using System.Xml.Linq;
using Components.UI.Config;
namespace Components.UI.RemoteStreaming
{
    public sealed class VideoFormatController : DynamicBindableObject
    {
        /// <summary>
        /// While true, edits to CurrentFormat do not trigger CompareAndUpdate. It starts true, is
        /// first cleared at the end of UpdateCurrentSelection, and is raised again during each
        /// copy.
        /// </summary>
        private bool _IgnorePropertyChanges = true;
        /// <summary>
        /// Raised only during CompareAndUpdate's loop, so the IsSelected writes there do not
        /// re-enter OnFormatIsSelectedChanged.
        /// </summary>
        private bool _IgnoreSelectionChanges;

        public bool IsCustomFormatSelected
        {
            get { return GetPropertyValue<bool>("IsCustomFormatSelected"); }
            set { SetPropertyValue("IsCustomFormatSelected", value); }
        }

        public StreamingVideoFormat LowFormat
        {
            get { return GetPropertyValue<StreamingVideoFormat>("LowFormat"); }
            private set { SetPropertyValue("LowFormat", value); }
        }

        public StreamingVideoFormat MediumFormat
        {
            get { return GetPropertyValue<StreamingVideoFormat>("MediumFormat"); }
            private set { SetPropertyValue("MediumFormat", value); }
        }

        public StreamingVideoFormat HighFormat
        {
            get { return GetPropertyValue<StreamingVideoFormat>("HighFormat"); }
            private set { SetPropertyValue("HighFormat", value); }
        }

        public StreamingVideoFormat SessionFormat
        {
            get { return GetPropertyValue<StreamingVideoFormat>("SessionFormat"); }
            private set { SetPropertyValue("SessionFormat", value); }
        }

        public StreamingVideoFormat CurrentFormat
        {
            get { return GetPropertyValue<StreamingVideoFormat>("CurrentFormat"); }
            private set { SetPropertyValue("CurrentFormat", value); }
        }

        /// <summary>
        /// Read from SwitcherProperties on every access; UpdateCurrentSelection uses the same
        /// switcher values to clamp CurrentFormat.
        /// </summary>
        public int MaxXRes
        {
            get { return SwitcherProperties.XRes; }
        }

        public int MaxYRes
        {
            get
            {
                return SwitcherProperties.YRes;
            }
        }

        /// <summary>
        /// Private, so callers go through CreateController. The placeholders carry only names. The
        /// CurrentFormat created here is the one instance kept for the controller's lifetime, while
        /// SetupDefaults replaces the four presets.
        /// </summary>
        private VideoFormatController()
            : base()
        {
            IsCustomFormatSelected = false;

            LowFormat = new StreamingVideoFormat() { Name = "Low" };
            MediumFormat = new StreamingVideoFormat() { Name = "Medium" };
            HighFormat = new StreamingVideoFormat() { Name = "High" };
            SessionFormat = new StreamingVideoFormat() { Name = "Session" };
            CurrentFormat = new StreamingVideoFormat() { Name = "Custom" };
        }

        /// <summary>
        /// Loads into the existing CurrentFormat. On success, CompareAndUpdate reselects a matching
        /// preset or marks the format custom; on failure nothing is rematched and false is
        /// returned.
        /// </summary>
        public bool TryLoadDataObject(XElement element)
        {
            bool loaded = CurrentFormat.TryLoadDataObject(element);

            if (loaded)
                CompareAndUpdate();

            return loaded;
        }

        /// <summary>
        /// Only CurrentFormat is written, so which preset was selected is not stored; it is
        /// recovered on load by matching.
        /// </summary>
        public XElement SerializeDataObject()
        {
            return CurrentFormat.SerializeDataObject("video_format");
        }

        /// <summary>
        /// Must run once after construction: it builds the presets, makes Medium the selection and
        /// only then attaches the handlers.
        /// </summary>
        private void SetupDefaults()
        {
            Bitrate selAudioBitrate = AudioBitrates._160;
            bool pal = SwitcherProperties.PAL;
            bool isInterlaced = false;

            LowFormat = new StreamingVideoFormat() { Name = "Low",
                IsInterlaced = isInterlaced,
                Framerate = pal ? VideoFramerateCollection.PAL : VideoFramerateCollection.NTSC,
                BroadcastFormat = pal ? BroadcastFormatType.PAL : BroadcastFormatType.NTSC,
                SelectedAudioBitrate = AudioBitrates._160,
                SelectedAudioChannelFormat = AudioChannelFormatCollection.Stereo,
                SelectedProfile = H264Profile.Main,
                VideoBitrate = VideoBitrates._1224.Value,
                XRes = VideoResolutionCollection.SD.Width,
                YRes = VideoResolutionCollection.SD.Height 
            };

            MediumFormat = new StreamingVideoFormat() { Name = "Medium",
                IsInterlaced = isInterlaced,
                Framerate = pal ? VideoFramerateCollection.PAL : VideoFramerateCollection.NTSC,
                BroadcastFormat = pal ? BroadcastFormatType.PAL : BroadcastFormatType.NTSC,
                SelectedAudioBitrate = AudioBitrates._160,
                SelectedAudioChannelFormat = AudioChannelFormatCollection.Stereo,
                SelectedProfile = H264Profile.Main,
                VideoBitrate = VideoBitrates._2590.Value,
                XRes = VideoResolutionCollection.HD.Width,
                YRes = VideoResolutionCollection.HD.Height 
            };

            HighFormat = new StreamingVideoFormat() { Name = "High", 
                IsInterlaced = isInterlaced,
                Framerate = pal ? VideoFramerateCollection.PAL : VideoFramerateCollection.NTSC,
                BroadcastFormat = pal ? BroadcastFormatType.PAL : BroadcastFormatType.NTSC,
                SelectedAudioBitrate = AudioBitrates._192,
                SelectedAudioChannelFormat = AudioChannelFormatCollection.Stereo,
                SelectedProfile = H264Profile.High,
                VideoBitrate = VideoBitrates._4308.Value,
                XRes = VideoResolutionCollection.FHD.Width,
                YRes = VideoResolutionCollection.FHD.Height
            };

            // Session audio: wider than 1280 and taller than 720 gives 192 kbps; narrower than
            // 1280 but taller than 720 gives 128; anything else keeps 160. 1280x720 fails both
            // tests and stays at 160.
            if (SwitcherProperties.XRes > 1280 && SwitcherProperties.YRes > 720)
            {
                selAudioBitrate = AudioBitrates._192;
            }
            else if (SwitcherProperties.XRes < 1280 && SwitcherProperties.YRes > 720)
            {
                selAudioBitrate =AudioBitrates._128;
            }

            // Rates other than exactly 25 or 29.97 scale linearly from the PAL or NTSC base. For
            // example, NTSC at 59.94 gives 1 + 29.97 × 0.0208333 ≈ 1.624, and PAL at 50 gives ≈
            // 1.521.
            float framerateFactor = 1f;
            if (SwitcherProperties.Framerate != 25d && SwitcherProperties.Framerate != 29.97)
            {
                framerateFactor = 1f + (float)(SwitcherProperties.Framerate - (pal ? 25f : 29.97f)) * 0.0208333f;
            }

            // The bitrate is XRes × YRes × 8 / 3850.69 × factor, truncated, with the pixel product
            // taken in int first. For example, 1920x1080 at 25 fps gives 16588800 / 3850.69 ≈
            // 4308, and PAL at 50 fps gives about 6551.
            SessionFormat = new StreamingVideoFormat() { Name = "Session",
                IsInterlaced = isInterlaced,
                Framerate = new VideoFramerate(SwitcherProperties.FramerateNumerator, SwitcherProperties.FramerateDenominator),
                BroadcastFormat = pal ? BroadcastFormatType.PAL : BroadcastFormatType.NTSC,
                SelectedAudioBitrate = selAudioBitrate,
                SelectedAudioChannelFormat = AudioChannelFormatCollection.Stereo,
                SelectedProfile = H264Profile.High,
                VideoBitrate = (int)(SwitcherProperties.XRes * SwitcherProperties.YRes * 8 / 3850.69f * framerateFactor),
                XRes = SwitcherProperties.XRes,
                YRes = SwitcherProperties.YRes
            };

            // Medium becomes the initial CurrentFormat. These IsSelected writes happen before the
            // handlers below are attached, so they do not reach OnFormatIsSelectedChanged.
            UpdateCurrentSelection(MediumFormat);
            MediumFormat.IsDefault = true;
            MediumFormat.IsSelected = true;
            IsCustomFormatSelected = false;

            // Only CurrentFormat's property changes are watched, so editing a preset's fields does
            // not cause a rematch.
            LowFormat.IsSelectedChanged += OnFormatIsSelectedChanged;
            MediumFormat.IsSelectedChanged += OnFormatIsSelectedChanged;
            HighFormat.IsSelectedChanged += OnFormatIsSelectedChanged;
            SessionFormat.IsSelectedChanged += OnFormatIsSelectedChanged;
            CurrentFormat.FormatPropertyChanged += OnFormatPropertyChanged;
        }

        /// <summary>
        /// When a preset turns on, it is copied into CurrentFormat and the others are cleared; when
        /// a preset turns off, the loop is skipped. In both cases the quality score is recomputed.
        /// </summary>
        private void OnFormatIsSelectedChanged(object sender, EventArgs e)
        {
            if (_IgnoreSelectionChanges)
                return;

            if (sender is StreamingVideoFormat)
            {
                StreamingVideoFormat selectedFormat = sender as StreamingVideoFormat;
                if (selectedFormat != null && selectedFormat.IsSelected)
                {
                    // Starts true and is cleared only when the sender is one of the four presets;
                    // any other selected format deselects all presets and stays custom.
                    IsCustomFormatSelected = true;
                    StreamingVideoFormat[] presets = new StreamingVideoFormat[] { LowFormat, MediumFormat, HighFormat, SessionFormat };
                    for (int i = 0; i < presets.Length; i++)
                    {
                        if (presets[i] == selectedFormat)
                        {
                            presets[i].IsSelected = true;
                            IsCustomFormatSelected = false;
                            UpdateCurrentSelection(presets[i]);
                        }
                        else
                        {
                            presets[i].IsSelected = false;
                        }
                    }
                }
            }

            CurrentFormat.StreamingQuality = streaming_quality(CurrentFormat.XRes, CurrentFormat.YRes, CurrentFormat.Framerate, CurrentFormat.VideoBitrate);
        }

        private void OnFormatPropertyChanged(object sender, EventArgs e)
        {
            if (!_IgnorePropertyChanges)
                CompareAndUpdate();
        }

        /// <summary>
        /// Finds the first row after the first whose pixel rate exceeds pixelRate and interpolates
        /// the low and high bitrate bounds between that row and the previous one. It returns 0
        /// below the low bound and 100 above the high bound; otherwise it returns 100 × (bitrate −
        /// low) / (high − low) + 1.
        /// </summary>
        private float streaming_quality(int xres, int yres, VideoFramerate frame_rate, int bit_rate)
        {
            // For example, 1920x1080 with a DecimalValue of 25 gives 51840000, which lies between
            // the 27648000 and 55296000 rows.
            int pixelRate = (int)((double)xres * (double)yres * frame_rate.DecimalValue);

            // pixel rate, lowest bitrate, highest bitrate
            int[,] limits = new int[,]
            {
                { 0, 400, 1000 },
                { 6912000, 400, 1000 },
                { 12297600, 500, 2000 },
                { 27648000, 1500, 4000 },
                { 55296000, 2250, 6000 },
                { 62208000, 3000, 6000 },
                { 110592000, 6000, 13000 },
                { 124416000, 4500, 9000 },
                { 221184000, 9000, 18000 },
                { 248832000, 13000, 34000 },
                { 497664000, 21000, 51000 },
                { int.MaxValue, 21000, 51000 }
            };

            int count = limits.Length;
            for (int row = 1; row < count; row++)
            {
                if (pixelRate < limits[row, 0])
                {
                    // position runs from 0 at the previous row to 1 at this row. For 51840000 it
                    // is 1 − 3456000 / 27648000 = 0.875, so the bounds are 1500 + 0.875 × 750 =
                    // 2156.25 and 4000 + 0.875 × 2000 = 5750, and 4308 kbps scores about 60.9.
                    float position = 1f - (float)(limits[row, 0] - pixelRate) / (float)(limits[row, 0] - limits[row - 1, 0]);
                    float bitrate = bit_rate;

                    float lowerBitrate = limits[row - 1, 1] + position * (limits[row, 1] - limits[row - 1, 1]);
                    if (bitrate < lowerBitrate)
                        return 0f;

                    float upperBitrate = limits[row - 1, 2] + position * (limits[row, 2] - limits[row - 1, 2]);
                    if (bitrate > upperBitrate)
                        return 100f;

                    return 100f * (bitrate - lowerBitrate) / (upperBitrate - lowerBitrate) + 1f;
                }
            }

            return 100f;
        }

        /// <summary>
        /// Only the first preset that Equals CurrentFormat is selected and copied back, because
        /// IsCustomFormatSelected turns false after that match; later equal presets are deselected.
        /// With no match, every preset is deselected and the format stays custom.
        /// </summary>
        public void CompareAndUpdate()
        {
            IsCustomFormatSelected = true;
            StreamingVideoFormat[] presets = new StreamingVideoFormat[] { LowFormat, MediumFormat, HighFormat, SessionFormat };

            _IgnoreSelectionChanges = true;
            for (int i = 0; i < presets.Length; i++)
            {
                if (IsCustomFormatSelected && presets[i].Equals(CurrentFormat))
                {
                    presets[i].IsSelected = true;
                    IsCustomFormatSelected = false;
                    UpdateCurrentSelection(presets[i]);
                }
                else
                {
                    presets[i].IsSelected = false;
                }
            }
            _IgnoreSelectionChanges = false;

            CurrentFormat.StreamingQuality = streaming_quality(CurrentFormat.XRes, CurrentFormat.YRes, CurrentFormat.Framerate, CurrentFormat.VideoBitrate);
        }

        /// <summary>
        /// Copies every setting except name and selection flags into CurrentFormat with property
        /// events suppressed, so the copy does not set off CompareAndUpdate.
        /// </summary>
        private void UpdateCurrentSelection(StreamingVideoFormat format)
        {
            _IgnorePropertyChanges = true;

            CurrentFormat.BroadcastFormat = format.BroadcastFormat;
            CurrentFormat.Framerate = format.Framerate;
            CurrentFormat.IsInterlaced = format.IsInterlaced;
            CurrentFormat.SelectedAudioBitrate = format.SelectedAudioBitrate;
            CurrentFormat.SelectedAudioChannelFormat = format.SelectedAudioChannelFormat;
            CurrentFormat.SelectedProfile = format.SelectedProfile;
            CurrentFormat.VideoBitrate = format.VideoBitrate;

            // Only width is compared; if the switcher is narrower, both dimensions come from the
            // switcher. For example, High at 1920x1080 on a 1280x720 switcher gives 1280x720 but
            // keeps High's 4308 kbps.
            if (SwitcherProperties.XRes < format.XRes)
            {
                CurrentFormat.XRes = SwitcherProperties.XRes;
                CurrentFormat.YRes = SwitcherProperties.YRes;
            }
            else
            {
                CurrentFormat.XRes = format.XRes;
                CurrentFormat.YRes = format.YRes;
            }

            _IgnorePropertyChanges = false;
        }

        /// <summary>
        /// The only way to obtain a controller: the constructor runs first and SetupDefaults
        /// second, which reads the switcher and wires the events.
        /// </summary>
        public static VideoFormatController CreateController()
        {
            VideoFormatController controller = new VideoFormatController();
            controller.SetupDefaults();
            return controller;
        }
    }
}
