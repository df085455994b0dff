/*
 * Shoots pooled Projectiles at actors in attackMask while they stay inside the trigger volume.
 * With no launchers, each Shoot spawns a projectile at focusRoot and fires it at once. With
 * launchers, every launcher holds a parked projectile. Shoot then only records the target and sets
 * the "shoot" animator trigger, and OnShootAll or OnShoot later releases the held projectiles
 * toward that recorded target and schedules rearming after rearmTime. Update meanwhile turns
 * focusRoot toward the focused actor, or back to its starting direction.
 */
using Lean;
using System.Collections.Generic;
using UnityEngine;

public sealed class ShootingTrap : TrapBase
{
	public Projectile projectile;

	public List<GameObject> launchers = new List<GameObject>();

	public float rearmTime;

	/// <summary>
	/// The trigger callbacks only aim and shoot when this is set. OnTriggerExit still clears the
	/// focus either way.
	/// </summary>
	public bool areaTriggered;

	/// <summary>
	/// When this is set and the trap has no focus, an entering actor starts the attack timer at
	/// half of a newly rolled interval. For example, with an interval of 4 and attackSpeed 1 the
	/// timer starts at 2, so the first shot comes about 2 s later.
	/// </summary>
	public bool initialDelay;

	public bool focusIdle;

	public bool focusShooting;

	public GameObject focusRoot;

	/// <summary>
	/// This is the turn rate for Vector3.RotateTowards, in radians per second.
	/// </summary>
	public float focusSpeed = 1f;

	public List<GameObject> ignoreObjects = new List<GameObject>();

	public bool applyOffset;

	[ShowWhen("applyOffset")]
	public Vector2 offsetRange = new Vector2(0f, 0f);

	public bool attackRandomInArea;

	[ShowWhen("attackRandomInArea")]
	public string attackAreaName = string.Empty;

	/// <summary>
	/// Maps each launcher to the projectile it holds. RearmLauncher fills it, and OnShootAll and
	/// OnShoot empty it.
	/// </summary>
	private Dictionary<GameObject, Projectile> m_projectiles = new Dictionary<GameObject, Projectile>();

	private Vector3 m_startingForward;

	private Vector3 m_targetForward;

	private Transform m_currentFocus;

	/// <summary>
	/// Holds the last point passed to Shoot. In launcher mode the projectiles are fired at this
	/// point only later.
	/// </summary>
	private Vector3 m_targetPosition = Vector3.zero;

	private RandomGenerator m_randomGenerator = new RandomGenerator();

	public override void Start()
	{
		base.Start();
		LeanPool.Preload(projectile, 8);
	}

	public override void Awake()
	{
		base.Awake();
		// The rest direction is captured once, in Awake. Update and OnTriggerExit return focusRoot
		// to it.
		m_startingForward = base.transform.forward;
		focusRoot = ((focusRoot == null) ? base.gameObject : focusRoot);
		// Launchers are armed in Awake, so they already hold projectiles before the first shot.
		RearmLaunchers();
	}

