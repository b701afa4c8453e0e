/*
 * Sony stream numbering: index 0 gives URL segment "video1" and label "Stream 1"; index 1 gives
 * "video2" and "Stream 2".
 */
using System;

namespace PrisaDex.NdiSourceManager
{
    public class SonyStream : IpCameraStream
    {
        public SonyStream(Int32 index)
        {
            this._index = index;
        }

        public override String UrlFormat
        {
            get
            {
                return "video{0}";
            }
        }

        public override String StreamFriendlyFormat
        {
            get
            {
                return "Stream {0}";
            }
        }
    }
}
