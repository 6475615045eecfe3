/*
 * Sum and Min variants that give 0 for a null sequence; Min also gives 0 for an empty one, where
 * LINQ's Min would throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class SafeLinq
{
    public static int Sum<T>(IEnumerable<T> items, Func<T, int> selector)
    {
        return items == null ? 0 : items.Sum(selector);
    }

    public static int Min<T>(IEnumerable<T> items, Func<T, int> selector)
    {
        return items == null || !items.Any() ? 0 : items.Min(selector);
    }
}
