/*
 * Fires a projectile that applies one effect on its first hit, then latches onto the actor it
 * struck and applies a second effect to anything it hits afterwards. OnCast launches it through
 * ShootProjectileMain and _SpawnProjectile. OnFirstHit swaps itself for OnSecondHit and hands the
 * projectile to Update, which pins it to the victim's body centre each frame. Update stops and
 * destroys this skill object when the victim dies, the projectile's lifetime runs out or the
 * projectile is gone.
 */
using UnityEngine;
using Lean;

public class urshak_living_projectile_skill : SkillScript
{
	[Header("Main projectile")]
	public Projectile projectileMain;
	
	[Header("First hit RPG Effect")]
	public RPGEffect firstHitEffect;

	[Header("Second hit RPG Effect")]
	public RPGEffect secondHitEffect;

	public FX		onHitFx;

	private Actor	m_caster;
	private Vector3 m_hitExploPlace;
	/// <summary>
	/// Set by OnFirstHit. While true, Update keeps the projectile on m_firstHitActor.
	/// </summary>
	private bool	m_updateProjectile;
	private Projectile m_projectile;
	private Actor m_firstHitActor;


	public override bool OnCast(Actor caster, Transform target)
	{
		m_updateProjectile = false;
		
		m_caster = caster;

		ShootProjectileMain(caster, target);

		return false;
	}

	public void Update()
	{
		if (m_updateProjectile)
		{
			if (m_projectile && m_projectile.time < m_projectile.lifeTime && m_firstHitActor != null)
			{
				// Each frame, speed is zeroed and the position copied, so the projectile rides
				// with the victim instead of flying on.
				m_projectile.speed = 0;
				m_projectile.transform.position = m_firstHitActor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;

				if (m_firstHitActor.isDead)
				{
					m_projectile.End(m_projectile.transform.position);
					m_updateProjectile = false;
					Destroy(gameObject);
				}
			}
			else
			{
				// This branch is also reached when the first hit had no Actor, since
				// m_firstHitActor is then null.
				m_updateProjectile = false;
				Destroy(gameObject);
				return;
			}
		}
	}

	public LayerMask AttackMask(Actor caster)
	{
		// A non-zero override mask wins. Otherwise the caster's mask is used, or no layers when
		// there is no caster.
		return parent.overrideAttack.value != 0 ? parent.overrideAttack : caster != null ? caster.attackMask : 0;
	}

	private void ShootProjectileMain(Actor caster, Transform target)
	{
		var myTransform = transform;
		var position = myTransform.position;
		var direction = myTransform.forward.normalized;
		float distance = 0.0f;

		transform.position = position;


		var rotation = Quaternion.identity;
		if (target)
		{
			direction = target.position - position;
			// distance holds the squared length, so a target closer than about 1.41 units (squared
			// length 2) falls back to the forward direction.
			distance = direction.sqrMagnitude;
			if (distance < 2)
			{
				direction = myTransform.forward.normalized;
			}
			else { 
				direction.Normalize(); 
			}
		}
		// LookRotation needs a non-zero direction, so for a zero direction the rotation stays at
		// identity.
		if (direction.sqrMagnitude > 0.00001f)
		{
			rotation = Quaternion.LookRotation(direction);
		}

		_SpawnProjectile(projectileMain.gameObject, distance, direction, position, rotation, caster, target);
	}

	private void _SpawnProjectile(GameObject pgo, float distance,
		 Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Transform target)
	{
		var projGo = LeanPool.Spawn(pgo, pos, rotation);
		projGo.name = string.Format("BoltProjectile ({0}) [by: {1}] [to: {2}]", pgo.name,
			caster ? caster.name : "<no caster>", target ? target.name : "<no target>");
		var proj = projGo.GetComponent<Projectile>();

		// target (completes target information, direction, rotation, etc)
		proj.target = target;
		proj.launchDirection = dir;
		proj.speed = proj.originalSpeed;
		if (target)
		{
			var act = target.GetComponentInParent<Actor>();
			// Aims at the actor's body centre when the target belongs to an actor, and otherwise
			// at the target transform itself.
			proj.targetPosition = (act != null) ? act.GetBodyMarker(Actor.BodyMarker.BodyCenter).position : target.position;

			// Make birds always hoover above the ground
			var pawn = act as AIController;
			if (pawn != null && pawn.aiType == AIController.AIType.Bird)
			{
				var fpo = proj as ForwardProjectile;
				if (fpo != null)
				{
					fpo.copyTerrain = false;
				}
			}
		}
		else
		{
			var tp = proj.transform.position;
			// Without a target, the projectile aims at its own spawn point.
			proj.targetPosition = tp;
		}
		proj.targetMask = AttackMask(caster);

		//First hit on enemy
		proj.hitDelegate += OnFirstHit;
		proj.Launch(caster);
	}

	protected void OnFirstHit(Projectile proj, GameObject go)
	{
		Actor first_Hit_Actor = go.GetComponent<Actor>();
		bool can_end = true;

		if (first_Hit_Actor)
		{
			first_Hit_Actor.AddRPGEffect(firstHitEffect, m_caster == null ? gameObject : m_caster.gameObject, proj.transform.position, proj);
			m_hitExploPlace = first_Hit_Actor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;

			if (onHitFx)
			{
				var fx_instance = FX.Spawn(onHitFx, m_hitExploPlace, Quaternion.identity).GetComponent<FX>();
			}

			// If the first effect killed the actor, the projectile ends where it is and this
			// object is destroyed without a second phase.
			if (first_Hit_Actor.isDead)
			{
				can_end = false;
				proj.End(proj.transform.position);
				Destroy(gameObject);
				return;
			}
		}
		
		if (can_end)
		{
			// After the swap, every later hit goes to OnSecondHit.
			proj.hitDelegate -= OnFirstHit;
			proj.hitDelegate += OnSecondHit;

			m_updateProjectile = true;
			m_projectile = proj;
			m_firstHitActor = first_Hit_Actor;
			proj.speed = 0;
		}
	}

	protected void OnSecondHit(Projectile proj, GameObject go)
	{

		Actor first_Hit_Actor = go.GetComponent<Actor>();

		if (first_Hit_Actor)
		{
			// The effect's source is the caster, or this object when there is no caster.
			first_Hit_Actor.AddRPGEffect(secondHitEffect, m_caster == null ? gameObject : m_caster.gameObject, proj.transform.position, proj);
			m_hitExploPlace = first_Hit_Actor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;

			if (onHitFx)
			{
				var fx_instance = FX.Spawn(onHitFx, m_hitExploPlace, Quaternion.identity).GetComponent<FX>();
			}
		}
	}

}
