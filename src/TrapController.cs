/*
 * Runs a trigger-volume trap that applies its RPGEffects to RPGActors on attackMask layers and
 * remembers them in m_actorsInRange. It removes the same effects when actors leave, die, are
 * disabled, or the trap is deactivated. As a switchable it swaps or cross-fades paired real-world
 * and dream FX on world switches, and isActive limits new effects to the world named by worldType.
 * Loops that remove actors walk the m_actorIteration snapshot, which _PrepareVictimsForIteration
 * fills and _ClearVictimsForIteration empties afterwards. The active flag is saved and restored
 * after the base Helper data.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TrapController : Helper, brireto.ISwitchable 
{
	public enum SwitchWorldBehaviour
	{
		Default,
		KeepFxActive
	}

	public WorldType					worldType = WorldType.BOTH;
	[Tooltip("What layers are considered to be attackable")]
	public LayerMask					attackMask;
	public List< RPGEffect > 			effects = new List<RPGEffect>();
	public SwitcherFX.FxSwitchEntry[]	fxs;

	public GameObject overrideSourceObject;
	[Tooltip("If particle lifetime will be greater than this treshold, they will be cleared on FadeOut.")]
	public float clearParticlesLifetimeTreshold = 3f;
	[Tooltip("Default = FXs disabled/enabled on world switch, KeepFxActive = FXs will be let active on world switch.")]
	public SwitchWorldBehaviour switchWorldBehaviour;

	[Tooltip("When checked, during world switch particles will be smoothly faded.")]
	public bool fadeParticlesOnWorldSwitch;
	public bool setDamagePure = true;

	/// <summary>
	/// Actors currently carrying this trap's effects; OnTriggerStay skips actors already in it.
	/// </summary>
	private HashSet<RPGActor> 	m_actorsInRange = new HashSet<RPGActor>();
	private List<RPGActor> 		m_actorsToRemove = new List<RPGActor>();
	/// <summary>
	/// Reusable snapshot of m_actorsInRange, so RemoveActor can change the set while a loop walks
	/// the copy. Unused slots are null, and the first null ends a walk.
	/// </summary>
	private RPGActor[]			m_actorIteration = new RPGActor[ 4 ];
	private FX[] 				m_fxList = new FX[ 0 ];
	private bool 				m_active = true;
	private MaterialPropertyBlock m_realPropertyBlock;
	private MaterialPropertyBlock m_dreamPropertyBlock;


	private void Awake()
	{
		// Only FX under active children are collected, since GetComponentsInChildren is called
		// without includeInactive.
		m_fxList = GetComponentsInChildren< FX >();
		RegisterSwitchable();
	}

	protected override void Start()
	{
		base.Start();

		// The two blocks write the same _DreamSwitchable/_DreamType values Switcher uses:
		// real-world FX get type 1 and dream FX get type 0.
		if( fadeParticlesOnWorldSwitch )
		{
			m_realPropertyBlock = new MaterialPropertyBlock();
			m_realPropertyBlock.SetFloat( "_DreamSwitchable", 1.0f );
			m_realPropertyBlock.SetFloat( "_DreamType", 1.0f );

			m_dreamPropertyBlock = new MaterialPropertyBlock();
			m_dreamPropertyBlock.SetFloat( "_DreamSwitchable", 1.0f );
			m_dreamPropertyBlock.SetFloat( "_DreamType", 0.0f );

			if( fxs != null )
			{
				for( int i = 0; i < fxs.Length; i++ )
				{
					var pair = fxs[ i ];

					if( pair.realworldFx != null )
					{
						var renderers = pair.realworldFx.GetComponentsInChildren< Renderer >( true );
						foreach( var r in renderers ) r.SetPropertyBlock( m_realPropertyBlock );
					}

					if( pair.dreamworldFx != null )
					{
						var renderers = pair.dreamworldFx.GetComponentsInChildren< Renderer >( true );
						foreach( var r in renderers ) r.SetPropertyBlock( m_dreamPropertyBlock );
					}
				}
			}
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		RemoveSwitchable();
	}

	
	public virtual void Update()
	{
		_PrepareVictimsForIteration();
			
		for( int i = 0; i < m_actorIteration.Length; i++ )
		{
			// A true null reference marks the end of the filled part of the snapshot.
			if( ReferenceEquals( m_actorIteration[ i ], null ) ) break;

			// A destroyed actor compares equal to null under Unity's overloaded operator while its
			// reference is still set. It is dropped from the set directly, because RemoveActor
			// returns early on such a value.
			if( m_actorIteration[ i ] == null )
			{
				m_actorsInRange.Remove( m_actorIteration[ i ] );
				continue;
			}

			if( m_actorIteration[ i ].isDead )
			{
				RemoveActor( m_actorIteration[ i ] );
			}
			if( !m_actorIteration[ i ].isEnabled )
			{
				RemoveActor( m_actorIteration[ i ] );
			}
		}

		_ClearVictimsForIteration();
	}

	protected virtual void OnTriggerEnter( Collider col )
    {
		var actor = col.gameObject.GetComponent< RPGActor >();
		if( actor && UnityUtils.IsInLayer( actor.gameObject.layer, attackMask ) && isActive )
		{
			DealRPGEffect( actor );
		}
    }

    protected virtual void OnTriggerExit( Collider col )
    {
		var actor = col.gameObject.GetComponent< RPGActor >();
		if( actor && UnityUtils.IsInLayer( actor.gameObject.layer, attackMask ) )
		{
			RemoveActor( actor );
		}
    }

    protected virtual void OnTriggerStay( Collider col )
    {
		var actor = col.gameObject.GetComponent< RPGActor >();
		// Catches actors already inside when the trap becomes active, enters its world, or had its
		// actors cleared, since no new enter event fires for them.
		if( actor && !m_actorsInRange.Contains( actor ) && actor && UnityUtils.IsInLayer( actor.gameObject.layer, attackMask ) && isActive )
		{
			DealRPGEffect( actor );
		}
    }

	public virtual void DealRPGEffect( RPGActor actor )
	{
		foreach (RPGEffect effect in effects)
		{
			// This writes Pure into the first attribute of the shared effect object itself, so the
			// change persists for every later use of that effect.
			if (setDamagePure)
			{
				var atribute = effect.attributes[0];
				if (atribute != null)
				{
					atribute.damageType = RPGActor.DamageType.Pure;
				}
			}
			actor.AddRPGEffect( effect, overrideSourceObject == null ? gameObject : overrideSourceObject, transform.position, null );
		}
		// Adding to a set leaves one entry when the same actor comes again, though the effects
		// were applied again.
		m_actorsInRange.Add( actor );
	}

	public void TrapSetActive( bool value )
	{
		if( value )
		{
			for( int i = 0; i < m_fxList.Length; i++ )
			{
				if( m_fxList[ i ] != null )
				{
					m_fxList[ i ].OnSpawn();
				}
			}
		}
		else
		{
			for( int i = 0; i < m_fxList.Length; i++ )
			{
				if( m_fxList[ i ] != null )
				{
					m_fxList[ i ].FadeOut( FX.ComponentMask.All, clearParticlesLifetimeTreshold );
				}
			}
			
			RemoveAllActors();
		}

		// m_active is set before RefreshFxWorld because the switch methods branch on it. When
		// inactive they fade all FX again and clear actors; when active they re-select which
		// world's FX stay spawned.
		m_active = value;
		RefreshFxWorld();
	}

	/// <summary>
	/// Prepare m_actorIteration for iteration (copy actors from m_actorsInRange to m_actorIteration.
	/// _ClearVictimsForIteration() need to be called for cleanup when end iterating
	/// </summary>
	private void _PrepareVictimsForIteration()
	{
		// Grows to twice the current count when too small, so 5 actors with 4 slots give 10; the
		// buffer never shrinks.
		if( m_actorIteration.Length < m_actorsInRange.Count )
		{
			m_actorIteration = new RPGActor[ m_actorsInRange.Count * 2 ];
		}
		
		var inRangeIenumerator = m_actorsInRange.GetEnumerator();

		var i = 0;
		while( inRangeIenumerator.MoveNext() )
		{
			m_actorIteration[ i ] = inRangeIenumerator.Current;
			i++;
		}

		// Clearing the tail leaves a null after the last actor unless every slot is filled, in
		// which case loops stop at Length.
		System.Array.Clear( m_actorIteration, i, m_actorIteration.Length - i );
	}

	/// <summary>
	/// Cleanup for iteration prepared in _PrepareVictimsForIteration() 
	/// </summary>
	private void _ClearVictimsForIteration()
	{
		System.Array.Clear( m_actorIteration, 0, m_actorIteration.Length );
	}

	private void RemoveAllActors()
	{
		_PrepareVictimsForIteration();
		
		for( int i = 0; i < m_actorIteration.Length; i++ )
		{
			if( ReferenceEquals( m_actorIteration[ i ], null ) ) break;
			RemoveActor( m_actorIteration[ i ] );
		}

		_ClearVictimsForIteration();
	}

	private void RemoveActor( RPGActor actor )
	{
		// Unity's null check also catches destroyed actors, which then stay in the set; Update
		// drops those separately.
		if( actor == null )
		{
			return;
		}

		foreach (RPGEffect effect in effects)
		{
			// Removes effects by the same source object used when they were added.
			actor.RemoveRPGEffect( effect, overrideSourceObject == null ? gameObject : overrideSourceObject );
		}
		
		m_actorsInRange.Remove( actor );
	}

    private void RefreshFxWorld()
    {
		if( Game.isDreamworld )
		{
			SwitchToDreamworld();
		}
		else
		{
			SwitchToRealworld();
		}
    }

	public void SwitchToRealworld()
	{
		// An inactive trap fades every child FX and strips effects from all actors; an active trap
		// with no fxs pairs does nothing here.
		if( !m_active || fxs == null )
		{
			if( !m_active )
			{
				for( int i = 0; i < m_fxList.Length; i++ )
				{
					if( m_fxList[ i ] != null )
					{
						m_fxList[ i ].FadeOut( FX.ComponentMask.All, clearParticlesLifetimeTreshold );
					}
				}
				
				RemoveAllActors();
			}

			return;
		}

	    if( switchWorldBehaviour == TrapController.SwitchWorldBehaviour.Default )
		{
			for( int i = 0; i < fxs.Length; i++ )
			{
				if( fxs[ i ].dreamworldFx )
				{
					fxs[ i ].dreamworldFx.FadeOut( FX.ComponentMask.All, clearParticlesLifetimeTreshold );
				}

				if( fxs[ i ].realworldFx )
				{
					fxs[ i ].realworldFx.OnSpawn();
				}
			}
		}
	}
	public void SwitchToDreamworld()
	{
		if( !m_active || fxs == null )
		{
			if( !m_active )
			{
				for( int i = 0; i < m_fxList.Length; i++ )
				{
					if( m_fxList[ i ] != null )
					{
						m_fxList[ i ].FadeOut( FX.ComponentMask.All, clearParticlesLifetimeTreshold );
					}
				}
				
				RemoveAllActors();
			}
			
			return;
		}

		if( switchWorldBehaviour == TrapController.SwitchWorldBehaviour.Default)
		{
			for( int i = 0; i < fxs.Length; i++ )
			{
				if( fxs[ i ].dreamworldFx )
				{
					fxs[ i ].dreamworldFx.OnSpawn();
				}

				if( fxs[ i ].realworldFx )
				{
					fxs[ i ].realworldFx.FadeOut( FX.ComponentMask.All, clearParticlesLifetimeTreshold );
				}
			}
		}
	}

	/// <summary>
	/// Cross-fades each pair over duration: the incoming world's FX are spawned and faded in, and
	/// the outgoing ones faded out. Unlike the instant switch methods, an inactive trap does
	/// nothing here and its actors are not removed.
	/// </summary>
	public void Fade( bool intoDreamWorld, float duration )
	{
		if( m_active && switchWorldBehaviour == TrapController.SwitchWorldBehaviour.Default )
		{
			for( int i = 0; i < fxs.Length; i++ )
			{
				if( fxs[ i ].dreamworldFx )
				{
					if( intoDreamWorld )
					{
						fxs[ i ].dreamworldFx.OnSpawn();
						fxs[ i ].dreamworldFx.FadeIn( duration, FX.FadeOutStyle.Default, FX.ComponentMask.All );
					}
					else
					{
						fxs[ i ].dreamworldFx.FadeOut( duration, FX.FadeOutStyle.Default, FX.ComponentMask.All, clearParticlesLifetimeTreshold );
					}
				}

				if( fxs[ i ].realworldFx )
				{
					if( intoDreamWorld )
					{
						fxs[ i ].realworldFx.FadeOut( duration, FX.FadeOutStyle.Default, FX.ComponentMask.All, clearParticlesLifetimeTreshold );
					}
					else
					{
						fxs[ i ].realworldFx.OnSpawn();
						fxs[ i ].realworldFx.FadeIn( duration, FX.FadeOutStyle.Default, FX.ComponentMask.All );
					}
				}
			}
		}
	}

	public void RegisterSwitchable()
	{
		if( Game.Instance )
		{
			Game.Instance._AddSwitchableObject( this );
		}
	}

	public void RemoveSwitchable()
	{
		if( Game.Instance )
		{
			Game.Instance._RemoveSwitchableObject( this );
		}
	}

    public bool isActive
    {
        get
        {
            // A DREAMWORLD trap is active only while the game is in the dreamworld, a REALWORLD
            // trap only outside it, and a BOTH trap whenever m_active is set. It gates effect
            // application, not FX switching or actor removal.
            if (worldType == WorldType.DREAMWORLD)
            {
                return m_active && Game.isDreamworld;
            }
            else if (worldType == WorldType.REALWORLD)
            {
                return m_active && !Game.isDreamworld;
            }
            else
            {
                return m_active;
            }
        }
    }

    public WorldType switcher { get { return worldType; } }

	#region Serialization
	public override bool Serialize(ref SaveList data)
	{
		// Base data is written first and read first in Deserialize, so both must keep this order.
		var storage = new SerializationStorage();

		if (!base.Serialize(ref data))
		{
			return false;
		}

		storage.set("trapActive", m_active);

		if (!Serialization.Serialize( storage, ref data ))
		{
			return false;
		}
        
		return true;
	}


	public override bool Deserialize(ref SaveList data)
	{
		if (!base.Deserialize(ref data))
		{
			return false;
		}

		try
		{
			var storage = Serialization.Deserialize<SerializationStorage>(ref data);
			if (storage != null)
			{
				// A save without the key counts as active. TrapSetActive runs only on a change, so
				// an unchanged state does not respawn or fade FX.
				var active = storage.get("trapActive", true);

				if (m_active != active)
				{
					TrapSetActive(active);
				}
                
				return true;
			}
		}
		catch (System.Exception)
		{
			if (data.Count > 0)
				data.internalCounter++;
		}
		return false;
	}
	#endregion
}
