/*
 * Holds one FX prefab and spawns it through three FX.Spawn overloads: at a transform, at a
 * transform with a custom name, or at a position and rotation. Each returns the FX component on
 * the spawned object. It returns null when no prefab is set or the spawn gives nothing back.
 */
using UnityEngine;

[AddComponentMenu("Hollowpeak/Game/Fx Spawner")]
public sealed class FxSpawner : Helper
{
	[Header("Spawner")]
	[Tooltip("Fx prefab to spawn")]
	public FX fx;

	public FX Spawn(Transform trans, bool attach)
	{
		if(fx != null)
		{
			GameObject go = FX.Spawn(fx, trans, attach, true);
			if(go != null)
			{
				return go.GetComponent<FX>();
			}
		}

		return null;
	}

	public FX Spawn(Transform trans, string customName, bool attach)
	{
		if(fx != null)
		{
			GameObject go = FX.Spawn(fx, trans, customName, attach, true);
			if(go != null)
			{
				return go.GetComponent<FX>();
			}
		}
        
		return null;
	}

	public FX Spawn(Vector3 position, Quaternion rotation)
	{
		if(fx != null)
		{
			GameObject go = FX.Spawn(fx, position, rotation);
			if(go != null)
			{
				return go.GetComponent<FX>();
			}
		}
        
		return null;
	}

	
}
