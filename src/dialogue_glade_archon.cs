/// <summary>
/// Runs the encounter at the glade riddle. A timed intro summons four enemies onto four summon
/// boxes, a short talk offers two answers, and the answer decides between a boss fight and an
/// ending that grants rewards and dismisses the enemies. Timed steps are chained with
/// ScriptShadows.wait, which names the next method by class and method string, or with
/// Script.CallWithDelay, which takes the method directly; dialogue nodes also name their successors
/// by string. Save, controls and cutscene skip are turned off at the start and back on in CS02 once
/// the enemies are in place.
/// </summary>
public static class dialogue_glade_archon
{
    public static void Start()
    {
        Script.dialogue.hideDialogue();
        ScriptShadows.disable_save();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        // Timeline until control returns: 0.5 s to CS00, 1 s to CSfx, 0.5 s to CS01, then 1.5 s to
        // CS02, about 3.5 s in total.
        ScriptShadows.wait(0.5f, "dialogue_glade_archon", "CS00");
    }

    public static void CS00()
    {
        ScriptShadows.player_look_at("ch4_gl_riddle_summonbox_01");
        ScriptShadows.follow_actor("ch4_gl_riddle_summonbox_01");
        ScriptShadows.wait(1f, "dialogue_glade_archon", "CSfx");
    }

    public static void CSfx()
    {
        Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_01", false);
        Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_02", false);
        Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_03", false);
        Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_04", false);
        ScriptShadows.wait(0.5f, "dialogue_glade_archon", "CS01");
    }

    public static void CS01()
    {
        Script.actor.enableActor(true, "medlar_enemy");
        Script.actor.enableActor(true, "shaman");
        Script.actor.enableActor(true, "priest");
        Script.actor.enableActor(true, "berserker");
        // Each actor is pinned to its own box: medlar_enemy 01, berserker 02, shaman 03, priest
        // 04. The appearance effect is spawned only at box 01.
        Script.actor.pinTo("medlar_enemy", "ch4_gl_riddle_summonbox_01", true);
        Script.actor.pinTo("shaman", "ch4_gl_riddle_summonbox_03", true);
        Script.actor.pinTo("berserker", "ch4_gl_riddle_summonbox_02", true);
        Script.actor.pinTo("priest", "ch4_gl_riddle_summonbox_04", true);
        Script.actor.fadeIn("medlar_enemy", 1f);
        Script.actor.fadeIn("shaman", 1f);
        Script.actor.fadeIn("priest", 1f);
        Script.actor.fadeIn("berserker", 1f);
        Script.fx.spawnFX("fx_archon_appearance_spawner", "ch4_gl_riddle_summonbox_01", false);
        ScriptShadows.wait(1.5f, "dialogue_glade_archon", "CS02");
    }

    public static void CS02()
    {
        // Everything disabled in Start is re-enabled here before the first line, so saving,
        // control and cutscene skip are available during the talk itself.
        ScriptShadows.show_dialogue();
        ScriptShadows.player_look_at("medlar_enemy");
        ScriptShadows.look_at_player("medlar_enemy");
        ScriptShadows.enable_save();
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.follow_actor("medlar_enemy");
        ScriptShadows.dialogue_init("#100107", "#22111");
        ScriptShadows.dialogue_add_question("#111", "Intro_01");
    }

    public static void Intro_01()
    {
        ScriptShadows.follow_actor("medlar_enemy");
        ScriptShadows.dialogue_init("#100107", "#22112");
        ScriptShadows.dialogue_add_question("#111", "Intro_02");
    }

    public static void Intro_02()
    {
        ScriptShadows.follow_actor("medlar_enemy");
        ScriptShadows.dialogue_init("#100107", "#22113");
        // The two answers split the encounter: Greyclaw_01 leads to Fight_End, and Take_01 to the
        // reward path.
        ScriptShadows.dialogue_add_question("#22114", "Greyclaw_01");
        ScriptShadows.dialogue_add_question("#22115", "Take_01");
    }

