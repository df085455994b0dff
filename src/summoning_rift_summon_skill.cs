/*
 * Fires a ring of projectiles from the caster's body centre to points around it, and spawns a
 * summoned actor wherever each one lands. OnCast launches the projectiles and registers this
 * instance on the caster's summoning_rift component. OnFinish turns each landing into a spawn
 * through InstantiateSpawns. KillSpawns releases all spawns together, on despawn, when the caster
 * dies or when the duration runs out. When the last spawn dies, _OnSpawnDeath does the same
 * cleanup. Both paths clear that registration and hard-remove the parent skill.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class summoning_rift_summon_skill : SkillScript
{
	public SummonRPGSkill.SpawnData spawnObject;
	public Projectile summonProjectile;

	public float radius = 3.0f;
	public float projectileFlightTime = 1.0f;
	public float duration = 10.0f;

	protected Actor m_caster;
	protected RandomGenerator m_randomGenerator = new RandomGenerator();
	protected List<Actor> m_spawn = new List<Actor>();
	protected List<Projectile> m_projectiles = new List<Projectile>();
	/// <summary>
	/// Seconds left before the spawns are removed. It counts down only in the dreamworld, and zero
	/// means no countdown is running.
	/// </summary>
	private float m_removeTimer = 0.0f;

	public void Update()
	{
		if (m_removeTimer > 0 && Game.isDreamworld)
		{
			m_removeTimer -= Time.deltaTime;
			if (m_removeTimer <= 0)
			{
				KillSpawns();
			}
		}

		if (m_caster && m_caster.isDead)
		{
			KillSpawns();
		}
	}

	void OnDespawn()
	{
		KillSpawns();
		StopAllCoroutines();
		m_caster = null;
	}

	public void KillSpawns()
	{
		// Zeroing the timer keeps the countdown in Update from triggering this again. Finish
		// handlers are detached so that projectiles still in flight spawn nothing after cleanup.
		m_removeTimer = 0;
		for (int i = 0; i < m_projectiles.Count; i++)
		{
			if (m_projectiles[i] != null)
				m_projectiles[i].finishedDelegate -= OnFinish;
		}
		foreach (Actor a in m_spawn)
		{
			a.onDeathDelegateSource -= _OnSpawnDeath;
			Script.actor.kill(a);
		}
		m_spawn.Clear();

		summoning_rift summoner = m_caster.GetComponent<summoning_rift>();
		if (summoner)
			summoner.summonSkillInstance = null;

		var scriptedSpell = parent as ScriptedRPGSkill;

		scriptedSpell.HardRemoveFromScene();
	}

	void _OnSpawnDeath(Actor source)
	{
		source.onDeathDelegateSource -= _OnSpawnDeath;
		m_spawn.Remove(source);

		// When the last spawn has died, this runs the same teardown as KillSpawns without any
		// killing, since no spawns are left.
		if (m_spawn.Count == 0)
		{
			m_removeTimer = 0;
			summoning_rift summoner = m_caster.GetComponent<summoning_rift>();
			if (summoner)
				summoner.summonSkillInstance = null;
			var scriptedSpell = parent as ScriptedRPGSkill;
			scriptedSpell.HardRemoveFromScene();
		}
	}

	public override bool OnCast(Actor caster, Transform target)
	{
		m_caster = caster;

		var finalSpawns = m_randomGenerator.Range(spawnObject.minSpawns, spawnObject.maxSpawns);
		// Spreads the spawns evenly around the caster. With 4 spawns, each direction is turned 90
		// degrees further around the up axis from the caster's forward.
		var angleToSpl = 360 / finalSpawns;

		for (int i = 0; i < finalSpawns; i++)
		{

			var dir = caster.transform.forward.normalized;
			dir = Quaternion.AngleAxis(angleToSpl * i, Vector3.up) * dir;

			var posInTerrain = caster.transform.position + dir * radius;

			NavMeshHit hit;
			// Aims at the nearest navmesh point within radius of the ring point. If none is found,
			// the projectile lands at the caster's own position.
			if (NavMesh.SamplePosition(posInTerrain, out hit, radius, NavMesh.AllAreas))
			{
				SpawnProjectile(caster, caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, hit.position);
			}
			else
			{
				SpawnProjectile(caster, caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, caster.transform.position);
			}
		}

		m_removeTimer = duration;
		summoning_rift summoner = m_caster.GetComponent<summoning_rift>();
		if (summoner)
			summoner.summonSkillInstance = this;


		return false;
	}

	public override void OnCastEnd()
	{
		base.OnCastEnd();
	}

	private void SpawnProjectile(Actor caster, Vector3 spawnPos, Vector3 targetPos)
	{
		// The target mask selects no layers, and OnFinish is what turns each landing into a spawn.
		var projectile = Lean.LeanPool.Spawn(summonProjectile, spawnPos, Quaternion.identity) as FollowingProjectile;
		projectile.name = "Projectile summoning rift";
		projectile.targetPosition = targetPos;
		projectile.target = caster.transform;
		projectile.launchDirection = caster.transform.forward;
		projectile.followType = FollowingProjectile.FollowType.Time;
		projectile.lifeTime = projectileFlightTime;
		projectile.targetMask = 0;
		projectile.finishedDelegate += OnFinish;
		projectile.Launch(caster);
		m_projectiles.Add(projectile);
	}

	private void OnFinish(Projectile proj)
	{
		InstantiateSpawns(proj.transform.position);
		if (m_projectiles.Contains(proj)) m_projectiles.Remove(proj);
	}

	private void InstantiateSpawns(Vector3 position)
	{
		var spawn = Game.Spawn(spawnObject.spawn.gameObject, position, transform.forward, true);


		m_spawn.Add(spawn);

		spawn.onDeathDelegateSource += _OnSpawnDeath;
		VikingSerialization.IgnoreSerializable(spawn);

		// Outside the dreamworld the spawn exists but stays inactive.
		if(!Game.isDreamworld)
			spawn.gameObject.SetActive(false);

	}

}
