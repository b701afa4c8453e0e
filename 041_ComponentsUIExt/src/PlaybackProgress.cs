/*
 * Holds the latest playback position, parsed from an XML progress element. Update parses every
 * attribute into locals first and assigns all fields at once under lock(this). Swap copies the
 * fields into another instance under the same lock, so the copy is a consistent snapshot of one
 * update. Missing attributes fall back to fixed defaults.
 */
using System.Xml.Linq;

namespace Components.UI.Ext
{
    public class PlaybackProgress
    {
        public double   m_Speed;
        public int      m_ProjectId = -1;
        public long     m_ProjectTime;
        public long     m_ProjectLength;
        public int      m_ItemId = -1;
        public int      m_ItemCameraAngle;
        public int      m_ItemThumbAngle = -1;
        /// <summary>
        /// The default frame rate is 30000/1001, about 29.97.
        /// </summary>
        public double   m_ItemFrameRate = 30000d / 1001d;
        public double   m_ItemTime;
        public bool     m_Islocalized;
        public bool     m_IsMediaMissing;

        public void Update(XElement xml)
        {
            int speed_den = (int?)xml.Attribute("speed_num") ?? 0;
            int speed_num = (int?)xml.Attribute("speed_den") ?? 1;
            // The locals carry swapped names, but the result is speed_num / speed_den: 2 over 1
            // gives 2.0, and missing attributes give 0/1 = 0. A speed_den of 0 yields an infinite
            // or NaN double.
            double speed = (double)speed_den / speed_num;
            int project_id = (int?)xml.Attribute("proj_id") ?? -1;
            long project_time = (long?)xml.Attribute("project_time") ?? 0L;
            long project_len = (long?)xml.Attribute("project_len") ?? 0L;
            int item_id = (int?)xml.Attribute("file_id") ?? -1;
            int camera_angle = (int?)xml.Attribute("stream_num") ?? 0;
            int thumb_angle = (int?)xml.Attribute("aux_stream_num") ?? -1;
            double frame_rate = Components.UI.Config.SwitcherProperties.Framerate;

            int num = (int?)xml.Attribute("file_fr_num") ?? 1;
            int den = (int?)xml.Attribute("file_fr_den") ?? 0;
            // The rate is used only when num exceeds 1 and den is positive. For example,
            // 30000/1001 gives 29.97. The defaults 1 and 0 keep the switcher frame rate.
            if (1 < num && 0 < den)
            {
                frame_rate = (double)num / den;
            }

            double item_time = -1;
            long filetc = (long?)xml.Attribute("file_tc") ?? -1L;
            // file_tc is read as DateTime ticks, and only the time of day is kept: 1:02:03.500
            // gives 3723.5 seconds. A missing or out-of-range value leaves -1.
            if (0 <= filetc && filetc < System.DateTime.MaxValue.Ticks)
            {
                System.DateTime t = new System.DateTime(filetc, System.DateTimeKind.Local);
                item_time  = (t.Second + t.Minute * 60 + t.Hour * 60 * 60);
                item_time += t.Millisecond / 1000.0;
            }

            int bits = (int?)xml.Attribute("localized") ?? 0;
            // Only bit 0 of each flag attribute is tested.
            bool islocalized = (bits & (1<<0)) != 0;
            bits = (int?)xml.Attribute("media_missing") ?? 0;
            bool noMedia = (bits & (1 << 0)) != 0;

            lock (this)
            {
                m_Speed = speed;
                m_ProjectId = project_id;
                m_ProjectTime = project_time;
                m_ProjectLength = project_len;
                m_ItemId = item_id;
                m_ItemCameraAngle = camera_angle;
                m_ItemThumbAngle = thumb_angle;
                m_ItemFrameRate = frame_rate;
                m_ItemTime = item_time;
                m_Islocalized = islocalized;
                m_IsMediaMissing = noMedia;
            }
        }

        public void Swap(PlaybackProgress rhs)
        {
            // Only this instance is locked, and the copy runs one way, into rhs.
            lock (this)
            {
                rhs.m_Speed = m_Speed;
                rhs.m_ProjectId = m_ProjectId;
                rhs.m_ProjectTime = m_ProjectTime;
                rhs.m_ProjectLength = m_ProjectLength;
                rhs.m_ItemId = m_ItemId;
                rhs.m_ItemCameraAngle = m_ItemCameraAngle;
                rhs.m_ItemThumbAngle = m_ItemThumbAngle;
                rhs.m_ItemFrameRate = m_ItemFrameRate;
                rhs.m_ItemTime = m_ItemTime;
                rhs.m_Islocalized = m_Islocalized;
                rhs.m_IsMediaMissing = m_IsMediaMissing;
            }
        }
    }
}
