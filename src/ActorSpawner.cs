using UnityEngine;
using System.Collections.Generic;
using Lean;

/// <summary>
/// Actor Spawner script which handles actor spawning
/// Add this to any Actor marker to spawn it and use object pooling
/// </summary>
[AddComponentMenu("Contoso Studio/Game/Actor Spawner")]
public sealed class ActorSpawner : Helper
{
	/// <summary>
	/// Type of the world where this actor can spawn
	/// </summary>
	[Header("Spawner")]
	public WorldType spawnWorldType = WorldType.BOTH;

	#region Spawner
	/// <summary>
	/// Actor prefab to spawn
	/// </summary>
	[Tooltip("Actor prefab to spawn")]
	public GameObject actor;

	/// <summary>
	/// Maximum amount of spawns, 0 to disable
	/// </summary>
	public int maximumSpawns;

	/// <summary>
	/// Time between spawns
	/// </summary>
	public float interval = 10f;

	/// <summary>
	/// Number of active spawns
	/// </summary>
	public int activeSpawns = 1;

	/// <summary>
	/// Number of LeanPool pre-spawns
	/// </summary>
	[Tooltip("Number of LeanPool pre-spawns")]
	public int preloadSpawns = 1;

	/// <summary>
	/// If false spawner won't produce new actors
	/// </summary>
	public bool alive = true;

	/// <summary>
	/// Each actor is held at most once, so a repeated Add or Remove changes nothing; the counters
	/// below are kept beside it by hand.
	/// </summary>
	private HashSet<Actor> m_spawns = new HashSet<Actor>();
	/// <summary>
	/// Scratch buffer for Despawn, so the set is never changed while it is being enumerated.
	/// </summary>
	private Actor[] m_spawnsToRemove = new Actor[2];

	/// <summary>
	/// Allows LeanPool pre-spawns
	/// </summary>
	[Tooltip("Allows LeanPool pre-spawns")]
	public bool preSpawn = true;

	/// <summary>
	/// Initial delay before spawning
	/// </summary>
	[ShowWhen("preSpawn", ShowWhenAttribute.Condition.Equals, false)]
	public float initialDelay = 0f;

	/// <summary>
	/// Spawn without animations ?
	/// </summary>
	public bool summonInstantly;

	/// <summary>
	/// Radius randomization for actor spawn
	/// </summary>
	public RandomFloat minMaxRange = new RandomFloat(0f, 0f);

	/// <summary>
	/// Only start counting after all spawns have died
	/// </summary>
	[Tooltip("Only start counting after all spawns have died")]
	public bool intervalDelay;

	/// <summary>
	/// Invoked when all spawns died
	/// </summary>
	public OnAllSpawnsDied onAllSpawnsDied;

	/// <summary>
	/// Invoked right after spawn
	/// </summary>
	public OnActorSpawned onSpawned;

	/// <summary>
	/// Spawns ever made since the last Reset; never lowered by deaths, so it drives the
	/// maximumSpawns limit.
	/// </summary>
	private int m_totalSpawns;
	/// <summary>
	/// Live spawns; raised per spawn and lowered on death, despawn or KillSpawns, and may differ
	/// from m_spawns.Count.
	/// </summary>
	private int m_currentSpawns;
	/// <summary>
	/// Returns spawn timer value
	/// </summary>
	public float currentTime { get { return m_currentTime; } }
	private float m_currentTime;
	/// <summary>
	/// Returns number of currently spawned actors
	/// </summary>
	public int currentSpawns { get { return m_currentSpawns; } }
	private bool m_poking;
	/// <summary>
	/// True if spawner has been "poked" and will autodestruct after spawn happens
	/// </summary>
	public bool poking { get { return m_poking; } }
	/// <summary>
	/// true if has any spawns (even instant)
	/// </summary>
	public bool hasSpawns { get { return poking || currentSpawns > 0; } }

