/*
 * Adapts a Clip to the ItemPlayer contract so a player can drive it. It relays the clip's UI
 * parameter changes as seek or param-set signals, and exposes in, out and duration. It marks
 * output and missing-media bits in the clip's State and renders the clip as a segment XML element.
 * A negative input number, the default, means the clip is played from its file path; a
 * non-negative one selects a recorded input and writes track and camera attributes instead. The
 * constructors subscribe to the clip's event, so Detach is what drops that subscription.
 */
using System;

using FrameWork.Versions;
using Framework.UI;
using Components.UI.Publishing;
using Components.UI.Config;

namespace Modules2.Replay.WPF
{
    public class ClipPlayer : ItemPlayer
    {
        Clip m_clip;
        /// <summary>
        /// -1 marks "no input selected"; ToXMLString, OnOutput and ToHUDString each branch on
        /// whether this is negative.
        /// </summary>
        int m_input_no = -1;

        public ClipPlayer(Clip aClip)
        {
            m_clip = aClip;
            // Paired with the removal in Detach; until then the clip keeps this player reachable
            // and keeps calling the handler.
            aClip.UIChangedParamEvent += UIChangedParamEventHandler;
        }
        public ClipPlayer(Clip aClip, int input_no)
        {
            m_clip = aClip;
            m_input_no = input_no;
            aClip.UIChangedParamEvent += UIChangedParamEventHandler;
        }

        public override void Detach()
        {
            m_clip.UIChangedParamEvent -= UIChangedParamEventHandler;
            base.Detach();
        }

        /// <summary>
        /// While the user scrubs, the player seeks to the clip's in point when the In parameter
        /// moved and to its out point for any other parameter name; once scrubbing stops, only a
        /// param-set signal is raised and no seek happens.
        /// </summary>
        void UIChangedParamEventHandler(object sender, UIChangedParamEventArgs e)
        {
            if (e.Scrubbing)
            {
                double seek;
                if ("In" == e.ParamName)
                {
                    seek = m_clip.InTC;
                }
                else
                {
                    seek = m_clip.OutTC;
                }
                SignalSeekEvent(seek);
                return;
            }
            SignalCommandParamSet();
        }

        public Clip TheClip
        {
            get { return m_clip; }
        }

        public override double GetDuration()
        {
            return m_clip.Duration;
        }

        public override double GetInPoint()
        {
            return m_clip.InTC;
        }

        public override double GetOutPoint()
        {
            return m_clip.OutTC;
        }

        /// <summary>
        /// Sets bit number output in the clip's State, so output 2 gives mask 4. When media is
        /// missing, the matching missing flag is set as well: the file flag when no input is
        /// selected, otherwise the flag for that input. When media is present, that same flag is
        /// cleared while the output bit stays set.
        /// </summary>
        public override void OnOutput(int output, bool b_media_missing)
        {
            int mask = 1 << output;

            if (b_media_missing)
            {
                if (0 > m_input_no)
                {
                    m_clip.State |= mask | Clip.GetFileMissingMask();
                }
                else
                {
                    m_clip.State |= mask | Clip.GetInputMissingMask(m_input_no);
                }
                return;
            }

            if (0 > m_input_no)
            {
                m_clip.State = (m_clip.State | mask) & ~Clip.GetFileMissingMask();
            }
            else
            {
                m_clip.State = (m_clip.State | mask) & ~Clip.GetInputMissingMask(m_input_no);
            }
        }

        /// <summary>
        /// Clears only this output's bit; missing-media flags set by OnOutput are left as they are.
        /// </summary>
        public override void OffOutput(int output)
        {
            int mask = 1 << output;
            mask = ~mask;
            m_clip.State &= mask;
        }

        public override int GetCameraAngle()
        {
            return m_input_no;
        }

        /// <summary>
        /// Only native clips accept a new angle; for others the call does nothing and
        /// GetCameraAngle keeps returning the old input.
        /// </summary>
        public override void UpdateCameraAngle(int angle)
        {
            if (m_clip.IsNative)
            {
                m_input_no = angle;
            }
        }

        public override void UpdateIn(double in_tc)
        {
            if (m_clip == null)
            {
                return;
            }

            m_clip.UpdateIn(in_tc, true);
        }

        public override void UpdateOut(double out_tc)
        {
            if (m_clip == null)
            {
                return;
            }

            m_clip.UpdateOut(out_tc, true);
        }

