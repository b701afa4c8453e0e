using System.Globalization;

namespace Framework.UI
{
    public static partial class FixedConvert
    {
        /// <summary>
        /// The culture for text that other processes read, e.g. string.Format(Cult, "{0}", 0.5)
        /// gives "0.5" whatever the regional format.
        /// </summary>
        public static CultureInfo Cult
        {
            get { return CultureInfo.InvariantCulture; }
        }
    }
}
