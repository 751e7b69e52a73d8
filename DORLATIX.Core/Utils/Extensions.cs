/*
 * Extension methods that let floats, doubles and strings be tested and formatted in call-chain
 * style, and drop items whose key repeats an earlier one.
 */
using System;
using System.Collections.Generic;

namespace DORLATIX.Utils
{
    public static class Extensions
    {
        public static bool IsNan(this float value)
        {
            return float.IsNaN(value);
        }

        public static bool IsNan(this double value)
        {
            return double.IsNaN(value);
        }

        /// <summary>string.Format with this text as the format.</summary>
        public static string format(this string text, params object[] args)
        {
            return string.Format(text, args);
        }

        /// <summary>The items in order, leaving out each whose key an earlier item had.</summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key)
        {
            // The set fills only as the caller enumerates, so each new enumeration starts with no
            // keys seen.
            var seen = new HashSet<TKey>();
            foreach (T item in items)
            {
                // Add returns false for a key already seen; e.g. keyed by first letter, "ab",
                // "ac", "b" yields "ab" and "b".
                if (seen.Add(key(item)))
                    yield return item;
            }
        }

        public static bool IsNullOrWhiteSpace(this string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }
    }
}
