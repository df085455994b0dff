/*
 * Fires one main projectile plus any bonus projectiles from the caster, aims them at the target's
 * body marker or at a point ahead of the caster, and applies the effects to actors they hit. Cast
 * finds the launch position and rotation, and _SpawnProjectile sets up and launches each pooled
 * projectile. The skill hooks OnHit and OnFinished onto every projectile and keeps it in
 * m_projectiles. _RemoveAndCheck drops a projectile from that list when it finishes or stops on a
 * hit. Update removes the skill once no live projectile is left, or while the list has not been
 * made yet.
 */
using Lean;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[AddComponentMenu("LorvoZa/RPG/Skills/Bolt Skill")]
public sealed class BoltRPGSkill : ActiveRPGSkill
{
	public enum AxisLocking
	{
		NoLocking,
		ForwardForGroundTarget
	}

	[Header("Bolt")]
	[Tooltip("Effect applied on the target")]
	public RPGEffect effect;
	[Tooltip("Additional effects applied on the target")]
	public List<RPGEffect> effectBonus;
	public Projectile projectile;
	public Projectile[] projectileBonus;
	public bool sendProjectilesCountInfo;
	public AxisLocking axisLock = AxisLocking.NoLocking;
	public float forwardOffset = 0;
	public FX onThrowFX;
	public bool identityRotationThrowFX;
	public HitSource hitSource = HitSource.Projectile;
	public bool throwFromSource = false;
	[ShowWhen("throwFromSource")]
	public Actor.BodyMarker throwSource = Actor.BodyMarker.WeaponOffset;
	[ShowWhen("throwFromSource")]
	public bool throwFromGround = false;
	[ShowWhen("throwFromGround")]
	public bool removeIfNotOnNavMesh = false;
	[Tooltip("When checked, spawned projectile will be parented to caster")]
	public bool attachProjectileToCaster = false;
	[ShowWhen("attachProjectileToCaster")]
	public Actor.BodyMarker attachBodyMarker = Actor.BodyMarker.Pivot;
	[Tooltip("If this skill should hit objects only once")]
	public bool hitOnlyOnce;
	public bool dontShootAtTarget = false;
	public bool ignoreBirds = false;
	public Vector2 distancePrecision = new Vector2(0f, 0f);
	public Actor.BodyMarker aimAtMarker = Actor.BodyMarker.BodyCenter;
	public float noTargetPosOffset = 0f;
	public float noTargetPosYOffset = 0f;
	public bool predictTargetPosition;
	public float predictionNavSearchRadius = 0.5f;
	[Tooltip("Will set the origin to target's position, rather than caster's source - does not affect the starting position, will affect OnCast FX's position")]
	public bool castOnTargetTransform;

	/// <summary>
	/// Built fresh by each Cast. It holds the projectiles still hooked to OnHit and OnFinished, and
	/// it decides when the skill ends.
	/// </summary>
	private List<Projectile> m_projectiles;
	/// <summary>
	/// Exists only when hitOnlyOnce was set at Start. It collects the objects already hit so that
	/// later hits on them are dropped, and it is emptied at the end of each Cast.
	/// </summary>
	private HashSet<GameObject> m_ignoreObjects;


	// Use this for initialization
	public override void Start()
	{
		base.Start();
		Utils.Assert(projectile, "No projectile defined for bolt skill!");
		LeanPool.Preload(projectile, 8);

		if (hitOnlyOnce)
		{
			m_ignoreObjects = new HashSet<GameObject>();
		}
	}

	// Update is called once per frame
	public override void Update()
	{
		base.Update();
		// A null entry counts as gone, so the skill ends as soon as every entry is null or the
		// list is empty.
		if (m_projectiles != null)
		{
			var finished = true;
			for (var i = 0; i < m_projectiles.Count; i++)
			{
				if (m_projectiles[i] != null)
				{
					finished = false;
					break;
				}
			}
			if (finished)
				RemoveFromScene();
		}
		else
			RemoveFromScene();
	}

	public override void Preload()
	{
		base.Preload();
		if (projectile)
			projectile.Preload();
	}

