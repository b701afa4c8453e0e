using System;

namespace Framework.UI
{
    public static partial class WpfUtilities
    {
        /// <summary>
        /// Whether a value of type <paramref name="from"/> can stand for one of type <paramref name="to"/>:
        /// it is one already, or both are IConvertible (numbers, bool, string), which Convert.ChangeType turns into one another.
        /// </summary>
        public static bool AreTypesConvertable(Type to, Type from)
        {
            if (to == null || from == null)
            {
                return false;
            }

            return to.IsAssignableFrom(from) || (typeof(IConvertible).IsAssignableFrom(to) && typeof(IConvertible).IsAssignableFrom(from));
        }
    }
}
