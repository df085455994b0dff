/*
 * Makes a wall that opens on its first hit. OnHit moves the helper from 1 to 2, triggers the
 * "open" animation, disables the NavMeshObstacle so agents can path through, and removes
 * interaction and attackability. Start repeats this setup whenever the helper is already past 1.
 */
using UnityEngine;
using UnityEngine.AI;

public class bg_broken_wall : ObjectScript
{
	public override void Start()
	{
		base.Start();
		this.m_object.minimumLifePercent = 100f;
		if (Script.quest.getQuestHelperState("bg_broken_wall") > 1)
		{
			// Restores the open state on load, including the NavMeshObstacle, as OnHit does.
			base.GetComponentInChildren<Animator>().SetTrigger("open");
			base.GetComponent<NavMeshObstacle>().enabled = false;
			Script.obj.makeInteractable(this.m_object, false);
			Script.obj.makeAttackable(this.m_object.uniqueName, false);
		}
	}

	public override void OnInteract()
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
		// Only state 1 opens the wall. State 0 ignores hits, and after the change to 2 later hits
		// do nothing.
		if (Script.quest.getQuestHelperState("bg_broken_wall") == 1)
		{
			Script.quest.setQuestHelperState("bg_broken_wall", 2);
			base.GetComponentInChildren<Animator>().SetTrigger("open");
			base.GetComponent<NavMeshObstacle>().enabled = false;
			Script.obj.makeInteractable(this.m_object, false);
			Script.obj.makeAttackable(this.m_object.uniqueName, false);
		}
	}
}