	public override void InstantEffects(ref List<RPGEffect> list)
	{
	}

	public override bool Cast(Actor caster, Transform target)
	{
		var source = throwFromSource ? caster.GetBodyMarker(throwSource) : transform;
		var pos = source.position;
		var dir = source.forward.normalized;
		float distance = 0;

		// forwardOffset moves the start point along the source's forward direction before any
		// ground snapping.
		pos += dir * forwardOffset;

		if (throwFromGround)
		{
			// The point is raised one unit so the downward ray still finds the ground when the
			// source sits on it or slightly below it.
			pos += Vector3.up;

			RaycastHit hit;
			if (Physics.Raycast(pos, Vector3.down, out hit, Mathf.Infinity, Game.Instance.groundMask))
			{
				pos = hit.point;
			}
			else if (removeIfNotOnNavMesh)
			{
				RemoveFromScene();
				return false;
			}

			NavMeshHit navHit;
			// The sample searches within one unit of the ground point. With removeIfNotOnNavMesh
			// set, failing either the ground ray or the NavMesh sample cancels the cast and
			// removes the skill.
			if (NavMesh.SamplePosition(pos, out navHit, 1f, NavMesh.AllAreas))
			{
				pos = navHit.position;
			}
			else if (removeIfNotOnNavMesh)
			{
				RemoveFromScene();
				return false;
			}
		}

		transform.position = pos;


		var rotation = Quaternion.identity;
		if (target)
		{
			dir = target.position - pos;
			// This is the squared distance. It is compared against 2 * 2 here, and
			// _SpawnProjectile uses it to scale the aim spread. A target 1.5 units away gives
			// 2.25, which is under 4, so the projectile goes straight along the source's forward
			// direction.
			distance = dir.sqrMagnitude;
			if (distance < 2 * 2)
				dir = source.forward.normalized;
			else
				dir.Normalize();
			switch (axisLock)
			{
				// Bird AI targets keep the full 3D direction. Every other target, including one
				// with no AIController, gets a direction flattened onto the horizontal plane.
				case AxisLocking.ForwardForGroundTarget:
					var aic = target.GetComponentInParent<AIController>();
					if (aic)
					{
						if (aic.aiType != AIController.AIType.Bird)
							dir = Vector3.ProjectOnPlane(dir, Vector3.up);
					}
					else
						dir = Vector3.ProjectOnPlane(dir, Vector3.up);
					break;
			}
		}
		if (dontShootAtTarget)
			dir = source.forward.normalized;
		// A near-zero direction keeps the identity rotation, because LookRotation cannot work with
		// a zero vector. An example is a target straight above the launch point once its direction
		// is flattened.
		if (dir.sqrMagnitude > 0.00001f)
			rotation = Quaternion.LookRotation(dir);

		// castOnTargetTransform only changes where the cast logic and cast FX are placed. The
		// projectiles still start at pos.
		if (target && castOnTargetTransform)
		{
			base.Cast(caster, target);
			FXOnCast(caster, target);
		}
		else
		{
			base.Cast(caster, transform);
			FXOnCast(caster, transform);
		}

		if (onThrowFX)
			FX.Spawn(onThrowFX, pos, identityRotationThrowFX ? Quaternion.identity : rotation);

		m_projectiles = new List<Projectile>(1 + projectileBonus.Length);
		// Indices run from 0 for the main projectile to the bonus count for the last bonus, and
		// every projectile gets the same total. With two bonus projectiles the indices are 0, 1
		// and 2, and the count is 3.
		if (sendProjectilesCountInfo)
		{
			_SpawnProjectile(projectile.gameObject, distance, dir, pos, rotation, caster, target, 0, 1 + projectileBonus.Length);
			for (int i = 0; i < projectileBonus.Length; i++)
			{
				_SpawnProjectile(projectileBonus[i].gameObject, distance, dir, pos, rotation, caster, target, i + 1, 1 + projectileBonus.Length);
			}
		}
		else
		{
			_SpawnProjectile(projectile.gameObject, distance, dir, pos, rotation, caster, target);
			foreach (Projectile proj in projectileBonus)
				_SpawnProjectile(proj.gameObject, distance, dir, pos, rotation, caster, target);
		}

		if (m_ignoreObjects != null)
		{
			m_ignoreObjects.Clear();
		}

		return true;
	}