	/// <summary>
	/// Grows the buffer to twice the set size when too small, e.g. 5 tracked spawns with length 2
	/// gives length 10.
	/// </summary>
	void _PrepareSpawnsToRemove()
	{
		if (m_spawnsToRemove.Length < m_spawns.Count)
		{
			m_spawnsToRemove = new Actor[m_spawns.Count << 1];
			_ClearSpawnsToRemove();
		}
	}

	void _ClearSpawnsToRemove()
	{
		System.Array.Clear(m_spawnsToRemove, 0, m_spawnsToRemove.Length);
	}

	/// <summary>
	/// With preSpawn the timer starts full so the first Tick can summon at once; otherwise a zero
	/// or negative initialDelay falls back to one interval.
	/// </summary>
	void Awake()
	{
		if(actor)
		{
			LeanPool.Preload(actor, preloadSpawns);
		}

		if(preSpawn)
			m_currentTime = interval;
		else
		{
			if(initialDelay <= 0f)
				initialDelay = interval;
		}
    }

	/// <summary>
	/// Per-tick state machine: hold during the initial delay, summon while under activeSpawns, then
	/// advance the timer.
	/// </summary>
	public override void Tick()
	{
		base.Tick();
		if (alive && actor)
		{
			bool canContinue = true;
			// is initial delay is present then we can just ignore any logic at all
			if (!preSpawn && m_totalSpawns == 0 && m_currentTime < initialDelay)
			{
				canContinue = false;
			}

			if (canContinue)
			{
				// Without preSpawn the very first summon ignores the interval, since the initial
				// delay has already been waited out.
				bool should_summon = m_currentTime >= interval || (!preSpawn && m_totalSpawns == 0);
				// with a spawn limit set, summoning needs the interval passed and the limit not reached
				if (maximumSpawns > 0)
				{
					// A limit replaces the rule above, so the first summon also waits for a full
					// interval.
					should_summon = m_totalSpawns < maximumSpawns && m_currentTime >= interval;
				}

				// do summon if resulting conditions fullfilled
				if (should_summon && m_spawns.Count < activeSpawns)
				{
					Spawn(this.actor, this.transform);
					// A poke allows one summon and then shuts the spawner off.
					if (m_poking)
					{
						alive = false;
						m_poking = false;
					}
					m_currentTime = 0f;
				}

				// With intervalDelay the timer only runs while no spawn is alive, so the countdown
				// starts after the last one dies.
				if (intervalDelay && m_totalSpawns > 0)
				{
					if (m_currentSpawns == 0)
					{
						m_currentTime += Time.deltaTime;
					}
				}
				else
				{
					m_currentTime += Time.deltaTime;
				}
			}
			else
			{
				m_currentTime += Time.deltaTime;
			}
		}
	}

    /// <summary>
    /// False when the spawner's world type does not match the current world, e.g. DREAMWORLD while
    /// the normal world is active; BOTH always passes.
    /// </summary>
    bool CanSpawn
    {
        get
        {
            var _return = true;

            if (spawnWorldType != WorldType.BOTH)
            {
                if(spawnWorldType == WorldType.DREAMWORLD && !Game.isDreamworld)
                    _return = false;
                if (spawnWorldType == WorldType.REALWORLD && Game.isDreamworld)
                    _return = false;
            }

            return _return;
        }
    }

    /// <summary>
    /// Spawns selected actor at spawner location
    /// </summary>
    /// <returns>Actor reference</returns>
    public Actor Spawn()
	{
		return Spawn(this.actor, this.transform);
	}

	/// <summary>
	/// Spawns selected actor at a transform location
	/// </summary>
	/// <param name="transform">Transform to use as base location</param>
	/// <returns>Actor reference</returns>
	public Actor Spawn(Transform transform)
	{
		return Spawn(this.actor, transform);
	}
	
