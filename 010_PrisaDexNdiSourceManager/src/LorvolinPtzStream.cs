/*
 * A Lorvolin PTZ stream chosen by index, with one placeholder pattern for its URL and one for its
 * display name.
 */
namespace PrisaDex.NdiSourceManager
{
    public class LorvolinPtzStream : IpCameraStream
    {
        public LorvolinPtzStream(int index)
        {
            _index = index;
        }

        public override string UrlFormat => "stream_{0}";

        public override string StreamFriendlyFormat => "Stream {0}";
    }
}
