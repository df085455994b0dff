/*
 * Fires projectiles at a target helper and applies an RPG effect to the actors they hit. When
 * standalone, Update runs a two-state timer: it waits startDelay, then calls ShootAtTarget once
 * every fireInterval. ShootAtTarget spawns a pooled ForwardProjectile from the owning object's
 * body center, aims it at the target, and adds OnProjectileHit to the projectile's hit delegate.
 * OnProjectileHit finds the Actor that was hit. For RPG actors it adds onHitEffect, or a cached
 * copy of it with Pure damage.
 */
using System;
using Lean;
using UnityEngine;

public class FireballTrapController : ObjectScript
{
	[Tooltip("True if this component suppose to work without FireballTrapCoordinator")]
	public bool standalone = true;
	public ForwardProjectile projectile;
	public float fireInterval = 5f;
	[Tooltip("Value >= 0 overrides projectile's lifeTime")]
	public float projectileLifeTime = -1f;
	/// <summary>
	/// While this is null no shot is fired. Its transform becomes the projectile's target, and its
	/// position at the moment of firing sets the aim.
	/// </summary>
	public Helper target;
	public float startDelay;
	[Header("On hit RPG Effect")]
	public RPGEffect onHitEffect;
	/// <summary>
	/// Counts seconds in the current state. In DEFAULT it holds the time left over after each whole
	/// fireInterval.
	/// </summary>
	private float m_timer;
	private bool m_fired;
	private FireballTrapController.State m_state;
	public bool setDamagePure = true;
	/// <summary>
	/// Made on the first hit with setDamagePure and reused for every later hit from this trap.
	/// </summary>
	private RPGEffect m_pureEffect;

	public override void OnEnable()
	{
		base.OnEnable();
		// Each enable restarts the start delay, so a re-enabled trap waits startDelay again before
		// it fires.
		this.m_state = FireballTrapController.State.INIT;
		this.m_timer = 0f;
	}

	public void Update()
	{
		// The timer does not advance here, so firing depends on outside calls to ShootAtTarget.
		if (!this.standalone)
		{
			return;
		}
		this.m_timer += Time.deltaTime;
		FireballTrapController.State state = this.m_state;
		if (state != FireballTrapController.State.INIT)
		{
			if (state == FireballTrapController.State.DEFAULT)
			{
				if (this.m_timer >= this.fireInterval)
				{
					// Subtracting keeps the overshoot. With fireInterval 5, a frame that brings
					// the timer to 5.2 fires once and leaves 0.2. Only one shot is fired per
					// frame.
					this.m_timer -= this.fireInterval;
					this.ShootAtTarget();
				}
			}
		}
		else if (this.m_timer >= this.startDelay)
		{
			// Resetting here makes the first shot come a full interval after the delay. With
			// startDelay 2 and fireInterval 5, it fires about 7 seconds after enable.
			this.m_timer = 0f;
			this.m_state = FireballTrapController.State.DEFAULT;
		}
	}

	public virtual void OnProjectileHit(Projectile proj, GameObject go)
	{
		Actor hitActor = go.GetComponent<Actor>();
		// Looks for the Actor on the hit object first, then on its parents.
		if (hitActor || (hitActor = go.GetComponentInParent<Actor>()) != null)
		{
			DamageConfig damageConfig = default(DamageConfig);
			damageConfig.hitAnimation = true;
			damageConfig.source = DamageSource.Ranged;
			damageConfig.damageType = RPGActor.DamageType.Magic;
			damageConfig.elementType = RPGActor.ElementType.Fire;
			damageConfig.noMiss = true;
			damageConfig.canBeBlocked = false;
			damageConfig.projectile = proj;
			damageConfig.ray.direction = proj.transform.forward;
			damageConfig.ray.origin = proj.transform.position;
			RPGActor hitRpgActor = hitActor as RPGActor;
			// Only RPGActor targets receive the effect. Other actors and non-actors get nothing
			// from this method.
			if (this.onHitEffect != null && hitRpgActor != null && proj != null)
			{
				RPGEffect effect = this.onHitEffect;
				if (this.setDamagePure)
				{
					// This changes a private copy of the effect, so the shared asset keeps its
					// damage type; it throws if attributes is empty.
					if (this.m_pureEffect == null)
					{
						this.m_pureEffect = UnityEngine.Object.Instantiate<RPGEffect>(this.onHitEffect);
					}
					effect = this.m_pureEffect;
					RPGEffectAttribute firstAttribute = effect.attributes[0];
					if (firstAttribute != null)
					{
						firstAttribute.damageType = RPGActor.DamageType.Pure;
					}
				}
				hitRpgActor.AddRPGEffect(effect, proj.gameObject);
			}
		}
	}

	public void ShootAtTarget()
	{
		if (Script.dialogue.isDialogue || Script.cutscene.isCutscene)
		{
			return;
		}
		if (this.m_object == null)
		{
			return;
		}
		if (this.target == null)
		{
			return;
		}
		// Spawned from the pool at the owner's body center with identity rotation. The forward
		// direction is set below.
		Projectile projectile = LeanPool.Spawn<ForwardProjectile>(this.projectile, this.m_object.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
		projectile.name = string.Format("Projectile (script) - ({0} -> {1})", base.gameObject.name, this.target);
		projectile.target = this.target.transform;
		projectile.targetPosition = this.target.transform.position;
		projectile.launchDirection = this.m_object.transform.forward;
		// Aims from the owner's pivot, not from the spawn point, toward the target's position at
		// firing time.
		projectile.transform.forward = projectile.targetPosition - this.m_object.transform.position;
		projectile.passthrough = false;
		if (this.projectileLifeTime > 0f)
		{
			projectile.lifeTime = this.projectileLifeTime;
		}
		// Combines with any handlers already on the projectile instead of replacing them.
		projectile.hitDelegate = (Projectile.HitDelegate)Delegate.Combine(projectile.hitDelegate, new Projectile.HitDelegate(this.OnProjectileHit));
		if (base.gameObject.GetComponent<ObjectController>().attackMask != 0)
		{
			projectile.targetMask = this.m_object.attackMask;
		}
		projectile.Launch(this.m_object);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
	}

	public bool Fired
	{
		get
		{
			return this.m_fired;
		}
		set
		{
			this.m_fired = value;
		}
	}

	private enum State
	{
		INIT,
		DEFAULT
	}
}
