using System.Linq;
using ShortcutType = Components.UI.Config.DirectoryProperties.ShortcutType;

namespace Components.UI.DDR.Models
{
    // In and out points of the playing clip and durations of the selected clips, as DDR's
    // _mark_in/_mark_out/_mark_*_reset/_mark_in_out_clear/_set_duration shortcuts set them.
    public partial class DDRModel
    {
        /// <summary>
        /// Sets the playing clip's in point at the given time, or at the playing position when
        /// the shortcut carried no time (0), as the IN button does.
        /// </summary>
        public void MarkIn(double time)
        {
            ClipModel clip = PlayingClip;
            if (clip != null)
                clip.ClipIn = time > 0 ? time : PlayingPreset.CurrentTime;
        }

        /// <summary>Sets the playing clip's out point, like MarkIn.</summary>
        public void MarkOut(double time)
        {
            ClipModel clip = PlayingClip;
            if (clip != null)
                clip.ClipOut = time > 0 ? time : PlayingPreset.CurrentTime;
        }

        public void ResetMarkIn()
        {
            if (PlayingClip != null)
                PlayingClip.ClipIn = 0;
        }

        /// <summary>An out point of 0 plays the clip to its end.</summary>
        public void ResetMarkOut()
        {
            if (PlayingClip != null)
                PlayingClip.ClipOut = 0;
        }

        public void ClearMarks()
        {
            ResetMarkIn();
            ResetMarkOut();
        }

        /// <summary>
        /// Gives the selected video and playout clips of the current preset the duration (and out
        /// point), as DDR's own duration handler does for the selected items.
        /// </summary>
        public void SetDuration(double duration)
        {
            if (CurrentPreset == null)
                return;
            bool updated = false;
            foreach (ClipModel clip in CurrentPreset.Clips.Where(c => c.IsSelected).ToList())
                if (clip.Type == ShortcutType.Video || clip.Type == ShortcutType.Playout)
                {
                    clip.Duration = duration;
                    clip.ClipOut = duration;
                    updated = true;
                }
            if (updated)
            {
                ResetRecordUpdateTimer();
                UpdatePlaylist(PlayingPreset);
            }
        }
    }
}
