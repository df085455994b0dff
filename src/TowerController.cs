/*
 * A stationary RPG actor that fires ballistic projectiles toward targetArea on a fixed timer, with
 * random spread. Update counts time and calls ShootAt when the interval has passed, and ShootAt
 * spawns the shot through DoShoot. For the Explosion type, ProcessExplosion is hooked to the
 * projectile's finish, so damage comes from a sphere overlap; OnProjectileHit passes direct hits
 * on only for the Projectile type. The level is set from the game's default monster level plus the
 * game-plus addition, in both Awake and Start. All resistances are zero, attack speed is 1, and
 * the tower has no target and offers no pick targets.
 */
using UnityEngine;
using Lean;

public class TowerController : RPGActor 
{
	[Header("Tower")]
	public BallisticProjectile	projectile;
	
	public Transform	targetArea;
	public Vector2		power = new Vector2(1f, 1f);
	public Vector2		angle = new Vector2(20f, 20f);
	public float		interval = 3f;
	
	/// <summary>
	/// Explosion has value 1, which the ShowWhen attributes below compare against.
	/// </summary>
	public enum	ProjectileType
	{
		Projectile = 0,
		Explosion,
		
	}
	
	public ProjectileType	projectileType;
	
	[ShowWhen("projectileType", ShowWhenAttribute.Condition.Equals, 1)]
	public LayerMask		explosionMask;
	
	[ShowWhen("projectileType", ShowWhenAttribute.Condition.Equals, 1)]
	public float			explosionRadius = 1.0f;
	
	[ShowWhen("projectileType", ShowWhenAttribute.Condition.Equals, 1)]
	public bool				explodeCamShake = false;
	
	[ShowWhen("explodeCamShake", ShowWhenAttribute.Condition.Equals, true)]
	public float			shakeStrength = 1f;
	
	[ShowWhen("explodeCamShake", ShowWhenAttribute.Condition.Equals, true)]
	public float			shakeDuration = 1f;
	
	protected float			m_attackTimer;
	
	/// <summary>
	/// Buffer for OverlapSphereNonAlloc, allocated only for the Explosion type; an explosion
	/// considers at most 8 colliders.
	/// </summary>
	private Collider[] 		m_targets;

    #region Actor Overrides
    public override ActorType type { get { return ActorType.Tower; } }
	protected override void TriggerKnockback () {}
	public override void Awake()
	{
        base.Awake();
        if (Game.Instance)
        {
            m_level = Game.Instance.defaultMonsterLevel;
            if (GameStats.isGamePlus)
                m_level += Game.GamePlusLevelAddition;
        }
	}
	public override void Start()
	{
        base.Start();
        // Ten pooled instances are prepared in advance.
        if (projectile)
			LeanPool.Preload(projectile, 10);
		
		switch (projectileType)
		{
			case ProjectileType.Explosion:	m_targets = new Collider[8];	break;
			
		}
        if (Game.Instance)
        {
            m_level = Game.Instance.defaultMonsterLevel;
            if (GameStats.isGamePlus)
                m_level += Game.GamePlusLevelAddition;
        }
    }
	public override void Update()
	{
        base.Update();
        
		m_attackTimer += Time.deltaTime;
		
		// With attackSpeed fixed at 1 and interval 3, the tower fires every 3 seconds; an interval
		// of 0 or less disables firing.
		if (interval > 0f && m_attackTimer >= interval * attackSpeed)
		{
			m_attackTimer = 0f;
			
			// The timer has already been reset, so a skipped shot still waits a full interval;
			// other targeting types fire toward the world origin when targetArea is missing.
			if (projectile.targetingType == BallisticProjectile.TargetingType.GravitateToTarget && targetArea == null)
				return; // No target specified;
			
			ShootAt(targetArea != null ? targetArea.position : Vector3.zero);
		}
	}
    #endregion
	
