/*
 * Handles the player's return from a trial level. The trial stage in ch3_ziggurattrials steps from
 * 2 to 3, from 4 to 5, or from 6 to 7; any other value makes the trigger do nothing. In the first
 * two cases, every trial flag that a travel point set to 2 is reset to 1, main3_13 is set to 6 or
 * 8, and one bark is scheduled. The third case finishes main3_13, grants experience and starts a
 * chain of barks. Raising the stage first means a second entry finds no matching value.
 */
using UnityEngine;

public class ch3_zig_returnbox : Trigger
{
public ch3_zig_returnbox()
{}

public void OnTriggerEnter(Collider col)
{
	if (IsPlayerTag(col) == false)
	{
		return;
	}
	// Return from the first trial: any flagged trial sets main3_13 to 6.
	if (Script.quest.getQuestHelperState("ch3_ziggurattrials") == 2)
	{
		Script.quest.setQuestHelperState("ch3_ziggurattrials", 3);
		if (Script.quest.getQuestHelperState("ch3_ziggurattrials_anger") == 2)
		{
			Script.quest.setQuestHelperState("ch3_ziggurattrials_anger", 1);
			// Every branch in this block sets the same stage 6, so the mirror states checked here
			// do not change the outcome; the same holds for the fear and doubt blocks.
			if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 2 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 2)
			{
				Script.quest.setQuestState("main3_13", 6);
			}
			else if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 3)
			{
				Script.quest.setQuestState("main3_13", 6);
			}
			else
			{
				Script.quest.setQuestState("main3_13", 6);
			}
		}
		// The anger, fear and doubt checks are independent, so more than one flag set to 2 would
		// all be reset in this one pass.
		if (Script.quest.getQuestHelperState("ch3_ziggurattrials_fear") == 2)
		{
			Script.quest.setQuestHelperState("ch3_ziggurattrials_fear", 1);
			if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 3)
			{
				Script.quest.setQuestState("main3_13", 6);
			}
			else if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 2)
			{
				Script.quest.setQuestState("main3_13", 6);
			}
			else
			{
				Script.quest.setQuestState("main3_13", 6);
			}
		}
		if (Script.quest.getQuestHelperState("ch3_ziggurattrials_doubt") == 2)
		{
			Script.quest.setQuestHelperState("ch3_ziggurattrials_doubt", 1);
			if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 2 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 2)
			{
				Script.quest.setQuestState("main3_13", 6);
			}
			else if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 2)
			{
				Script.quest.setQuestState("main3_13", 6);
			}
			else
			{
				Script.quest.setQuestState("main3_13", 6);
			}
		}
		// The bark is scheduled even when no trial flag was 2.
		ScriptShadows.wait(1.5f, "ch3_zig_returnbox", "ZiggBark01");
	}
	else if (Script.quest.getQuestHelperState("ch3_ziggurattrials") == 4)
	{
		Script.quest.setQuestHelperState("ch3_ziggurattrials", 5);
		if (Script.quest.getQuestHelperState("ch3_ziggurattrials_anger") == 2)
		{
			Script.quest.setQuestHelperState("ch3_ziggurattrials_anger", 1);
			if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 2 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 2)
			{
				Script.quest.setQuestState("main3_13", 8);
			}
			else if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 3)
			{
				Script.quest.setQuestState("main3_13", 8);
			}
			else
			{
				Script.quest.setQuestState("main3_13", 8);
			}
		}
		if (Script.quest.getQuestHelperState("ch3_ziggurattrials_fear") == 2)
		{
			Script.quest.setQuestHelperState("ch3_ziggurattrials_fear", 1);
			if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 3)
			{
				Script.quest.setQuestState("main3_13", 8);
			}
			else if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 2)
			{
				Script.quest.setQuestState("main3_13", 8);
			}
			else
			{
				Script.quest.setQuestState("main3_13", 8);
			}
		}
		if (Script.quest.getQuestHelperState("ch3_ziggurattrials_doubt") == 2)
		{
			Script.quest.setQuestHelperState("ch3_ziggurattrials_doubt", 1);
			if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 2 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 2)
			{
				Script.quest.setQuestState("main3_13", 8);
			}
			else if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 2)
			{
				Script.quest.setQuestState("main3_13", 8);
			}
			else
			{
				Script.quest.setQuestState("main3_13", 8);
			}
		}
		ScriptShadows.wait(1.5f, "ch3_zig_returnbox", "ZiggBark02");
	}
	else if (Script.quest.getQuestHelperState("ch3_ziggurattrials") == 6)
	{
		Script.quest.setQuestHelperState("ch3_ziggurattrials", 7);
		Script.quest.setQuestFinished("main3_13", 10);
		ScriptShadows.add_exp(50000);
		// main3_14 is made active only when its state is already above 1.
		if (Script.quest.getQuestState("main3_14") > 1)
		{
			Script.quest.setQuestActive("main3_14", true);
		}
		// Starts the chain ZiggBark03, 04, 05 and 06, each step scheduled 3.5 seconds after the
		// one before.
		ScriptShadows.wait(1.5f, "ch3_zig_returnbox", "ZiggBark03");
	}
}

public static void ZiggBark01()
{
	ScriptShadows.add_player_popup("#11638", 3.0f, VoiceoverManager.Priority.High);
}

public static void ZiggBark02()
{
	ScriptShadows.add_player_popup("#11639", 3.0f, VoiceoverManager.Priority.High);
}

public static void ZiggBark03()
{
	ScriptShadows.add_player_popup("#11640", 3.0f, VoiceoverManager.Priority.High);
	ScriptShadows.wait(3.5f, "ch3_zig_returnbox", "ZiggBark04");
}

public static void ZiggBark04()
{
	// Each enabled player character gets its own line; the checks are separate, so several lines
	// can be queued together.
	if (ScriptShadows.is_enabled_player("Kalig") == true)
	{
		ScriptShadows.add_player_popup("#11602", 2.0f, VoiceoverManager.Priority.High);
	}
	if (ScriptShadows.is_enabled_player("eria") == true)
	{
		ScriptShadows.add_player_popup("#11601", 2.0f, VoiceoverManager.Priority.High);
	}
	if (ScriptShadows.is_enabled_player("archer") == true)
	{
		ScriptShadows.add_player_popup("#11600", 2.0f, VoiceoverManager.Priority.High);
	}
	ScriptShadows.wait(3.5f, "ch3_zig_returnbox", "ZiggBark05");
}

public static void ZiggBark05()
{
	ScriptShadows.add_player_popup("#10986", 3.0f, VoiceoverManager.Priority.High);
	ScriptShadows.wait(3.5f, "ch3_zig_returnbox", "ZiggBark06");
}

public static void ZiggBark06()
{
	ScriptShadows.add_player_popup("#10987", 3.0f, VoiceoverManager.Priority.High);
}

}
