using System.Collections.Generic;
using UnityEngine;

namespace NavMeshExtension
{
	/// <summary>
	/// Quad tree over objects with a rectangle: a node splits in four once it holds more than
	/// MaxObjects; an object that does not fit wholly in one quarter stays in the parent node.
	/// Get finds the objects whose rectangle contains a point.
	/// </summary>
	public class QuadTree<T> where T : IQuadTreeObject
	{
		private const int MaxObjects = 8;
		private const int MaxLevels = 6;

		private readonly int m_level;
		private readonly Rect m_bounds;
		private readonly List<T> m_objects = new List<T>();
		private QuadTree<T>[] m_nodes;

		public QuadTree(int level, Rect bounds)
		{
			m_level = level;
			m_bounds = bounds;
		}

		public void Insert(T obj)
		{
			if (m_nodes != null)
			{
				int index = GetIndex(obj.GetRect());
				if (index >= 0)
				{
					m_nodes[index].Insert(obj);
					return;
				}
			}

			m_objects.Add(obj);

			if (m_nodes == null && m_objects.Count > MaxObjects && m_level < MaxLevels)
			{
				Split();
				for (int i = m_objects.Count - 1; i >= 0; i--)
				{
					int index = GetIndex(m_objects[i].GetRect());
					if (index >= 0)
					{
						T moved = m_objects[i];
						m_objects.RemoveAt(i);
						m_nodes[index].Insert(moved);
					}
				}
			}
		}

		/// <summary>
		/// Writes the objects whose rectangle contains the point into output from startIndex on,
		/// at most maxCount in all; returns the index after the last one written.
		/// </summary>
		public int Get(Vector2 point, int maxCount, ref T[] output, int startIndex)
		{
			int count = startIndex;
			foreach (T obj in m_objects)
			{
				if (count >= maxCount || count >= output.Length)
					return count;
				if (obj.GetRect().Contains(point))
					output[count++] = obj;
			}

			if (m_nodes != null)
			{
				foreach (QuadTree<T> node in m_nodes)
				{
					if (node.m_bounds.Contains(point))
						count = node.Get(point, maxCount, ref output, count);
				}
			}
			return count;
		}

		private void Split()
		{
			float w = m_bounds.width * 0.5f;
			float h = m_bounds.height * 0.5f;
			float x = m_bounds.x;
			float y = m_bounds.y;
			m_nodes = new QuadTree<T>[]
			{
				new QuadTree<T>(m_level + 1, new Rect(x, y, w, h)),
				new QuadTree<T>(m_level + 1, new Rect(x + w, y, w, h)),
				new QuadTree<T>(m_level + 1, new Rect(x, y + h, w, h)),
				new QuadTree<T>(m_level + 1, new Rect(x + w, y + h, w, h)),
			};
		}

		/// <summary>
		/// The quarter that holds the whole rectangle, or -1.
		/// </summary>
		private int GetIndex(Rect rect)
		{
			for (int i = 0; i < m_nodes.Length; i++)
			{
				Rect b = m_nodes[i].m_bounds;
				if (rect.xMin >= b.xMin && rect.xMax <= b.xMax && rect.yMin >= b.yMin && rect.yMax <= b.yMax)
					return i;
			}
			return -1;
		}
	}
}
