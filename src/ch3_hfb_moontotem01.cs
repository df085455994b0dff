/*
 * Taking the totem grants "special_moontotem01" and adds one to a helper take counter. It may
 * advance quest "side_moon_3_104", then hides and disables the totem object.
 */
using UnityEngine;

public class ch3_hfb_moontotem01 : ObjectScript {

	public override void OnInteract()
	{
		ScriptShadows.add_item("special_moontotem01", string.Empty, null, false);
		int i = Script.quest.getQuestHelperState("ch3_moontotem_takecounter");
		i += 1;
		Script.quest.setQuestHelperState("ch3_moontotem_takecounter", i);
		// Once the quest is past 1, each take lifts it to the next odd stage: 2 becomes 3, 3 or 4
		// become 5, and so on up to 9. At 9 or above it stays.
		if(Script.quest.getQuestState("side_moon_3_104") > 1)
		{
			if(Script.quest.getQuestState("side_moon_3_104") < 3)
			{
				Script.quest.setQuestState("side_moon_3_104", 3);
			}
			else if(Script.quest.getQuestState("side_moon_3_104") < 5)
			{
				Script.quest.setQuestState("side_moon_3_104", 5);
			}
			else if(Script.quest.getQuestState("side_moon_3_104") < 7)
			{
				Script.quest.setQuestState("side_moon_3_104", 7);
			}
			else if(Script.quest.getQuestState("side_moon_3_104") < 9)
			{
				Script.quest.setQuestState("side_moon_3_104", 9);
			}	
		}
		ScriptShadows.hide_object("ch3_hfb_moontotem01");
		ScriptShadows.disable_actor("ch3_hfb_moontotem01");
	}

	public override void OnHit(float damage) {}

	public override void OnDeath() {}
}
