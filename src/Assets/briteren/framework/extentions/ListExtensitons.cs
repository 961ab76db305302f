/*
 * List helpers that add or remove every element of a sequence, one at a time, through the list's
 * own Add and Remove.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class ListExtensitons
{
    public static void Adds<T>(this List<T> list, IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            list.Add(item);
        }
    }

    public static bool Removes<T>(this List<T> list, IEnumerable<T> items)
    {
        bool ret = true;

        foreach (var item in items)
        {
            // Remove takes out only the first match and returns false when nothing matches; the
            // loop continues after a miss, and an empty sequence returns true.
            ret &= list.Remove(item);
        }

        return ret;
    }
}
