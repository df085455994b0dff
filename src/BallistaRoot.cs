/*
 * Holds a ballista's aim and its shot. RotateBy takes per-frame turn steps, keeps a running total
 * within rotationLimit and turns root about the world up axis. OnInteract launches a pooled
 * projectile from shootOrigin, and OnProjectileHit turns each hit into physical ranged damage on
 * the Actor it struck.
 */
using Lean;
using UnityEngine;

[RequireComponent(typeof(ObjectController))]
public class BallistaRoot : ObjectScript
{
	public GameObject root;

	public Projectile projectile;

	public Transform shootOrigin;

	public Vector2 rotationLimit = new Vector2(-180f, 180f);

	public float damage = 5f;

	public float power = 10f;

	public float angle;

	/// <summary>
	/// Sum of the accepted turn steps in degrees, checked against rotationLimit.
	/// </summary>
	private float m_currentRotation;

	public override void Awake()
	{
		base.Awake();
	}

	public bool RotateBy(float speed)
	{
		// Inside the limits, a step is refused with a short vibration only when it pushes further
		// past a limit. Because this check comes before the addition, the total can overshoot by
		// one step, e.g. 179.8 + 0.4 = 180.2 against 180.
		if (m_currentRotation >= rotationLimit.x && m_currentRotation <= rotationLimit.y)
		{
			if (m_currentRotation <= rotationLimit.x && speed < 0f)
			{
				VInput.Vibrate(1f, 0.01f);
				return false;
			}
			if (m_currentRotation >= rotationLimit.y && speed > 0f)
			{
				VInput.Vibrate(1f, 0.01f);
				return false;
			}
			m_currentRotation += speed;
			root.transform.forward = Quaternion.AngleAxis(speed, Vector3.up) * root.transform.forward;
			return true;
		}
		// Outside the limits, only steps back toward the range are added to the total; root is not
		// turned, and false is returned.
		if (m_currentRotation > rotationLimit.x && speed < 0f)
		{
			m_currentRotation += speed;
			return false;
		}
		if (m_currentRotation < rotationLimit.y && speed > 0f)
		{
			m_currentRotation += speed;
			return false;
		}
		return false;
	}

	public override void OnInteract()
	{
		Projectile projectile = LeanPool.Spawn(this.projectile, shootOrigin.position, Quaternion.LookRotation(shootOrigin.forward));
		projectile.name = string.Format("Projectile ({0}) [by: {1}]", this.projectile.name, base.name);
		ObjectController component = GetComponent<ObjectController>();
		projectile._AllocateIgnoreObjectsIfNeeded();
		// The firing object is ignored so the projectile does not hit the ballista itself.
		projectile.ignoreObjects.Add(component.gameObject);
		projectile.targetMask = component.attackMask;
		projectile.hitDelegate += OnProjectileHit;
		// One unit ahead of root along its current facing.
		projectile.targetPosition = root.transform.position + root.transform.forward;
		if (projectile is BallisticProjectile)
		{
			BallisticProjectile ballisticProjectile = projectile as BallisticProjectile;
			// The launch vector is tilted upward by angle degrees about the horizontal axis across the aim and scaled by power.
			Vector3 velocity = Quaternion.AngleAxis(angle, Vector3.Cross(shootOrigin.forward, Vector3.up)) * shootOrigin.forward * power;
			ballisticProjectile.Throw(velocity);
			ballisticProjectile.Launch();
		}
		else
		{
			projectile.Launch(component);
		}
	}

	private void OnProjectileHit(Projectile proj, GameObject go)
	{
		Actor actor = go.GetComponent<Actor>();
		if (!actor)
		{
			// A hit on a child collider falls back to the nearest Actor up the hierarchy.
			actor = go.GetComponentInParent<Actor>();
		}
		if (actor)
		{
			DamageConfig damageConfig = new DamageConfig();
			damageConfig.hitAnimation = true;
			damageConfig.source = DamageSource.Ranged;
			damageConfig.damageType = RPGActor.DamageType.Physical;
			damageConfig.elementType = RPGActor.ElementType.None;
			damageConfig.noMiss = false;
			damageConfig.canBeBlocked = proj.blockable;
			damageConfig.projectile = proj;
			damageConfig.ray.direction = proj.transform.forward;
			damageConfig.ray.origin = proj.transform.position;
			actor.DealDamage(damage, base.gameObject, damageConfig);
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
