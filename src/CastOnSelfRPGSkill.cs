/*
 * Applies an RPG effect to the casting actor, and optionally to other playable characters or to an
 * AI owner, then keeps the skill alive while the effect or a hit budget lasts. Cast adds the
 * effects and spawns FX. When hitCount is positive, it subscribes to the caster's damage-attempt
 * and death events, and each damage attempt uses up one hit and one orbiting FX. Update counts a
 * timer down from the effect duration and moves the orbs each frame. RemoveFromScene takes the
 * effects back off using the same flags Cast read, so those flags should not change while the
 * skill is live.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// RPG skills that cast effect on self
/// </summary>
[AddComponentMenu("Northwind Studio/RPG/Skills/Cast On Self Skill")]
public class CastOnSelfRPGSkill : ActiveRPGSkill
{
    [Header("Cast on Self")]
	public RPGEffect effect;				//RPG Effect, generally a status effect (eg. buff/debuff)
	public FX selfFX;
	[Tooltip("If caster is player apply to all players")]
	public bool applyOnAllPlayers = false;	//should we apply to all players? For multiplayer games
    /// <summary>
    /// When the caster is an AIController with an owner, the owner gets the effect and on-attack
    /// effects too, with the caster's GameObject as source.
    /// </summary>
    public bool applyOnAiOwner = false;
	public AttachFx persistentOnAllPlayersFXOnCast;

	#region Orb

	[Header ("Orbs")]
    public FX orbFX;

    /// <summary>
    /// Orb ranges: RandomHeightDistance draws each orb's value between x and y, while
    /// UniformDistanceCircle uses only x.
    /// </summary>
    public Vector2 orbDistance = Vector2.zero;
    public Vector2 orbHeight = Vector2.zero;
    /// <summary>
    /// Degrees added to an orb's angle each frame, scaled by Game.timeScale rather than by frame
    /// time.
    /// </summary>
    public Vector2 orbRotationSpeed = Vector2.one;
    public bool orbFaceCaster = false;

    [System.Serializable]
    public enum OrbRotationType
    {
        RandomHeightDistance,
        UniformDistanceCircle
    }

    public OrbRotationType orbType = OrbRotationType.RandomHeightDistance;
    public Actor.BodyMarker orbCenter = Actor.BodyMarker.BodyCenter;

    #endregion

    [Header("Hit counting")]
    public int hitCount = 0;
	/// <summary>
	/// When false, the caster's death ends the skill at once.
	/// </summary>
	public bool persistDeath = false;
    [Header ("Event Effects")]
    public List <RPGEffect> onAttackEffect = new List<RPGEffect> ();

	/// <summary>
	/// Per-orb state; because this is a struct, edits must be written back into m_orbFXs.
	/// </summary>
	protected struct OrbNode
	{
        public FX orb;
        public float distance;
		public float height;
		public float rotation;
		public float speed;
	}

	protected List<OrbNode> m_orbFXs = new List<OrbNode>();

	protected int m_hitsRemaining = 0;
    /// <summary>
    /// Seconds of effect left, set from the effect's real duration in Cast and lowered every
    /// Update.
    /// </summary>
    protected float m_hitsTimer;

	protected FX m_selfFX;

    public override void Update()
    {
        base.Update();

		// Example: a 5 second effect drives the timer below zero after about 5 seconds of capped
		// steps, and the skill is removed; effects with no positive duration never end through
		// this timer.
		m_hitsTimer -= Utils.deltaTimeCap;
        UpdateOrbFXs();

		RPGActor opActor = null;
		if (m_caster) {
			opActor = m_caster as RPGActor;
		}

        if (effect != null && effect.GetRealDuration (opActor) > 0f && m_hitsTimer < 0f) {
			RemoveFromScene ();
		}
    }

    public override void Preload()
    {
        base.Preload();
        // Pools exactly hitCount orb instances, the number InitOrbFXs spawns.
        if (orbFX && hitCount > 0)
        {
			Lean.LeanPool.Preload(orbFX.gameObject, hitCount);
        }
    }

    public override void InstantEffects(ref List<RPGEffect> list)
    {
        if (effect)
        {
            list.Add(effect);
        }
    }

    // -------------------------------------------------------------------------
    // Summary:
    //     Method that actually casts the skill using a chosen caster and target.
    //
    // Parameters:
    //   caster:
    //     The actor that will cast the spell.
    //   target:
    //     The target of the spell.
    //
    // Returns:
    //     True if the spell was succesfully cast.
    public override bool Cast(Actor caster, Transform target)
    {
        base.Cast(caster, target);

        FXOnCast(caster, target);

		if (applyOnAllPlayers && effect) {
			effect.allPuppetsAffected = true;
		}
        
        // Cast the effect.
		if (caster && effect) {
				
            caster.AddRPGEffect(effect, caster.gameObject);

            RPGActor acter = caster as RPGActor;
            AIController ai = caster as AIController;
			// A lingering self FX only makes sense for effects with a positive duration; instant
			// effects end the skill at the bottom of Cast.
			if (selfFX && effect.GetRealDuration (acter) > 0f) {
				m_selfFX = FX.Spawn (selfFX, caster.GetBodyMarker (orbCenter), true, true).GetComponent <FX>();
			}
			if (persistentOnAllPlayersFXOnCast.fx != null) {
                FX.Spawn(persistentOnAllPlayersFXOnCast.fx, GetAttachTransform(caster, persistentOnAllPlayersFXOnCast.attach).position, Quaternion.identity, GetAttachTransform(caster, persistentOnAllPlayersFXOnCast.attach));
			}

			if (acter) {
				// The timer is only started for RPGActor casters.
				m_hitsTimer = effect.GetRealDuration (acter);
				for (int i = 0; i < onAttackEffect.Count; i++) {
					(caster as RPGActor).AddOnAttackEffect(onAttackEffect[i]);
				}
            }

            PlayerController pc = caster as PlayerController;
            if (pc && applyOnAllPlayers)
            {
                foreach (PlayerController player in Game.playableActors)
                {
                    PlayerController pctmp = caster as PlayerController;
                    // The caster already received the effect above, so it is skipped here to avoid
                    // applying it twice.
                    if (pctmp && player && pctmp == player) {
						continue;
					}
                    player.AddRPGEffect(effect, player.gameObject);
                    for (int i = 0; i < onAttackEffect.Count; i++)
                    {
                        player.AddOnAttackEffect(onAttackEffect[i]);
                    }
                }
            }

            if (ai && applyOnAiOwner && ai.owner)
            {
                AIController aio = ai.owner;
                aio.AddRPGEffect(effect, caster.gameObject);
                if (onAttackEffect != null && onAttackEffect.Count > 0)
                {
                    for (int i = 0; i < onAttackEffect.Count; i++)
                    {
                        aio.AddOnAttackEffect(onAttackEffect[i]);
                    }
                }
            }
		}

		// if cast on self, apply orbs to multi-attack
		if (hitCount > 0) {
			// Hit mode: the budget is reset and both handlers are subscribed; RemoveFromScene
			// unsubscribes them again.
			m_hitsRemaining = hitCount;

            // subscribe to onAttack event
			caster.onDamageAttemptSource += OnDamageAttempt;
			caster.onDeathDelegate += OnDeath;

            if (orbFX)
            {
				InitOrbFXs (caster.GetBodyMarker (orbCenter));
            }
		} else {
			if (effect) {
				RPGActor castingActor = null;
				if (caster) {
					castingActor = caster as RPGActor;
				}

				// Without hit counting, an effect with zero or negative real duration ends the
				// skill right away, while a lasting effect waits for Update's timer.
				if (effect.GetRealDuration (castingActor) <= 0f) {
					RemoveFromScene ();
				}
			} else {
				RemoveFromScene ();
			}
		}

        return true;
    }

	protected void OnDamageAttempt (Actor source, float damage, GameObject damager, DamageConfig cfg)
	{
		// Every damage attempt by the caster uses up one hit and fades the oldest orb over 3
		// seconds; with hitCount 3, the third attempt reaches zero and removes the effect and the
		// skill.
		m_hitsRemaining--;

        if (m_orbFXs.Count > 0)
        {
            FX old =  m_orbFXs[0].orb;
            m_orbFXs.RemoveAt(0);
            old.FadeOut(FX.ComponentMask.All, 3f);
        }

        if (m_hitsRemaining <= 0) {
			m_caster.RemoveRPGEffect (effect, m_caster.gameObject);
			RemoveFromScene ();
		}
	}

	protected void OnDeath ()
	{
		if (!persistDeath) {
            m_hitsRemaining = 0;
			RemoveFromScene ();
		}
	}

	protected void OnFinished (Projectile proj)
	{
		RemoveFromScene ();
	}

    protected override void RemoveFromScene()
    {
		// Unsubscribing first means later damage attempts or a death no longer reach this skill
		// once it is removed.
		m_caster.onDamageAttemptSource -= OnDamageAttempt;
        m_caster.onDeathDelegate -= OnDeath;

        RemoveOrbFXs();

		m_caster.RemoveRPGEffect(effect, m_caster.gameObject);

		if (m_caster is RPGActor) {
			for (int i = 0; i < onAttackEffect.Count; i++) {
				(m_caster as RPGActor).RemoveOnAttackEffect(onAttackEffect[i]);
			}
		}

		// Mirrors the AI-owner branch of Cast, removing with the caster's GameObject as source,
		// the same source used when adding.
		AIController aiCaster = m_caster as AIController;
		if (aiCaster && applyOnAiOwner && aiCaster.owner) {
			aiCaster.owner.RemoveRPGEffect(effect, m_caster.gameObject);
			for (int i = 0; i < onAttackEffect.Count; i++) {
				aiCaster.owner.RemoveOnAttackEffect(onAttackEffect[i]);
			}
		}

        if (m_caster is PlayerController && applyOnAllPlayers)
        {
            foreach (PlayerController player in Game.playableActors)
            {
                player.RemoveRPGEffect(effect, player.gameObject);
                if (selfFX && effect.duration > 0f) {
                    if (m_selfFX) {
                        m_selfFX.FadeOut(FX.ComponentMask.All, 3f);
                    }
                    m_selfFX = FX.Spawn(selfFX, player.GetBodyMarker(orbCenter), true, true).GetComponent<FX>();
				}
                for (int i = 0; i < onAttackEffect.Count; i++)
                {
                    player.RemoveOnAttackEffect(onAttackEffect[i]);
                }
            }
        }

        if (m_selfFX) {
            m_selfFX.FadeOut(FX.ComponentMask.All, 3f);
		}
        base.RemoveFromScene();
    }

    /// <summary>
    /// b is the caster's body marker, used as the spawn parent of every orb.
    /// </summary>
    protected void InitOrbFXs(Transform b)
    {
        switch (orbType)
        {
            case OrbRotationType.RandomHeightDistance:
                for (int i = 0; i < hitCount; i++)
                {
                    OrbNode newOrb = new OrbNode();
                    newOrb.orb = FX.Spawn(orbFX, b, false, true).GetComponent<FX>();
                    newOrb.distance = randomGenerator.Range(orbDistance.x, orbDistance.y);
                    newOrb.height = randomGenerator.Range(orbHeight.x, orbHeight.y);
                    newOrb.rotation = randomGenerator.Range(0, 360);
                    newOrb.speed = randomGenerator.Range(orbRotationSpeed.x, orbRotationSpeed.y);
                    m_orbFXs.Add(newOrb);
                }
                break;
            case OrbRotationType.UniformDistanceCircle:
                for (int i = 0; i < hitCount; i++)
                {
                    OrbNode newOrb = new OrbNode();
                    newOrb.orb = FX.Spawn(orbFX, b, false, true).GetComponent<FX>();
                    newOrb.distance = orbDistance.x;
                    newOrb.height = orbHeight.x;
                    // Even spacing: with hitCount 4, the angles are 0, 90, 180 and 270 degrees.
                    newOrb.rotation = i*(360f/hitCount);
                    newOrb.speed = orbRotationSpeed.x;
                    m_orbFXs.Add(newOrb);
                }
                break;
        }

        // Places the orbs at once rather than leaving them at the marker until the next Update.
        UpdateOrbFXs();
    }

    protected void RemoveOrbFXs()
    {
        for (int i = 0; i < m_orbFXs.Count; i++)
        {
            m_orbFXs[i].orb.FadeOut(FX.ComponentMask.All, 3f);
        }
        m_orbFXs.Clear();
    }

    protected void UpdateOrbFXs()
    {
        switch (orbType)
        {
            case OrbRotationType.UniformDistanceCircle:
            case OrbRotationType.RandomHeightDistance:
                for (int i = 0; i < m_orbFXs.Count; i++)
                {
                    OrbNode node = m_orbFXs[i];
                    node.rotation += node.speed * Game.timeScale;
                    // Rotates Vector3.left about world up by the orb's angle: at 0 degrees the orb
                    // sits distance units along world -X, and at 90 degrees along world +Z; height
                    // is added to the centre's y.
                    Vector3 relativePos = Quaternion.AngleAxis(node.rotation, Vector3.up) * Vector3.left * node.distance;
                    Vector3 centerPos = m_caster.GetBodyMarker(orbCenter).position;
                    centerPos.y += node.height;
                    Vector3 finalPos = centerPos + relativePos;
                    node.orb.transform.position = finalPos;
                    if (orbFaceCaster)
                    {
                        node.orb.transform.LookAt(centerPos);
                    }
                    // Writes the modified struct copy back, or the angle would never advance.
                    m_orbFXs[i] = node;
                }
                break;
        }
    }
}
