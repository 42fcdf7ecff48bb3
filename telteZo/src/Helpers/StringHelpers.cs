using System;

namespace telteZo.Helpers
{
    public static class StringHelpers
    {
        /// <summary>
        /// The number of single-character insertions, deletions and substitutions that turn
        /// <paramref name="a"/> into <paramref name="b"/>.
        /// </summary>
        public static int LevenshteinDistance(string a, string b)
        {
            a = a ?? "";
            b = b ?? "";
            var previous = new int[b.Length + 1];
            var current = new int[b.Length + 1];
            for (var j = 0; j <= b.Length; j++)
            {
                previous[j] = j;
            }

            for (var i = 1; i <= a.Length; i++)
            {
                current[0] = i;
                for (var j = 1; j <= b.Length; j++)
                {
                    var cost = a[i - 1] == b[j - 1] ? 0 : 1;
                    current[j] = Math.Min(Math.Min(current[j - 1] + 1, previous[j] + 1), previous[j - 1] + cost);
                }

                var swap = previous;
                previous = current;
                current = swap;
            }

            return previous[b.Length];
        }
    }
}
