/*
 * Channels a moving blade strike for a fixed time. OnCast saves the caster's turn and move speeds,
 * boosts them, and blocks attacking and actor switching for player casters. Update counts the
 * channel time and calls DoDamage at each damage interval. Each strike picks a random nav-mesh
 * point near the caster, or, by chance, the point of a nearby enemy, and applies the target effect
 * in a sphere there. EndSkill restores the saved speeds, fades the caster FX and destroys the
 * skill object.
 */
using UnityEngine;

public class zaar_bladedancer_skill : SkillScript
{
	/// <summary>
	/// Seconds of channeling, counted in m_lifeTimeDuration.
	/// </summary>
	public float duration = 4.0f;
	/// <summary>
	/// A strike fires on the frame after the timer reaches this value. At 60 fps the timer reaches
	/// 0.33 after 20 frames and the strike lands on frame 21, so strikes come about 0.35 s apart.
	/// </summary>
	public float damageInterval = 0.33f;
	public float damageRadius = 1.5f;
	/// <summary>
	/// Its x and y are passed as the two distance arguments when a random strike point is picked
	/// around the caster.
	/// </summary>
	public Vector2 range;
	public float turnSpeed = 5.0f;
	public float moveSpeedMultiplier = 4.0f;
	/// <summary>
	/// Percent chance, out of 100, that a strike is aimed at a nearby enemy rather than a random
	/// point.
	/// </summary>
	public float chanceToHitEnemy = 30.0f;
	/// <summary>
	/// Sets the size of the overlap buffer, so it caps how many colliders one strike can hit.
	/// </summary>
	public int maxEnemiesHitPerStrike = 5;

	bool m_channeling = false;
	float m_damageIntervalTimer = 0.0f;
	PawnController m_caster;
	PlayerController m_casterPlayer;
	/// <summary>
	/// Replaced with a buffer of maxEnemiesHitPerStrike entries on every strike.
	/// </summary>
	Collider[] m_hitColliders = new Collider[10];
	FX m_skillFX;
	float m_lifeTimeDuration;

	/// <summary>
	/// Saved in OnCast so EndSkill can put them back.
	/// </summary>
	protected float m_origTurnSpeed;
	protected float m_origMoveSpeed;

	[Header("RPG Effect on target")]
	public RPGEffect effect; // effects only apply WHILE the target is in the fire so only put short duration or 0.25 sec loops type effects

	[Header("RPG Effect on self")]
	public RPGEffect selfEffect;
	[Header("On Caster attach FX")]
	public FX skillFX;
	[Header("On target hit FX")]
	public FX onHitFX;
	[Header("Area damage hit FX")]
	public FX areaDmgFX;

	public override bool OnCast(Actor caster, Transform target)
	{
		// The player cast is null for AI casters, and later code uses that to choose player or AI
		// behaviour.
		m_casterPlayer = caster as PlayerController;
		m_caster = caster as PawnController;

		m_channeling = true;
		m_damageIntervalTimer = 0.0f;

		m_lifeTimeDuration = 0.0f;

		if (m_casterPlayer)
		{
			Game.canSwitchActors = false;
			m_caster.canAttack = false;
		}

		// Move speed is multiplied rather than replaced: a base speed of 3 with multiplier 4 gives
		// 12 while channeling.
		m_origTurnSpeed = m_caster.turnSpeed;
		m_origMoveSpeed = m_caster.moveSpeed;

		m_caster.turnSpeed = turnSpeed;
		m_caster.moveSpeed = m_origMoveSpeed * moveSpeedMultiplier;
		m_caster.overrideMove = true;

		if (m_caster && selfEffect)
			m_caster.AddRPGEffect(selfEffect, m_caster.gameObject);

		if (skillFX != null && m_caster != null)
		{
			GameObject fxObj = FX.Spawn(skillFX, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter));
			m_skillFX = fxObj.GetComponent<FX>();
		}

