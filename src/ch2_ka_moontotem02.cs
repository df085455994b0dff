/// <summary>
/// Interaction gives the totem item and increments the shared "ch3_moontotem_takecounter" helper
/// state. If side quest "side_moon_3_104" is above 1, it moves to the next odd step, one step per
/// pickup: 2 goes to 3, 3 or 4 to 5, 5 or 6 to 7, and 7 or 8 to 9. At 9 or more the quest is left
/// unchanged. The totem object is then hidden and the actor disabled.
/// </summary>
public class ch2_ka_moontotem02 : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.add_item("special_moontotem02");
		int count = Script.quest.getQuestHelperState("ch3_moontotem_takecounter");
    	count++;
    	Script.quest.setQuestHelperState("ch3_moontotem_takecounter", count);
    	
    	if( Script.quest.getQuestState("side_moon_3_104") > 1 )
    	{
			if( Script.quest.getQuestState("side_moon_3_104") < 3 )
			{
				Script.quest.setQuestState("side_moon_3_104", 3);
			}
			else if( Script.quest.getQuestState("side_moon_3_104") < 5 )
			{
				Script.quest.setQuestState("side_moon_3_104", 5);
			}
			else if( Script.quest.getQuestState("side_moon_3_104") < 7 )
			{
				Script.quest.setQuestState("side_moon_3_104", 7);
			}
			else if( Script.quest.getQuestState("side_moon_3_104") < 9 )
			{
				Script.quest.setQuestState("side_moon_3_104", 9);
			}
		}
		
		ScriptShadows.hide_object("6479 moon_totem_b");
		ScriptShadows.disable_actor("ch2_ka_moontotem02");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
