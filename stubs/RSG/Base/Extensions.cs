// Stand-in for the maker's RSG.Base.Extensions: the collection extensions that this code calls.
using System.Collections.Generic;

namespace RSG.Base.Extensions
{
    /// <summary>
    /// Extension methods for collections.
    /// </summary>
    public static class CollectionExtensions
    {
        #region Methods
        /// <summary>
        /// Creates a set holding each item of the sequence once.
        /// </summary>
        public static ISet<T> ToSet<T>(this IEnumerable<T> items)
        {
            return new HashSet<T>(items);
        }

        /// <summary>
        /// Adds each item of the sequence to the set.
        /// </summary>
        public static void AddRange<T>(this ISet<T> set, IEnumerable<T> items)
        {
            set.UnionWith(items);
        }
        #endregion Methods
    } // RSG.Base.Extensions.CollectionExtensions {Static Class}
} // RSG.Base.Extensions {Namespace}