		// Only AI casters are warped beside the target. Players keep moving under their own
		// control.
		if (parent.warpCasterToHit && m_casterPlayer == null && m_caster != null && target != null)
		{
			Actor actorToHit = null;
			actorToHit = target.gameObject.GetComponentInParent<Actor>();
			if (actorToHit != null)
			{
				// The two scaled radii are added so the caster lands at the target's edge instead
				// of inside it.
				float casterRadius = m_caster.agent.radius * m_caster.transform.localScale.x;
				float actorRadius = actorToHit.agentOrObstacleRadius * target.localScale.x;
				float combinedRange = casterRadius + actorRadius;

				Vector3 dirToFromHit = (m_caster.transform.position - target.position);
				dirToFromHit.y = 0.0f;
				dirToFromHit.Normalize();

				bool casterActive = m_caster.gameObject.activeSelf;

				// Warping fails on disabled throws exception, but we always want to try to warp regardless. 
				if (!casterActive)
					m_caster.gameObject.SetActive(true);

				// First try the side facing the caster. If the agent refuses, try the same
				// distance rotated 90, 180 and 270 degrees around the target, stopping at the
				// first success.
				if (m_caster.agent.Warp(target.position + (dirToFromHit * combinedRange)) == false)
				{
					// Try to warp around
					for (int i = 1; i < 4; i++)
					{
						if (m_caster.agent.Warp(target.position + (Quaternion.AngleAxis(90.0f * i, Vector3.up) * dirToFromHit * combinedRange)) == true)
						{
							break;
						}
					}
				}

				PawnController pawn = m_caster;
				if (pawn)
				{
					pawn.Face2DInstantly(Utils.DirectionTo(m_caster.transform.position, target.position));
				}

				// Return to the same activity state it was to not change anything about the caster. 
				if (!casterActive)
					m_caster.gameObject.SetActive(casterActive);
			}
		}

