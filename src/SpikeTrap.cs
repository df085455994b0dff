/*
 * Runs a spike cycle driven by an animator. An attackMask actor entering the trigger, or staying
 * in it when onlyOnEnter is off, sets the "activate" trigger once the attack timer has passed the
 * current interval. The phase methods switch between the prepare and active FX, damage or kill the
 * tracked actors, and turn the NavMeshObstacle on and off. Update sets the "prepare" trigger
 * prepareDelay seconds after activation. Without an animator, or with ignoreAnimator, all four
 * phase methods run at once inside Activate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Lean;

[RequireComponent(typeof(Collider))]
public sealed class SpikeTrap : TrapBase
{
	public bool onlyOnEnter = true;

	public bool instaKill;

	public float prepareDelay = 1f;

	public FX onPrepareFX;

	public FX onActiveFX;

	public bool ignoreAnimator;

	private bool m_isActive;

	private float m_prepareDelayTimer;

	private NavMeshObstacle m_obstacle;

	private FX m_prepareFX;

	private FX m_activeFX;

	/// <summary>
	/// Holds the actors currently inside the volume, each only once. Actors leave the set when they
	/// exit or die.
	/// </summary>
	private HashSet<Actor> m_actorsToHit = new HashSet<Actor>();

	public override void Start()
	{
		base.Start();
		m_currentInterval = Random.Range(attackInterval.x, attackInterval.y);
		// The timer starts at the full interval, so the first matching entry activates at once.
		m_attackTimer = m_currentInterval;
		m_obstacle = GetComponent<NavMeshObstacle>();
		LeanPool.Preload(onPrepareFX, 8);
		LeanPool.Preload(onActiveFX, 8);
		if (m_obstacle)
		{
			// The obstacle starts off. _OnActiveFinished turns it on and _OnPreparingFinished
			// turns it off.
			m_obstacle.enabled = false;
		}
	}

	public override void Update()
	{
		base.Update();
		if (m_isActive)
		{
			m_prepareDelayTimer += Time.deltaTime;
			if (m_prepareDelayTimer > prepareDelay)
			{
				m_prepareDelayTimer = 0f;
				Prepare();
			}
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		RPGActor actor = col.gameObject.GetComponent<RPGActor>();
		if (actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask))
		{
			// The actor is added before launching, so an activation that resolves at once already
			// hits it.
			m_actorsToHit.Add(actor);
			LaunchIfPossible();
		}
	}

	public void OnTriggerStay(Collider col)
	{
		if (!onlyOnEnter)
		{
			// Staying actors can launch the trap here but are not added to m_actorsToHit; only
			// OnTriggerEnter adds them.
			ProcessTrigger(col);
		}
	}

	public void OnTriggerExit(Collider col)
	{
		RPGActor actor = col.gameObject.GetComponent<RPGActor>();
		if (actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask))
		{
			m_actorsToHit.Remove(actor);
		}
	}

	public void Prepare()
	{
		// m_isActive is cleared only when a child Animator exists.
		if (m_isActive)
		{
			Animator animator = GetComponentInChildren<Animator>();
			if (animator)
			{
				m_isActive = false;
				animator.SetTrigger("prepare");
			}
		}
	}

	public void Activate()
	{
		if (m_isActive)
		{
			return;
		}
		Animator animator = GetComponentInChildren<Animator>();
		if (animator)
		{
			// Without an animator m_isActive stays false, so Update never calls Prepare.
			m_isActive = true;
			animator.SetTrigger("activate");
		}
		// With ignoreAnimator set and an animator present, the trigger is still set and the phases
		// also run at once.
		if (!animator || ignoreAnimator)
		{
			_OnPreparingStarted();
			_OnPreparingFinished();
			_OnActiveStarted();
			_OnActiveFinished();
		}
	}

	private void _OnPreparingStarted()
	{
		if (onPrepareFX != null && m_prepareFX == null)
		{
			// The active FX fades out over 3 s before the prepare FX spawns. Nothing spawns while
			// a prepare FX is still current.
			if (m_activeFX)
			{
				m_activeFX.FadeOut(FX.ComponentMask.All, 3f);
				m_activeFX = null;
			}
			m_prepareFX = FX.Spawn(onPrepareFX, base.transform, false, true).GetComponent<FX>();
		}
	}

	private void _OnPreparingFinished()
	{
		if (m_obstacle)
		{
			m_obstacle.enabled = false;
		}
	}

	private void _OnActiveStarted()
	{
		if (onActiveFX != null && m_activeFX == null)
		{
			if (m_prepareFX)
			{
				m_prepareFX.FadeOut(FX.ComponentMask.All, 3f);
				m_prepareFX = null;
			}
			m_activeFX = FX.Spawn(onActiveFX, base.transform, false, true).GetComponent<FX>();
		}
	}

	private void _OnActiveFinished()
	{
		// Dead actors are collected first and removed after the loop, because a HashSet cannot
		// change while it is being enumerated.
		List<Actor> deadActors = new List<Actor>();
		foreach (Actor actor in m_actorsToHit)
		{
			if (instaKill)
			{
				// instaKill skips the damage setup and kills every tracked actor.
				actor.Kill(null);
				deadActors.Add(actor);
				continue;
			}
			DamageConfig damageConfig = new DamageConfig();
			damageConfig.hitAnimation = true;
			damageConfig.source = DamageSource.Attack;
			damageConfig.damageType = damageTypeMainhand;
			damageConfig.elementType = elementTypeMainhand;
			damageConfig.noMiss = true;
			damageConfig.canBeBlocked = false;
			damageConfig.canBeReturned = false;
			// The damage cannot miss, be blocked or be returned.
			actor.DealDamage(GetDamage(false), base.gameObject, damageConfig);
			if (actor.isDead)
			{
				deadActors.Add(actor);
			}
		}
		foreach (Actor deadActor in deadActors)
		{
			m_actorsToHit.Remove(deadActor);
		}
		if (m_obstacle)
		{
			// The obstacle stays on while the spikes are up, so navmesh agents are blocked by it.
			m_obstacle.enabled = true;
		}
	}

	private void ProcessTrigger(Collider col)
	{
		RPGActor actor = col.gameObject.GetComponent<RPGActor>();
		if (actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask))
		{
			LaunchIfPossible();
		}
	}

	private void LaunchIfPossible()
	{
		// m_attackTimer grows in TrapBase.Update, and each launch rolls a new interval. With
		// attackInterval (2, 2) the trap activates at most once every 2 s.
		if (m_attackTimer >= m_currentInterval)
		{
			m_currentInterval = Random.Range(attackInterval.x, attackInterval.y);
			m_attackTimer = 0f;
			Activate();
		}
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
