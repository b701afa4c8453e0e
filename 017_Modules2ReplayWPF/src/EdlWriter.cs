using System;
using System.IO;
using System.Text;
using Components.UI.Config;
using Config2 = Components.UI.Config.Config2;
using Utilities.ReplayItem;
using Framework.UI;

namespace Modules2.Replay.WPF {
    public static class EdlWriter {
        private struct ClipItem {
            public bool Valid;
            public string FilePath;
            public string ClipInTC;
            public string ClipOutTC;
            public string TimeLineInTC;
            public string TimeLineOutTC;
            public double TransitionLength;
            public double Duration;
        }

        private static string m_EdlDirectory;
        private static string m_EdlSessionName;
        /// <summary>
        /// Built from the playlist directory's parent, then "EDL", then the session name, and
        /// cached until the session name changes.
        /// </summary>
        public static string EdlDirectory {
            get {
                if (!String.IsNullOrEmpty(m_EdlDirectory) && m_EdlSessionName == SessionHandler.GetSessionHandler().GetSessionName())
                    return m_EdlDirectory;

                var playlistDir = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Playlist);
                // path usually ends with '\', so the ReplayId will be blank if we don't remove it.
                if (playlistDir.EndsWith("\\"))
                    playlistDir = playlistDir.Substring(0, playlistDir.Length - 1);

                // Playlist path without its trailing separator so GetParent returns the real
                // parent.
                var parentDir = System.IO.Directory.GetParent(playlistDir).ToString();

                // Retrieving the SessionName is more complicated than it needs to be.  If the user
                // changes the ReplayId in the Setup menu, Utilities.PublishingJob.TimecodeCalc.PublishingVariables 
                // will be out of date as it's not updated after the initial check.  
                // Alternatively, we could check the REPLAY_CONFIG_FILE_DIR environment variable, but that, too,
                // can be removed by the user.  We could also create a new Config() class and call ReadXmlConfiguration,
                // but that has issues with not releasing the config file for up to 2 minutes (i.e. we can't edit
                // the setup menu for two minutes if we call this class).
                // So, we call SessionHandler.GetSessionHandler().GetSessionName() which returns what's been saved in the replay.session file.
                // We can also call UiUtils.GetSessionName but we don't want references to anything in the UI project.
                var sessionName = SessionHandler.GetSessionHandler().GetSessionName();
                m_EdlSessionName = sessionName;

                return m_EdlDirectory = Path.Combine(Path.Combine(parentDir, "EDL"), sessionName);
            }
        }

        /// <summary>
        /// Writes a CMX-style edit list for every playlist item; any exception returns false and
        /// may leave a partial file.
        /// </summary>
        public static bool Write(Config2.Show show, string edlFilePath, PlaylistModel model) {
            if (String.IsNullOrEmpty(edlFilePath))
                return false;

            try {
                var dir = Path.GetDirectoryName(edlFilePath);
                var name = Path.GetFileNameWithoutExtension(edlFilePath);

                if (!Directory.Exists(dir)) {
                    Directory.CreateDirectory(dir);
                }

                using (var writer = File.CreateText(edlFilePath)) {
                    WriteHeader(writer, name);

                    WriteTimeLine(show, writer, model);

                    WriteFooter(writer);
                }
            } catch {
                return false;
            }
            return true;
        }

        private static bool IsDropFrame(double frameRate) {
            // Drop-frame only for 30000/1001 fps.
            return TimeCodeUtilities.TimecodeCompare(frameRate, 29.97002997002997);   // 29.97 in Drop Frame format
        }

        private static string GetRealPath(Config2.Show show, PlayListItem item) {
            string realPath = null;

            // During the Edit's constructor, REPLAY_CONFIG_FILE_DIR needs to be properly set.

            // This does not need to be completely compatible with PreviewLib.BuildReplayPlaylist.
            if (String.IsNullOrEmpty(item.FilePath)) {
                // Items without a file path are resolved from their recorded input and track.
                int source = item.RecordedDesc.m_input_no + 1; // the physical input number for Shotbox starts at 1
                int track = item.RecordedDesc.m_track_no;
                realPath = show.ToNativePath(source, track);
            } else {
                realPath = item.FilePath;
            }

            return realPath;
        }

        /// <summary>
        /// Turns '.' separators into ':'; the drop-frame argument is overwritten, so every full
        /// stop is converted.
        /// </summary>
        private static string CorrectTimeCodeSeparators(string timeCode, bool dropFrame) {
			// CreateTimecodeFromString expects 00:00:00.00 NOT 00:00:00:00
            var sb = new StringBuilder(timeCode);
            


            dropFrame = false;

            for (int i = 0; i < sb.Length; ++i) {
                // if we have a full stop
                if (sb[i] == '.') {
                    // assume we can change it to a colon
                    int j = i + 1;
                    // skip till the next full stop or end
                    for (; j < sb.Length; ++j) {
                        if (sb[j] == '.')
                            break;
                    }

                    // if we are NOT drop
                    // OR we are and we have a full stop before the end
                    // then we can change the character
                    if (!dropFrame || (dropFrame && j < sb.Length)) {
                        sb[i] = ':';
                    }

                    // set i to j -1 as we will add 1 in the loop
                    i = j - 1;
                }
            }


            
            return sb.ToString().Trim();
        }

