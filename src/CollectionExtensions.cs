/*
 * Helpers for IList that tolerate null: most read methods treat a null or empty list as empty and
 * return default or -1 instead of throwing. Random picks use UnityEngine.Random, whose integer
 * Range excludes its upper bound, so every index it yields is valid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public static class CollectionExtensions
{
    /// <summary>
    /// Null items are skipped. For non-nullable value types the check is never true, so every item
    /// is added.
    /// </summary>
    public static bool AddNotNull<T>(this IList<T> list, T item)
    {
        if (item == null) return false;

        list.Add(item);
        return true;
    }

    public static int SafeCount<T>(this IList<T> list)
    {
        return list == null ? 0 : list.Count;
    }

    public static T GetRandomItem<T>(this IList<T> list)
    {
        if (list.SafeCount() == 0) return default(T);

        int index = Random.Range(0, list.Count);
        return list[index];
    }

    public static bool AddUnique<T>(this IList<T> list, T item)
    {
        if (list.Contains(item))
            return false;

        list.Add(item);
        return true;
    }

    public static T GetFirstOrDefault<T>(this IList<T> list)
    {
        if (list.SafeCount() == 0) return default(T);

        return list[0];
    }

    public static T GetLast<T>(this IList<T> list)
    {
        int count = list.SafeCount();
        if (count == 0) return default(T);

        return list[count - 1];
    }

    public static T GetRandomElement<T>(this IList<T> list)
    {
        int count = list.SafeCount();
        if (count == 0) return default(T);
        if (count == 1) return list.GetFirstOrDefault();

        int index = Random.Range(0, count);
        return list[index];
    }

    /// <summary>
    /// Returns -1 for a null or empty list, so callers must check the result before using it as an
    /// index.
    /// </summary>
    public static int GetRandomElementIndex<T>(this IList<T> list)
    {
        int count = list.SafeCount();
        if (count == 0) return -1;
        if (count == 1) return 0;

        int index = Random.Range(0, count);
        return index;
    }

    public static int GetLastIndex<T>(this IList<T> list)
    {
        if (list.SafeCount() == 0) return -1;

        return list.Count - 1;
    }

    public static bool IsEmpty<T>(this IList<T> list)
    {
        return (list.Count == 0);
    }

    /// <summary>
    /// Fisher–Yates shuffle in place: n walks down from the end, and each slot n is swapped with a
    /// random slot k in 0..n. The bound n + 1 is exclusive. For three items, n takes 2 then 1, so
    /// two swaps happen; a null or one-item list is left as it is.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        var n = list.SafeCount();
        while (n > 1)
        {
            n--;

            int k = UnityEngine.Random.Range(0, n + 1);
            T swapItem = list[k];
            list[k] = list[n];
            list[n] = swapItem;
        }
    }

    /// <summary>
    /// A null source is ignored, and null elements inside it are dropped by AddNotNull.
    /// </summary>
    public static void AddRangeNotNull<T>(this IList<T> list, IEnumerable<T> toAdd)
    {
        if ((toAdd == null)) return;

        foreach (var i in toAdd)
            AddNotNull(list, i);
    }

    /// <summary>
    /// With remove set, the first item is also taken out, and the rest shift down one index. A call
    /// with no arguments binds to the parameterless overload above.
    /// </summary>
    public static T GetFirstOrDefault<T>(this IList<T> list, bool remove = false)
    {
        if (list.SafeCount() == 0) return default(T);

        var item = list[0];
        if (remove)
            list.RemoveAt(0);

        return item;
    }
}
