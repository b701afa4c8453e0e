/*
 * Wraps a PlayListItem as an ItemPlayer. It forwards the item's UI parameter changes as seek or
 * param-set signals, reports in, out and duration, keeps output and media-missing bits in the
 * item's State, and switches multiclip angles. It also serialises the item as a segment XML
 * element: items without a file path are written by recorded track and camera, items with one by
 * encoded path. A type-wide feature setting, read once, decides whether audio effect attributes
 * are added. The item's event is subscribed in the constructor and released with Detach.
 */
using System;

using Framework.UI;
using Components.UI.Config;
using FrameWork.Versions;

namespace Modules2.Replay.WPF
{
    public class PlayListItemPlayer : ItemPlayer
    {
        /// <summary>
        /// Read once, when the type is first used. Only the exact string "true" turns the audio
        /// effect attributes on, and later changes to the setting are not seen.
        /// </summary>
        private static bool ms_playlistAudioFX = FrameWork.Versions.CLR.Access.Setting("/features/nle_audio_fx") == "true";

        PlayListItem m_item;

        public PlayListItemPlayer(PlayListItem item)
        {
            m_item = item;
            // Released in Detach; until then the item holds this player through its event.
            item.UIChangedParamEvent += UIChangedParamEventHandler;
        }

        public override void Detach()
        {
            m_item.UIChangedParamEvent -= UIChangedParamEventHandler;
            base.Detach();
        }

        /// <summary>
        /// Scrubbing the In parameter seeks to the item's in timecode, and scrubbing any other
        /// parameter seeks to its out timecode. Changes made without scrubbing only raise the
        /// param-set signal.
        /// </summary>
        void UIChangedParamEventHandler(object sender, UIChangedParamEventArgs e)
        {
            if (e.Scrubbing)
            {
                double seek;
                if ("In" == e.ParamName)
                {
                    seek = m_item.InTimecode;
                }
                else
                {
                    seek = m_item.OutTimecode;
                }
                SignalSeekEvent(seek);
                return;
            }
            SignalCommandParamSet();
        }

        public override double GetDuration()
        {
            return m_item.GetDuration();
        }

        public override double GetInPoint()
        {
            return m_item.InTimecode;
        }

        public override double GetOutPoint()
        {
            return m_item.OutTimecode;
        }

        /// <summary>
        /// Sets the bit for this output (output 3 gives mask 8) and either sets or clears the
        /// single media-missing flag, unlike ClipPlayer, which has per-input flags.
        /// </summary>
        public override void OnOutput(int output, bool b_media_missing)
        {
            int mask = 1 << output;
            if (b_media_missing)
            {
                m_item.State |= mask | PlayListItem.GetMediaMissingMask();
                return;
            }
            m_item.State = (m_item.State | mask) & ~PlayListItem.GetMediaMissingMask();
        }

        /// <summary>
        /// Clears just this output's bit, leaving the missing flag untouched.
        /// </summary>
        public override void OffOutput(int output)
        {
            int mask = 1 << output;
            mask = ~mask;
            m_item.State &= mask;
        }

        public override int GetCameraAngle()
        {
            return m_item.RecordedDesc.m_input_no;
        }

        /// <summary>
        /// Non-native items ignore the call. For native items, the ID is cut after its first dash
        /// and the one-based angle is appended, so ID "7-3" with angle 1 becomes "7-2". An ID with
        /// no dash, or one that starts with a dash, is passed on unchanged.
        /// </summary>
        public override void UpdateCameraAngle(int angle)
        {
            if (m_item.IsNative)
            {
                string clip_id = m_item.ID;
                int identityIndex = clip_id.IndexOf('-');
                if (0 < identityIndex)
                {
                    clip_id = clip_id.Substring(0, identityIndex + 1);
                    clip_id += (angle + 1).ToString();
                }
                m_item.UpdateMulticlipAngle(angle, clip_id);
            }
        }

        public override void UpdateIn(double in_tc)
        {
            m_item.UpdateIn(in_tc, true);
        }

        public override void UpdateOut(double out_tc)
        {
            m_item.UpdateOut(out_tc, true);
        }

