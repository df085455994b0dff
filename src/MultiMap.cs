/*
 * Maps each key to a HashSet of values, so one key can hold several distinct values. Add creates
 * the set on first use, and Remove drops a key once its set becomes empty, so no key is left
 * mapped to an empty set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[System.Serializable]
public class MultiMap<TKey, TValue> : Dictionary<TKey, HashSet<TValue>>
{
    private int m_count = 0;

    public MultiMap()
    {
    }

    public int GetCount()
    {
        return m_count;
    }

    public void Add(TKey key, TValue value)
    {
        Utils.Assert(key != null, "Can't be null!");

        HashSet<TValue> values = null;

        if (!TryGetValue(key, out values))
        {
            values = new HashSet<TValue>();
            Add(key, values);
        }

        values.Add(value);

        ++m_count;
    }

    public bool ContainsValue(TKey key, TValue value)
    {
        Utils.Assert(key != null, "Can't be null!");

        bool retVal = false;

        HashSet<TValue> values = null;

        if (TryGetValue(key, out values))
        {
            retVal = values.Contains(value);
        }

        return retVal;
    }

    public void Remove(TKey key, TValue value)
    {
        Utils.Assert(key != null, "Can't be null!");

        HashSet<TValue> values = null;

        if (TryGetValue(key, out values))
        {
            values.Remove(value);

            if (values.Count <= 0)
            {
                Remove(key);
            }

            --m_count;
        }
    }

    public void Merge(MultiMap<TKey, TValue> toMergeWith)
    {
        if (toMergeWith == null)
        {
            return;
        }

        foreach (KeyValuePair<TKey, HashSet<TValue>> pair in toMergeWith)
        {
            foreach (TValue value in pair.Value)
            {
                Add(pair.Key, value);
            }
        }
    }

    /// <summary>
    /// Returns the stored set itself, so changing it changes the map. For a missing key it returns
    /// null, or a new unstored empty set when returnEmptySet is true.
    /// </summary>
    public HashSet<TValue> GetValues(TKey key, bool returnEmptySet = false)
    {
        HashSet<TValue> values = null;

        if (!TryGetValue(key, out values) && returnEmptySet)
        {
            values = new HashSet<TValue>();
        }

        return values;
    }

    /// <summary>
    /// Copies the key's values into array from index 0, in set enumeration order, and returns how
    /// many it wrote. Returns 0 for a missing key or an array shorter than the set.
    /// </summary>
    public int FillValues(TKey key, TValue[] array)
    {
        HashSet<TValue> values = null;

        if (TryGetValue(key, out values))
        {
            if (array.Length < values.Count)
            {
                return 0;
            }

            int i = 0;

            foreach (TValue value in values)
            {
                array[i] = value;
                ++i;
            }

            return i;
        }

        return 0;
    }
}
