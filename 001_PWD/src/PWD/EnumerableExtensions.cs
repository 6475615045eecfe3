/*
 * Sorts lazily with a Comparison delegate through OrderBy, which is stable, so equal items keep
 * their input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> Sorted<T>(this IEnumerable<T> items, Comparison<T> comparison)
        {
            return items.OrderBy(item => item, Comparer<T>.Create(comparison));
        }
    }
}