	/// <summary>
	/// The index and count default to -1, and in that case the projectile's own projectileIndex and
	/// projectilesCount are left as they are.
	/// </summary>
	void _SpawnProjectile(GameObject pgo, float distance, Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Transform target, int projectileIndex = -1, int projectilesCount = -1)
	{
		var go = LeanPool.Spawn(pgo, pos, rotation);
		go.name = string.Format("BoltProjectile ({0}) [by: {1}] [to: {2}]", pgo.name, caster ? caster.name : "<no caster>", target ? target.name : "<no target>");

		Projectile proj = go.GetComponent<Projectile>();

		// A projectile attached to the caster is re-parented to the body marker. It is pushed
		// forwardOffset along the marker's local forward and takes the marker's rotation, which
		// replaces the spawn rotation.
		if (attachProjectileToCaster)
		{
			proj.transform.parent = caster.GetBodyMarker(attachBodyMarker);
			proj.transform.localPosition += Vector3.forward * forwardOffset;
			proj.transform.localRotation = Quaternion.identity;
		}

		proj.target = target;
		proj.launchDirection = dir;

		if (projectileIndex != -1 && projectilesCount != -1)
		{
			proj.projectileIndex = projectileIndex;
			proj.projectilesCount = projectilesCount;
		}

		if (target)
		{
			var actor = target.GetComponentInParent<Actor>();
			// The aim point is the actor's aimAtMarker when the target belongs to an actor, and
			// otherwise the target transform's position.
			proj.targetPosition = actor ? actor.GetBodyMarker(aimAtMarker).position : target.position;

			if (predictTargetPosition && actor)
			{
				proj.targetPosition = CalculateTargetLocation(actor, proj);
			}

			// The spread grows with the squared distance over the squared maximum cast range. With
			// a squared distance of 25, castRange.y of 10 and a precision of (1, 2), the step
			// falls between 0.25 and 0.5 units. The aim point then moves by that step in a random
			// horizontal direction.
			if (distancePrecision.x > 0 || distancePrecision.y > 0)
			{
				var step = distance / (castRange.y * castRange.y) * randomGenerator.Range(distancePrecision.x, distancePrecision.y);
				proj.targetPosition += Quaternion.AngleAxis(randomGenerator.Range(0, 360), Vector3.up) * Vector3.left * step;
			}

			var aic = actor as AIController;
			// Projectiles aimed at birds do not copy the terrain, so they can follow a flying
			// target.
			if (aic && aic.aiType == AIController.AIType.Bird)
			{
				var pfp = proj as ForwardProjectile;
				if (pfp)
					pfp.copyTerrain = false;
			}

		}
		else
		{

			// With no target, the projectile aims noTargetPosOffset ahead along the caster's
			// facing from its own spawn point, then moves up by noTargetPosYOffset.
			Vector3 targetPos = proj.transform.position;
			targetPos += caster.transform.forward * noTargetPosOffset;
			proj.targetPosition = targetPos;
			proj.targetPosition.y += noTargetPosYOffset;
		}
		proj.targetMask = AttackMask(caster);

		// The handlers are hooked before Launch, so a hit or finish during launch still reaches
		// this skill.
		proj.hitDelegate += OnHit;
		proj.finishedDelegate += OnFinished;

		proj.Launch(caster);

		m_projectiles.Add(proj);
	}

