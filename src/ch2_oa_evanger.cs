/*
 * Each time a cast finishes, shows a random bark id from barks for 2 s; the other handlers do
 * nothing.
 */
using UnityEngine;

public class ch2_oa_evanger : ActorScript
{
	public int[] barks;

	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
	}

	public override void OnCastFinished(RPGActor source, ActiveRPGSkill skill)
	{
		base.OnCastFinished(source, skill);
		if (barks != null)
		{
			// Integer Random.Range excludes its maximum, so three barks give index 0, 1 or 2.
			int barkIndex = Random.Range(0, barks.Length);
			Script.showBark(m_actor.uniqueName, barks[barkIndex], 2f, VoiceoverManager.Priority.High);
		}
	}
}
