/*
 * Plain data holder that pairs a file path and an id with two double values, with no behavior of
 * its own.
 */
using Framework.UI;
using System.Security.Cryptography;

namespace Components.UI.VideoControls
{
    internal class NLEClipInfo
    {
        public string m_filespec;
        public double m_in;
        public double m_out;
        public string m_id;
    }
}
