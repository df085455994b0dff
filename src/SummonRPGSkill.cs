/*
 * Spawns actors from configured prefabs at positions chosen by a picking mode, tracks them, and
 * kills them after a duration or when the caster dies. Cast can first retarget onto the nearest
 * valid corpse. It then sends every SpawnData entry, or one random entry, through _ProcessSpawn,
 * which spawns at once or through a coroutine spaced by spawnDelay. _InstantiateSpawnsLoop picks a
 * position and facing, spawns through Game.Spawn and adjusts AI levels. It also adds the actor to
 * m_spawn with a death handler and a lifetime timer. Death handlers, kill timers and
 * RemoveFromScene all drain m_spawn, and an emptied list removes the skill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lean;

[AddComponentMenu("LorvoZa/RPG/Skills/Summon Skill")]
public class SummonRPGSkill:ActiveRPGSkill
{
	[System.Serializable]
	public class SpawnData
	{
		public Actor spawn;
		public int minSpawns = 1;
		public int maxSpawns = 1;
	}
	public enum FetchStyle
	{
		All,
		Random
	}
	
	public enum SpawnPositionPicking
	{
		AroundCaster,
		InArea,
		Target,
		AtHelper,
		AroundTarget,
		OnValidCorpse,
		AtSpellPosition,
	}

	public bool summon = true;
	public enum SummonGroup { A, B, C, D, E}

	[Header("Summon")] // Category;
	public SpawnData[] spawns;
	public SummonGroup summonGroup;

	public bool followPlayer;

	[ShowWhenAttribute("infinite", ShowWhenAttribute.Condition.NotEquals, true)]
	public float duration = 10.0f;
	[ShowWhenAttribute("infinite", ShowWhenAttribute.Condition.NotEquals, true)]
	public bool killSpawnsOnCasterDeath = true;
	[ShowWhenAttribute("infinite", ShowWhenAttribute.Condition.NotEquals, true)]
	public bool explodeOnEnd = true;
	public bool infinite;

	[ShowWhenAttribute("spawns")]
	[Tooltip("How should be prefab from spawns array chosen.")]
	public FetchStyle fetchStyle;
	public SpawnPositionPicking positionPicking;
	[ShowWhenAttribute("positionPicking", ShowWhenAttribute.Condition.Equals, ((int)SpawnPositionPicking.InArea))]
	public string summonArea = string.Empty;

	[ShowWhenAttribute("positionPicking", ShowWhenAttribute.Condition.Equals, ((int)SpawnPositionPicking.AtHelper))]
	public string summonHelperName = string.Empty;

	[ShowWhenAttribute("positionPicking", ShowWhenAttribute.Condition.Equals, ((int)SpawnPositionPicking.AroundCaster))]
	public Vector2 spawnRange = new Vector2(2.0f, 10.0f);

	public bool spawnFaceCasterForward;
	public bool identityRotation;
	[ShowWhenAttribute("positionPicking", ShowWhenAttribute.Condition.Equals, ((int)SpawnPositionPicking.AroundCaster))]
	public bool preferInFrontOfCaster;
	[ShowWhenAttribute("preferInFrontOfCaster")]
	public bool lineGroup;
	[ShowWhenAttribute("lineGroup")]
	public float lineSpacing;
	[ShowWhenAttribute("lineGroup")]
	public bool spawnOutOfLine = true;

	[ShowWhenAttribute("positionPicking", ShowWhenAttribute.Condition.Equals, ((int)SpawnPositionPicking.AroundTarget))]
	public Vector2 spawnRangeAroundTarget = new Vector2(2.0f, 10.0f);

	public bool initialDelay;
	public float spawnDelay;

	[ShowWhenAttribute("positionPicking", ShowWhenAttribute.Condition.Equals, ((int)SpawnPositionPicking.OnValidCorpse))]
	public bool disableCorpseAfterCast = true;

	public int increaseSpawnLevel = -1;
	public int maxSpawnLevel = -1;

	[ShowWhenAttribute("castCondition", ShowWhenAttribute.Condition.Equals, 7)]
	public int maximumSummonSkills = -1;

	public bool ignoreSerialization = true;
	public bool registerSummonSkill = true;
	public int maximumRegisteredSpawns = -1;

	/// <summary>
	/// Live spawns owned by this skill. Entries leave on death, on a timed kill or in _KillSpawns,
	/// and Spawns returns this same list rather than a copy.
	/// </summary>
	List<Actor> m_spawn = new List<Actor>();
	Vector3 m_casterForwardOnCast;

	public List<Actor> Spawns
	{
		get
		{
			return m_spawn;
		}
	}

	public override void Update()
	{
		base.Update();
		// Caster death kills the spawns and ends the skill only when killSpawnsOnCasterDeath is
		// set; otherwise the spawns live out their duration.
		if(m_caster && m_caster.isDead)
		{
			if(killSpawnsOnCasterDeath)
			{
				_KillSpawns(explodeOnEnd);
				RemoveFromScene();
			}
		}
	}

	/// <summary>
	/// Warms the LeanPool with each prefab listed in spawns before any cast uses it.
	/// </summary>
	public override void Preload()
	{
		base.Preload();
		foreach(SpawnData item in spawns)
		{
			LeanPool.Preload(item.spawn.gameObject);
		}
	}

	/// <summary>
	/// base.CastEnd always receives false; forceRemove only decides, together with caster death
	/// when killSpawnsOnCasterDeath is set, whether spawns are killed here.
	/// </summary>
	public override void CastEnd(bool forceRemove = false)
	{
		base.CastEnd(false);
		if((killSpawnsOnCasterDeath && m_caster.isDead) || forceRemove)
		{
			_KillSpawns(explodeOnEnd);
		}
	}

	public override void InstantEffects(ref List<RPGEffect> list){}

	public override bool Cast(Actor caster, Transform target)
	{
		// A finite summon needs a positive duration; otherwise the cast fails and the skill is
		// removed before anything spawns.
		if(duration <= 0.0f && !infinite)
		{
			RemoveFromScene();
			return false;
		}
		m_casterForwardOnCast = caster.transform.forward;
		m_casterForwardOnCast.y = 0.0f;
		if(positionPicking == SpawnPositionPicking.OnValidCorpse)
		{
			// Only corpses closer than 100 units to the target qualify, and the nearest valid one
			// wins. Distance is measured from the ragdoll root bone when one exists, so it follows
			// the body rather than the original transform.
			float nearestDistance = 100.0f;
			AIController nearestCorpse = null;
			foreach(AIController deadEnemy in Game.Instance.deadEnemies)
			{
				if(deadEnemy == null)
				{
					continue;
				}
				Vector3 deadEnemyPosition = deadEnemy.ragDoll != null && deadEnemy.ragDoll.rootBone != null ? deadEnemy.ragDoll.rootBone.position : deadEnemy.transform.position;
				float enemyDist = Vector3.Distance(deadEnemyPosition, target.position);
				if(deadEnemy.IsValidCorpse() && enemyDist < nearestDistance)
				{
					nearestCorpse = deadEnemy;
					nearestDistance = enemyDist;
				}
			}
			// When no corpse is found, target keeps its original transform and the cast goes on.
			if(nearestCorpse != null)
			{
				target = nearestCorpse.ragDoll != null && nearestCorpse.ragDoll.rootBone != null ? nearestCorpse.ragDoll.rootBone : nearestCorpse.transform;
				if(disableCorpseAfterCast)
				{
					// The delayed coroutine checks again that the corpse still exists and is
					// active before removing it.
					Game.DoCoroutine(_CorpseRemoveFromSceneDelayed(nearestCorpse, 0.5f));
				}
			}
		}
		base.Cast(caster, target);
		FXOnCast(caster, target);
		switch(fetchStyle)
		{
		case FetchStyle.All:
			foreach(SpawnData spawn in spawns)
			{
				_ProcessSpawn(spawn, target);
			}
			break;
		case FetchStyle.Random:
			// Random picks one entry uniformly; the int overload of Random.Range excludes its
			// upper bound, so the index stays inside the array.
			_ProcessSpawn(spawns[Random.Range(0, spawns.Length)], target);
			break;
		}
		if(m_caster && m_caster is PawnController)
		{
			(m_caster as PawnController).AddSummonSkill(this);
		}
		// Infinite summons outlive the skill, which is removed at once, and RemoveFromScene leaves
		// their spawns alive. Finite summons without a delay share one timer that kills all spawns
		// after duration. With a delay, each spawn's own _KillSpawn timer handles the cleanup.
		if(infinite)
		{
			RemoveFromScene();
		}
		else if(spawnDelay == 0.0f) // with delay is skill removed when last spawn done
		{
			StartCoroutine(_RemoveFromSceneAndKillSpawnsDelayed(duration));
		}
		return true;
	}

	/// <summary>
	/// Stops every coroutine on this component first, so pending delayed spawns and lifetime timers
	/// cannot touch the list while it is emptied.
	/// </summary>
	public void DestroySpawns(bool removeFromScene = true)
	{
		StopAllCoroutines();
		_KillSpawns(explodeOnEnd);
		if(removeFromScene)
		{
			RemoveFromScene();
		}
	}

	/// <summary>
	/// For corpse summoning, casting also needs one valid corpse closer to the caster than
	/// castRange.y. Cast later picks the corpse nearest the target, within 100 units.
	/// </summary>
	public override bool CanCast(Actor caster, GameObject target)
	{
		bool result = base.CanCast(caster, target);
		if(result)
		{
			if(positionPicking == SpawnPositionPicking.OnValidCorpse)
			{
				result = false;
				foreach(AIController deadEnemy in Game.Instance.deadEnemies)
				{
					if(deadEnemy == null)
					{
						continue;
					}
					Vector3 deadEnemyPosition = deadEnemy.ragDoll != null && deadEnemy.ragDoll.rootBone != null ? deadEnemy.ragDoll.rootBone.position : deadEnemy.transform.position;
					float enemyDist = Vector3.Distance(deadEnemyPosition, caster.transform.position);
					if(deadEnemy.IsValidCorpse() && enemyDist < castRange.y)
					{
						result = true;
						break;
					}
				}
			}
		}
		return result;
	}

	IEnumerator _CorpseRemoveFromSceneDelayed(AIController corpse, float delay)
	{
		yield return new WaitForSeconds(delay);
		if(corpse != null && corpse.gameObject.activeSelf)
		{
			corpse.RemoveFromScene();
		}
	}

	void _ProcessSpawn(SpawnData spawn, Transform target)
	{
		if(spawnDelay == 0.0f)
		{
			_InstantiateSpawns(spawn, target);
		}
		else
		{
			StartCoroutine(_InstantiateSpawnsDelayed(spawn, target));
		}
	}

	/// <summary>
	/// With initialDelay the first spawn also waits spawnDelay; otherwise it appears at once and
	/// each later spawn follows spawnDelay after the previous one. A false result from the loop
	/// ends the sequence.
	/// </summary>
	IEnumerator _InstantiateSpawnsDelayed(SpawnData _spawn, Transform target)
	{
		if(initialDelay)
		{
			yield return new WaitForSeconds(spawnDelay);
		}
		int count = randomGenerator.Range(_spawn.minSpawns, _spawn.maxSpawns);
		Transform firstSpawn = null;
		{
			for(int i = 0; i < count; i++)
			{
				if(!_InstantiateSpawnsLoop(_spawn, target, i, count, ref firstSpawn))
				{
					break;
				}
				yield return new WaitForSeconds(spawnDelay);
			}
		}
	}

	/// <summary>
	/// Spawns the whole batch in one frame and stops early when a position cannot be resolved.
	/// </summary>
	protected virtual void _InstantiateSpawns(SpawnData _spawn, Transform target)
	{
		int count = randomGenerator.Range(_spawn.minSpawns, _spawn.maxSpawns);
		Transform firstSpawn = null;
		for(int i = 0; i < count; i++)
		{
			if(!_InstantiateSpawnsLoop(_spawn, target, i, count, ref firstSpawn))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Places spawn i of count. It returns false only when the chosen mode has no area, helper or
	/// target, which stops the batch. It returns true otherwise, even when nothing spawns.
	/// </summary>
	protected virtual bool _InstantiateSpawnsLoop(SpawnData _spawn, Transform target, int i, int count, ref Transform firstSpawn)
	{
		Vector3 where = Vector3.zero;
		Vector3 offset = Vector3.zero;
		if(lineGroup)
		{
			// Spreads a row along the caster's right axis, shifted by one extra right vector. For
			// example, spacing 2 and count 3 give factors -1.5, -0.5 and 0.5, which yield offsets
			// of -2, 0 and +2 times right.
			offset = m_caster.transform.right + (m_caster.transform.right * lineSpacing * (i - count + (((float)count) * 0.5f)));
		}
		switch(positionPicking)
		{
		case SpawnPositionPicking.AroundCaster:
			if(preferInFrontOfCaster)
			{
				// Once the first spawn exists, later spawns line up along its right axis instead
				// of the caster's.
				if(firstSpawn && lineGroup)
				{
					offset = firstSpawn.right + (firstSpawn.right * lineSpacing * (i - count + (((float)count) * 0.5f)));
				}
				where = UnityUtils.GetForwardPointOnNavMeshOrEdge(m_caster.transform.position + offset, m_caster.transform.forward, spawnRange.x, spawnRange.y);
				// With spawnOutOfLine off, a random forward point that falls off the NavMesh skips
				// this spawn; returning true keeps the batch going.
				if(!spawnOutOfLine)
				{
					float distance = spawnRange.x + ((spawnRange.y - spawnRange.x) * Random.value); 
					Vector3 point = m_caster.transform.position + offset + (m_caster.transform.forward * distance);
					if(!UnityUtils.IsPointOnNavMesh(point))
					{
						return true;
					}
				}
			}
			else // uplne nahodne
			{
				where = UnityUtils.GetPointOnNavMeshOrEdge(m_caster.transform.position, spawnRange.x, spawnRange.y, 5);
			}
			break;
		case SpawnPositionPicking.InArea:
			// The named NavMesh area supplies a random point inside it; an unknown name stops the
			// batch.
			NavMeshExtension.NavMeshObject meshObject = NavMeshExtension.NavMeshManager.Instance.GetObject(summonArea);
			if(meshObject == null)
			{
				return false;
			}
			where = meshObject.RandomPointInsidePreciseConvex2D(randomGenerator);
			break;
		case SpawnPositionPicking.Target:
			if(target)
			{
				where = target.position;
			}
			else
			{
				return false;
			}
			break;
		case SpawnPositionPicking.AtHelper:
			Helper helper = Script.getHelper(summonHelperName);
			if(helper)
			{
				where = helper.transform.position;
			}
			else
			{
				return false;
			}
			break;
		case SpawnPositionPicking.AroundTarget:
			if(target)
			{
				Vector3 startPoint = target.position;
				UnityEngine.AI.NavMeshHit navMeshHit;
				// Snaps the target onto the NavMesh within 10 units before picking a ring point
				// around it; if nothing is found, the raw target position is used.
				if(UnityEngine.AI.NavMesh.SamplePosition(target.position, out navMeshHit, 10.0f, UnityEngine.AI.NavMesh.AllAreas))
				{
					startPoint = navMeshHit.position;
				}
				where = UnityUtils.GetPointOnNavMeshOrEdge(startPoint, spawnRangeAroundTarget.x, spawnRangeAroundTarget.y, 5);
			}
			else
			{
				return false;
			}
			break;
		case SpawnPositionPicking.OnValidCorpse:
			if(target)
			{
				Vector3 corpseStartPoint = target.position;
				UnityEngine.AI.NavMeshHit corpseNavMeshHit;
				if(UnityEngine.AI.NavMesh.SamplePosition(target.position, out corpseNavMeshHit, 10.0f, UnityEngine.AI.NavMesh.AllAreas))
				{
					corpseStartPoint = corpseNavMeshHit.position;
				}
				where = UnityUtils.GetPointOnNavMeshOrEdge(corpseStartPoint, 0.0f, 0.1f, 5);
			}
			else
			{
				return false;
			}
			break;
		case SpawnPositionPicking.AtSpellPosition:
			where = transform.position;
			break;
		}
		Vector3 lookAt;
		// Faces the skill's stored target from the spawn point unless spawnFaceCasterForward is
		// set. The vector is flattened to the horizontal plane, and identityRotation passes a zero
		// vector instead.
		if(m_target && !spawnFaceCasterForward)
		{
			lookAt = m_target.position - where;
		}
		else
		{
			lookAt = m_caster.transform.forward;
		}
		lookAt.y = 0.0f;
		if(identityRotation)
		{
			lookAt = Vector3.zero;
		}

		Actor spawn = Game.Spawn(_spawn.spawn.gameObject, where, lookAt, summon);
		if(spawn != null)
		{
			if(i == 0)
			{
				firstSpawn = spawn.transform;
			}
			// Unsubscribing before subscribing keeps a single handler even if the same actor is
			// handed back twice.
			spawn.onDeathDelegateSource -= _OnSpawnDeath;
			spawn.onDeathDelegateSource += _OnSpawnDeath;
			if(ignoreSerialization)
			{
				VikingSerialization.IgnoreSerializable(spawn);
			}
			AIController enemy = spawn as AIController;
			if(enemy)
			{
				if(m_caster is AIController)
				{
					enemy.bonusLevel = (m_caster as AIController).bonusLevel;
				}
				else if(m_caster is PlayerController)
				{
					// A player's summons get a bonus of player level minus the default monster
					// level; for example, level 12 against 5 gives 7.
					int charLvl = (m_caster as PlayerController).level;
					int normalEnemyLevel = charLvl - Game.Instance.defaultMonsterLevel;
					enemy.bonusLevel = normalEnemyLevel;
				}
				// A maxSpawnLevel of -1 turns the cap off. Above the cap, level is set to it and
				// bonusLevel is reset to 0.
				if(maxSpawnLevel != -1 && enemy.level > maxSpawnLevel)
				{
					enemy.level = maxSpawnLevel;
					enemy.bonusLevel = 0;
				}
				enemy.chaseDistance = 50.0f;
				enemy.chaseFollowRadius = 50.0f;
				enemy.life = enemy.maximumLife;
				if(followPlayer)
				{
					Script.actor.followPlayer(enemy);
				}
				enemy.Face(spawnFaceCasterForward ? -Utils.DirectionTo2D(m_caster.transform.position, enemy.transform.position) : m_caster.transform.forward);
				enemy.startingPosition = where;
				enemy.PoolItems();
			}
			m_spawn.Add(spawn);
			// Each finite spawn gets its own lifetime timer, which kills it after duration.
			if(!infinite)
			{
				StartCoroutine(_KillSpawn(spawn, duration, explodeOnEnd));
			}
		}
		return true;
	}

	protected virtual void _OnSpawnDeathEvent(Actor spawn){}
	/// <summary>
	/// Runs when a tracked spawn dies. It detaches itself, notifies subclasses and drops the actor,
	/// then removes the skill once no spawns remain.
	/// </summary>
	void _OnSpawnDeath(Actor source)
	{
		source.onDeathDelegateSource -= _OnSpawnDeath;
		_OnSpawnDeathEvent(source);
		if(spawnDelay > 0.0f)
		{
			StopCoroutine(_KillSpawn(source, duration, true));
		}
		m_spawn.Remove(source);
		if(m_spawn.Count == 0)
		{
			OnAllSpawnsDeath();
			RemoveFromScene();
		}
	}
	protected virtual void OnAllSpawnsDeath(){}

	IEnumerator _RemoveFromSceneAndKillSpawnsDelayed(float d)
	{
		yield return new WaitForSeconds(d);
		_KillSpawns(explodeOnEnd);
		RemoveFromScene();
	}

	/// <summary>
	/// After lifeTime, kills or explodes the actor if it is still tracked. The death handler is
	/// detached first so this kill does not enter _OnSpawnDeath. The skill is removed once the list
	/// is empty.
	/// </summary>
	IEnumerator _KillSpawn(Actor actor, float lifeTime, bool explode = true)
	{
		yield return new WaitForSeconds(lifeTime);
		for(int i = 0; i < m_spawn.Count; ++i)
		{
			if(m_spawn[i] == actor)
			{
				m_spawn[i].onDeathDelegateSource -= _OnSpawnDeath;
				AIController c = m_spawn[i] as AIController;
				GuiCharactersManager.Instance.UnregisterCharacter(m_spawn[i]);
				if(c && explode)
				{
					Script.actor.explode(c);
				}
				else
				{
					Script.actor.kill(m_spawn[i]);
				}
				m_spawn.Remove(m_spawn[i]);
			}
		}
		if(m_spawn.Count == 0)
		{
			RemoveFromScene();
		}
	}
	/// <summary>
	/// Each handler is detached before its kill, so _OnSpawnDeath, which removes entries from
	/// m_spawn, does not run while the loop walks the list; the list is cleared afterwards.
	/// </summary>
	void _KillSpawns(bool explode = true)
	{
		foreach(Actor spawn in m_spawn)
		{
			spawn.onDeathDelegateSource -= _OnSpawnDeath;
			AIController aiController = spawn as AIController;
			GuiCharactersManager.Instance.UnregisterCharacter(spawn);
			if(aiController && explode)
			{
				Script.actor.explode(aiController);
			}
			else
			{
				spawn.Kill(null);
			}
		}
		m_spawn.Clear();
	}

	/// <summary>
	/// Unregisters from the pawn and detaches the death handlers. Finite spawns still alive are
	/// destroyed through DestroySpawns(false), which does not call RemoveFromScene again. Infinite
	/// spawns stay in the world, no longer tracked.
	/// </summary>
	protected override void RemoveFromScene()
	{
		if(m_caster && m_caster is PawnController)
		{
			(m_caster as PawnController).RemoveSummonSkill(this);
		}
		base.RemoveFromScene();
		foreach(Actor spawn in m_spawn)
		{
			spawn.onDeathDelegateSource -= _OnSpawnDeath;
		}
		if(m_spawn.Count > 0 && !infinite)
		{
			DestroySpawns(false);
		}
	}
}
