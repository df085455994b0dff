/*
 * Array heap helpers on a 1-based max-heap laid over any slice of an array. The offset shift =
 * startIndex - 1 maps heap position i to array index i + shift. Its children sit at 2i and 2i + 1.
 */
using System;
using System.Collections.Generic;

static class HeapMethods
{
    internal static void Swap<T>(this T[] array, int i, int j)
    {
        T tmp = array[i];
        array[i] = array[j];
        array[j] = tmp;
    }

    internal static bool GreaterOrEqual<T>(this IComparer<T> comparer, T x, T y)
    {
        return comparer.Compare(x, y) >= 0;
    }

    /// <summary>
    /// Moves the node at heap position i down, swapping with its larger child until it is at least
    /// both children. count is the heap size, so h is the last valid array index.
    /// </summary>
    internal static void Sink<T>(this T[] heap, int i, int count,
        IComparer<T> comparer, int shift)
    {
        int h = count + shift;

        while (true)
        {
            int i2 = i + shift;
            int li = 2 * i + shift;
            if (li > h) break;
            int ri = li + 1;
            bool hasRight = ri <= h;

            T self = heap[i2];
            T left = heap[li];
            T right = hasRight ? heap[ri] : default(T);
            if (comparer.GreaterOrEqual(self, left) &&
                (!hasRight || comparer.GreaterOrEqual(self, right))) break;

            int swapIndex = !hasRight || comparer.GreaterOrEqual(left, right) ? li : ri;
            Swap(heap, i2, swapIndex);
            i = swapIndex - shift;
        }
    }

    /// <summary>
    /// Moves heap position i up while its parent compares smaller. It stops at position 1, the
    /// root.
    /// </summary>
    internal static void Sift<T>(this T[] heap, int i, IComparer<T> comparer, int shift)
    {
        while (true)
        {
            if (i <= 1) break;
            int parentIndex = i / 2 + shift;
            int i2 = i + shift;

            T child = heap[i2];
            T parent = heap[parentIndex];

            if (comparer.GreaterOrEqual(parent, child)) break;

            Swap(heap, parentIndex, i2);
            i = parentIndex - shift;
        }
    }

    /// <summary>
    /// Assumes the slice is already a max-heap, since none is built here. Example for [5,3,4] from
    /// index 0: the 5 is swapped to the end and 4 is sunk, giving [4,3,5], then [3,4,5]. The
    /// reverse leaves the slice sorted in descending order, [5,4,3].
    /// </summary>
    internal static void HeapSort<T>(this T[] heap, int startIndex, int count, IComparer<T> comparer)
    {
        int shift = startIndex - 1;
        int endIndex = startIndex + count;
        int tail = count;

        while (endIndex > startIndex)
        {
            endIndex--;
            tail--;
            Swap(heap, startIndex, endIndex);
            Sink(heap, 1, tail, comparer, shift);
        }

        Array.Reverse(heap, startIndex, count);
    }
}
