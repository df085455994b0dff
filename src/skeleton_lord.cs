/*
 * Interacting sets "quest_ruins" to 3 and disables further interaction on either branch, whatever
 * the previous state. It then always gives special_fusesilver.
 */
using UnityEngine;

public class skeleton_lord : ObjectScript
{
	public skeleton_lord()
	{

	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestState("quest_ruins") == 1)
		{
            Script.quest.setQuestState("quest_ruins", 3);
            ScriptShadows.disable_interaction("skeleton_lord");
		}
        else
        {
            Script.quest.setQuestState("quest_ruins", 3);
            ScriptShadows.disable_interaction("skeleton_lord");
        }

        ScriptShadows.add_item("special_fusesilver");
	}

	public override void OnHit(float damage)
	{
		
	}

	public override void OnDeath()
	{
		
	}
}
