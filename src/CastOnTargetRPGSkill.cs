/*
 * Resolves where a targeted skill lands, spawns its initial FX there, applies its effects at that
 * spot either at once or after a delay, and then removes the skill. Cast picks the target from the
 * caster's own target, the passed target, the mouse position or a fallback point ahead of the
 * caster, and stores the result in m_skillPosition. ApplyEffectsAndRemove reads that position and
 * m_mainTarget to apply the main and bonus effects and to launch any chained skill.
 * RemoveFromScene also fades the collected initial FX when removeOnInitFXAfterDelay is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Skill that casts on another gameobject (usual other actor/aicontroller)
/// </summary>
[AddComponentMenu("Northwind Studio/RPG/Skills/Cast On Target Skill")]
public class CastOnTargetRPGSkill : ActiveRPGSkill
{
    [Header("Cast on Target")]
	public RPGEffect effect;                //Main effect
	[Tooltip("Additional effects applied on the target")]
	public List<RPGEffect> effectBonus;
    public bool onNavMesh = false;
    public bool useCasterTarget = true;
	public bool preferOnGround = true;
	[ShowWhen ("useCasterTarget")]
	public bool ignoreBirds = false;
    public bool ignoreTarget = false;
    [ShowWhen ("useCasterTarget")]
    public Actor.BodyMarker castOnTargetMarker = Actor.BodyMarker.Pivot;
    /// <summary>
    /// With no usable target, gamepad casts land fallbackRange ahead of the caster; the flag also
    /// decides whether initial FX spawn when there is no target.
    /// </summary>
    public bool fallback = true;
    public float fallbackRange = 1f;
    public Vector3 fallbackOffset = Vector3.zero;
    public float delay = 0f;
    /// <summary>
    /// Above zero, the main effect hits an area around the skill position; at zero or below, it
    /// goes only to the target's RPGActor.
    /// </summary>
    public float radius = 1f;
    [Tooltip("Skill to chain when this skill is successfully cast.")]
    public RPGSkill onCastChainedSkill;
    public bool sendForwardForChainedSkill = false;
    public bool spawnChainedOnSkillPos = false;
    public bool forwardOnInitFX = false;
    public bool removeOnInitFXAfterDelay = false;


    [Header("FX")]
	public List<AttachFx> onInit = new List <AttachFx>();

	/// <summary>
	/// When false, Cast still resolves the position and spawns initial FX, but applies no effects
	/// and does not remove the skill.
	/// </summary>
	protected bool m_doApplyEffects = true;
	protected Vector3 m_skillPosition;
	protected Transform m_mainTarget;
	protected Vector3 m_casterForwardOnCast;
	/// <summary>
	/// Only allocated when removeOnInitFXAfterDelay is set, so every Add is guarded by that same
	/// flag.
	/// </summary>
	protected List<GameObject> m_initFXs;

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();
	}

	public override void Preload()
	{
		base.Preload();

        if (onCastChainedSkill)
        {
            onCastChainedSkill.Preload();
        }
	}

	public override void InstantEffects(ref List<RPGEffect> list)
	{
		if (effect)
		{
			list.Add(effect);
			// Bonus effects are only listed when a main effect is set.
			for (int i = 0; i < effectBonus.Count; i++)
			{
				list.Add(effectBonus[i]);
			}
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
    public override bool Cast (Actor caster, Transform target)
	{
        // A skill without a caster removes itself and reports failure.
        if (!caster) {
			RemoveFromScene ();
			return false;
		}
		if (removeOnInitFXAfterDelay) {
			m_initFXs = new List<GameObject> ();
		}
		// The facing is captured now, so a delayed chained skill uses the direction from cast
		// time.
		m_casterForwardOnCast = caster.transform.forward;
		if (useCasterTarget)
        {
			m_mainTarget = null;
			PlayerController player = caster.GetComponent<PlayerController>();
			if (player) {
				// For players, the player's own target is used even when it is null; the passed
				// target is never used for them.
				m_mainTarget = player.target ? player.target.GetBodyMarker(castOnTargetMarker) : null;
			} else {
				AIController ai = caster.GetComponent<AIController>();
				if (ai && ai.target) {
					m_mainTarget = ai.target.GetBodyMarker(castOnTargetMarker);
				} else {
					m_mainTarget = target;
				}
			}

			if (ignoreBirds && m_mainTarget) {
				AIController bird = m_mainTarget.GetComponent<AIController> ();
				if (bird && bird.aiType == AIController.AIType.Bird) {
					m_mainTarget = null;
				}
			}
			if (m_mainTarget == null || ignoreTarget) {
				// With no target, a cast from any device other than a gamepad lands on the mouse
				// cast position.
				if (VInput.lastActiveDevice != VInput.InputDevice.Gamepad) {
					m_skillPosition = MouseCastPosition;
					m_previousCastPosition = m_skillPosition;
				} else {
					if (fallback) {
						// Example: a caster at (0,0,0) facing +Z with fallbackRange 2 gives
						// (0,1000,2); the downward ray against groundMask hitting at y 0.5 yields
						// (0,0.5,2), and fallbackOffset is added after any nav mesh snap.
						m_skillPosition = caster.transform.position + caster.transform.forward.normalized * fallbackRange;
						m_skillPosition.y += 1000f;
						RaycastHit hit1;
						if (preferOnGround && Physics.Raycast(m_skillPosition, Vector3.down, out hit1, Mathf.Infinity, Game.Instance.groundMask)) {
							m_skillPosition = hit1.point;
						} else {
							m_skillPosition.y -= 1000f;
						}
						UnityEngine.AI.NavMeshHit hit2;
						// Snaps to the nearest nav mesh point within 100 units on any area.
						if (onNavMesh && UnityEngine.AI.NavMesh.SamplePosition(m_skillPosition, out hit2, 100f, -1))
						{
							m_skillPosition = hit2.position;
						}
						m_skillPosition += fallbackOffset;
						// Repeated skills reuse the previous landing spot, and every branch
						// records m_previousCastPosition so the next repeat can find it.
						if (isRepeatedSkill && repeatPreviousPosition) {
							m_skillPosition = m_previousCastPosition;
						}
						m_previousCastPosition = m_skillPosition;
					} else {
						m_skillPosition = caster.transform.position;
						m_previousCastPosition = m_skillPosition;
					}
				}
				base.Cast(caster, null);
			} else if (m_mainTarget) {
				m_skillPosition = m_mainTarget.position;
				if (isRepeatedSkill && repeatPreviousPosition) {
					m_skillPosition = m_previousCastPosition;
				}
				m_previousCastPosition = m_skillPosition;
				base.Cast(caster, m_mainTarget);
			}
        }
        else
        {
			// Without the caster's target, the passed target is used, and with no target the
			// skill's own position is used.
			m_mainTarget = ignoreTarget ? null : target;
			m_skillPosition = m_mainTarget != null ? m_mainTarget.position : this.transform.position;
			 if (isRepeatedSkill && repeatPreviousPosition) {
				m_skillPosition = m_previousCastPosition;
			}
			m_previousCastPosition = m_skillPosition;
			base.Cast(caster, target);
        }

		// Initial FX attach to the target actor when there is one and it is not ignored; otherwise
		// they spawn at the skill position facing the caster's direction.
		if (m_mainTarget != null)
        {
            Actor targetActor = m_mainTarget.GetComponent<Actor>();
            if (m_mainTarget && targetActor && !ignoreTarget && !forwardOnInitFX) {
				FXOnInit (targetActor);
			} else {
				FXOnInit (m_skillPosition, m_skillPosition);
			}
        }
        else if (fallback)
        {
            if (!ignoreTarget)
            {
				if (forwardOnInitFX) {
					// The point is snapped to the nav mesh or its edge, then raised 0.3 units.
					FXOnInit (UnityUtils.GetPointOnNavMeshOrEdge (m_skillPosition, 0.05f, 0.1f) + new Vector3 (0f, 0.3f, 0f), m_skillPosition);
				} else {
					FXOnInit(UnityUtils.GetPointOnNavMeshOrEdge(m_skillPosition, 0.05f, 0.1f) + new Vector3(0f, 0.3f, 0f));
				}
            }
            else
            {
				FXOnInit(m_skillPosition, m_skillPosition);
            }
        }

		if (m_doApplyEffects) {
			if (delay <= 0f) {
				ApplyEffectsAndRemove ();
			} else {
				StartCoroutine(ApplyEffectsAndRemoveDelayed (delay));
			}
		}

        return true;
	}

    protected virtual void FXOnInit(Vector3 pos)
    {
		foreach (AttachFx afx in onInit) {
			GameObject fxGO = FX.Spawn(afx.fx, pos, Quaternion.identity);
			if (removeOnInitFXAfterDelay) {
				m_initFXs.Add (fxGO);
			}
		}
    }

	protected virtual void FXOnInit(Vector3 pos, Vector3 forward)
	{
		foreach (AttachFx afx in onInit) {
			// FX are oriented along the caster's current forward direction.
			GameObject fxGO = FX.Spawn(afx.fx, pos, Quaternion.LookRotation(this.m_caster.transform.forward, Vector3.up));
			if (removeOnInitFXAfterDelay) {
				m_initFXs.Add (fxGO);
			}
		}
	}

    protected virtual void FXOnInit (Actor target)
    {
        Transform attachT = target.transform;
        RPGActor actor = target.GetComponent<RPGActor>();

        foreach (AttachFx afx in onInit) {
            if (actor != null) {
                attachT = GetAttachTransform (actor, afx.attach);
            }

            // Only PawnController targets get attached FX, parented to the chosen attach transform
            // per afx.stay.
            if (target.GetComponent<PawnController>() && afx.fx != null)
            {
                GameObject fxGO = FX.Spawn(afx.fx, attachT, afx.stay, true);
				fxGO.transform.rotation = Quaternion.identity;
				if (removeOnInitFXAfterDelay) {
					m_initFXs.Add (fxGO);
				}
        	}
        }
    }

    protected virtual void ApplyEffectsAndRemove()
    {
        FXOnCast(m_skillPosition);

        if (radius > 0)
        {
            ApplyEffects(effect, m_skillPosition, radius);
        }
        else if (m_mainTarget != null && !ignoreTarget)
        {
            // Looks in parents first, then on the target itself.
            RPGActor rpgactor = m_mainTarget.GetComponentInParent<RPGActor>();
            if (!rpgactor) {
				rpgactor = m_mainTarget.GetComponent<RPGActor>();
			}
			if (rpgactor) {
				rpgactor.AddRPGEffect (effect, m_caster != null ? m_caster.gameObject : this.gameObject);
			}
        }

        if (onCastChainedSkill)
        {
            // The skill is moved to the resolved position before any chained skill is launched.
            base.transform.position = m_skillPosition;
            if (spawnChainedOnSkillPos)
            {
                CastChainedSkill(onCastChainedSkill, m_skillPosition, ignoreTarget ? null : m_mainTarget);
            }
            else if (sendForwardForChainedSkill)
            {
                CastChainedSkill(onCastChainedSkill, ignoreTarget ? null : m_mainTarget, m_casterForwardOnCast);
            }
            else
            {
                CastChainedSkill(onCastChainedSkill, ignoreTarget ? null : m_mainTarget);
            }
        }

        // Bonus effects always go through ApplyEffects with the same radius, whatever the main
        // effect's path.
        for (int i = 0; i < effectBonus.Count; i++)
        {
            ApplyEffects(effectBonus[i], m_skillPosition, radius);
        }

        RemoveFromScene();
    }

    protected IEnumerator ApplyEffectsAndRemoveDelayed(float delay)
    {
        // WaitForSeconds counts scaled game time.
        yield return new WaitForSeconds(delay);
        ApplyEffectsAndRemove();
    }

    protected void OnFinished(Projectile proj)
    {
        RemoveFromScene();
    }

    protected override void RemoveFromScene()
    {
		base.RemoveFromScene ();
		// Fades the initial FX collected in Cast over 3 seconds.
		if (removeOnInitFXAfterDelay) {
			foreach (GameObject go in m_initFXs) {
				FX fx = go.GetComponent<FX> ();
				fx.FadeOut (FX.ComponentMask.All, 3f);
			}
		}
    }

}
