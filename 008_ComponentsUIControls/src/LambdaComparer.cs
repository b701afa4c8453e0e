using System;
using System.Collections.Generic;

namespace Components.UI.Controls
{
    /// <summary>
    /// Compares two items with the given function. Every item hashes alike, so Distinct asks the
    /// function about each pair.
    /// </summary>
    public class LambdaComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _comparer;

        public LambdaComparer(Func<T, T, bool> comparer)
        {
            _comparer = comparer;
        }

        public bool Equals(T x, T y)
        {
            return _comparer(x, y);
        }

        public int GetHashCode(T obj)
        {
            return 0;
        }
    }
}
