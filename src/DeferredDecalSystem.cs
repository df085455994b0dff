using System.Collections.Generic;

/// <summary>
/// Keeps the decals in the scene; decals register while enabled. decalCount is how many are
/// registered, activeDecals how many of them are active and enabled.
/// </summary>
public class DeferredDecalSystem
{
	public static readonly DeferredDecalSystem instance = new DeferredDecalSystem();

	private readonly HashSet<Decal> m_decals = new HashSet<Decal>();

	public int decalCount
	{
		get
		{
			m_decals.RemoveWhere(d => !d);
			return m_decals.Count;
		}
	}

	public int activeDecals
	{
		get
		{
			int count = 0;
			foreach (Decal decal in m_decals)
			{
				if (decal && decal.isActiveAndEnabled)
					count++;
			}
			return count;
		}
	}

	public void AddDecal(Decal decal)
	{
		if (decal)
			m_decals.Add(decal);
	}

	public void RemoveDecal(Decal decal)
	{
		m_decals.Remove(decal);
	}
}
