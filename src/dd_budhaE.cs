/*
 * Turns statue E, one of four statues that solve a puzzle when A is 2, C is 4, E is 2 and F is 3.
 * Each interaction moves budhaE through 1, 2, 3, 4 and back to 1, plays the matching turn
 * animation and stone sound, and locks the statue. budhaEdisable unlocks it and sets budhaEwait to
 * 1. Entering state 2 lights E's torch and can set main2_5 to 5; leaving it stops the torch.
 */
using UnityEngine;


public class dd_budhaE : ObjectScript
{


	public override void OnInteract() {
			
		// With quest_door01 at 2, the first statue turn sets main2_5 to 4 and moves the door
		// helper to 3, so this runs only once. At 4 or above no statue turns.
		if(Script.quest.getQuestHelperState("quest_door01") == 2) 
		{
			Script.quest.setQuestState("main2_5", 4);
			Script.quest.setQuestHelperState("quest_door01", 3);
		}

		if(Script.quest.getQuestHelperState("quest_door01") < 4)
		{

		if(Script.quest.getQuestHelperState("budhaE") == 1)
		{
			m_object.GetComponent<ObjectAnimator>().PlayAnimation("turn1", true);
			Script.fx.spawnFXOnActor("sfx_stone_object_moving_2s_spawner", m_object, false);
			Script.quest.setQuestHelperState("budhaE", 2);
			ScriptShadows.disable_interaction("dd_budhaE");
			// Passes a delay of 2 with the class and method names. The named method,
			// budhaEdisable, re-enables the statue, so both names must match this class.
			ScriptShadows.wait(2, "dd_budhaE", "budhaEdisable");
			Script.quest.setQuestHelperState("budhaEwait", 2);

			ScriptShadows.start_particle("1683 OUTLAW_Torch_v01");

			// Checked after the update: if A, C and F already sit at 2, 4 and 3, turning E from 1
			// to 2 completes the puzzle.
			if(Script.quest.getQuestHelperState("budhaA") == 2 && Script.quest.getQuestHelperState("budhaC") == 4 && Script.quest.getQuestHelperState("budhaE") == 2 && Script.quest.getQuestHelperState("budhaF") == 3)
				Script.quest.setQuestState("main2_5", 5);
		}
		else if(Script.quest.getQuestHelperState("budhaE") == 2)
		{
			m_object.GetComponent<ObjectAnimator>().PlayAnimation("turn2", true);
			Script.fx.spawnFXOnActor("sfx_stone_object_moving_2s_spawner", m_object, false);
			Script.quest.setQuestHelperState("budhaE", 3);
			ScriptShadows.disable_interaction("dd_budhaE");
			ScriptShadows.wait(2, "dd_budhaE", "budhaEdisable");
			Script.quest.setQuestHelperState("budhaEwait", 2);

			ScriptShadows.stop_particle("1683 OUTLAW_Torch_v01");

			// budhaE is already 3 here, so the negated test always holds and main2_5 drops back to
			// 4.
			if(!(Script.quest.getQuestHelperState("budhaA") == 2 && Script.quest.getQuestHelperState("budhaC") == 4 && Script.quest.getQuestHelperState("budhaE") == 2 && Script.quest.getQuestHelperState("budhaF") == 3))
				Script.quest.setQuestState("main2_5", 4);
		}
		else if(Script.quest.getQuestHelperState("budhaE") == 3)
		{
			m_object.GetComponent<ObjectAnimator>().PlayAnimation("turn3", true);
			Script.fx.spawnFXOnActor("sfx_stone_object_moving_2s_spawner", m_object, false);
			Script.quest.setQuestHelperState("budhaE", 4);
			ScriptShadows.disable_interaction("dd_budhaE");
			ScriptShadows.wait(2, "dd_budhaE", "budhaEdisable");
			Script.quest.setQuestHelperState("budhaEwait", 2);


			if(Script.quest.getQuestHelperState("budhaA") == 2 && Script.quest.getQuestHelperState("budhaC") == 4 && Script.quest.getQuestHelperState("budhaE") == 2 && Script.quest.getQuestHelperState("budhaF") == 3)
				return;
		}
		else if(Script.quest.getQuestHelperState("budhaE") == 4)
		{
			m_object.GetComponent<ObjectAnimator>().PlayAnimation("turn4", true);
			Script.fx.spawnFXOnActor("sfx_stone_object_moving_2s_spawner", m_object, false);
			Script.quest.setQuestHelperState("budhaE", 1);
			ScriptShadows.disable_interaction("dd_budhaE");
			ScriptShadows.wait(2, "dd_budhaE", "budhaEdisable");
			Script.quest.setQuestHelperState("budhaEwait", 2);


			if(Script.quest.getQuestHelperState("budhaA") == 2 && Script.quest.getQuestHelperState("budhaC") == 4 && Script.quest.getQuestHelperState("budhaE") == 2 && Script.quest.getQuestHelperState("budhaF") == 3)
				return;
		}
		}
	}

	public void OnClickOnce()
	{
	}

	public static void budhaEdisable()
	{
		ScriptShadows.enable_interaction("dd_budhaE");
		Script.quest.setQuestHelperState("budhaEwait", 1);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
