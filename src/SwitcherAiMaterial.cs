/*
 * Swaps each listed renderer's materials between real, dead-real and dream sets as the world
 * switches, registering with Game.Instance in Start and applying the current world at once. Every
 * switch first destroys the material copies recorded by the previous switch, then assigns the new
 * set and records the renderer's new copies. Each entry therefore holds at most one recorded set
 * at a time, and OnDestroy releases the last one.
 */
using UnityEngine;

public class SwitcherAiMaterial : MonoBehaviour, brireto.ISwitchable
{
	[System.Serializable]
	public struct MaterialSwitchAiEntry
	{
		public AIController actor;
		public Material[] realMaterails;
		public Material[] deadRealMaterails;
		public Material[] dreamMaterails;
		public Renderer renderer;
		[HideInInspector] public Material[] materialInstances;
	}

	public MaterialSwitchAiEntry[] entry;


	public virtual void Start()
	{
		RegisterSwitchable();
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
			if( entry[ i ].renderer )
			{
				// The dead set is chosen only when an actor is assigned and already dead at switch
				// time; an actor that dies later keeps its materials until the next switch.
				if(entry[i].actor && entry[i].actor.isDead){
					entry[ i ].renderer.materials = entry[ i ].deadRealMaterails;
				}else{
					entry[ i ].renderer.materials = entry[ i ].realMaterails;
				}
			}

			// Records the instanced copies so the next switch or OnDestroy can destroy them.
			if( entry[ i ].renderer ) entry[ i ].materialInstances = entry[ i ].renderer.materials;
		}
	}
	public void SwitchToDreamworld()
	{
		DestroyMaterialInstances();

		for( int i = 0; i < entry.Length; i++ )
		{
			if( entry[ i ].renderer && entry[ i ].dreamMaterails != null )
			{
				entry[ i ].renderer.materials = entry[ i ].dreamMaterails;
			}

			if( entry[ i ].renderer ) entry[ i ].materialInstances = entry[ i ].renderer.materials;
		}
	}

	public WorldType switcher { get { return WorldType.BOTH; } }


	/// <summary>
	/// Only the copies recorded by a switch are destroyed here; nulling the array stops a second
	/// call from destroying them twice.
	/// </summary>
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