	protected override void OnHit(Projectile proj, GameObject go)
	{
		// Objects already hit, and birds when ignoreBirds is set, return before base.OnHit, so
		// they get no base handling and no effects. The bird check reads the AIController on the
		// hit object itself, not on its parents.
		if (m_ignoreObjects != null && m_ignoreObjects.Contains(go))
		{
			return;
		}
		else if(ignoreBirds)
		{
			// Do not allow flying enemies to be hit by this bolt.
			var aic = go.GetComponent<AIController>();
			if(aic != null && aic.aiType == AIController.AIType.Bird)
				return;
		}

		base.OnHit(proj, go);

		if (hitOnlyOnce)
		{
			m_ignoreObjects.Add(go);
		}

		if (effect)
		{
			var actor = go.GetComponent<Actor>();
			if (!actor)
			{
				actor = go.GetComponentInParent<Actor>();
			}

			if (!actor)
				return;

			// Both the main effect and every bonus effect use one hit point, chosen by hitSource
			// and falling back to the actor's body center.
			var hitPoint = GetHitPoint(actor, proj, hitSource, Actor.BodyMarker.BodyCenter);
			actor.AddRPGEffect(effect, m_caster.gameObject, hitPoint, proj);
			for (int i = 0; i < effectBonus.Count; i++)
			{
				actor.AddRPGEffect(effectBonus[i], m_caster.gameObject, hitPoint, proj);
			}

			// Only a projectile that hits an actor while an effect is set gets untracked here, and
			// only when it is not passthrough. Any other projectile stays tracked until its
			// finished callback fires.
			if (!proj.passthrough)
				_RemoveAndCheck(proj);
		}
	}

	void OnFinished(Projectile proj)
	{
		_RemoveAndCheck(proj);
	}

	/// <summary>
	/// Every projectile still tracked is unhooked before the base removal, so late hits or finishes
	/// no longer call back into this skill.
	/// </summary>
	protected override void RemoveFromScene()
	{
		if (m_projectiles != null)
			foreach (var proj in m_projectiles)
			{
				proj.hitDelegate -= OnHit;
				proj.finishedDelegate -= OnFinished;
			}
		base.RemoveFromScene();
	}

	private void _RemoveAndCheck(Projectile proj)
	{
		// The Contains check makes a second call for the same projectile do nothing, for example a
		// finish that comes after a hit already removed it.
		if (!m_projectiles.Contains(proj))
			return;
		proj.hitDelegate -= OnHit;
		proj.finishedDelegate -= OnFinished;
		m_projectiles.Remove(proj);
		if (m_projectiles.Count == 0)
			RemoveFromScene();
	}

	private Vector3 CalculateTargetLocation(Actor a, Projectile proj)
	{
		// The test reads the main projectile prefab, so bonus projectiles follow its type and
		// targeting mode. Only a ballistic projectile that throws to its target gets a predicted
		// position.
		if (!(projectile is BallisticProjectile))
			return proj.targetPosition;
		if ((projectile as BallisticProjectile).targetingType != BallisticProjectile.TargetingType.ThrowToTarget)
			return proj.targetPosition;

		var pos = proj.targetPosition;
		// Target is an Actor with an agent at hand. Let's predict where the actor will end up based on projectile speed.
		if (a.agent && a.agent.isActiveAndEnabled)
		{
			// The probe point is where the agent would be after one second at its current
			// velocity. If that point has no NavMesh within predictionNavSearchRadius, the
			// prediction is dropped.
			pos = pos + a.agent.velocity;
			NavMeshHit hit;
			if (!NavMesh.SamplePosition(pos, out hit, predictionNavSearchRadius, NavMesh.AllAreas))
			{
				pos = proj.targetPosition;
			}
			else
			{
				var distVec = pos - transform.position;
				distVec.y = 0;
				// Flight time is the horizontal distance from this skill to the probe point
				// divided by ten times the speed, and the tiny epsilon avoids dividing by zero.
				// Take an aim point of (10,0,0), a velocity of (2,0,0), the skill at the origin
				// and a speed of 1. The probe point is (12,0,0), the time is about 1.2, and the
				// result is about (12.4,0,0).
				var projTime = Mathf.Abs(distVec.magnitude) / (proj.speed * 10f + 0.0001f); // Add epsilon in case speed is zero.
				pos = pos - a.agent.velocity;
				pos = pos + a.agent.velocity * projTime;
			}
		}
		return pos;
	}

}
