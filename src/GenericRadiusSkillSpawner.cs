/*
 * Spawns several shard skills at nav mesh points near where the caster stood when casting, and can
 * hide the caster and move it to each shard. OnCast records the cast position and then either
 * spawns every shard at once or starts a _DelayedCast chain. With fadeCaster set, the caster is
 * faded out, made a dummy and given an empty attack mask; each shard then teleports it in.
 * _WaitAndRemove, run after the last shard, removes the parent skill and restores the caster's
 * state.
 */
using UnityEngine;
using System.Collections;

public class GenericRadiusSkillSpawner : SkillScript
{

	public int shardCount = 4;
	public ActiveRPGSkill shardSkill;
	public bool fadeCaster;

	public Vector2 delay = Vector2.zero;

	public float radius = 5f;
	public float fadeDelay = 0.5f;
	public float fadeSpeed = 0.1f;
	public float fadeDuration = 0.3f;

	public float removeDelay;

	/// <summary>
	/// Captured once in OnCast, so later shards stay around the original spot even after the caster
	/// teleports.
	/// </summary>
	Vector3 m_casterPosition;

	/// <summary>
	/// Holds the AI attack mask saved before it is cleared. A value of 0 means nothing was saved.
	/// </summary>
	LayerMask m_originalAttackMask = new LayerMask();

	IEnumerator _DelayedCast(float _delay, int remainingCasts, Actor caster)
	{
		yield return new WaitForSeconds(_delay);

		// Uses the nav mesh point closest to the stored cast position, within radius.
		Vector3 position = UnityUtils.GetClosestPointOnNavMesh(m_casterPosition, 0f, radius);

		Spawn(caster, position);

		if (fadeCaster)
			Game.DoCoroutine(_DelayedTeleport(remainingCasts > 0, position, caster));

		// Runs while remainingCasts > 0, so a start value of shardCount - 1 gives shardCount
		// shards. For example, 4 gives 3, 2, 1, 0.
		if (remainingCasts > 0)
		{
			float cachedDelay = RandomGenerator.Range(delay.x, delay.y, parent.randomGenerator);
			Game.DoCoroutine(_DelayedCast(cachedDelay, remainingCasts - 1, caster));
		}
		else
		{
			// Waits the last step's delay again plus removeDelay before the cleanup.
			Game.DoCoroutine(_WaitAndRemove(caster, _delay+removeDelay));
		}
	}

	IEnumerator _DelayedTeleport(bool fadeOut, Vector3 position, Actor caster)
	{
		// Waits fadeDelay, then teleports the caster to the shard, fades it in and fires
		// teleport_in. It fades the caster out again after fadeDuration unless this was the last
		// shard.
		yield return new WaitForSeconds(fadeDelay);


		caster.TeleportTo(position);

		AIController ai = caster as AIController;

		if (ai)
			ai.Face2DInstantly(Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 360f), Vector3.up) * Vector3.left);

		Script.actor.fadeIn(caster.uniqueName, fadeSpeed);
		caster.SetAnimatorTrigger("teleport_in");

		if (fadeOut)
		{
			yield return new WaitForSeconds(fadeDuration);
			Script.actor.fadeOut(caster.uniqueName, fadeSpeed);
		}
	}

	public override bool OnCast(Actor caster, Transform target)
	{
		var result = true;

		if (shardSkill == null)
			return result;

		m_casterPosition = caster.transform.position;

		if (delay != Vector2.zero)
		{
			float cachedDelay = RandomGenerator.Range(delay.x, delay.y, parent.randomGenerator);
			Game.DoCoroutine(_DelayedCast(cachedDelay, shardCount - 1, caster));
			// In this path OnCast spawns nothing itself; every shard comes from the chain.
			result = false;

			if (fadeCaster)
			{
				Script.actor.fadeOut(caster.uniqueName, 0.5f);
				Script.actor.makeDummy(caster.uniqueName,true);

				AIController ai = caster as AIController;

				if (ai)
				{
					m_originalAttackMask = ai.attackMask;
					ai.SetAttackMask(new LayerMask());
				}
			}
		}
		else
		{
			for (int i = 0; i < shardCount; ++i)
			{
				Vector3 position = UnityUtils.GetClosestPointOnNavMesh(m_casterPosition, 0f, radius);

				Spawn(caster, position);
			}
		}

		return result;
	}

	IEnumerator _WaitAndRemove(Actor caster, float delay)
	{
		yield return new WaitForSeconds(delay);

		ScriptedRPGSkill ss = parent as ScriptedRPGSkill;
		ss.HardRemoveFromScene();
		Script.actor.makeDummy(caster.uniqueName, false);
		caster.ResetAnimatorTrigger("teleport_in");

		AIController ai = caster as AIController;

		if (ai)
		{
			// The mask is put back only if one was saved, which happens only with fadeCaster and
			// an AI caster.
			if(m_originalAttackMask.value != 0)
				ai.SetAttackMask(m_originalAttackMask);
		}
	}

	void Spawn(Actor caster, Vector3 position)
	{
		GameObject go = (GameObject)Instantiate(shardSkill.gameObject, position, Quaternion.identity);

		go.name = string.Format("Area skill ({0}) [by: {1}]", shardSkill.gameObject.name, this.name);

		ActiveRPGSkill spawnedSkill = go.GetComponent<ActiveRPGSkill>();

		spawnedSkill.StartCasting(caster);
		spawnedSkill.Cast(caster, null);
		spawnedSkill.CastEnd(false);
	}
}
