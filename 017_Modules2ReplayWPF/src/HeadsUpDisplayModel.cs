/*
 * Holds playback status for a heads-up display: a caller pushes speed, project position and
 * current item details through Update, which stores the changed values and raises a single
 * UpdatedEvent when any of them changed. Only PlaybackSpeed, PlaybackState and PlaybackCameraAngle
 * also raise PropertyChanged; the other values are read through their getters after UpdatedEvent.
 * SwapData exchanges the values of two models by running Update on each with the other's captured
 * values.
 */
using System;

using System.ComponentModel;

namespace Modules2.Replay.WPF
{
    public class HeadsUpDisplayModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the named property only when a handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public event EventHandler UpdatedEvent;

        /// <summary>
        /// The PlaybackState setter is private and the class only assigns eStop or ePlay, so
        /// eShuttle is never produced here.
        /// </summary>
        public enum PBStateEnum { eStop = 0, ePlay = 1, eShuttle = 2 }


        public PBStateEnum PlaybackState
        {
            get
            {
                return m_pb_state;
            }
            private set
            {
                if (value == m_pb_state)
                {
                    return;
                }
                m_pb_state = value;
                NotifyPropertyChanged("PlaybackState");
            }
        }

        public double PlaybackSpeed
        { 
            get
            {
                return m_playback_speed;
            }
        }

        public double ProjectTime
        {
            get
            {
                return m_project_time;
            }
        }

        public double ProjectEnd
        {
            get
            {
                return m_project_end;
            }
        }

        public double CurrentItemTimecode
        {
            get
            {
                return m_current_item_timecode;
            }
        }

        public double CurrentItemFrameRate
        {
            get
            {
                return m_current_item_frame_rate;
            }
        }
        
        public string CurrentItemLabel
        { 
            get
            {
                return m_current_item_label ;
            }
        }

        public int PlaybackCameraAngle
        {
            get
            {
                return m_playback_camera_angle;
            }
            set
            {
                if (value != m_playback_camera_angle)
                {
                    m_playback_camera_angle = value;
                    NotifyPropertyChanged("PlaybackCameraAngle");
                }
            }
        }
        
        public void Update(double playback_speed,
                            double project_time,
                            double project_end,
                            double current_item_frame_rate,
                            double current_item_timecode,
                            string current_item_label)
        {
            bool anyChanged = false;

            if (playback_speed != m_playback_speed)
            {
                anyChanged = true;
                m_playback_speed = playback_speed;
                NotifyPropertyChanged("PlaybackSpeed");
            }

            // State follows speed alone: 0 gives eStop, and any other value, negative included,
            // gives ePlay; the setter raises PropertyChanged only on an actual change.
            PlaybackState = playback_speed == 0 ? PBStateEnum.eStop : PBStateEnum.ePlay;

            // Label, project end and project time are stored without PropertyChanged; subscribers
            // learn of them only through UpdatedEvent.
            if (current_item_label != m_current_item_label)
            {
                anyChanged = true;
                m_current_item_label = current_item_label;
            }

            if (project_end != m_project_end)
            {
                anyChanged = true;
                m_project_end = project_end;
            }

            if (project_time != m_project_time)
            {
                anyChanged = true;
                m_project_time = project_time;
            }


            // Frame rate is always overwritten but does not count as a change, so an update that
            // changes only the frame rate raises no UpdatedEvent.
            m_current_item_frame_rate = current_item_frame_rate;
            // A negative timecode is ignored and the previous one kept; e.g. passing -1 leaves
            // m_current_item_timecode as it was.
            if (current_item_timecode >= 0 && current_item_timecode != m_current_item_timecode)
            {
                anyChanged = true;
                m_current_item_timecode = current_item_timecode;
            }

            if (anyChanged && UpdatedEvent != null)
            {
                UpdatedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets speed and state without raising PlaybackSpeed's PropertyChanged or UpdatedEvent, so
        /// a later Update with the same speed sees no speed change.
        /// </summary>
        public void UpdatePlaybackSpeed(double playback_speed)
        {
            m_playback_speed = playback_speed;
            PlaybackState = playback_speed == 0 ? PBStateEnum.eStop : PBStateEnum.ePlay;
        }

        public void SwapData( HeadsUpDisplayModel other )
        {
            // The other model's values are captured first because other.Update overwrites them
            // before this model is updated.
            double otherPlaybackSpeed = other.PlaybackSpeed;
            double otherProjectTime = other.ProjectTime;
            double otherProjectEnd = other.ProjectEnd;
            double otherCurrentItemFrameRate = other.CurrentItemFrameRate;
            double otherCurrentItemTimecode = other.CurrentItemTimecode;
            string otherCurrentItemLabel = other.CurrentItemLabel;
            int otherPlaybackCameraAngle = other.PlaybackCameraAngle;

            // Because Update ignores negative timecodes, a side whose timecode is still -1 leaves
            // the other side's timecode unchanged instead of swapping it.
            other.Update( PlaybackSpeed, ProjectTime, ProjectEnd, CurrentItemFrameRate, CurrentItemTimecode, CurrentItemLabel );
            other.PlaybackCameraAngle = PlaybackCameraAngle;

            Update( otherPlaybackSpeed, otherProjectTime, otherProjectEnd, otherCurrentItemFrameRate, otherCurrentItemTimecode, otherCurrentItemLabel);
            PlaybackCameraAngle = otherPlaybackCameraAngle;
        }

        /// <summary>
        /// Defaults: stopped at speed 0, with -1 in the project, timecode and camera angle fields
        /// until Update or the setter supplies values.
        /// </summary>
        private PBStateEnum m_pb_state = PBStateEnum.eStop;
        private double m_playback_speed = 0.0;
        private double m_project_time = -1.0;
        private double m_project_end = -1.0;
        private double m_current_item_timecode = -1.0;
        private double m_current_item_frame_rate = 29.97002997002997;
        private string m_current_item_label = "";
        private int m_playback_camera_angle = -1;


    }
}
