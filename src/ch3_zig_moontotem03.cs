/*
 * On the first interaction, gives the moon totem item, adds one to the shared take counter, and
 * advances the side quest. It then hides the totem model and disables the actor.
 */
using UnityEngine;

public class ch3_zig_moontotem03 : ObjectScript
{
private bool m_clickOnce;

public ch3_zig_moontotem03()
{}

public override void OnInteract()
{
	if (!m_clickOnce)
	{
		m_clickOnce = true;
		OnClickOnce();
	}
}

public void OnClickOnce()
{
	ScriptShadows.add_item("special_moontotem03", "", null, false);
	// Read, add one, write back, so every totem taken raises the same shared counter.
	int helper_count = Script.quest.getQuestHelperState("ch3_moontotem_takecounter");
	helper_count = (helper_count + 1);
	Script.quest.setQuestHelperState("ch3_moontotem_takecounter", helper_count);
	// Stages above 1 rise to the next odd value: 2 becomes 3, 3 or 4 becomes 5, 5 or 6 becomes 7,
	// and 7 or 8 becomes 9. Stage 9 and above stay unchanged, and stages 0 and 1 are not touched.
	if (Script.quest.getQuestState("side_moon_3_104") > 1)
	{
		if (Script.quest.getQuestState("side_moon_3_104") < 3)
		{
			Script.quest.setQuestState("side_moon_3_104", 3);
		}
		else if (Script.quest.getQuestState("side_moon_3_104") < 5)
		{
			Script.quest.setQuestState("side_moon_3_104", 5);
		}
		else if (Script.quest.getQuestState("side_moon_3_104") < 7)
		{
			Script.quest.setQuestState("side_moon_3_104", 7);
		}
		else if (Script.quest.getQuestState("side_moon_3_104") < 9)
		{
			Script.quest.setQuestState("side_moon_3_104", 9);
		}
	}
	ScriptShadows.hide_object("3308 moon_totem_c");
	ScriptShadows.disable_actor("ch3_zig_moontotem03");
}

public override void OnHit(float damage)
{}

public override void OnDeath()
{}

}
