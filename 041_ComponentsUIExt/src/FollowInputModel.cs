/*
 * Stands for a source that follows another input by index. A non-negative index marks it as
 * following, and its picture is always the shared default.
 */
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Ext
{
    public class FollowInputModel : ExternalSourceModel, IFollowSource
    {
        private int m_FollowingIndex;
        
        /// <summary>
        /// IsFollow is set once from the starting index: -1 gives false and 0 gives true. Later
        /// changes to FollowingIndex do not update it.
        /// </summary>
        public FollowInputModel(string name, int index, InputSourceType type)
        {
            Name = name;
            FollowingIndex = index;
            IsFollow = FollowingIndex >= 0;

            InputSourceType = type;
        }
        
        public int FollowingIndex
        {
            get { return m_FollowingIndex; }
            set
            {
                if (m_FollowingIndex == value)
                    return;
                m_FollowingIndex = value;
                NotifyPropertyChanged("FollowingIndex");
            }
        }

        public override System.Windows.Media.ImageSource Thumbnail
        {
            get 
            {
                return DefaultThumbnail;
            }
        }
    }
}
