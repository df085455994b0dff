/*
 * Switches each listed renderer between its authored materials and a dream set as the world
 * changes. Awake stores the renderer's shared materials before any copies exist, and OnEnable and
 * Start both apply the current world. Every switch destroys the copies recorded by the previous
 * one before assigning and recording new copies. Start also registers with Game.Instance;
 * OnDestroy unregisters and frees the last copies.
 */
using UnityEngine;

public class SwitcherMaterial : MonoBehaviour, brireto.ISwitchable
{
	[System.Serializable]
	public struct MaterialSwitchEntry
	{
		public Material[] dreamMaterails;
		public Renderer renderer;
		[HideInInspector] public Material[] originalMaterials;
		[HideInInspector] public Material[] materialInstances;
	}

	public MaterialSwitchEntry[] entry;


	public void Awake()
	{
		for (int i = 0; i < entry.Length; i++)
		{
			if (entry[i].renderer)
			{
				// sharedMaterials is read so the stored originals are the assets themselves, not
				// per-renderer copies that a later switch would destroy.
				entry[i].originalMaterials = entry[i].renderer.sharedMaterials;
			}
		}
	}

	public virtual void Start()
	{
		RegisterSwitchable();
	}

	void OnEnable()
	{
		// Runs before Start on first enable and again on every re-enable, so the renderer matches
		// Game.isDreamworld at once.
		if (Game.isDreamworld)
			SwitchToDreamworld();
		else
			SwitchToRealworld();
	}

	private void OnDestroy()
	{
		RemoveSwitchable();
		DestroyMaterialInstances();
	}



	public void RemoveSwitchable()
	{
		if( Game.Instance != null )
		{
			Game.Instance._RemoveSwitchableObject( this );
		}
	}

	public void RegisterSwitchable()
	{
		if( Game.Instance != null )
		{
			Game.Instance._AddSwitchableObject( this );
		}

		if( Game.isDreamworld ) SwitchToDreamworld();
		else SwitchToRealworld();
	}


	public void SwitchToRealworld()
	{
		DestroyMaterialInstances();

		for( int i = 0; i < entry.Length; i++ )
		{
			if (entry[i].renderer)
			{
				entry[i].renderer.materials = entry[i].originalMaterials;
				entry[ i ].materialInstances = entry[ i ].renderer.materials;
			}
		}
	}
	public void SwitchToDreamworld()
	{
		DestroyMaterialInstances();

		for (int i = 0; i < entry.Length; i++)
		{
			if (entry[i].renderer && entry[i].dreamMaterails != null)
			{
				entry[i].renderer.materials = entry[i].dreamMaterails;
			}

			if (entry[i].renderer)
				entry[i].materialInstances = entry[i].renderer.materials;
		}
	}

	public WorldType switcher { get { return WorldType.BOTH; } }


	private void DestroyMaterialInstances()
	{
		for( int i = 0; i < entry.Length; i++ )
		{
			if( entry[ i ].materialInstances != null )
			{
				for( int j = 0; j < entry[ i ].materialInstances.Length; j++ )
				{
					Destroy( entry[ i ].materialInstances[ j ] );
				}

				entry[ i ].materialInstances = null;
			}
		}
	}
}