	public BallisticProjectile
	ShootAt (Vector3 target)
	{
		var proj = this.DoShoot(projectile, target) as BallisticProjectile;
		
		if (projectileType == ProjectileType.Explosion)
		{
			proj.finishedDelegate += ProcessExplosion;
			
			// The field itself is overwritten, so the first projectile's target mask stays the
			// explosion mask for later shots.
			if (explosionMask == 0) // Set to zero? Default to the targeting mask
				explosionMask = proj.targetMask;
		}
		
		// Calculate the target location
		Vector3 spreadDeviation = Quaternion.Euler(0f, Random.Range(-angle.x, angle.x), Random.Range(-angle.y, angle.y)) * (GetBodyMarker(BodyMarker.WeaponOffset).forward * Random.Range(power.x, power.y));
		
		// The launch vector is the WeaponOffset forward scaled by a random power from power.x to
		// power.y, rotated by a random yaw within ±angle.x and a random Z roll within ±angle.y;
		// with power (1, 1), its length is always 1.
		proj.Throw(spreadDeviation);		
		
		return proj;
	}
	/// <summary>
	/// Explosion projectiles deal no direct hit damage; their damage comes only from
	/// ProcessExplosion.
	/// </summary>
	public override void OnProjectileHit (Projectile proj, GameObject go)
	{
		if (projectileType == ProjectileType.Projectile)
			base.OnProjectileHit(proj, go);
		
	}
	public void
	ProcessExplosion (Projectile proj)
	{
        // During a cutscene both the damage and the camera shake are skipped.
        if (Script.cutscene.isCutscene)
            return;

        var colliderCount = Physics.OverlapSphereNonAlloc(proj.transform.position, explosionRadius, m_targets, explosionMask);
		if (colliderCount > 0)
		{
			DamageConfig cfg = new DamageConfig();
			
			cfg.hitAnimation = true;
			cfg.source = DamageSource.Ranged;
			cfg.damageType = damageTypeMainhand;
            cfg.elementType = elementTypeMainhand;
			cfg.noMiss = false;
			cfg.canBeBlocked = proj.blockable;
			cfg.projectile = proj;
			cfg.ray.direction = proj.transform.forward;
			cfg.ray.origin = proj.transform.position;
			
			// The attack is counted once per explosion that overlaps anything, not once per
			// target.
			m_attackCount++;
			
			int nHits = 0;
			
			for (var i = 0; i < colliderCount; ++i)
			{
				var actor = m_targets[i].GetComponent<Actor>();
				// The Actor may be on the collider or on a parent. Colliders are not grouped by
				// actor, so an actor with two colliders inside the radius takes damage twice.
				if (!actor && !(actor = m_targets[i].GetComponentInParent<Actor>()))
					continue;

                actor.DealDamage ( GetDamage (), gameObject, cfg);
				++nHits;
			}

			if (nHits > 0)
				_OnProjectileHitPassed();

            // Triggered skills fire whenever any collider overlapped, even if no actor was
            // damaged.
            ProcessTriggeredSkills(RPGSkill.SkillEvent.DealtDamage, proj.transform.position);
		}
		
		// The shake happens whether or not anything was hit.
		if (explodeCamShake)
			Script.camera.shake(shakeStrength, shakeDuration);
	}
	public override void OnDisable ()
	{
        base.OnDisable();
	}
	
	public override Actor target { get { return null; } }
	/// <summary>
	/// Estimates range using the maximum power, with angle.y rotating the weapon forward about Z;
	/// the angle from world forward becomes the launch angle.
	/// </summary>
	public float CalculateDistance ()
	{
		Transform	weapon = weaponOffset != null ? weaponOffset : transform;
		
		Vector3		impulse = Quaternion.Euler(0,0,angle.y) * weapon.forward;
		float		angle_rad = Vector3.Angle(Vector3.forward, impulse) * Mathf.Deg2Rad;
		float		movement_speed = (impulse * power.y).magnitude;
		return GetHorizontalDistance(movement_speed,angle_rad);
	}
	
