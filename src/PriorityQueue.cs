using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Queue that keeps the greatest element (by CompareTo) in front; equal elements leave in the
/// order they came. Enumerates from front to back.
/// </summary>
public class PriorityQueue<T> : IEnumerable<T> where T : IComparable<T>
{
	private readonly List<T> m_items = new List<T>();

	public int Count
	{
		get { return m_items.Count; }
	}

	public void Add(T item)
	{
		int index = m_items.Count;
		while (index > 0 && item.CompareTo(m_items[index - 1]) > 0)
			index--;
		m_items.Insert(index, item);
	}

	/// <summary>
	/// The front element, left in the queue.
	/// </summary>
	public T Peek()
	{
		if (m_items.Count == 0)
			throw new InvalidOperationException("The queue is empty.");
		return m_items[0];
	}

	/// <summary>
	/// Removes and returns the front element.
	/// </summary>
	public T Take()
	{
		T item = Peek();
		m_items.RemoveAt(0);
		return item;
	}

	public IEnumerator<T> GetEnumerator()
	{
		return m_items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
