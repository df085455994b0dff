/*
 * A rack that takes one chromaton part per use, in priority order legs, torso, arms, head, as
 * chosen by the ready flags on dlc_arcanum_mapscript. A placement enables the matching slot
 * helper, sets that part's helper state to 2 and removes the part item if the player holds it.
 * When all four states are 2, the quest moves to 11, the lever becomes usable, the heart item is
 * removed and the game autosaves.
 */
using UnityEngine;

public class dlc_arc_chromaton_golem_rack : ObjectScript
{
	public override void OnInteract()
	{
		// If several flags are set, only the first in this chain is placed on this use.
		if(dlc_arcanum_mapscript.legsReadyToPlace)
		{
			Script.enableHelper("slot_boots", true);
			Script.quest.setQuestHelperState("dlc_arc_legs_placed", 2);
			if(ScriptShadows.has_item("special_dlc_arc_chromaton_legs"))
			{
				ScriptShadows.remove_item("special_dlc_arc_chromaton_legs");
			}
		}
		else if(dlc_arcanum_mapscript.torsoReadyToPlace)
		{
			Script.enableHelper("slot_body", true);
			Script.quest.setQuestHelperState("dlc_arc_torso_placed", 2);
			if(ScriptShadows.has_item("special_dlc_arc_chromaton_torso"))
			{
				ScriptShadows.remove_item("special_dlc_arc_chromaton_torso");
			}
		}
		else if(dlc_arcanum_mapscript.armsReadyToPlace)
		{
			Script.enableHelper("slot_hands", true);
			Script.quest.setQuestHelperState("dlc_arc_arms_placed", 2);
			if(ScriptShadows.has_item("special_dlc_arc_chromaton_arms"))
			{
				ScriptShadows.remove_item("special_dlc_arc_chromaton_arms");
			}
		}
		else if(dlc_arcanum_mapscript.headReadyToPlace)
		{
			Script.enableHelper("slot_helm", true);
			Script.quest.setQuestHelperState("dlc_arc_head_placed", 2);
			if(ScriptShadows.has_item("special_dlc_arc_chromaton_head"))
			{
				ScriptShadows.remove_item("special_dlc_arc_chromaton_head");
			}
		}

		// The rack stays usable while any ready flag is set. This method does not clear the flags,
		// so they are read as they stand after the placement.
		if(dlc_arcanum_mapscript.legsReadyToPlace || dlc_arcanum_mapscript.torsoReadyToPlace || dlc_arcanum_mapscript.armsReadyToPlace || dlc_arcanum_mapscript.headReadyToPlace)
		{
			Script.obj.makeInteractable("dlc_arc_chromaton_golem_rack", true);
		}
		else
		{
			Script.obj.makeInteractable("dlc_arc_chromaton_golem_rack", false);
		}

		// With legs, torso and arms already at 2, placing the head makes all four 2 and runs this
		// block.
		if(Script.quest.getQuestHelperState("dlc_arc_legs_placed") == 2 &&
			Script.quest.getQuestHelperState("dlc_arc_torso_placed") == 2 &&
			Script.quest.getQuestHelperState("dlc_arc_arms_placed") == 2 &&
			Script.quest.getQuestHelperState("dlc_arc_head_placed") == 2)
		{
			Script.quest.setQuestState("arcanum_secret_1_201", 11);
			Script.obj.makeInteractable("dlc_arc_chromaton_golem_lever", true);
			if(ScriptShadows.has_item("special_dlc_arc_chromaton_heart"))
			{
				ScriptShadows.remove_item("special_dlc_arc_chromaton_heart");
			}
			ScriptShadows.autosave(false);
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
