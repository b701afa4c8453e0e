/*
 * Remembers, for each playback controller, the last clip it put on an output, whether that output
 * was in delayed mode, and the timecode where it left off. This lets a bus switch from live back
 * to clip playback and resume. The constructor subscribes to controllers by counting up from index
 * 0 until Playa returns null. PlaybackPropertyChanged records state each time ProjectActive flips,
 * and RenderClipAngle, called from the bus row's clip selection, either changes the angle in place
 * or restores the remembered clip and seeks.
 */
using System.Collections.Generic;
using System.Linq;

using Components.UI.Shortcuts;
using Framework.ReplayService;

namespace Modules2.Replay.WPF.Switcher40
{
    /// <summary>
    /// Monitors state changes from clip playback, but for the above channel use only. This class
    /// avoids toggling the output mode when state changes are initiated by the above buttons/shortcuts.
    /// </summary>
    public class ClipPlaybackMonitor
    {
        /// <summary>
        /// The state kept for one controller; TheClip and TimeCode survive later activations that
        /// are not clip projects.
        /// </summary>
        private class Info
        {
            public Clip TheClip { get; set; }
            public double TimeCode { get; set; }
            public bool DelayedMode { get; set; }
            public bool OnOutput { get; set; }
        }

        /// <summary>
        /// Keyed by controller.ID rather than by output index, so every lookup first fetches the
        /// controller.
        /// </summary>
        private Dictionary<int, Info> m_info = new Dictionary<int, Info>();

        public ClipPlaybackMonitor(MainController mainControl)
        {
            MainControl = mainControl;

            // Stops at the first null, so controllers after a gap in the indices are never
            // monitored.
            for (int i = 0; ; i++)
            {
                PlaybackController controller = mainControl.Playa(i);
                if (controller == null)
                    break;

                // The indexer overwrites, so two controllers sharing an ID share one Info.
                m_info[controller.ID] = new Info();
                controller.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(PlaybackPropertyChanged);
            }
        }

        /// <summary>
        /// In case another channel is putting playback programs on outputs temporarily.
        /// </summary>
        private void PlaybackPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            PlaybackController controller = sender as PlaybackController;
            // Only ProjectActive flips are recorded; all other property changes are ignored.
            if (e.PropertyName == "ProjectActive")
            {
                if (!controller.ProjectActive)
                {
                    if (m_info[controller.ID].OnOutput)
                    {
                        // On deactivation, the timecode is saved only if the project had been
                        // recorded as a clip on the output; it is read from the HUD of that
                        // controller's output.
                        m_info[controller.ID].TimeCode = MainData.Output(controller.OutputNum).HUD.CurrentItemTimecode;
                    }
                }
                else
                {
                    // On activation, only a current item that is a ClipPlayer is recorded;
                    // anything else clears OnOutput but leaves the earlier clip and timecode in
                    // place.
                    ClipPlayer clipPlayer = controller.CurrentProject != null ? controller.CurrentProject.GetCurrentItem() as ClipPlayer : null;
                    if (clipPlayer != null)
                    {
                        m_info[controller.ID].TheClip = clipPlayer.TheClip;
                        // Remembering delayed mode lets RenderClipAngle restore eDelayed rather
                        // than eClips later.
                        m_info[controller.ID].DelayedMode = (MainData.Output(controller.OutputNum).ActiveMode == OutputModel.Mode.eDelayed);
                        m_info[controller.ID].OnOutput = true;
                    }
                    else
                    {
                        m_info[controller.ID].OnOutput = false;
                    }
                }
            }
        }

        private MainController MainControl { get; set; }
        private MainModel MainData { get { return MainControl.Model; } }


        public void RenderClipAngle(int forOutputNum, int useAngle)
        {
            PlaybackController controller = MainControl.Playa(forOutputNum);
            OutputModel outModel = MainData.Output(forOutputNum);

            // Already in clip or delayed mode: the angle changes on the current item and the
            // project re-renders, without seeking.
            if (outModel.ActiveMode == OutputModel.Mode.eClips || outModel.ActiveMode == OutputModel.Mode.eDelayed)
            {
                // Swap immediately if we're already showing clip playback.

                ItemPlayer item = controller.CurrentProject != null ? controller.CurrentProject.GetCurrentItem() : null;
                if (item != null)
                {
                    item.UpdateCameraAngle(useAngle);
                    controller.UpdateProjectNow();
                }
            }
            else
            {
                if (m_info[controller.ID].TheClip != null)
                {
                    // IgnoreRenders is raised only for the mode change and lowered again before
                    // RenderClipAndSeek runs.
                    controller.IgnoreRenders = true;
                    outModel.ActiveMode = m_info[controller.ID].DelayedMode ? OutputModel.Mode.eDelayed : OutputModel.Mode.eClips;
                    controller.IgnoreRenders = false;

                    // Non-native clips get angle -1 instead of the requested one.
                    if (!m_info[controller.ID].TheClip.IsNative)
                    {
                        // Only change angle when going from "live" to "clip"
                        useAngle = -1;
                    }
                    // Seeks to the saved TimeCode, which is still 0.0 if no deactivation has been
                    // recorded.
                    controller.RenderClipAndSeek(m_info[controller.ID].TheClip, useAngle, m_info[controller.ID].TimeCode);
                }
                else
                {
                    // We don't have a clip.
                    outModel.ActiveMode = OutputModel.Mode.eClips;
                }
            }
        }
    }
}
