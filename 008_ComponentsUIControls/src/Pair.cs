using System.Collections.Generic;

namespace Components.UI.Controls
{
    /// <summary>
    /// Two values held together and changed together. Two pairs are equal when their values are,
    /// so dictionaries of pairs can be compared with Except.
    /// </summary>
    public class Pair<TFirst, TSecond>
    {
        /// <summary>
        /// An empty pair, for an object initializer to fill.
        /// </summary>
        public Pair()
        {
        }

        public Pair(TFirst first, TSecond second)
        {
            Update(first, second);
        }

        public TFirst First { get; set; }
        public TSecond Second { get; set; }

        public void Update(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public override bool Equals(object obj)
        {
            var other = obj as Pair<TFirst, TSecond>;
            return other != null
                && EqualityComparer<TFirst>.Default.Equals(First, other.First)
                && EqualityComparer<TSecond>.Default.Equals(Second, other.Second);
        }

        public override int GetHashCode()
        {
            return EqualityComparer<TFirst>.Default.GetHashCode(First) * 31 + EqualityComparer<TSecond>.Default.GetHashCode(Second);
        }
    }
}