    public static void Greyclaw_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#22116");
        ScriptShadows.dialogue_add_question("#111", "Greyclaw_02");
    }

    public static void Greyclaw_02()
    {
        ScriptShadows.follow_actor("medlar_enemy");
        ScriptShadows.dialogue_init("#100107", "#22117");
        ScriptShadows.dialogue_add_question("#111", "Fight_End");
    }

    public static void Take_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#22118");
        ScriptShadows.dialogue_add_question("#111", "Take_02");
        // Greed is raised as soon as the Take answer's first node is shown.
        Script.karma.increaseGreed();
    }

    public static void Take_02()
    {
        ScriptShadows.follow_actor("medlar_enemy");
        ScriptShadows.dialogue_init("#100107", "#22119");
        ScriptShadows.dialogue_add_question("#111", "Take_03");
        Script.quest.setQuestHelperState("nostaff", 2);
        ScriptShadows.remove_item("special_laststaff", 1);
        // side4_101 is finished at 9 here, while the fight path sets it to 6 in FightStart. The
        // staff item is removed and gold, experience and a network event are granted in the same
        // step.
        Script.quest.setQuestFinished("side4_101", 9);
        ShadowNetwork.SendEvent(ShadowNetwork.EventType.VETERANS_DAY, NetworkManager.EventValueOp.Add, new object[0]);
        ScriptShadows.add_gold(7000U);
        ScriptShadows.add_exp(150000UL);
    }

    public static void Take_03()
    {
        ScriptShadows.follow_actor("medlar_enemy");
        ScriptShadows.dialogue_init("#100107", "#22120");
        ScriptShadows.dialogue_add_question("#111", "Take_04");
    }

    public static void Take_04()
    {
        Script.dialogue.hideDialogue();
        // Dialogue, controls and skip are turned off again for the departure. Take_04a disables
        // the four actors 1 s later, after the teleport effects, and Take_04b shows the dialogue
        // again 0.5 s after that.
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.player_look_at("ch4_gl_riddle_summonbox_04");
        Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_01", false);
        Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_02", false);
        Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_03", false);
        Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_04", false);
        ScriptShadows.wait(1f, "dialogue_glade_archon", "Take_04a");
    }

    public static void Take_04a()
    {
        Script.actor.enableActor(false, "medlar_enemy");
        Script.actor.enableActor(false, "shaman");
        Script.actor.enableActor(false, "priest");
        Script.actor.enableActor(false, "berserker");
        ScriptShadows.wait(0.5f, "dialogue_glade_archon", "Take_04b");
    }

    public static void Take_04b()
    {
        ScriptShadows.show_dialogue();
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#22121");
        ScriptShadows.dialogue_add_question("#111", "Take_05");
    }

    public static void Take_05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#22122");
        ScriptShadows.dialogue_add_question("#111", "Take_06");
    }

    public static void Take_06()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#22123");
        ScriptShadows.dialogue_add_question("#111", "Take_07");
    }

    public static void Take_07()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#22124");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void Fight_End()
    {
        Script.dialogue.hideDialogue();
        // All four summoned actors turn hostile and the medlar_barrier obstacle is enabled before
        // the camera moves to the roots.
        Script.actor.makeHostile("medlar_enemy", true);
        Script.actor.makeHostile("shaman", true);
        Script.actor.makeHostile("priest", true);
        Script.actor.makeHostile("berserker", true);
        Script.actor.setNavMeshObstacleEnabled("medlar_barrier", true);
        Script.camera.cameraFollow("ch4_gl_root_camera_helper");
        // CallWithDelay takes the method itself, so unlike the wait calls a rename is caught at
        // compile time. The timing is 1 s to RootsAnim, then 2 s more to FightStart.
        Script.CallWithDelay(1f, RootsAnim);
    }

    public static void RootsAnim()
    {
        Script.actor.setHelperAnimatorTrigger("tay_jungle_root_anim", "close");
        Script.fx.spawnFX("fx_root_closing_spawner", "tay_jungle_root_anim", false);
        Script.CallWithDelay(2f, FightStart);
    }

    public static void FightStart()
    {
        Script.dialogue.endDialogue(true);
        // The dialogue is closed only here, 3 s after Fight_End hid it. side4_101 goes to 6, and
        // the boss fight is started through the ch4_gl_riddlestone component on the
        // ch4_gl_riddlestone actor.
        Script.quest.setQuestState("side4_101", 6);
        MusicPlayer.Play("bossfight_archon");
        Script.actor.getActor("ch4_gl_riddlestone").GetComponent<ch4_gl_riddlestone>().StartBossfight();
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
