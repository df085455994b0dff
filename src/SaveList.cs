/*
 * Object list read in order through a cursor: front peeks at the current item, Pull returns it and
 * advances, and hasNext compares the cursor with Count.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SaveList : List<object>
{
	private int m_internalCounter;

	public object front
	{
		get
		{
			return base[m_internalCounter];
		}
	}

	public int internalCounter
	{
		get
		{
			return m_internalCounter;
		}
		set
		{
			m_internalCounter = value;
		}
	}

	public bool hasNext
	{
		get
		{
			return m_internalCounter < base.Count;
		}
	}

	public object Pull()
	{
		// Reading past the end throws ArgumentOutOfRangeException, so check hasNext first.
		return base[m_internalCounter++];
	}
}
