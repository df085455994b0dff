using System;
using UnityEngine;
using LorvoZa.ImageEffects;
using UnityEngine.Serialization;

/// <summary>
/// Visual effect translator from LOGIC into GAME SIM SCENE.
/// Class deals particulary with appropriate onscreen fx spawning
/// when invoked by any event. Visual effect is described by its own type (e.g. freezing).
/// </summary>
[Serializable]
public class VisualEffect
{
	public VisualEffectType type;

    [Tooltip("Actor material overlay")]
	public Texture2D overlay;

	public SlotFx effect;
	[FormerlySerializedAs( "deathFx" )]
	public FX visualFx;
	[FormerlySerializedAs( "deathMaterial" )]
	public Material visualMaterial;
	public bool applyOverlay;
	public bool changeTexture;

	protected float m_timer; 		///< Overlay fade timer
	protected float m_activeTimer; 	///< Timer which is not reset while active
	protected FX m_fx;				///< Keep FX reference


	protected PawnController m_pawn;

    private const float fadeDuration = 2f;

	public VisualEffect() { }
	public VisualEffect( VisualEffect ve )
	{
		effect = ve.effect;
		visualFx = ve.visualFx;
		visualMaterial = ve.visualMaterial;
		overlay = ve.overlay;
		type = ve.type;
		applyOverlay = ve.applyOverlay;
		changeTexture = ve.changeTexture;
	}


    /// <summary>
    /// Initializes visual effects. Handled by PawnController class.
    /// </summary>
    /// <param name="pawn">Pawn for which this object is to be initialized.</param>
	public void Initialize( PawnController pawn )
	{
		this.m_pawn = pawn;

		// Callbacks
		pawn.onReviveDelegate += OnPawnRevive;
	}

    /// <summary>
    /// Spawns visual effects.
    /// </summary>
	public void SpawnEffects()
	{
		if ( effect.fx != null && m_pawn != null )
		{
			m_fx = FX.Spawn( effect.fx, m_pawn.GetBodyMarker( this.effect.marker ), effect.stay, true ).GetComponent<FX>();
		}

	}
	
	public void SpawnVisualEffects()
	{
		if ( m_pawn == null )
			return;

		if ( visualFx != null )
		{
			// Frozen visual fx is always spawned as non-staying, whatever effect.stay says.
			bool spawnStay = effect.stay;
			if ( type == VisualEffectType.Frozen )
				spawnStay = false;

			FX.Spawn( visualFx, m_pawn.GetBodyMarker( effect.marker ), spawnStay, true );
		}
			
		if ( visualMaterial != null )
			m_pawn.SetMaterialRecursive( visualMaterial, changeTexture );
	}
    

	public void Update()
	{
		if ( m_pawn == null )
			return;

		// Check if actor is NOT killed
		if ( m_pawn.isDead == false )
		{
		    // STANDARD OVERLAY ONLY EFFECTS
		    if ( m_pawn.HasVisualEffect( type ))
		    {
			    // Spawn effect
			    if (m_fx == null && effect != null && effect.fx != null)
			    {
				    // Spawned with stay forced on, so it lasts until Hide or revive removes it;
				    // the m_fx null check keeps it to one instance per effect.
				    m_fx = FX.Spawn( effect.fx, m_pawn.GetBodyMarker( effect.marker ), true, true ).GetComponent<FX>();
			    }
			    {
				    if (this.overlay != null)
                        m_pawn.SetOverlay(this.overlay, 1, false);
                }
		    }
		    else
		    {
			    this.UpdateVisualEffects();
		    }
        }
		else
		{
			// Once the pawn is dead, only Burning keeps its fx; every other type is hidden on the
			// first update after death.
			switch (this.type)
			{
				case VisualEffectType.Burning:
					// Keep burning fx attached to the ragdoll
					if ( m_pawn.IsRagdollEnabled() )
					{
						Transform ragdollCenter = m_pawn.GetBodyMarker( Actor.BodyMarker.RagdollCenter );
						// Reparenting keeps world position (second argument true), so the fire
						// follows the ragdoll instead of staying where the body fell.
						if ( ragdollCenter && m_fx && m_fx.transform.parent != ragdollCenter )
						{
							m_fx.transform.SetParent( ragdollCenter, true );
						}
					}
					break;
				default:
					// Remove on death
					this.Hide();
					break;
			}
		}
	}

