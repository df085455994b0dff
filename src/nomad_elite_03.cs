/*
 * Arena enemy whose deaths count through ch2arenafightcounter and, on the last, hand over to the
 * Zaar dialogue. OnDeath advances the counter by one step per death; the step from 3 to 4 finishes
 * main2_2 and calls EndFight 2.5 s later. EndFight picks the thole or plain dialogue from
 * ch2emptythole. For an enabled member who is not the controlled character, it revives, heals and
 * switches to them, and EndFight02 or EndFight03 starts the dialogue a second later.
 */
using UnityEngine;

public class nomad_elite_03 : ActorScript
{
	/// <summary>
	/// Each branch sets the state it tested, so one death moves the counter by exactly one; from 1,
	/// three deaths reach 4. States outside 1 to 3 do nothing.
	/// </summary>
	public override void OnDeath()
	{
		if (Script.quest.getQuestHelperState("ch2arenafightcounter") == 1)
		{
			Script.quest.setQuestHelperState("ch2arenafightcounter", 2);
			// The popup follows the current player; Kalig and eria get the same line id.
			if (ScriptShadows.is_player("Kalig"))
			{
				ScriptShadows.add_actor_popup("zaar_npc", "#4573", 2f);
			}
			if (ScriptShadows.is_player("eria"))
			{
				ScriptShadows.add_actor_popup("zaar_npc", "#4573", 2f);
			}
			if (ScriptShadows.is_player("archer"))
			{
				ScriptShadows.add_actor_popup("zaar_npc", "#4574", 2f);
			}
		}
		else if (Script.quest.getQuestHelperState("ch2arenafightcounter") == 2)
		{
			Script.quest.setQuestHelperState("ch2arenafightcounter", 3);
		}
		else if (Script.quest.getQuestHelperState("ch2arenafightcounter") == 3)
		{
			Script.quest.setQuestHelperState("ch2arenafightcounter", 4);
			Script.quest.setQuestFinished("main2_2", 3);
			// EndFight is named by class and method strings here, so a rename must keep these
			// strings in step.
			ScriptShadows.wait(2.5f, "nomad_elite_03", "EndFight");
		}
	}

	public static void EndFight()
	{
		// ch2emptythole at 2 selects the thole dialogue and EndFight02; any other value also sets
		// main2_1 to 5 and uses EndFight03.
		if (Script.quest.getQuestHelperState("ch2emptythole") == 2)
		{
			// The three member checks are separate ifs, not else-ifs, so each enabled member runs
			// its own branch, in the order Kalig, eria, archer.
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				if (ScriptShadows.is_player("Kalig"))
				{
					ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattlethole", true);
				}
				else
				{
					// Controls and cutscene skip are locked before the switch; the follow-up call
					// unlocks them one second later.
					ScriptShadows.revive_players(false);
					ScriptShadows.heal_players();
					ScriptShadows.disable_controls();
					ScriptShadows.disable_cutscene_skip();
					ScriptShadows.switch_to_player("Kalig", false);
					ScriptShadows.wait(1f, "nomad_elite_03", "EndFight02");
				}
			}
			if (ScriptShadows.is_enabled_player("eria"))
			{
				if (ScriptShadows.is_player("eria"))
				{
					ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattlethole", true);
				}
				else
				{
					ScriptShadows.revive_players(false);
					ScriptShadows.heal_players();
					ScriptShadows.disable_controls();
					ScriptShadows.disable_cutscene_skip();
					ScriptShadows.switch_to_player("eria", false);
					ScriptShadows.wait(1f, "nomad_elite_03", "EndFight02");
				}
			}
			if (ScriptShadows.is_enabled_player("archer"))
			{
				if (ScriptShadows.is_player("archer"))
				{
					ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattlethole", true);
				}
				else
				{
					ScriptShadows.revive_players(false);
					ScriptShadows.heal_players();
					ScriptShadows.disable_controls();
					ScriptShadows.disable_cutscene_skip();
					ScriptShadows.switch_to_player("archer", false);
					ScriptShadows.wait(1f, "nomad_elite_03", "EndFight02");
				}
			}
		}
		else
		{
			Script.quest.setQuestState("main2_1", 5);
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				if (ScriptShadows.is_player("Kalig"))
				{
					ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattle", true);
				}
				else
				{
					ScriptShadows.revive_players(false);
					ScriptShadows.heal_players();
					ScriptShadows.disable_controls();
					ScriptShadows.disable_cutscene_skip();
					ScriptShadows.switch_to_player("Kalig", false);
					ScriptShadows.wait(1f, "nomad_elite_03", "EndFight03");
				}
			}
			if (ScriptShadows.is_enabled_player("eria"))
			{
				if (ScriptShadows.is_player("eria"))
				{
					ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattle", true);
				}
				else
				{
					ScriptShadows.revive_players(false);
					ScriptShadows.heal_players();
					ScriptShadows.disable_controls();
					ScriptShadows.disable_cutscene_skip();
					ScriptShadows.switch_to_player("eria", false);
					ScriptShadows.wait(1f, "nomad_elite_03", "EndFight03");
				}
			}
			if (ScriptShadows.is_enabled_player("archer"))
			{
				if (ScriptShadows.is_player("archer"))
				{
					ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattle", true);
				}
				else
				{
					ScriptShadows.revive_players(false);
					ScriptShadows.heal_players();
					ScriptShadows.disable_controls();
					ScriptShadows.disable_cutscene_skip();
					ScriptShadows.switch_to_player("archer", false);
					ScriptShadows.wait(1f, "nomad_elite_03", "EndFight03");
				}
			}
		}
	}

	/// <summary>
	/// Leaves the dreamworld first if needed, then undoes the control and skip locks set in
	/// EndFight and opens the thole version of the start dialogue.
	/// </summary>
	public static void EndFight02()
	{
		if (Game.isDreamworld)
		{
			ScriptShadows.switch_to_live_real();
		}
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattlethole", true);
	}

	/// <summary>
	/// Same steps as EndFight02, but opens dialogue_zaar_startzaarbattle.
	/// </summary>
	public static void EndFight03()
	{
		if (Game.isDreamworld)
		{
			ScriptShadows.switch_to_live_real();
		}
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.start_dialogue("dialogue_zaar_startzaarbattle", true);
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}
}