        public override string ToXMLString(PlayerParams playParams)
        {
            if (m_item == null)
            {
                return "";
            }

            // Transition duration and path are written only when the item uses a transition;
            // otherwise they are 0 and empty.
            double transition_time = m_item.UseTransition ? m_item.TransitionDuration : 0.0;

            string transition_path = "";
            if (m_item.UseTransition && m_item.TransitionEffectPath != null)
            {
                transition_path = XMLValidator.EncodeXML(m_item.TransitionEffectPath);
            }
            // The cast drops any fractional part of the speed.
            int speed = (int)m_item.Speed;

            // Each disabled channel is written as -1000.0 instead of its volume, front and rear
            // independently.
            double front_volume = m_item.FrontAudioEnabled ? m_item.FrontAudioVolume : -1000.0;
            double rear_volume = m_item.RearAudioEnabled ? m_item.RearAudioVolume : -1000.0;

            if (ms_playlistAudioFX)
            {
                // Unlike the channel volumes, disabled transition audio gives 0. The effect path
                // is written only when a transition is in use.
                double effect_volume = m_item.TransitionAudioEnabled ? m_item.TransitionAudioLevel : 0.0;
                string effect_path = "";
                if (m_item.UseTransition && m_item.EffectAudioFilePath != null)
                {
                    effect_path = XMLValidator.EncodeXML(m_item.EffectAudioFilePath);
                }

                // Null and empty paths are treated alike: such items are addressed by track and
                // camera taken from RecordedDesc.
                if (m_item.FilePath == null || m_item.FilePath.Length == 0)
                {
                    return string.Format(FixedConvert.Cult,
                           "<segment id=\"{0}\" " +
                           "track_no=\"{1}\" " +
                           "camera=\"{2}\" " +
                           "in=\"{3}\" " +
                           "out=\"{4}\" " +
                           "spd_percent=\"{5}\" " +
                           "trans_dur=\"{6}\" " +
                           "trans_path=\"{7}\" " +
                           "front_volume=\"{8}\" " +
                           "rear_volume=\"{9}\" " +
                           "audfx=\"{10}\" " +
                           "audfx_vol=\"{11}\"/>",
                    ID,
                    m_item.RecordedDesc.m_track_no,
                    m_item.RecordedDesc.m_input_no,
                    m_item.InTimecode,
                    m_item.OutTimecode,
                    speed,
                    transition_time,
                    transition_path,
                    front_volume,
                    rear_volume,
                    effect_path,
                    effect_volume);
                }
                else

                {
                return string.Format(FixedConvert.Cult,
                    "<segment id=\"{0}\" " +
                    "path=\"{1}\" " +
                    "in=\"{2}\" " +
                    "out=\"{3}\" " +
                    "spd_percent=\"{4}\" " +
                    "trans_dur=\"{5}\" " +
                    "trans_path=\"{6}\" " +
                    "front_volume=\"{7}\" " +
                    "rear_volume=\"{8}\" " +
                    "audfx=\"{9}\" " +
                    "audfx_vol=\"{10}\"/>",
                    ID,
                    XMLValidator.EncodeXML(m_item.FilePath),
                    m_item.InTimecode,
                    m_item.OutTimecode,
                    speed,
                    transition_time,
                    transition_path,
                    front_volume,
                    rear_volume,
                    effect_path,
                    effect_volume);
                }
            }
            // Without the audio effect feature, the same two element forms are written, minus
            // audfx and audfx_vol.
            if (m_item.FilePath == null || m_item.FilePath.Length == 0)
            {
                return string.Format(FixedConvert.Cult,
                    "<segment id=\"{0}\" track_no=\"{1}\" camera=\"{2}\" in=\"{3}\" out=\"{4}\" spd_percent=\"{5}\" trans_dur=\"{6}\" trans_path=\"{7}\" front_volume=\"{8}\" rear_volume=\"{9}\" />",
                ID,
                m_item.RecordedDesc.m_track_no,
                m_item.RecordedDesc.m_input_no,
                m_item.InTimecode,
                m_item.OutTimecode,
                speed,
                transition_time,
                transition_path,
                front_volume,
                rear_volume);
            }
            return string.Format(FixedConvert.Cult,
                "<segment id=\"{0}\" path=\"{1}\" in=\"{2}\" out=\"{3}\" spd_percent=\"{4}\" trans_dur=\"{5}\" trans_path=\"{6}\" front_volume=\"{7}\" rear_volume=\"{8}\" />",
                ID,
                XMLValidator.EncodeXML(m_item.FilePath),
                m_item.InTimecode,
                m_item.OutTimecode,
                speed,
                transition_time,
                transition_path,
                front_volume,
                rear_volume);
        }

        public override string ToHUDString()
        {
            if (m_item == null)
            {
                return "";
            }

            // A null or empty name gives the bare ID; otherwise the label is "ID: Name".
            if (string.IsNullOrEmpty(m_item.Name))
            {
                return m_item.ID;
            }
            return string.Format("{0}: {1}", m_item.ID, m_item.Name);
        }
    }
}