        public override string ToXMLString(PlayerParams playParams)
        {
            if(m_clip==null)
            {
                return "";
            }

            // A clip with audio disabled is written with -1000.0 in place of its level, and the
            // same value fills both front and rear volume.
            double front_volume = m_clip.AudioEnabled ? m_clip.AudioLevel : -1000.0;

            if (0 <= m_input_no)
            {
                double end_time;
                double clip_end;
                // A false result from RefreshOutsForPlayback is read as the clip still growing,
                // which ends up as grows="1". The same call supplies the end time to play to and
                // the clip's end.
                bool clip_grows = !m_clip.RefreshOutsForPlayback(out end_time, out clip_end);

                double out_padding = 0;
                double max_tc = 3.155378976e+11;
                // End times beyond this fixed ceiling are clamped to it and get no padding.
                if (end_time > max_tc)
                {
                    end_time = max_tc;
                }
                else
                {
                    // Padding extends the out point by OutpointPadding but never past the clip's
                    // end: with end 100, padding 2 and clip end 101, the result is 1.
                    out_padding = Math.Min(end_time + playParams.OutpointPadding, clip_end) - end_time;
                }

                // Thumbnail preview uses a multi_segment element carrying the thumbnail output
                // index; otherwise a plain segment is written.
                if (playParams.PreviewThumbnails)
                {
                    return string.Format(FixedConvert.Cult,
                        "<multi_segment id=\"{0}\" " +
                        "track_no=\"{1}\" " +
                        "camera=\"{2}\" " +
                        "in=\"{3}\" " +
                        "out=\"{4}\" " +
                        "out_padding=\"{5}\" " +
                        "front_volume=\"{6}\" " +
                        "rear_volume=\"{6}\" " +
                        "preview_thumbs=\"true\" " +
                        "output_thumb=\"{7}\" " +
                        "grows=\"{8}\" " +
                        "preroll_ok=\"1\"/>",
                        ID,
                        m_clip.TrackNo,
                        m_input_no,
                        m_clip.InTC,
                        end_time,
                        out_padding,
                        front_volume,
                        playParams.OutputThumbnail,
                        clip_grows ? "1" : "0");
                }

                return string.Format(FixedConvert.Cult,
                    "<segment id=\"{0}\" " +
                    "track_no=\"{1}\" " +
                    "camera=\"{2}\" " +
                    "in=\"{3}\" " +
                    "out=\"{4}\" " +
                    "out_padding=\"{5}\" " +
                    "front_volume=\"{6}\" " +
                    "rear_volume=\"{6}\" " +
                    "grows=\"{7}\" " +
                    "preroll_ok=\"1\"/>",
                    ID,
                    m_clip.TrackNo,
                    m_input_no,
                    m_clip.InTC,
                    end_time,
                    out_padding,
                    front_volume,
                    clip_grows ? "1" : "0");
            }

            double out_padding_tc = 0;
            double out_tc = m_clip.OutTC;
            // An out point of Double.MaxValue leaves padding at 0; otherwise the same capping as
            // in the input branch applies, this time against EndTC.
            if (out_tc != Double.MaxValue)
            {
                out_padding_tc = Math.Min(out_tc + playParams.OutpointPadding, m_clip.EndTC) - out_tc;
            }

            // The file path is XML-encoded, and output_thumb is -1 unless thumbnails are
            // previewed.
            return string.Format(FixedConvert.Cult,
                "<segment id=\"{0}\" " +
                "path=\"{1}\" " +
                "in=\"{2}\" " +
                "out=\"{3}\" " +
                "out_padding=\"{4}\" " +
                "front_volume=\"{5}\" " +
                "rear_volume=\"{5}\" " +
                "preview_thumbs=\"{6}\" " +
                "output_thumb=\"{7}\" " +
                "preroll_ok=\"1\"/>",
                ID,
                XMLValidator.EncodeXML(m_clip.FilePath),
                m_clip.InTC,
                out_tc,
                out_padding_tc,
                front_volume,
                playParams.PreviewThumbnails ? "true" : "false",
                playParams.PreviewThumbnails ? playParams.OutputThumbnail : -1);
        }

        public override string ToHUDString()
        {
            if (m_clip == null)
            {
                return "";
            }
            // A negative input number falls back to input 0 for both the label and the alias
            // lookup. The label shows the input one-based, so ParentID 5, ID 3 and input 0 give
            // "5-3-1", followed by ": " and the alias when one is set.
            int input_no = 0 <= m_input_no ? m_input_no : 0;
            string numStr = string.Format("{0}-{1}-{2}", m_clip.ParentID, m_clip.ID, input_no + 1);
            string alias = m_clip.Aliases[input_no];
            if (string.IsNullOrEmpty(alias))
            {
                return numStr;
            }
            return string.Format("{0}: {1}", numStr, alias);
        }
    }
}
