/// <summary>
/// Runs a short cutscene conversation in which the blind demon teleports in, speaks a chain of
/// lines and teleports out again. Each step registers the next method as the callback of its single
/// answer, so control runs Start, BlindDemonSpawn, Start00 through Start04, then End, with timed
/// calls bridging the spawn and the removal. Start01 adds one extra line depending on two quest
/// helper states, and End settles quest states, makes the gate interactable and disables the demon
/// a second later.
/// </summary>
public static class dialogue_blinddemon_demonthole {
    public static void Start() {
        ScriptShadows.follow_player();
		Script.actor.playerLookatActor("ch6_blind_demon");
        // Answering this opening line is what triggers the spawn sequence below.
        ScriptShadows.dialogue_init_add_question("#100027", "#61136", "#111", BlindDemonSpawn);
    }
	
	public static void BlindDemonSpawn() {
		Script.dialogue.hideDialogue();
		Script.fx.spawnFX("fx_blinddemon_teleport_spawner", "blind_demon_entrance_point");
		// The demon is teleported before it is enabled and faded in, so it becomes visible at the
		// entrance point rather than where it last stood.
		Script.actor.actorTeleport("ch6_blind_demon", "blind_demon_entrance_point");
		Script.actor.enableActor(true, "ch6_blind_demon");
		Script.actor.fadeIn("ch6_blind_demon");
		// The dialogue stays hidden for 2.5 seconds while the teleport effect and fade-in play,
		// and Start00 shows it again.
		Script.CallWithDelay(2.5f, Start00);
	}

    public static void Start00() {
		Script.dialogue.showDialogue();
        ScriptShadows.follow_actor("ch6_blind_demon");
		Script.actor.actorLookatPlayer("ch6_blind_demon");
	    ScriptShadows.dialogue_init_add_question("#100045", "#700", "#111", Start01);
	}
	
    public static void Start01() {
	    // The checks are ordered: when both helper states equal 2, only the first extra line is
	    // shown. When neither does, no extra line is shown and Start02 runs at once.
	    if (Script.quest.getQuestHelperState("ch1poisonsupplies") == 2) {
            ScriptShadows.dialogue_init_add_question("#100045", "#701", "#111", Start02);
		} else if (Script.quest.getQuestHelperState("ch1smashvial") == 2) {
			ScriptShadows.dialogue_init_add_question("#100045", "#702", "#111", Start02);
		} else {
			Start02();
		}
    }
	
	public static void Start02() {
		ScriptShadows.dialogue_init_add_question("#100045", "#703", "#111", Start03);
	}
	
	public static void Start03() {
        ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100027", "#704", "#111", Start04);
	}
	
	public static void Start04() {
        ScriptShadows.follow_actor("ch6_blind_demon");
		ScriptShadows.dialogue_init_add_question("#100045", "#705", "#21001", End);
	}
	
    public static void End() {
		Script.dialogue.endDialogue(true);
		Script.quest.setQuestHelperState("ch6blinddemon", 2);
		Script.quest.setQuestState("main6_3A", 2);
		Script.fx.spawnFXOnActor("fx_blinddemon_teleport_spawner", "ch6_blind_demon");
		Script.actor.fadeOut("ch6_blind_demon");
		Script.obj.makeInteractable("ch6_thd_gos_gate", true);
		// Disabling is deferred by one second, so the actor is removed only after the fade-out
		// started above.
		Script.CallWithDelay(1f, DisableDemon);
    }
	
	public static void DisableDemon() {
		Script.actor.enableActor(false, "ch6_blind_demon");
	}
}
