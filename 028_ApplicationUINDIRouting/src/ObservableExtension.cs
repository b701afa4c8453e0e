/*
 * Finds, in a list already sorted by the selected key, the first index whose key equals the given
 * one, or -1 when none does; RxController uses it to locate receivers by name.
 */
using System;
using System.Collections.Generic;

namespace Application.UI.NDIRouting
{
    //
    // Binary search over a sorted list, returning the first index whose key matches.
    //
    public static class ObservableExtension
    {
        public static int BinarySearch<T, TKey>(this IList<T> list, Func<T, TKey> keySelector, TKey key) where TKey : IComparable<TKey>
        {
            if (list.Count == 0)
                return -1;

            int lower = 0;
            int upper = list.Count;
            while (lower < upper)
            {
                // mid is lower plus half the gap, so the sum cannot overflow for large counts.
                int mid = lower + (upper - lower) / 2;
                int cmp = keySelector(list[mid]).CompareTo(key);
                if (cmp < 0)
                {
                    lower = mid + 1;
                }
                else if (cmp > 0)
                {
                    upper = mid - 1;
                }
                else
                {
                    //--- Step back to the first matching item
                    while (mid > 0 && keySelector(list[mid - 1]).CompareTo(key) == 0)
                        mid--;
                    return mid;
                }
            }

            // Once the range has closed, the item at lower is tested once more, since the loop
            // exits without comparing it.
            if (lower == upper && lower < list.Count && keySelector(list[lower]).CompareTo(key) == 0)
                return lower;

            return -1;
        }
    }
}