	/// <summary>
	/// Spawns given actor
	/// </summary>
	/// <param name="pos">Position to spawn actor</param>
	/// <param name="forward">Forward vector for the actor</param>
	/// <param name="name">New name for spawned actor</param>
	public Actor Spawn(Vector3 pos, Vector3 forward, string name, int spawnAnimation = -1)
	{
        if (!CanSpawn) return null;

		if(this.actor == null) return null;
		float maxRange = minMaxRange.Randomize();
		// Offset of length maxRange in a random horizontal direction; e.g. maxRange 3 puts the
		// actor on a 3-unit circle around pos.
		Vector3 ofs = Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.up) * (Vector3.left * maxRange);
		Actor a = Game.Spawn(actor, pos + ofs, forward, summonInstantly, spawnAnimation);
		if(a)
		{
			// We are using multiplicated events, so be sure to surround '-=' operator with Add events
			a.onDeathDelegateSource -= OnActorDied;
			a.onDeathDelegateSource += OnActorDied;
			a.onDespawningDelegate -= OnActorDied;
			a.onDespawningDelegate += OnActorDied;

			m_spawns.Add(a);
			m_currentSpawns++;
			m_totalSpawns++;
			a.Rename(name);
			if (onSpawned != null)
				onSpawned(this, a);
			return a;
		}
		return null;
	}

	/// <summary>
	/// Spawns given actor
	/// </summary>
	/// <param name="lactor">Actor prefab</param>
	/// <param name="baseT">Base transform data</param>
	/// <returns>Actor reference</returns>
	public Actor Spawn(GameObject lactor, Transform baseT, int spawnAnimation = -1)
	{
		if (!CanSpawn) return null;

		float maxRange = minMaxRange.Randomize();
		Vector3 ofs = Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.up) * (Vector3.left * maxRange);
		Actor a = Game.Spawn(lactor, baseT.position + ofs, baseT.forward, summonInstantly, spawnAnimation);

		if(a)
		{
			// We are using multiplicated events, so be sure to surround '-=' operator with Add events
			a.onDeathDelegateSource -= OnActorDied;
			a.onDeathDelegateSource += OnActorDied;
			a.onDespawningDelegate -= OnActorDied;
			a.onDespawningDelegate += OnActorDied;

			m_spawns.Add(a);
			m_currentSpawns++;
			m_totalSpawns++;

			if (onSpawned != null)
				onSpawned(this, a);
			return a;
		}
		return null;
	}

	/// <summary>
	/// Spawns given actor
	/// </summary>
	/// <param name="lactor">Actor prefab</param>
	/// <param name="baseT">Transform data</param>
	/// <param name="name">Desired name for spawned actor</param>
	/// <param name="levelModifier">Bonus level added to the spawned actor</param>
	/// <returns>Actor reference</returns>
	public Actor Spawn(GameObject lactor, Transform baseT, string name, int levelModifier = 0, int spawnAnimation = -1)
	{
		if (!CanSpawn) return null;

		// The inner Spawn returns null when the world type blocks it or Game.Spawn fails, and that
		// null is passed straight back.
		Actor act = Spawn(lactor, baseT, spawnAnimation);
		if (act == null) return null;
		act.Rename(name);
		if(act is RPGActor)
		{
			(act as RPGActor).bonusLevel += levelModifier;
		}
		act.PoolItems();
		return act;
	}

	/// <summary>
	/// Removes spawned actor spawn with given name
	/// </summary>
	/// <param name="name">Name of the actor to remove</param>
	public void Despawn(string name)
	{
		// Matches are copied out first and removed afterwards, since m_spawns cannot change during
		// the foreach.
		_PrepareSpawnsToRemove();
		int c = 0;
		foreach (Actor a in m_spawns)
		{
			if (a.uniqueName == name)
			{
				m_spawnsToRemove[c] = a;
				c++;
			}
		}

		_ProcessDespawns(c);
		_ClearSpawnsToRemove();
    }

	/// <summary>
	/// Despawns this speciic actor (instantly)
	/// </summary>
	/// <param name="actor">Actor instance to despawn</param>
	public void Despawn(Actor actor)
	{
		_PrepareSpawnsToRemove();
		int c = 0;
		foreach (Actor a in m_spawns)
		{
			if (a == actor)
			{
				m_spawnsToRemove[c] = a;
				c++;
			}
		}

		_ProcessDespawns(c);
		_ClearSpawnsToRemove();
    }

	/// <summary>
	/// Removes any actor spawned via this spawner (force removal)
	/// </summary>
	public void Reset()
	{
		// Copied into a list before despawning because despawn callbacks could otherwise change
		// m_spawns mid-loop.
		List<Actor> l_toDelete = new List<Actor>();
		foreach(var a in m_spawns)
		{
			// Unhooked first so the pool despawn does not call back into OnActorDied while the set
			// is being reset.
			a.onDespawningDelegate -= OnActorDied;
			a.gameObject.SetActive(true);
			l_toDelete.Add(a);
		}

		for (int i = 0; i < l_toDelete.Count; i++)
		{
			VikingSerialization.UnregisterSerializable(l_toDelete[i]);
			LeanPool.Despawn(l_toDelete[i], 0f);
		}

		if (m_poking)
			alive = false;

		m_poking = false;
		m_currentSpawns = 0;
		m_currentTime = 0f;
		m_totalSpawns = 0;
		m_spawns.Clear();
	}

	/// <summary>
	/// Causes suicide of any actor spawned via spawner
	/// </summary>
	/// <param name="despawn">If true will despawn corpse</param>
	public void KillSpawns(bool despawn = false)
	{
		// Copied first because Kill fires onDeathDelegateSource, which removes the actor from
		// m_spawns.
		List<Actor> l_toKill = new List<Actor>();
		foreach (var a in m_spawns)
		{
			a.gameObject.SetActive(true);
			l_toKill.Add(a);
		}

		for (int i = 0; i < l_toKill.Count; i++)
		{
			l_toKill[i].Kill(null);
			if (despawn)
			{
				l_toKill[i].RemoveFromScene();
			}
		}
		// Forced to zero whatever the death callbacks already subtracted.
		m_currentSpawns = 0;
	}

	/// <summary>
	/// Enable spawning for 1 spawn only and disable spawner once spawned
	/// </summary>
	public void Poke()
	{
		alive = true;
		m_poking = true;
	}

	/// <summary>
	/// Disable spawning for 1 spawn only and remove poking state
	/// </summary>
	public void Unpoke()
	{
		alive = false;
		m_poking = false;
	}

	/// <summary>
	/// Handles actor despawing
	/// </summary>
	/// <param name="a">Actor reference</param>
	void OnActorDied(Actor a)
	{
		// Both death and despawn call this; the Contains check makes the second call do nothing.
		if (m_spawns.Contains(a))
		{
			m_spawns.Remove(a);
			m_currentSpawns--;
			a.onDeathDelegateSource -= OnActorDied;
			a.onDespawningDelegate -= OnActorDied;
			if (m_currentSpawns == 0 && onAllSpawnsDied != null)
			{
				onAllSpawnsDied(this);
			}
		}
	}

	/// <summary>
	/// Draws debug circles for spawn edges
	/// </summary>
	protected override void OnDrawGizmos()
	{
		base.OnDrawGizmos();
		DebugExtension.DrawCircle(transform.position, Vector3.up, Color.yellow, minMaxRange.from);
		DebugExtension.DrawCircle(transform.position, Vector3.up, Color.white, minMaxRange.to);
	}

	private void _ProcessDespawns(int c)
	{
		for (int i = 0; i < c; i++)
		{
			// Stops at the first empty slot, so only the first c filled entries are processed.
			if (m_spawnsToRemove[i] == null) break;
			Actor a = m_spawnsToRemove[i];
			// Unhooked before despawning so OnActorDied does not decrement m_currentSpawns a
			// second time.
			a.onDespawningDelegate -= OnActorDied;
			VikingSerialization.UnregisterSerializable(a);
			LeanPool.Despawn(a, 0f);
			m_spawns.Remove(a);
			m_currentSpawns--;
		}
	}
	public int SpawnsCount { get { return m_currentSpawns; } }
	public delegate void OnActorSpawned(ActorSpawner source, Actor actor);
	public delegate void OnAllSpawnsDied(ActorSpawner source);
}
#endregion