	/// <summary>
	/// Hides visual effect.
	/// </summary>
	public void Hide()
	{
		if ( m_fx != null )
		{
			// Player can be deactivated. In this circumstance we remove fx completely. The reason for that is, that player respawn process is not as "natural"
			// as pawn destroying - we just activate player game object using SetActive(true) unlike using Instantiate(prefab..) method
			if ( m_pawn.gameObject.activeSelf == false )
            {
				m_fx.RemoveFromScene();
            }
			else
				m_fx.FadeOut( FX.ComponentMask.All, 3f );
			
			// Cleared in both branches so the next update can spawn a fresh fx instead of reusing
			// one that is fading out.
			m_fx = null;
		}
		// The overlay is cleared only if it is still this effect's texture, so a different
		// effect's overlay is left in place.
		if ( m_pawn != null && m_pawn.overlayTexture != null && m_pawn.overlayTexture == overlay )
		{
			m_pawn.SetOverlay( null, 0 );
		}
		m_timer = 0;
	}

    /// <summary>
    /// Sets visual effect's active state.
    /// </summary>
    /// <param name="active">Boolean state.</param>
	public void SetActive( bool active )
	{
		if ( m_fx != null )
		{
			m_fx.gameObject.SetActive( active );
		}
	}
	/// <summary>
	/// Callback - Called by Actor class when revived.
	/// </summary>
	protected void OnPawnRevive()
	{
		// Clears any overlay at all, not just this effect's own.
		m_pawn.SetOverlay( null, 0 );

		if ( m_fx != null )
		{
			m_fx.RemoveFromScene();
			m_fx = null;
		}
	}

    /// <summary>
    /// Updates visual effect.
    /// </summary>
    /// <param name="effectType">Visual effect type.</param>
	protected void UpdateVisualEffect(VisualEffectType effectType)
	{
		// Non-player pawns never get a post effect or an exposure overlay; they only auto-hide.
		bool isPlayer = ( m_pawn.type == Actor.ActorType.Player );

		// Post effect for player
		if ( isPlayer )
		{
			PlayerController player = m_pawn as PlayerController;

			this.UpdatePlayerPostEffect( player, effectType );
		}

		if ( isPlayer )
		{
			PlayerController player = m_pawn as PlayerController;

			if ( player.exposureVisualType == effectType )
			{
				{
					// The overlay ramps in over two seconds: m_timer 1s gives 0.5, and at the 2s
					// cap it reaches 1, then the 0.8 factor below limits players to 0.8.
					float ovrl = Mathf.Clamp01( m_timer * 0.5f );

					// Dumb players
					if ( isPlayer )
					{
						ovrl = ovrl * 0.8f;
					}

					player.SetOverlay( overlay, ovrl );

					// Spawn effect
					if ( m_fx == null && effect != null && effect.fx != null )
					{
						m_fx = FX.Spawn( effect.fx, player.GetBodyMarker( effect.marker ), true, true ).GetComponent<FX>();
					}

					m_timer += Time.deltaTime;

					if ( m_timer > fadeDuration )
					{
						m_timer = fadeDuration;
					}
				}
			}
			else if (player.exposureVisualType == VisualEffectType.None && player.exposureType == effectType)
			{
				float exposure = player.currentExposure;

				// Below 0.9 exposure the fx fades and the overlay counts down from its last timer
				// value to zero.
				if ( exposure < 9f / 10 )
				{
					if ( m_fx != null )
					{
						m_fx.FadeOut( FX.ComponentMask.All, 3f );
						m_fx = null;
					}

					if ( m_timer > 0 )
					{
						player.SetOverlay( overlay, Mathf.Clamp01( m_timer * 0.5f ) );
						m_timer -= Time.deltaTime;
						if ( m_timer <= 0 )
						{
							m_timer = 0;
						}
					}
					else
					{
						player.SetOverlay( overlay, 0 );
					}
				}
				else
				{
					// Rescales exposure 0.9..1 onto 0..1, e.g. exposure 0.95 gives overlay 0.5.
					float ovrl = ( exposure - 9f/10 ) / ( 1f - 9f/10 );

					player.SetOverlay( overlay, Mathf.Clamp01( ovrl ) );

					// Spawn effect
					if ( m_fx == null && effect != null && effect.fx != null )
					{
						m_fx = FX.Spawn( effect.fx, player.GetBodyMarker( effect.marker ), true, true ).GetComponent<FX>();
					}
				}
			}
			else
            {
				this.UpdateAutoHide();
            }
		}
		else
		{
			this.UpdateAutoHide();
		}
	}

