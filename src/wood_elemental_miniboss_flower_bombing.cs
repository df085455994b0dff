/*
 * Drops a line of fruit from the caster toward the target, one every spawnTick seconds, with each
 * fruit snapped onto the NavMesh. OnCast fixes the flat direction, the sideways axis and the first
 * position, then starts the tick timer. Update calls SpawnFruit when the timer runs out.
 * SpawnFruit either rearms the timer for the next spot or, after maxFruit spawns or when no
 * NavMesh point is near, removes the parent skill from the scene.
 */
using UnityEngine;
using UnityEngine.AI;

public class wood_elemental_miniboss_flower_bombing : SkillScript {

	public GameObject flowerPrefab;
	public int maxFruit = 6;

	public float posDif = 0.5f;
	public float spawnTick = 0.3f;
	public float stepSize = 1;

	public float fruitActivationDelay = 0.5f;
	public float fruitTimeToLive = 04f;

	private float _tickTimer;
	private Actor _caster;
	private NavMeshHit _hit;
	private int _fruitCount;
	private Vector3 _mainDir;
	private Vector3 _nextPos;
	private Vector3 _startPos;
	private Vector3 _tempVec;

	public void Update()
	{
		if (_tickTimer > 0)
		{
			_tickTimer -= Time.deltaTime;

			if (_tickTimer <= 0)
			{
				SpawnFruit();
			}
		}
	}


	public override bool OnCast(Actor caster, Transform target)
	{

		if (target == null)
		{
			// Without a target the cast returns true and the tick timer is never started.
			return true;
		}
		
		_caster = caster;
		_fruitCount = 0;
		_mainDir = target.position - _caster.transform.position;
		_mainDir.Normalize();
		// Y is zeroed after normalizing, so steps get shorter when the target is above or below
		// the caster.
		_mainDir.y = 0;

		// Rotating the direction 90 degrees about the up axis gives the sideways axis used for the
		// random spread.
		_tempVec = Quaternion.AngleAxis(90, Vector3.up) * _mainDir;

		_nextPos = _caster.transform.position + _mainDir*stepSize + _tempVec * Random.Range(-posDif, posDif);
		_startPos = _caster.transform.position;

		if (NavMesh.SamplePosition(_nextPos, out _hit, 2.5f, NavMesh.AllAreas))
		{
			_nextPos = _hit.position;
		}

		_tickTimer = spawnTick;

		return false;
	}

	public override void OnCastEnd()
	{
		base.OnCastEnd();
	}

	private void SpawnFruit()
	{
		
		Actor fruit = Game.Spawn(flowerPrefab, _nextPos, Vector3.zero);
		var script = fruit.GetComponent<poison_fruit_controller>();
		script.SetActiveTimer(fruitActivationDelay);
		script.SetTimeToLive(fruitTimeToLive);
		VikingSerialization.IgnoreSerializable(fruit);

		_fruitCount += 1;

		// After n fruits, the next spot is stepSize*(n+1) ahead of the start, spread sideways by
		// up to posDif*(n+1). For example, with two fruits, stepSize 1 and posDif 0.5, it is 3
		// units ahead and up to 1.5 units to either side.
		_nextPos = _startPos + _mainDir * stepSize * (_fruitCount + 1) + _tempVec * Random.Range(-posDif * (_fruitCount+1), posDif * (_fruitCount+1));

		if (NavMesh.SamplePosition(_nextPos, out _hit, 2.5f, NavMesh.AllAreas))
		{
			_nextPos = _hit.position;
		}
		else
		{
			// Forcing the count to maxFruit makes the check below end the sequence when no NavMesh
			// point lies within 2.5 units.
			_fruitCount = maxFruit;
		}
		
		if (_fruitCount < maxFruit)
		{
			_tickTimer = spawnTick;
		}
		else
		{
			var summon = parent as ScriptedRPGSkill;
			summon.HardRemoveFromScene();
		}
	}

}
