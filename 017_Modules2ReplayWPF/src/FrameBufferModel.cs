/*
 * View-model state for one frame buffer: its number, watch folder, display name, and loading and
 * single-shot flags. SupportsAnimation is read once from a version setting at construction. Only
 * IsLoading, IsSingleShot and DisplayName call OnPropertyChanged when they change.
 */
using System;
using FrameWork.Versions;


namespace Modules2.Replay.WPF
{
    public class FrameBufferModel : ObservableObject
    {
        #region DSK Buffer UI Bindings
        private bool m_SupportsAnimation;
        #endregion
        public FrameBufferModel()
        {
            string animation = FrameWork.Versions.CLR.Access.Setting(@"/animation_buffers/enabled");
            // Exact, case-sensitive match: "true" enables it, while "True", a missing setting
            // (null) or any other text leaves it false.
            SupportsAnimation = String.Compare(animation, "true") == 0;
        }
        public FrameBufferModel(int bufferNumber)
            : this()
        {
            BufferNumber = bufferNumber;
        }

        public int BufferNumber { get; set; }
        public string WatchFolder { get; set; }
        /// <summary>
        /// The setter raises no change notification, unlike the flags below it.
        /// </summary>
        public bool SupportsAnimation
        {
            get
            {
                return m_SupportsAnimation;
            }
            set
            {
                if (m_SupportsAnimation == value)
                    return;
                m_SupportsAnimation = value;
            }
        }
        private bool m_IsLoading;
        public bool IsLoading
        {
            get
            {
                return m_IsLoading;
            }
            set
            {
                if (m_IsLoading == value)
                    return;
                m_IsLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }
        private bool m_IsSingleShot;
        public bool IsSingleShot
        {
            get
            {
                return m_IsSingleShot;
            }
            set
            {
                if (value == m_IsSingleShot)
                    return;
                m_IsSingleShot = value;
                OnPropertyChanged("IsSingleShot");
            }
        }
        private string m_DisplayName;
        public string DisplayName
        {
            get
            {
                return m_DisplayName;
            }
            set
            {
                if (value != m_DisplayName)
                {
                    m_DisplayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }
    }
}
