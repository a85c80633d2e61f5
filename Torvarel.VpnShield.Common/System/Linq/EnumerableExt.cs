/*
 * Adds predicate and emptiness tests to sequences; IsNotEmpty negates IsEmpty, so a null sequence
 * counts as not non-empty in both.
 */
using System.Collections.Generic;

namespace System.Linq
{
    /// <summary>
    /// IEnumerable extension methods
    /// </summary>
    public static class EnumerableExt
    {
        public static bool Contains<T>(this IEnumerable<T> extensible, Func<T, bool> predicate)
        {
            // Stops at the first element the predicate accepts; an empty sequence gives false.
            return extensible.Any(predicate);
        }

        /// <summary>
        /// A null sequence counts as empty.
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> extensible)
        {
            // The null test comes first because Any throws on a null sequence.
            return extensible == null || !extensible.Any();
        }

        public static bool IsNotEmpty<T>(this IEnumerable<T> extensible)
        {
            return !extensible.IsEmpty();
        }
    }
}
