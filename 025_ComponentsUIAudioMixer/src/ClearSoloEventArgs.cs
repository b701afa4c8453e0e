/*
 * Tells solo handlers which solos to clear. If ClearType is never set, it is ClearAll, the first
 * enum value.
 */
namespace Components.UI.AudioMixer
{
    public class ClearSoloEventArgs
    {
        public enum ClearSoloType { ClearAll, ClearOutputOnly, ClearInputOnly };
        public ClearSoloType ClearType
        {
            get { return _clearSoloType; }
            set { _clearSoloType = value; }
        }
        public ClearSoloEventArgs() { }

        private ClearSoloType _clearSoloType;
    }
}
