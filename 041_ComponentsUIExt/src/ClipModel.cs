/*
 * A bindable description of a media clip: file path, frame rate, audio flag, shortcut category,
 * comment and four timecodes. A process-wide counter gives each instance an Id. Most setters raise
 * PropertyChanged only when the value actually changes. The constructor writes the fields
 * directly, so no events fire during construction.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;


namespace Components.UI.Ext
{
    public class ClipModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by all instances and post-incremented in the constructor. The first clip gets Id
        /// 1, the next gets 2, and so on for the life of the process.
        /// </summary>
        static int m_globalIndex = 1;

        public int Id { get; private set; }

        /// <summary>
        /// Derived once in the constructor as OutTC minus InTC; for example, in 10 and out 25 give
        /// 15. Later changes to InTC or OutTC do not update it unless Duration is set directly.
        /// </summary>
        double m_duration;
        public double Duration
        {
            get { return m_duration; }
            set
            {
                // An exact double comparison, so any difference at all, however small, raises the
                // event.
                if (m_duration == value)
                {
                    return;
                }

                m_duration = value;
                NotifyPropertyChanged("Duration");
            }
        }

        double m_audio_level;
        public double AudioLevel
        {
            get { return m_audio_level; }
            set
            {
                if (m_audio_level == value)
                {
                    return;
                }

                m_audio_level = value;
                NotifyPropertyChanged("AudioLevel");
            }
        }

        double m_frame_rate;
        public double FrameRate
        {
            get { return m_frame_rate; }
            set
            {
                if (m_frame_rate == value)
                {
                    return;
                }

                m_frame_rate = value;
                NotifyPropertyChanged("FrameRate");
            }
        }

        /// <summary>
        /// StartTC and EndTC have no setters, so only the constructor gives them values.
        /// </summary>
        double m_start_tc;
        public double StartTC
        {
            get { return m_start_tc; }
        }

        double m_end_tc;
        public double EndTC
        {
            get { return m_end_tc; }
        }

        double m_in_tc;
        public double InTC
        {
            get { return m_in_tc; }
            set
            {
                // Unlike the other setters, InTC and OutTC raise no PropertyChanged, so bound
                // views do not see these changes.
                if (m_in_tc != value)
                {
                    m_in_tc = value;
                }
            }
        }

        double m_out_tc;
        public double OutTC
        {
            get { return m_out_tc; }
            set
            {
                if (m_out_tc != value)
                {
                    m_out_tc = value;
                }
            }
        }

        bool m_has_audio;
        public bool HasAudio
        {
            get { return m_has_audio; }
            set
            {
                if (m_has_audio == value)
                {
                    return;
                }

                m_has_audio = value;
                NotifyPropertyChanged("HasAudio");
            }
        }

        string m_file_path;
        public string FilePath
        {
            get { return m_file_path; }
            set
            {
                if (m_file_path == value)
                {
                    return;
                }

                m_file_path = value;
                NotifyPropertyChanged("FilePath");
            }
        }

        string m_comment;
        public string Comment
        {
            get { return m_comment;  }
            set
            {
                if (m_comment == value)
                {
                    return;
                }

                m_comment = value;
                NotifyPropertyChanged("Comment");
            }
        }

        Components.UI.Config.DirectoryProperties.ShortcutType m_type;
        public Components.UI.Config.DirectoryProperties.ShortcutType Type
        {
            get { return m_type;  }
            set
            {
                if (m_type == value)
                {
                    return;
                }

                m_type = value;
                NotifyPropertyChanged("Type");
            }
        }

        bool m_has_thumbnail;
        public bool HasThumbnail
        {
            get { return m_has_thumbnail; }
            set
            {
                if (m_has_thumbnail == value)
                {
                    return;
                }

                m_has_thumbnail = value;
                NotifyPropertyChanged("HasThumbnail");
            }
        }
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        public ClipModel(string file_path, double frame_rate, bool has_audio, Components.UI.Config.DirectoryProperties.ShortcutType cat,
            double start_timecode, double end_timecode, double in_timecode, double out_timecode, string alias)
        {
            Id = m_globalIndex++;
            m_file_path = file_path;
            m_frame_rate = frame_rate;
            // The audio level starts at 0 and no thumbnail is marked, whatever the arguments.
            m_audio_level = 0;
            m_has_audio = has_audio;
            m_type = cat;
            m_start_tc = start_timecode;
            m_end_tc = end_timecode;
            m_in_tc = in_timecode;
            m_out_tc = out_timecode;
            m_duration = m_out_tc - m_in_tc;
            // The alias argument is stored as the comment and can be read or changed through
            // Comment.
            m_comment = alias;
            m_has_thumbnail = false;
        }
    }
}
