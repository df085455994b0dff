using System;
using System.Collections.Generic;

/// <summary>
/// Stable in-place sorts by a comparison (insertion sort): equal elements keep their order, and a
/// comparison that calls some pairs equal (for instance null slots) cannot make the sort fail.
/// </summary>
public static class SortExtensions
{
	public static void Sort<T>(this T[] array, Comparison<T> comparison)
	{
		for (int i = 1; i < array.Length; i++)
		{
			T item = array[i];
			int j = i - 1;
			while (j >= 0 && comparison(array[j], item) > 0)
			{
				array[j + 1] = array[j];
				j--;
			}
			array[j + 1] = item;
		}
	}

	public static void Sort<T>(List<T> list, Comparison<T> comparison)
	{
		for (int i = 1; i < list.Count; i++)
		{
			T item = list[i];
			int j = i - 1;
			while (j >= 0 && comparison(list[j], item) > 0)
			{
				list[j + 1] = list[j];
				j--;
			}
			list[j + 1] = item;
		}
	}
}
