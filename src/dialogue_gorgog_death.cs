/// <summary>
/// Runs after the arena fight with Gorgog ends. Start switches off the arena barrier effect and
/// picks a chain from two checks: whether falon_meta is learned, and whether quest "main5_4Y" is
/// above 1. Every chain passes through Leave and ends in End. End finishes the quests that match
/// the branch, grants experience, and activates "main5_5". It then clears the arena nav obstacles,
/// opens the entrance gate, restores saving and actor switching, and calls Autosave 1.5 seconds
/// later.
/// </summary>
public class dialogue_gorgog_death {
	public static void Start() {
		ScriptShadows.follow_player();
		
		Script.fx.enableFX(false, "fx_arena_barrier");
		if ((ScriptShadows.is_learned_player("falon_meta"))) {
			// If the duel was taken, three Duel_Won steps play; otherwise a single line plays.
			if (Script.quest.getQuestState("main5_4Y") > 1) {
				ScriptShadows.dialogue_init("#100058","#12974");
				ScriptShadows.dialogue_add_question("#111","Duel_Won_01");
			}else {
				ScriptShadows.dialogue_init("#100058","#12972");
				// Here falon_meta is learned, and it must also be enabled for the Falon step to
				// play; if not, the chain goes straight to Leave.
				if ((ScriptShadows.is_enabled_player("falon_meta"))) {
					ScriptShadows.dialogue_add_question("#111","Falon");
				}else {
					ScriptShadows.dialogue_add_question("#111","Leave");
				}
			}
		}else {
			ScriptShadows.dialogue_init("#100057","#13019");
			ScriptShadows.dialogue_add_question("#111","Leave");
		}
	}
	
	public static void Falon() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058","#12973");
		ScriptShadows.dialogue_add_question("#111","Leave");
	}
	
	public static void Duel_Won_01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058","#12975");
		ScriptShadows.dialogue_add_question("#111","Duel_Won_02");
	}

	public static void Duel_Won_02() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058","#12976");
		ScriptShadows.dialogue_add_question("#111","Duel_Won_03");
	}
	
	public static void Duel_Won_03() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058","#12977");
		ScriptShadows.dialogue_add_question("#111","Leave");
	}

	public static void Leave() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043","#12920");
		ScriptShadows.dialogue_add_question("#111","End");
	}

	public static void End() {
		Script.dialogue.endDialogue(true);
		
		if ((ScriptShadows.is_learned_player("falon_meta"))) {
			Script.quest.setQuestFinished("main5_2Y",5);
			// The duel path gives 1250000 experience and the fight paths give 750000; both
			// falon_meta paths finish "main5_2Y" with 5.
			if (Script.quest.getQuestState("main5_4Y") > 1) {
				Script.quest.setQuestFinished("main5_4Y",5);
				ScriptShadows.add_exp(1250000);
			}else {
				Script.quest.setQuestFinished("main5_3Y",5);
				ScriptShadows.add_exp(750000);
			}
		} else {
			Script.quest.setQuestFinished("main5_3X",5);
			Script.quest.setQuestFinished("main5_2X",6);
			
			ScriptShadows.add_exp(750000);
		}
		
		// All three branches reach this line, so "main5_5" always gets state 2 and is set active
		// below.
		Script.quest.setQuestState("main5_5",2);
		
		Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_entrance_obstacle", false);
		Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle", false);
		
		Script.fx.spawnFX("fx_rf_gate_open_spawner", "ch5_border_arena_gate_helper_entrance", false);
		Script.cutscene.playObjectAnimation("ch5_border_arena_entrance_gate","open",true);
		Script.quest.setQuestActive("main5_5",true);
		
		ScriptShadows.enable_save();
		Game.canSwitchActors = true;
		// Autosave runs 1.5 seconds later, after saving was re-enabled two lines above.
		Script.CallWithDelay(1.5f, Autosave);
	}

	public static void Autosave() {
		ScriptShadows.autosave(false);
	}
}
