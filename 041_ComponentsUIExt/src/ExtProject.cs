/*
 * Models a playback project as a list of item players, each wrapping one clip, and renders a clip
 * as an XML segment element. ItemPlayer and ProjectPlayer each number their instances from
 * separate static counters starting at 1. ProjectPlayer sums the durations of its items and tracks
 * a current item by looking up its ID.
 */
using Components.UI.Config;
using Framework.UI;
using Framework.UI.Video;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;


namespace Components.UI.Ext
{
    public abstract class ItemPlayer
    {
        public abstract double GetDuration();
        public abstract double GetInPoint();

        // Factory method
        public static ItemPlayer ClassFactory(ClipModel a_clip)
        { 
            return new ClipPlayer(a_clip);
        }

        public static ItemPlayer ClassFactory(ClipModel a_clip, int input_no)
        {
            return new ClipPlayer(a_clip, input_no);
        }

        public ItemPlayer()
        {
            // One counter is shared by every ItemPlayer subclass, so IDs increase across all item
            // types in construction order, starting at 1.
            m_id = ms_id++;
        }

        public int ID
        {
            get { return m_id; }
        }

        public virtual string ToXMLString()
        {
            return "";
        }

        protected int m_id;

        private static int ms_id = 1;
    }

    public class ClipPlayer : ItemPlayer
    {
        public ClipPlayer(ClipModel aClip)
        {
            m_clip = aClip;
        }

        public ClipPlayer(ClipModel aClip, int input_no)
        {
            m_clip = aClip;
            m_input_no = input_no;
        }

        public ClipModel TheClip
        {
            get { return m_clip;}
        }

        public override double GetDuration()
        {
            return m_clip.Duration;
        }

        public override double GetInPoint()
        {
            return m_clip.InTC;
        }

        public override string ToXMLString()
        {
                if (m_clip == null)
                    return "";

                // -1000 is written as the volume when the clip has no audio.
                double audioLevel = m_clip.HasAudio ? m_clip.AudioLevel : -1000;
                double out_padding = 0;
                double outTc = m_clip.OutTC;
                // double.MaxValue means no out point is set, and the padding then stays 0.
                if (outTc != double.MaxValue)
                {
                    // The padding is capped at 5 past the out point and at the clip end: with
                    // OutTC 20 and EndTC 22 it is min(25,22)-20=2, and with EndTC 40 it is 5.
                    out_padding = Math.Min(outTc + 5, m_clip.EndTC) - outTc;
                }
                // Placeholder {5} fills both the front and rear volume. Numbers are formatted with
                // FixedConvert.Cult, and the path is XML-encoded.
                return string.Format(FixedConvert.Cult, "<segment id=\"{0}\" path=\"{1}\" in=\"{2}\" out=\"{3}\" out_padding=\"{4}\" front_volume=\"{5}\" rear_volume=\"{5}\" preview_thumbs=\"{6}\" output_thumb=\"{7}\" preroll_ok=\"1\"/>", ID,
                        XMLValidator.EncodeXML(m_clip.FilePath), m_clip.InTC, outTc, out_padding, audioLevel, "false", -1);
        }

        private ClipModel m_clip;
        private int m_input_no = -1;
    }

    public class ProjectPlayer : List<ItemPlayer>
    {
        public ProjectPlayer()
        {
            m_id = ms_id++;
            StartItemID = 0;
            // double.MinValue stands for "no start timecode"; StartItemID 0 matches no item,
            // because item IDs start at 1.
            StartItemTimecode = double.MinValue;
        }

        public int ID
        {
            get { return m_id; }
        }

        public int StartItemID
        { get; set; }

        public double StartItemTimecode
        { get; set; }

        public virtual double GetDuration()
        {
            // An empty project has duration 0.
            double sum = 0;
            foreach (ItemPlayer item in this)
            {
                sum += item.GetDuration();
            }
            return sum;
        }

        public ItemPlayer GetCurrentItem()
        {
            return m_current_item;
        }

        public void SetCurrentItem(int itemId)
        {   
            // List.Find returns null when no item has that ID, so an unknown ID clears the current
            // item.
            m_current_item = Find(i => i.ID == itemId);
        }

        private int m_id;
        private static int ms_id = 1;
        protected ItemPlayer m_current_item;
    }
}
