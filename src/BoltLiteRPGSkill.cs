/*
 * Launches one pooled projectile from the skill or a caster body marker toward a target transform
 * or a random point inside a named nav mesh area, and keeps the skill alive until that projectile
 * hits or finishes. Cast works out the start point, direction and rotation, then spawns at once or
 * after delay seconds; m_delaying keeps Update from removing the skill during the wait.
 * _SpawnProjectile configures the target and mask and subscribes OnHit and OnFinished. Update
 * removes the skill when m_projectile is null with no spawn pending. OnFinished spawns FX and can
 * chain a follow-up skill, and RemoveFromScene unsubscribes from the projectile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NavMeshExtension;

/// <summary>
/// Skill that throws a projectile towards its target or a random point inside an area.
/// </summary>
[AddComponentMenu("Contoso/RPG/Skills/Bolt Lite Skill")]
public sealed class BoltLiteRPGSkill : ActiveRPGSkill {
	[Header("Bolt Lite")]
	[Tooltip("Effect applied on the target")]
	public RPGEffect effect;
	public Projectile projectile;

	public enum ThrowSource {
		Self,
		Caster
	}
	public ThrowSource throwOrigin;

	public HitSource hitSource = HitSource.Projectile;

	[ShowWhen("throwOrigin", ShowWhenAttribute.Condition.Equals, (int)ThrowSource.Caster)]
	public Actor.BodyMarker throwSource = Actor.BodyMarker.WeaponOffset;

	public enum ThrowTarget {
		Target,
		Area
	}
	public ThrowTarget throwTarget;
	[ShowWhen("throwTarget", ShowWhenAttribute.Condition.Equals, (int)ThrowTarget.Area)]
	public string throwArea = string.Empty;

	public float delay;

	[Tooltip("Skill to chain when this projectile finishes (hitting target / ending).")]
	[UnityEngine.Serialization.FormerlySerializedAs("onFinishedtSkill")]
	public RPGSkill onFinishedSkill;
	public FX onFinishedFX;

	/// <summary>
	/// Null until a projectile is spawned; Update removes the skill whenever it is null and no
	/// delayed spawn is pending.
	/// </summary>
	private Projectile m_projectile;
	private bool m_delaying;

	public override void Start() {
		base.Start();
		Utils.Assert(projectile, "No projectile defined for bolt skill!");
		// Fills the pool with 8 projectile instances up front.
		Lean.LeanPool.Preload(projectile, 8);
	}

	public override void Update() {
		base.Update();
		// Remove from scene if projectile has finished it's movement.
		if (m_projectile == null && !m_delaying) {
			RemoveFromScene();
		}
	}

	public override void InstantEffects(ref List<RPGEffect> list) {
		// Do not apply effects immediately.
	}

	public override bool Cast(Actor caster, Transform target) {		
		// Set positions and angles.
		Transform throwStartXform = (throwOrigin == ThrowSource.Caster) ? caster.GetBodyMarker(throwSource) : transform;
		Vector3 dstSource = throwStartXform.position;
		Vector3 dstDir = throwStartXform.forward.normalized;
		float distance = 0.0f;
		Transform xform = this.transform;
		xform.position = dstSource;
		Quaternion rotation = Quaternion.identity;
		if (target) {
			dstDir = target.position - dstSource;
			// distance holds the squared distance. Below 2 (about 1.41 units) the throw uses the
			// source's forward instead, e.g. a target 1 unit away gives 1 < 2.
			distance = dstDir.sqrMagnitude;
			if (distance < 2) {
				dstDir = throwStartXform.forward.normalized;
			} else {
				dstDir.Normalize();
			}
		} 
		// Guards LookRotation against a near-zero direction; rotation stays identity then.
		if (dstDir.sqrMagnitude > 0.00001f) {
			rotation = Quaternion.LookRotation(dstDir);
		}
		base.Cast(caster, xform);
		// Delay or spawn directly.
		if (delay <= 0) {
			_SpawnProjectile(projectile.gameObject, distance, dstDir, dstSource, rotation, caster, target);
		} else {
			m_delaying = true;
			// The coroutine reuses the position, direction and rotation computed now, not the
			// caster's later pose.
			StartCoroutine(_SpawnProjectileDelayed(delay, projectile.gameObject, distance, dstDir, dstSource, rotation, caster, target));
		}
		return true;
	}

	private System.Collections.IEnumerator _SpawnProjectileDelayed(float _delay, GameObject pgo, float distance, Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Transform target) {
		yield return new WaitForSeconds(_delay);
		_SpawnProjectile(projectile.gameObject, distance, dir, pos, rotation, caster, target);
		m_delaying = false;
	}

	private void _SpawnProjectile(GameObject pgo, float distance, Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Transform target) {
		FXOnCast(caster, transform);
		GameObject go = Lean.LeanPool.Spawn(pgo, pos, rotation);
		// The name shows prefab, caster and target in the scene hierarchy.
		go.name = string.Format("BoltProjectile ({0}) [by: {1}] [to: {2}]", pgo.name, caster ? caster.name : "<no caster>", target ? target.name : "<no target>");
		Projectile p = go.GetComponent<Projectile>();
		p.launchDirection = dir;

		switch (throwTarget) {
			case ThrowTarget.Target:
				if (target) {
					p.target = target;
					Actor targetActor = target.GetComponentInParent<Actor>();
					// Aims at an actor's body centre when the target belongs to an actor,
					// otherwise at the transform itself.
					p.targetPosition = targetActor != null ? targetActor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position : target.position;
					var aiController = targetActor as AIController;
					if (aiController != null && aiController.aiType == AIController.AIType.Bird) {
						var fp = p as ForwardProjectile;
						if (fp != null) {
							// For bird AI targets a ForwardProjectile gets copyTerrain turned off.
							fp.copyTerrain = false;
						}
					}
				}
				break;
			case ThrowTarget.Area:
				NavMeshObject navObj = NavMeshManager.Instance.GetObject(throwArea);
				if (navObj == null) {
					// An unknown area name removes the skill and launches nothing.
					RemoveFromScene();
					return;
				}
				Vector3 target_area = navObj.RandomPointInsidePreciseConvex2D(randomGenerator);
				p.targetPosition = target_area;
				break;
		}

		p.targetMask = AttackMask(caster);
		// Delegates are attached before Launch so callbacks raised during launch reach this skill.
		p.hitDelegate += OnHit;
		p.finishedDelegate += OnFinished;
		p.Launch(caster);
		m_projectile = p;
	}

	protected override void OnHit(Projectile proj, GameObject go) {
		base.OnHit(proj, go);
		if (effect) {
			// The Actor is looked up on the hit object first, then in its parents.
			Actor target = go.GetComponent<Actor>();
			if (!target) {
				target = go.GetComponentInParent<Actor>();
			}
			if (target) {
				Vector3 bodyTargetPosition = GetHitPoint(target, proj, hitSource, Actor.BodyMarker.BodyCenter);
				target.AddRPGEffect(effect, m_caster.gameObject, bodyTargetPosition, proj);
				// A non-passthrough projectile ends the skill on its first actor hit; a
				// passthrough one keeps it alive.
				if (!proj.passthrough) {
					RemoveFromScene();
				}
			}
		}
	}

	private void OnFinished(Projectile proj) {
		if (onFinishedFX) {
			FX.Spawn(onFinishedFX, proj.transform.position, Quaternion.identity);
		}
		if (onFinishedSkill) {
			// Cast chained skill (if any).
			CastChainedSkill(onFinishedSkill, proj.transform);
		}
		// A finished projectile always ends the skill.
		RemoveFromScene();
	}

	protected override void RemoveFromScene() {
		// Unsubscribing keeps a pooled projectile, once reused, from calling back into this
		// removed skill.
		if (m_projectile != null) {
			m_projectile.hitDelegate -= OnHit;
			m_projectile.finishedDelegate -= OnFinished;
		}
		base.RemoveFromScene();
	}
}