	/// <summary>
	/// Flat-ground range v² sin(2θ) / g: with v = 10, θ = 45° and g = 9.81, this gives about 10.19.
	/// </summary>
	public static float GetHorizontalDistance (float velocity, float launchAngle)
	{
		return  (velocity * velocity) * Mathf.Sin (2 * launchAngle) / Physics.gravity.magnitude;
	}

	/// <summary>
	/// Length of the parabolic arc from launch back to launch height: with v = 10, θ = 45° and g =
	/// 9.81, (0.7071 + 0.5 × ln 2.4142) × 100 / 9.81 gives about 11.70; θ = 0 gives 0.
	/// </summary>
	public static float GetArcLength (float velocity, float launchAngle)
	{
		var sinus = Mathf.Sin (launchAngle);
		var cosinus = Mathf.Cos (launchAngle);

		var squared = velocity * velocity;

		return squared * (sinus + cosinus * cosinus * Mathf.Log ((1 + sinus) / cosinus)) / Physics.gravity.magnitude;
	}

	protected override void OnDrawGizmos ()
	{
		base.OnDrawGizmos();
		

		Transform	weapon = weaponOffset != null ? weaponOffset : transform;
		// Cone lengths are power divided by 10; both cones use angle.x.
		DebugExtension.DrawCone(weapon.position, weapon.forward * (power.x / 10f), Color.red, angle.x);
		DebugExtension.DrawCone(weapon.position, weapon.forward * (power.y / 10f), Color.white, angle.x);
	}

	#region brireto.IPickableCollection
	/// <summary>
	/// Returns no pick targets, with size 0.
	/// </summary>
	protected override brireto.IPickable[] GetTargetableArray( float range, float angle, Vector3 forward, Actor.PickSortType sort, out int size)
	{
		size = 0;
		return null;
	}
	#endregion
	
	[System.Serializable]
	private class TowerSerializeStorage {}
	/// <summary>
	/// Writes an empty storage record after the base data; Deserialize reads one back, so the two
	/// must stay paired in the same order.
	/// </summary>
	public override bool Serialize(ref SaveList data)
	{
		if (!base.Serialize(ref data))
			return false;

		TowerSerializeStorage tower = new TowerSerializeStorage();
		if (!Serialization.Serialize(tower, ref data))
			return false;
		
		return true;

	}
	public override bool Deserialize(ref SaveList data)
	{
		if (!base.Deserialize(ref data))
			return false;

		TowerSerializeStorage tower;
		if ( (tower = Serialization.Deserialize<TowerSerializeStorage>(ref data)) == null)
			return false;

		return true;
	}

	/// <summary>
	/// Fixed at 1, so interval alone sets the fire rate.
	/// </summary>
	public override float	attackSpeed {get { return 1; } }
	public override float	_bluntResistance {get { return 0; }}
	public override float	_bluntResistancePerLevel{get { return 0; }}
	public override float	_slashResistance {get { return 0; }}
	public override float	_slashResistancePerLevel{get { return 0; }}
	public override float	_pierceResistance {get { return 0; }}
	public override float	_pierceResistancePerLevel{get { return 0; }}
	public override float	_fireResistance {get { return 0; }}
	public override float	_fireResistancePerLevel{get { return 0; }}
	public override float	_iceResistance {get { return 0; }}
	public override float	_iceResistancePerLevel{get { return 0; }}
	public override float	_lightningResistance {get { return 0; }}
	public override float	_lightningResistancePerLevel{get { return 0; }}
	public override float	_earthResistance {get { return 0; }}
	public override float	_earthResistancePerLevel{get { return 0; }}
	public override float	_poisonResistance {get { return 0; }}
	public override float	_poisonResistancePerLevel{get { return 0; }}
	public override float	_darkResistance {get { return 0; }}
	public override float	_darkResistancePerLevel{get { return 0; }}
	public override float	_divineResistance {get { return 0; }}
	public override float	_divineResistancePerLevel{get { return 0; }}
}
