/*
 * Spawns several copies of a shard skill at positions picked on the nav mesh, either all at once
 * or one by one after random delays. OnCast seeds the parent's random generator, spawns the first
 * shard near the random player, and then either loops for the rest or starts one of three
 * self-chaining coroutines, chosen by positionPickType. The coroutine handle is kept in
 * m_currentCoroutine so that OnRemoved can stop the chain. The area pool in m_navMeshAreaContext
 * is shared between OnCast and _DelayedCastFromPool and is rebuilt around the target before each
 * pick.
 */
using System;
using UnityEngine;
using System.Collections;
using NavMeshExtension;

public class GenericAreaSkillSpawner : SkillScript
{

	/// <summary>
	/// Total number of shards per cast, counting the first shard that OnCast spawns itself.
	/// </summary>
	public int shardCount = 4;
	public ActiveRPGSkill shardSkill;

	public enum PositionPickType
	{
		AroundTargetOnNavMesh,
		SpecificNavMeshArea,
		DistanceNavAreaFromPool,
	}

	public PositionPickType positionPickType = PositionPickType.SpecificNavMeshArea;

	[ShowWhenAttribute("positionPickType", ShowWhenAttribute.Condition.Equals, PositionPickType.SpecificNavMeshArea)]
	public string areaName = string.Empty;

	[ShowWhenAttribute("positionPickType", ShowWhenAttribute.Condition.Equals, PositionPickType.DistanceNavAreaFromPool)]
	public float maxDistanceSq;
	[ShowWhenAttribute("positionPickType", ShowWhenAttribute.Condition.Equals, PositionPickType.DistanceNavAreaFromPool)]
	public string[] areas;
	Coroutine m_currentCoroutine;

	[ShowWhenAttribute("positionPickType", ShowWhenAttribute.Condition.Equals, PositionPickType.AroundTargetOnNavMesh)]
	public Vector2 minMaxRangeAround = Vector2.zero;

	/// <summary>
	/// Random delay range in seconds between shards. Exactly (0,0) makes OnCast spawn every shard
	/// in the same frame.
	/// </summary>
	public Vector2 delay = Vector2.zero;

	/// <summary>
	/// Helper name. When it resolves, its y position replaces the height of the first shard and of
	/// same-frame shards, but not of delayed shards.
	/// </summary>
	public string yAxisHelper = string.Empty;

	private NavMeshObject.AreaContext m_navMeshAreaContext;
	/// <summary>
	/// Reuses one context, clearing it with Reset, and adds every listed area that resolves, using
	/// the area's distance-based insertion from the given position. Names that do not resolve are
	/// skipped.
	/// </summary>
	private void _RegeneratePool(Vector3 position)
	{
		if (m_navMeshAreaContext == null)
			m_navMeshAreaContext = new NavMeshObject.AreaContext();

		m_navMeshAreaContext.Reset();

		for (int i = 0; i < areas.Length; ++i)
		{
			NavMeshObject area = NavMeshManager.Instance.GetObject(areas[i]);
			if (area != null)
				area.InsertAreasBasedOnDistance2D(ref m_navMeshAreaContext, position, maxDistanceSq);
		}
	}

	/// <summary>
	/// Each step spawns one shard and chains the next with remainingCasts - 1. When it reaches 1 it
	/// removes the parent skill, so the last shard closes the chain.
	/// </summary>
	IEnumerator _DelayedCastFromPool(float _delay, int remainingCasts, Actor caster, Transform target)
	{
		yield return new WaitForSeconds(_delay);
		if (this.gameObject == null)
			yield break;

		// The pool is rebuilt every step, so a moving target changes which areas qualify.
		_RegeneratePool(target.position);

		Vector3 position = Contextual.RandomPointInsidePreciseConvex2D(m_navMeshAreaContext, target.position,parent.randomGenerator);

		Spawn(caster, position);


		if (remainingCasts > 1)
		{
			float cachedDelay = RandomGenerator.Range(delay.x, delay.y,parent.randomGenerator);

			m_currentCoroutine = Game.DoCoroutine(_DelayedCastFromPool(cachedDelay, remainingCasts - 1, caster, target));
		}
		else
		{
			m_currentCoroutine = null;
			ScriptedRPGSkill ss = parent as ScriptedRPGSkill;
			ss.HardRemoveFromScene();
		}
	}

	/// <summary>
	/// Works like _DelayedCastFromPool, but it samples points inside one fixed area and does not
	/// rebuild a pool.
	/// </summary>
	IEnumerator _DelayedCastOnNavMeshArea(float _delay, int remainingCasts, Actor caster, NavMeshObject area)
	{
		yield return new WaitForSeconds(_delay);
		if (this.gameObject == null)
			yield break;
		Vector3 position = area.RandomPointInsidePreciseConvex2D(parent.randomGenerator);

		Spawn(caster, position);


		if (remainingCasts > 1)
		{
			float cachedDelay = RandomGenerator.Range(delay.x, delay.y,parent.randomGenerator);

			m_currentCoroutine = Game.DoCoroutine(_DelayedCastOnNavMeshArea(cachedDelay, remainingCasts - 1, caster, area));
		}
		else
		{
			m_currentCoroutine = null;
			ScriptedRPGSkill ss = parent as ScriptedRPGSkill;
			ss.HardRemoveFromScene();
		}
	}

