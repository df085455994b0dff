/*
 * Sets up the pass map on load. It turns a travel point on or off from quest progress and a
 * learned party member. It hides the four hell gate actors so that their triggers can reveal them,
 * and it shows one escort group or none. While main6_6 is below 4, it schedules arrival barks and
 * then the failing of earlier quests left open. ArivalBarks raises main6_6 to 4, so later loads
 * skip both.
 */
using UnityEngine;

public class ch6_fallen_eagle_pass_des_mapscript : MapScript
{
	public ch6_fallen_eagle_pass_des_mapscript()
	{
	}
	public override void Start()
	{
		base.Start();
		
		// The travel point and its marker always change together. Both need jasker_meta learned
		// and main6_3C above 1: state 2 with jasker enables them, and state 1 disables them.
		// ch6_fep_jasker_kiri_trigger can enable the same pair later in the visit.
		if (ScriptShadows.is_learned_player("jasker_meta") && Script.quest.getQuestState("main6_3C") > 1)
		{
			Script.obj.makeInteractable("ch6_fep_travelpoint_fef", true);
			Script.enableHelper("travelpoint_marker_fef", true);
		}
		else
		{
			Script.enableHelper("travelpoint_marker_fef", false);
			Script.obj.makeInteractable("ch6_fep_travelpoint_fef", false);
		}

		
		// The 1 versus 2 delay puts the barks ahead of FailQuests. This guard only works because
		// ArivalBarks sets main6_6 to 4; without that, every load would queue both again.
		if (Script.quest.getQuestState("main6_6") < 4)
		{
			Script.CallWithDelay(1f, new Game.MethodNoArgs(ch6_fallen_eagle_pass_des_mapscript.ArivalBarks));
			Script.CallWithDelay(2f, new Game.MethodNoArgs(ch6_fallen_eagle_pass_des_mapscript.FailQuests));
		}

		
		// The gates always start hidden here. Each hell gate trigger enables its own gate by name
		// on the player's first entry, so skipping this would show the gates before any summon.
		Script.actor.enableActor(false, "ch6_fep_hell_gate_01");
		Script.actor.enableActor(false, "ch6_fep_hell_gate_02");
		Script.actor.enableActor(false, "ch6_fep_hell_gate_03");
		Script.actor.enableActor(false, "ch6_fep_hell_gate_horn");

		// Escorts appear only at main6_3C state 6. With darius_meta learned, the four black_rock
		// escorts show; otherwise the six red_smoke ones show. Every other state hides all ten.
		if (Script.quest.getQuestState("main6_3C") == 6)
		{
			if (ScriptShadows.is_learned_player("darius_meta"))
			{
				Script.actor.enableActor(true, "black_rock_escort_01");
				Script.actor.enableActor(true, "black_rock_escort_02");
				Script.actor.enableActor(true, "black_rock_escort_03");
				Script.actor.enableActor(true, "black_rock_escort_04");

				Script.actor.enableActor(false, "red_smoke_escort_01");
				Script.actor.enableActor(false, "red_smoke_escort_02");
				Script.actor.enableActor(false, "red_smoke_escort_03");
				Script.actor.enableActor(false, "red_smoke_escort_04");
				Script.actor.enableActor(false, "red_smoke_escort_05");
				Script.actor.enableActor(false, "red_smoke_escort_06");
			}
			else
			{
				Script.actor.enableActor(false, "black_rock_escort_01");
				Script.actor.enableActor(false, "black_rock_escort_02");
				Script.actor.enableActor(false, "black_rock_escort_03");
				Script.actor.enableActor(false, "black_rock_escort_04");

				Script.actor.enableActor(true, "red_smoke_escort_01");
				Script.actor.enableActor(true, "red_smoke_escort_02");
				Script.actor.enableActor(true, "red_smoke_escort_03");
				Script.actor.enableActor(true, "red_smoke_escort_04");
				Script.actor.enableActor(true, "red_smoke_escort_05");
				Script.actor.enableActor(true, "red_smoke_escort_06");
			}
		}
		else
		{
			Script.actor.enableActor(false, "black_rock_escort_01");
			Script.actor.enableActor(false, "black_rock_escort_02");
			Script.actor.enableActor(false, "black_rock_escort_03");
			Script.actor.enableActor(false, "black_rock_escort_04");

			Script.actor.enableActor(false, "red_smoke_escort_01");
			Script.actor.enableActor(false, "red_smoke_escort_02");
			Script.actor.enableActor(false, "red_smoke_escort_03");
			Script.actor.enableActor(false, "red_smoke_escort_04");
			Script.actor.enableActor(false, "red_smoke_escort_05");
			Script.actor.enableActor(false, "red_smoke_escort_06");
		}
	}

	public static void ArivalBarks()
	{
		// Setting state 4 is what stops Start from scheduling these barks and the quest failures
		// on later loads.
		Script.quest.setQuestState("main6_6", 4);

		// kalig_meta is checked before evia_meta, so a party with both learned gets #13410 only.
		// Popups are added in call order: this line, #13402, #13400, then the darius line.
		if (ScriptShadows.is_learned_player("kalig_meta"))
		{
			ScriptShadows.add_player_popup("#13410", 2f, VoiceoverManager.Priority.High, null, true);
		}
		else if(ScriptShadows.is_learned_player("evia_meta"))
		{
			ScriptShadows.add_player_popup("#13411", 2f, VoiceoverManager.Priority.High, null, true);
		}
		else
		{
			ScriptShadows.add_player_popup("#13412", 2f, VoiceoverManager.Priority.High, null, true);
		}

		ScriptShadows.add_player_popup("#13402", 2f, VoiceoverManager.Priority.High, null, true);
		ScriptShadows.add_player_popup("#13400", 2f, VoiceoverManager.Priority.High, null, true);

		if (ScriptShadows.is_learned_player("darius_meta"))
		{
			ScriptShadows.add_player_popup("#13413", 2f, VoiceoverManager.Priority.High, null, true);
		}
		else
		{
			ScriptShadows.add_player_popup("#13414", 2f, VoiceoverManager.Priority.High, null, true);
		}
	}

	public static void FailQuests()
	{
		// The main4 quests are failed only from the middle of their range. States 2 to 5 become
		// failed at 6; states 0, 1 and 6 or higher are left unchanged.
		if (Script.quest.getQuestState("main4_5") > 1 && Script.quest.getQuestState("main4_5") < 6)
		{
			Script.quest.setQuestFailed("main4_5", 6);
		}
		if (Script.quest.getQuestState("main4_6") > 1 && Script.quest.getQuestState("main4_6") < 6)
		{
			Script.quest.setQuestFailed("main4_6", 6);
		}
		// side4_101 fails to 9 at states 2 to 7 or at exactly 10. For example, 5 and 10 both
		// become failed 9, while 8 and 9 are left alone.
		if (Script.quest.getQuestState("side4_101") > 1)
		{
			if (Script.quest.getQuestState("side4_101") < 8 ||Script.quest.getQuestState("side4_101") == 10)
			{
				Script.quest.setQuestFailed("side4_101", 9);
			}
		}
		// Only state exactly 2 is failed, and it is set to 4.
		if (Script.quest.getQuestState("side_kyaweapon_3_107") == 2)
		{
			Script.quest.setQuestFailed("side_kyaweapon_3_107", 4);
		}
	}
}
