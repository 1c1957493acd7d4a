/*
 * List and array helpers that return default or an empty list on empty input instead of throwing.
 * The duplicate and distinct helpers scan with Contains, so they rely on the element type's
 * equality and take quadratic time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ListExtension
{
    public static T FindRandom<T>(this List<T> list)
    {
        if (list == null || list.Count == 0)
            return default(T);

        // The integer overload of Random.Range excludes its maximum, so the index stays within 0
        // to Count - 1.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static T FindRandomAndRemove<T>(this List<T> list)
    {
        if (list == null || list.Count == 0)
            return default(T);

        var index = UnityEngine.Random.Range(0, list.Count);
        var element = list[index];
        list.RemoveAt(index);

        return element;
    }

    public static List<T> RemoveNull<T>(this List<T> list)
    {
        list.RemoveAll(p => p == null);
        return list;
    }

    public static List<T> FindAllAndRemove<T>(this List<T> list, Predicate<T> predicate)
    {
        if (list == null || list.Count == 0)
            return new List<T>();

        List<T> result = list.FindAll(predicate);
        // Removes every element equal to any matched element, so the result depends on the element
        // type's equality.
        list.RemoveAll(e => result.Contains(e));
        return result;
    }

    public static List<int> FindAllIndexes<T>(this List<T> list, T data)
    {
        List<int> result = new List<int>();
        if (list == null || list.Count == 0)
            return result;

        for (int i = 0; i < list.Count; i++)
        {
            // The static object.Equals accepts null elements and a null data value.
            if (Equals(list[i], data))
                result.Add(i);
        }

        return result;
    }

    public static T First<T>(this T[] array)
    {
        // A null array or list still throws here; only an empty one returns default, which for
        // value types looks the same as a real element.
        if (array.Length == 0)
            return default(T);

        return array[0];
    }

    public static T First<T>(this List<T> list)
    {
        if (list.Count == 0)
            return default(T);

        return list[0];
    }

    public static T Last<T>(this List<T> list)
    {
        if (list.Count == 0)
            return default(T);

        return list[list.Count - 1];
    }

    /// <summary>
    /// Example: [a, b, a, a, b] gives [a, b], with each repeated element listed once in the order
    /// its second occurrence appears.
    /// </summary>
    public static List<T> FindDuplicates<T>(this List<T> list)
    {
        List<T> listToFind = new List<T>();
        List<T> distinctList = new List<T>();

        for (int i = 0; i < list.Count; i++)
        {
            var element = list[i];
            if (!distinctList.Contains(element))
            {
                distinctList.Add(element);
            }
            else
            {
                if (!listToFind.Contains(element))
                {
                    listToFind.Add(element);
                }
            }
        }

        return listToFind;
    }

    /// <summary>
    /// Keeps the first occurrence of each element in its original order; for example, [3, 1, 3, 2]
    /// gives [3, 1, 2].
    /// </summary>
    public static List<T> Distinct<T>(this List<T> list)
    {
        List<T> listToFind = new List<T>();
        List<T> distinctList = new List<T>();

        for (int i = 0; i < list.Count; i++)
        {
            var element = list[i];
            if (!distinctList.Contains(element))
            {
                distinctList.Add(element);
            }
            else
            {
                if (!listToFind.Contains(element))
                {
                    listToFind.Add(element);
                }
            }
        }

        return distinctList;
    }

    public static int Sum<T>(this List<T> list)
    {
        var sum = 0;

        for (var i = 0; i < list.Count; i++)
        {
            // Convert.ToInt32 rounds fractions to the nearest integer, with ties going to the even
            // number, so 1.6 and 2.5 add up to 2 + 2 = 4. Elements that cannot be converted throw.
            sum += Convert.ToInt32(list[i]);
        }

        return sum;
    }
}