	/// <summary>
	/// Works like _DelayedCastFromPool, but it picks a point on the nav mesh or its edge at a
	/// distance from the target between minMaxRangeAround.x and .y.
	/// </summary>
	IEnumerator _DelayedCastAroundTarget(float _delay, int remainingCasts, Actor caster, Transform target)
	{
		yield return new WaitForSeconds(_delay);

		if (this.gameObject == null)
			yield break;

		Vector3 position = UnityUtils.GetPointOnNavMeshOrEdge(target.position, minMaxRangeAround.x, minMaxRangeAround.y);

		Spawn(caster, position);

		if (remainingCasts > 1)
		{
			float cachedDelay = RandomGenerator.Range(delay.x, delay.y,parent.randomGenerator);

			m_currentCoroutine = Game.DoCoroutine(_DelayedCastAroundTarget(cachedDelay, remainingCasts - 1, caster, target));
		}
		else
		{
			m_currentCoroutine = null;
			ScriptedRPGSkill ss = parent as ScriptedRPGSkill;
			ss.HardRemoveFromScene();
		}
	}


	public override bool OnCast(Actor caster, Transform target)
	{
		var result = true;

		if (shardSkill == null)
			return result;

		// A fresh seed on every cast keeps each cast's positions and delays different from the
		// last.
		parent.randomGenerator.seed = Guid.NewGuid().GetHashCode();

		NavMeshObject obstruction = null;

		switch (positionPickType)
		{
			case PositionPickType.SpecificNavMeshArea:
				obstruction = NavMeshManager.Instance.GetObject(areaName);
				// The named area is missing, so the cast spawns nothing and reports completion.
				if (obstruction == null)
					return true;
				break;
			case PositionPickType.DistanceNavAreaFromPool:
				_RegeneratePool(target.position);
				break;
		}


		Helper yAxisH = null;
		if (yAxisHelper.Length > 0)
			yAxisH = Script.getHelper(yAxisHelper);

		// A unit vector rotated by a random angle around the up axis. The first shard always lands
		// one unit from the random player, whatever the pick type.
		Vector3 offset = Quaternion.AngleAxis(RandomGenerator.Range(0f, 360f,parent.randomGenerator), Vector3.up) * Vector3.left;

		Vector3 position = parent.randomPlayer.transform.position + offset;

		if (yAxisH)
			position.y = yAxisH.transform.position.y;

		Spawn(caster, position);

		// Example with shardCount 4 and a non-zero delay. OnCast spawns one shard and starts a
		// chain with remainingCasts 3. The chain spawns at 3, 2 and 1, and at 1 it removes the
		// parent, for 4 shards in total.
		if (shardCount > 1)
		{
			if (delay != Vector2.zero)
			{
				float cachedDelay = RandomGenerator.Range(delay.x, delay.y,parent.randomGenerator);

				switch (positionPickType)
				{
					case PositionPickType.AroundTargetOnNavMesh:
						m_currentCoroutine = Game.DoCoroutine(_DelayedCastAroundTarget(cachedDelay, shardCount - 1, caster, target));
						break;
					case PositionPickType.SpecificNavMeshArea:
						m_currentCoroutine = Game.DoCoroutine(_DelayedCastOnNavMeshArea(cachedDelay, shardCount - 1, caster, obstruction));
						break;
					case PositionPickType.DistanceNavAreaFromPool:
						m_currentCoroutine = Game.DoCoroutine(_DelayedCastFromPool(cachedDelay, shardCount - 1, caster, target));
						break;

				}
				// Returns false only when a delayed chain was started; that chain removes the
				// parent skill itself.
				result = false;
			}
			else
			{
				// Starts at 1 because the first shard was already spawned above.
				for (int i = 1; i < shardCount; ++i)
				{
					Vector3 p = Vector3.zero;
					switch (positionPickType)
					{
						case PositionPickType.AroundTargetOnNavMesh:
							p = UnityUtils.GetPointOnNavMeshOrEdge(target.position, minMaxRangeAround.x, minMaxRangeAround.y);
							break;
						case PositionPickType.SpecificNavMeshArea:
							p = obstruction.RandomPointInsidePreciseConvex2D(parent.randomGenerator);
							break;
						case PositionPickType.DistanceNavAreaFromPool:
							p = Contextual.RandomPointInsidePreciseConvex2D(m_navMeshAreaContext, target.position, parent.randomGenerator);
							break;

					}

					if (yAxisH)
						p.y = yAxisH.transform.position.y;

					Spawn(caster, p);
				}
			}
		}

		return result;
	}

	void Spawn(Actor caster, Vector3 position)
	{
		if (this.gameObject == null)
			return;

		// Each shard is a fresh instance of the shardSkill object, and its whole start, cast and
		// end sequence runs right away with no target.
		GameObject go = (GameObject)Instantiate(shardSkill.gameObject, position, Quaternion.identity);

		go.name = string.Format("Area skill ({0}) [by: {1}]", shardSkill.gameObject.name, this.name);

		ActiveRPGSkill spawnedSkill = go.GetComponent<ActiveRPGSkill>();

		spawnedSkill.StartCasting(caster);
		spawnedSkill.Cast(caster, null);
		spawnedSkill.CastEnd(false);
	}


	override public void OnRemoved()
	{
		// Stopping the stored coroutine ends the chain, so no shard spawns after removal.
		if (m_currentCoroutine != null)
		{
			Game.DoStopCoroutine(m_currentCoroutine);
			m_currentCoroutine = null;
		}
		base.OnRemoved();
	}
}
