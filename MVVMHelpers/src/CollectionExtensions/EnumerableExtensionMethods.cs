/*
 * Extension methods for sequences.
 */
namespace CollectionExtensions
{
    using System.Collections.Generic;
    using System.Linq;

    public static class EnumerableExtensionMethods
    {
        /// <summary>
        /// The number of items in the sequence, which is enumerated unless it is a collection.
        /// </summary>
        public static int Length<T>(this IEnumerable<T> source)
        {
            return source.Count();
        }
    }
}
