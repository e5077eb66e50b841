/*
 * Adds a ForEach extension for any IEnumerable<T>; it rejects a null collection or action, then
 * calls the action on each item in order.
 */
namespace ScrollCapture
{
    using System;
    using System.Collections.Generic;

    public static class CollectionsExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            if (collection == null) throw new ArgumentNullException("collection");
            if (action == null) throw new ArgumentNullException("action");

            foreach (var item in collection) action(item);
        }

    }

}