	public void OnTriggerEnter(Collider col)
	{
		if (areaTriggered && initialDelay && m_currentFocus == null)
		{
			Actor actor = col.GetComponent<Actor>();
			if (actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask))
			{
				m_currentInterval = Random.Range(attackInterval.x, attackInterval.y);
				m_attackTimer = m_currentInterval * 0.5f;
			}
		}
	}

	public void OnTriggerStay(Collider col)
	{
		if (!areaTriggered)
		{
			return;
		}
		Actor actor = col.GetComponent<Actor>();
		if (actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask))
		{
			m_currentFocus = actor.GetBodyMarker(Actor.BodyMarker.BodyCenter);
			// m_attackTimer grows in TrapBase.Update. The shot waits for the interval scaled by
			// attackSpeed, so an interval of 3 with attackSpeed 2 needs 6 s.
			if (!(m_attackTimer >= m_currentInterval * attackSpeed))
			{
				return;
			}
			m_currentInterval = Random.Range(attackInterval.x, attackInterval.y);
			// The timer is reset before the target is chosen. If the named area is not found, this
			// cycle passes without a shot.
			m_attackTimer = 0f;
			// With attackRandomInArea set, the trap aims at a random point in the named navmesh
			// object instead of the actor. If the name is empty, no branch shoots.
			if (attackRandomInArea && attackAreaName != string.Empty)
			{
				NavMeshExtension.NavMeshObject area = NavMeshExtension.NavMeshManager.Instance.GetObject(attackAreaName);
				if (area != null)
				{
					Vector3 position = area.RandomPointInsidePreciseConvex2D(null);
					Shoot(position);
				}
			}
			else if (!attackRandomInArea)
			{
				Shoot(m_currentFocus.position);
			}
		}
	}

	public void OnTriggerExit(Collider col)
	{
		Actor actor = col.GetComponent<Actor>();
		// Only the actor that is currently focused releases the focus when it leaves. Other actors
		// leaving change nothing.
		if (actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask) && actor.GetBodyMarker(Actor.BodyMarker.BodyCenter) == m_currentFocus)
		{
			m_targetForward = m_startingForward;
			m_currentFocus = null;
		}
	}

	protected override void OnDrawGizmosSelected()
	{
		base.OnDrawGizmosSelected();
		Debug.DrawLine(base.transform.position, base.transform.position + base.transform.forward * 5f);
		Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		Gizmos.DrawCube(base.transform.position, Vector3.one * 0.5f);
		Gizmos.color = Color.white;
	}

	public override void Update()
	{
		base.Update();
		if (focusIdle && m_currentFocus)
		{
			// The focus is a body-marker Transform. The death check only runs when that Transform
			// carries an Actor.
			Actor actor = m_currentFocus.GetComponent<Actor>();
			if (actor && actor.isDead)
			{
				m_targetForward = m_startingForward;
				m_currentFocus = null;
			}
			else
			{
				m_targetForward = (m_currentFocus.position - base.transform.position).normalized;
			}
		}
		else
		{
			m_targetForward = m_startingForward;
		}
		// A magnitude delta of 0 keeps the forward vector's length. At focusSpeed 1 and 60 fps the
		// turn is about 0.0167 rad per frame, so a 90° turn takes about 1.57 s.
		focusRoot.transform.forward = Vector3.RotateTowards(focusRoot.transform.forward, m_targetForward, focusSpeed * Time.deltaTime, 0f);
	}

	public void Shoot(Vector3 target)
	{
		m_targetPosition = target;
		if (focusShooting)
		{
			focusRoot.transform.LookAt(target);
		}
		// In launcher mode nothing is fired here. If no child Animator exists, no shot happens.
		if (launchers.Count > 0)
		{
			Animator animator = GetComponentInChildren<Animator>();
			if (animator)
			{
				animator.SetTrigger("shoot");
			}
		}
		else
		{
			Projectile projectile = LeanPool.Spawn(this.projectile, focusRoot.transform.position, focusRoot.transform.rotation);
			FireProjectile(projectile, _ApplyOffset(m_targetPosition));
		}
	}

	public void OnShootAll()
	{
		foreach (KeyValuePair<GameObject, Projectile> projectile in m_projectiles)
		{
			// The projectile is unparented with its world pose kept, so it flies from the
			// launcher's current position.
			projectile.Value.transform.SetParent(null, true);
			projectile.Value.flying = true;
			FireProjectile(projectile.Value, _ApplyOffset(m_targetPosition));
		}
		m_projectiles.Clear();
		// Every launcher is rearmed together, rearmTime seconds after the volley.
		Invoke("RearmLaunchers", rearmTime);
	}

	public void OnShoot(string launcher)
	{
		foreach (KeyValuePair<GameObject, Projectile> projectile in m_projectiles)
		{
			// Launchers are matched by GameObject name, and only the first match fires. The loop
			// stops right after the removal.
			if (projectile.Key.name == launcher)
			{
				projectile.Value.transform.SetParent(null, true);
				projectile.Value.flying = true;
				FireProjectile(projectile.Value, _ApplyOffset(m_targetPosition));
				m_projectiles.Remove(projectile.Key);
				// Only this launcher is rearmed, through the coroutine, after rearmTime.
				StartCoroutine("_RearmLauncher", launcher);
				break;
			}
		}
	}

	public void RearmLaunchers()
	{
		// Without a projectile prefab, no launcher is armed.
		if (!projectile)
		{
			return;
		}
		foreach (GameObject launcher in launchers)
		{
			RearmLauncher(launcher);
		}
	}

	public void RearmLauncher(GameObject launcher)
	{
		Projectile heldProjectile = launcher.GetComponentInChildren<Projectile>();
		// A launcher that already holds a Projectile child is skipped, so repeated calls do not
		// stack projectiles.
		if (heldProjectile == null)
		{
			Projectile projectile = LeanPool.Spawn(this.projectile);
			projectile.flying = false;
			projectile._AllocateIgnoreObjectsIfNeeded();
			foreach (GameObject ignoreObject in ignoreObjects)
			{
				projectile.ignoreObjects.Add(ignoreObject);
			}
			// Parenting with the world pose kept, then zeroing the local pose, seats the
			// projectile exactly at the launcher's origin.
			projectile.transform.SetParent(launcher.transform, true);
			projectile.transform.localPosition = Vector3.zero;
			projectile.transform.localRotation = Quaternion.identity;
			m_projectiles[launcher] = projectile;
		}
	}

	public void RearmLauncher(string name)
	{
		foreach (GameObject launcher in launchers)
		{
			if (launcher.name == name)
			{
				RearmLauncher(launcher);
				break;
			}
		}
	}

	private System.Collections.IEnumerator _RearmLauncher(string param)
	{
		yield return new WaitForSeconds(rearmTime);
		RearmLauncher(param);
	}

	private Vector3 _ApplyOffset(Vector3 original)
	{
		if (applyOffset)
		{
			// The code picks a random angle around Y, rotates Vector3.left by it, and scales the
			// result by a random distance. For example, an angle of 90 and a distance of 2 move
			// the target by (0, 0, 2).
			return original + Quaternion.AngleAxis(m_randomGenerator.Range(0, 360), Vector3.up) * Vector3.left * m_randomGenerator.Range(offsetRange.x, offsetRange.y);
		}
		return original;
	}

	/// <summary>
	/// Every resistance and every per-level resistance of this trap is 0.
	/// </summary>
	public override float _bluntResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _bluntResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _slashResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _slashResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _pierceResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _pierceResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _fireResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _fireResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _iceResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _iceResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _lightningResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _lightningResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _earthResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _earthResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _poisonResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _poisonResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _darkResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _darkResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _divineResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _divineResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}
}
