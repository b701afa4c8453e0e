/*
 * Numbers a camera stream. The zero-based _index is shown and put into URLs as index + 1, filled
 * into the subclass's format strings.
 */
using System;

namespace PrisaDex.NdiSourceManager
{
    public abstract class IpCameraStream
    {
        protected Int32 _index;

        public String GetUrl()
        {
            return String.Format(this.UrlFormat, _index + 1);
        }

        public override string ToString()
        {
            return String.Format(this.StreamFriendlyFormat, _index + 1);
        }

        public abstract String StreamFriendlyFormat { get; }
        public abstract String UrlFormat { get; }
    }
}
