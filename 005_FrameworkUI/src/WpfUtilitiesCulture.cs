using System;
using System.Globalization;

namespace Framework.UI
{
    public static partial class WpfUtilities
    {
        /// <summary>
        /// Makes a culture that this machine lacks known to it, as a neutral culture built on the
        /// neutral English one, so that the program can switch to it. Registering needs administrator
        /// rights: without them the culture stays unknown.
        /// </summary>
        public static void AddCulture(string name)
        {
            try
            {
                CultureInfo.GetCultureInfo(name);
                return;
            }
            catch (CultureNotFoundException)
            {
            }
            var builder = new CultureAndRegionInfoBuilder(name, CultureAndRegionModifiers.Neutral);
            builder.LoadDataFromCultureInfo(CultureInfo.GetCultureInfo("en"));
            try
            {
                builder.Register();
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