	/// <summary>
	/// Updates visual effect based on its type.
	/// </summary>
	protected void UpdateVisualEffects()
	{
		// Invisible and Ghost do nothing here, so they also never auto-hide through this
		// path.
		switch ( type )
		{
			case VisualEffectType.Raging:
				UpdateRage();
				break;
			case VisualEffectType.Stunned:
				UpdateStunned();
				break;
			case VisualEffectType.Invisible:
				break;
			case VisualEffectType.Ghost:
				break;
			case VisualEffectType.Frozen:
			case VisualEffectType.Burning:
			case VisualEffectType.Lightning:
			case VisualEffectType.Poison:
			case VisualEffectType.Dark:
			case VisualEffectType.Buff_Ice:
			case VisualEffectType.Buff_Lightning:
			case VisualEffectType.Buff_fire:
				UpdateVisualEffect(type);
				break;
			default:
				UpdateAutoHide();
				break;
		}	
	}

	/// <summary>
	/// Updates player post effect based on given effect type.
	/// </summary>
	/// <param name="player">Player whose the post effect should be updated.</param>
	/// <param name="effectType">Effect type.</param>
	protected void UpdatePlayerPostEffect( PlayerController player, VisualEffectType effectType )
	{
		if ( player.exposureType == effectType )
		{
			// Exposure 0.5..1 maps to strength 0..1, e.g. 0.75 gives 0.5; rage then scales it
			// down, and full rage removes it.
			float factor = Mathf.Clamp01( (player.currentExposure - 0.5f) * 2f );
			if ( player.isRaging )
			{
				factor *= 1 - Mathf.Clamp01( player.rageFactor );
			}
			PostFX.SetEffectStrength( effectType, factor );
		}
		else
		{
			PostFX.SetEffectStrength( effectType, 0 );
		}
	}

	/// <summary>
	/// Updates rage.
	/// </summary>
	protected void UpdateRage()
	{
		if ( m_pawn.isRaging )
		{
			float timer = Mathf.Clamp01( m_timer * 2 );
			float time = m_activeTimer;
			float frequency = 3.5f;
			// A sum of sines makes an irregular pulse; the next line remaps it around 0.5 so the
			// overlay never sits flat.
			float pulsing =
				0.14f - Mathf.Sin(time*frequency)*Mathf.Sin(time*2*frequency)*Mathf.Cos(time*3*frequency) * 1.15f;
			pulsing = 0.5f + pulsing * 0.5f;
			// Adding 0.8 means even zero rage gives 80% overlay strength.
			float rageFactor = Mathf.Clamp01( m_pawn.rageFactor + 0.8f );
			float ovrl = (timer) * rageFactor * pulsing;
			m_pawn.SetOverlay( overlay, ovrl );

			// Spawn effect
			if ( m_fx == null && effect != null && effect.fx != null )
			{
				m_fx = FX.Spawn( effect.fx, m_pawn.GetBodyMarker( effect.marker ), true, true ).GetComponent<FX>();
			}
			m_timer += Time.deltaTime;

			// The fade-in timer is capped at 0.5s, which is where timer*2 reaches full strength.
			if ( m_timer > 0.5f )
			{
				m_timer = 0.5f;
			}
				
			m_activeTimer += Time.deltaTime;
		}
		else
		{
			if ( m_fx != null )
			{
				m_fx.FadeOut( FX.ComponentMask.All, 3f );
				m_fx = null;

				// The overlay is reset only while an fx exists, so a rage that never spawned fx
				// leaves its overlay as it was.
				m_pawn.SetOverlay( overlay, 0 );
			}
		}
	}

	/// <summary>
	/// Updates the stunned state.
	/// </summary>
	protected void UpdateStunned()
	{
		if ( !m_pawn.HasVisualEffect( VisualEffectType.Stunned ) )
		{
			this.Hide();
		}
	}

	/// <summary>
	/// Updates the burning state.
	/// </summary>
	protected void UpdateBurning()
	{
		if ( m_pawn.HasVisualEffect( VisualEffectType.Burning ) == false )
		{
			this.Hide();
		}
	}

	/// <summary>
	/// Updates the feared state.
	/// </summary>
	protected void UpdateFeared()
	{
		if ( m_pawn.HasVisualEffect( VisualEffectType.Feared ) == false )
		{
			this.Hide();
		}
	}

	protected void UpdateAutoHide()
	{
		if ( m_pawn.HasVisualEffect( type ) == false )
			this.Hide();
	}
}
