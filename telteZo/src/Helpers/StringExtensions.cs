using System;
using System.Collections.Generic;
using System.Linq;

namespace telteZo.Helpers
{
    public static class StringExtensions
    {
        /// <summary>
        /// Whether every non-empty word occurs in the text.
        /// </summary>
        public static bool ContainsAll(this string text, IEnumerable<string> words)
        {
            return words.Where(word => word.Length > 0).All(text.Contains);
        }

        /// <summary>
        /// Whether at least one non-empty word occurs in the text.
        /// </summary>
        public static bool ContainsAny(this string text, IEnumerable<string> words)
        {
            return words.Where(word => word.Length > 0).Any(text.Contains);
        }

        /// <summary>
        /// Whether the text satisfies a boolean search expression (see <see cref="BooleanExpressionHelpers"/>).
        /// </summary>
        public static bool ContainsBooleanExpression(this string text, string expression)
        {
            return BooleanExpressionHelpers.Evaluate(text, expression);
        }
    }
}