        private static void WriteHeader(StreamWriter writer, string fileName) {
            writer.WriteLine("TITLE: " + fileName);

            if (IsDropFrame(SwitcherProperties.Framerate)) {
                writer.WriteLine("FCM: DROP FRAME");
            }

            writer.WriteLine("");
        }

        private static void WriteTimeLine(
            Config2.Show show,
            StreamWriter writer,
            PlaylistModel model) {
            // The first item has no previous item, so it gets no incoming transition.
            var prevItem = new ClipItem() { Valid = false };

            double timeLineStart = 0.0;
            for (int i = 0; i < model.Count; ++i) {
                var result = WriteTimeLineItem(show, writer, model[i], i + 1, timeLineStart, prevItem, i < (model.Count - 1));
                // Items with no path write nothing and do not advance the timeline.
                if (result.Valid)
                    timeLineStart += result.Duration;

                prevItem = result;
            }
        }

        private static ClipItem WriteTimeLineItem(
            Config2.Show show,
            StreamWriter writer,
            PlayListItem item,
            int itemNum,
            double startTime,
            ClipItem prevItem,
            bool hasNext) {
            double frameRate = SwitcherProperties.Framerate;
            bool dropFrame = IsDropFrame(frameRate);

            var realPath = GetRealPath(show, item);
            if (String.IsNullOrEmpty(realPath))
                return new ClipItem() { Valid = false };

            ClipItem result = new ClipItem() {
                Valid = true,
                FilePath = realPath
            };

            result.TransitionLength = 0.0;
            // The last item never starts a transition; half of it is taken from this item's end
            // and half from the next item's start.
            if (hasNext && item.UseTransition && item.TransitionDuration > 0.0) {
                result.TransitionLength = item.TransitionDuration / 2.0;
            }
            // Example: 10 s item, 1 s outgoing half, 0.5 s incoming half gives 9.5 s on the
            // timeline.
            result.Duration = item.GetDuration() - result.TransitionLength + prevItem.TransitionLength;

            // In point moves earlier by the incoming half so the dissolve has source material,
            // clamped at the clip start.
            double clipInPoint = Math.Max(0.0, item.InTimecode - prevItem.TransitionLength - item.StartTimecode);
            {
                result.ClipInTC = CorrectTimeCodeSeparators(TimeCodeUtilities.ConvertSecondsToString(clipInPoint, frameRate), dropFrame);
            }

            // Out point never precedes the in point.
            double clipOutPoint = Math.Max(clipInPoint, item.OutTimecode - result.TransitionLength - item.StartTimecode);
            {
                result.ClipOutTC = CorrectTimeCodeSeparators(TimeCodeUtilities.ConvertSecondsToString(clipOutPoint, frameRate), dropFrame);
            }

            result.TimeLineInTC = CorrectTimeCodeSeparators(TimeCodeUtilities.ConvertSecondsToString(startTime, frameRate), dropFrame);
            result.TimeLineOutTC = CorrectTimeCodeSeparators(TimeCodeUtilities.ConvertSecondsToString(startTime + result.Duration, frameRate), dropFrame);

            bool transitionValid = (prevItem.Valid && prevItem.TransitionLength > 0.0);

            if (transitionValid) {
                // The dissolve length covers both halves.
                long numFrames = TimeCodeUtilities.ConvertSecondsToFrames(prevItem.TransitionLength * 2, frameRate);

                // A dissolve needs a zero-length cut on the previous source followed by the
                // dissolve event into this one.
                writer.WriteLine(
                    String.Format("{0}  9999     AA/V  C        {1} {2} {3} {4}",
                    itemNum.ToString("D3"),
                    prevItem.ClipOutTC,
                    prevItem.ClipOutTC,
                    prevItem.TimeLineOutTC,
                    prevItem.TimeLineOutTC));

                writer.WriteLine(
                    String.Format("{0}  9999     AA/V  D    {1} {2} {3} {4} {5}",
                    itemNum.ToString("D3"),
                    numFrames.ToString("D3"),
                    result.ClipInTC,
                    result.ClipOutTC,
                    result.TimeLineInTC,
                    result.TimeLineOutTC));
            } else {
                writer.WriteLine(
                    String.Format("{0}  9999     AA/V  C        {1} {2} {3} {4}",
                    itemNum.ToString("D3"),
                    result.ClipInTC,
                    result.ClipOutTC,
                    result.TimeLineInTC,
                    result.TimeLineOutTC));
            }

            double speed = item.Speed / 100.0;
            // Speed is a percent; a motion line is written only for non-normal speed, scaled to
            // frames per second.
            if (speed != 1.0) {
                // At the moment, DF doesn't support reverse play.
                speed = speed * item.FrameRate;
                writer.WriteLine(String.Format("M2   {0}      {1}                      {2}", itemNum.ToString("D3"), speed.ToString("000.0"), result.ClipInTC));
            }

            // Comments name the source of each side of the event.
            if (transitionValid) {
                writer.WriteLine(String.Format("* FROM CLIP NAME: {0}", prevItem.FilePath));
                writer.WriteLine(String.Format("* TO CLIP NAME: {0}", result.FilePath));
            } else {
                writer.WriteLine(String.Format("* FROM CLIP NAME: {0}", result.FilePath));
            }

            return result;
        }

        private static void WriteFooter(StreamWriter writer) {
        }
    }
}