		return false;
	}

	/// <summary>
	/// Undoes OnCast's changes and destroys this skill object. Update calls it on death, on pause,
	/// or when the duration runs out.
	/// </summary>
	public void EndSkill()
	{
		m_channeling = false;

		if (m_skillFX != null)
			m_skillFX.FadeOut(FX.ComponentMask.All, 3.0f);

		if (m_casterPlayer != null)
		{
			Game.canSwitchActors = true;
		}

		if (m_caster)
		{
			m_caster.canAttack = true;
		}

		m_caster.turnSpeed = m_origTurnSpeed;
		m_caster.moveSpeed = m_origMoveSpeed;
		m_caster.overrideMove = false;

		Destroy(gameObject);
	}

	public void Update()
	{
		if (m_channeling == true)
		{
			if (m_caster.isDead == true)
			{
				EndSkill();
			}

			if (Game.Instance && Game.Instance.paused == true)
			{
				EndSkill();
			}

			if (m_casterPlayer != null)
			{
				// Without directional input, a player keeps facing forward. With gamepad direction
				// held, the player is driven forward at full speed.
				if (m_casterPlayer.IsControlDirection() == false)
				{
					m_casterPlayer.Face(m_caster.transform.forward);
				}
				else if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad && !Game.player.IsIgnoreInput() && !Script.cutscene.isCutscene)
				{
					m_casterPlayer.Move(1.0f);
				}

				// On keyboard and mouse, movement continues only while the input path's current
				// corner index is above zero.
				if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse && !Game.player.IsIgnoreInput() && !Script.cutscene.isCutscene)
				{
					if (m_casterPlayer.input.pathCurrentCorner > 0)
						m_casterPlayer.Move(1.0f);
				}
			}

			// AI casters keep chasing their current target during the channel.
			if (m_caster != null && m_caster.target != null && m_casterPlayer == null)
			{
				m_caster.MoveTo(m_caster.target.transform.position);
			}

			// With duration 4 and a strike every 21 frames at 60 fps, about 11 strikes fire before
			// EndSkill.
			if (m_lifeTimeDuration < duration)
			{
				m_lifeTimeDuration += Time.deltaTime;

				if (m_damageIntervalTimer < damageInterval)
				{
					m_damageIntervalTimer += Time.deltaTime;
				}
				else
				{
					DoDamage();
					m_damageIntervalTimer = 0.0f;
				}
			}
			else
			{
				EndSkill();
			}
		}
	}

	/// <summary>
	/// Returns the first match in the overlap's own order, with no distance comparison. A match is
	/// a live AI pawn, or a destroyable object that is not yet destroyed, within 2 units.
	/// </summary>
	Actor GetClosestEnemy()
	{
		Collider[] collidersOnTarget = Physics.OverlapSphere(m_caster.transform.position, 2f, m_caster.attackMask);

		for (int i = 0; i < collidersOnTarget.Length; i++)
		{
			AIController aiContr = collidersOnTarget[i].GetComponent<AIController>();
			if (aiContr && !aiContr.isDead)
			{
				if (aiContr && !aiContr.isDead)
				{
					// A summon counts only once it is fully summoned. Units that are not summons
					// always count.
					if (!aiContr.summons || (aiContr.summons && aiContr.summonState == AIController.SummonState.Summoned))
					{
						return aiContr;
					}
				}
			}
			else
			{
				ObjectController objCont = collidersOnTarget[i].GetComponent<ObjectController>();
				if (objCont && objCont.destroyable && !objCont.destroyed)
				{
					return objCont;
				}
			}

		}
		return null;
	}

	void DoDamage()
	{
		// By default the strike lands at a random point around the caster.
		Vector3 targetPos = UnityUtils.GetPointOnNavMeshOrEdge(m_caster.transform.position, range.x, range.y, 5);

		// With chanceToHitEnemy 30, a roll of 12.5 moves the strike onto a nearby enemy, while a
		// roll of 45 keeps the random point.
		if (Random.Range(0.0f, 100.0f) < chanceToHitEnemy)
		{
			Actor actor = GetClosestEnemy();
			if (actor)
			{
				// The 0 to 0.1 range keeps the point on the enemy while snapping it to the nav
				// mesh.
				targetPos = UnityUtils.GetPointOnNavMeshOrEdge(actor.transform.position, 0.0f, 0.1f, 5);
			}
		}

		if (areaDmgFX)
			FX.Spawn(areaDmgFX, targetPos, Quaternion.identity);

		int hits = 0;
		m_hitColliders = new Collider[maxEnemiesHitPerStrike];
		hits = Physics.OverlapSphereNonAlloc(targetPos, damageRadius, m_hitColliders, m_caster.attackMask);
		if (m_hitColliders != null)
		{
			for (int i = 0; i < hits; i++)
			{
				AIController contr = m_hitColliders[i].GetComponent<AIController>();
				PlayerController plyContr = m_hitColliders[i].GetComponent<PlayerController>();
				ObjectController objContr = m_hitColliders[i].GetComponent<ObjectController>();

				// An AI hit with an effect set takes the effect, then uses continue to skip the
				// player and object checks.
				if (contr && !contr.isDead)
				{
					if (!contr.summons || (contr.summons && contr.summonState == AIController.SummonState.Summoned))
					{
						if ((effect))
						{
							ApplyEffectAndFxOnHit(contr);
							continue;
						}
					}
				}

				// Living players, and destroyable objects not yet destroyed, take the same effect
				// and FX.
				if (plyContr && !plyContr.isDead)
				{
					ApplyEffectAndFxOnHit(plyContr);
				}
				else if (objContr && objContr.destroyable && !objContr.destroyed)
				{
					ApplyEffectAndFxOnHit(objContr);
				}
			}
		}
	}

	/// <summary>
	/// The caster is passed as the effect's source, and the hit FX spawns at the target's body
	/// center.
	/// </summary>
	void ApplyEffectAndFxOnHit(Actor hitActor)
	{
		hitActor.AddRPGEffect(effect, m_caster.gameObject);
		if (onHitFX)
		{
			FX.Spawn(onHitFX, hitActor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
		}
	}
}
