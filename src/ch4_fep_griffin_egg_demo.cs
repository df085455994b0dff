/*
 * Interacting gives the griffin egg item and disables this object. If cargo_side2_104 is above 3,
 * egg_side2_104_2 is raised to 6: for example, cargo 4 and egg 2 gives 6, while an egg state
 * already at 6 or more is left unchanged.
 */
using UnityEngine;
public class ch4_fep_griffin_egg_demo : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		Script.actor.addPlayerItem("special_griffinegg", IItem.DropRarity.COMMON, true, string.Empty, string.Empty);
		Script.actor.enableActor(enable: false, m_object.uniqueName);
		if (Script.quest.getQuestState("cargo_side2_104") > 3 && Script.quest.getQuestState("egg_side2_104_2") < 6)
		{
			Script.quest.setQuestState("egg_side2_104_2", 6);
		}
	}
}
