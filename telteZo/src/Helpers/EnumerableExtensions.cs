using System;
using System.Collections.Generic;

namespace telteZo.Helpers
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The items in order, keeping only the first one for each key.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key)
        {
            var seen = new HashSet<TKey>();
            foreach (var item in items)
            {
                if (seen.Add(key(item)))
                {
                    yield return item;
                }
            }
        }
    }
}
