/// <summary>
/// Opens the sewer boss fight with evanger. Start disables saving, and three lines run in order.
/// End blocks the area with an obstacle and barrier, updates main4_13 and main4_11, makes both
/// evanger actors hostile and starts the boss music. dialogue_sewers_evanger_defeated later removes
/// the obstacle and barrier and re-enables saving.
/// </summary>
public class dialogue_sewers_evangerstart {

	public static void Start()
	{
        ScriptShadows.disable_save();

        ScriptShadows.follow_actor("evanger_enemy_sewers");
		ScriptShadows.dialogue_init("#100060","#12115");
		ScriptShadows.dialogue_add_question("#111","Intro_01");
	}

	public static void Intro_01()
	{
		ScriptShadows.follow_player();
		// The line is chosen by whether the ch4tar helper state is exactly 2.
		if (Script.quest.getQuestHelperState("ch4tar") == 2)
			ScriptShadows.dialogue_init("#100043","#12116");
		else
			ScriptShadows.dialogue_init("#100043","#12117");
		ScriptShadows.dialogue_add_question("#111","Intro_03");
	}

	public static void Intro_03()
	{
		ScriptShadows.follow_actor("evanger_enemy_sewers");
		ScriptShadows.dialogue_init("#100060","#12118");
		ScriptShadows.dialogue_add_question("#111","End");
	}

	public static void End()
	{
		Script.dialogue.endDialogue(true);
        ScriptShadows.create_obstacle("ch4_sew2_evanger_kolizia");
        Script.fx.enableFX(true, "fx_barrier_magic_thick");
        Script.fx.spawnFX("sfx_magicbarrier_in", "fx_barrier_magic_thick", false);
        Script.quest.setQuestState("main4_13", 2);
		Script.quest.setQuestActive("main4_13", true);
		Script.quest.setQuestState("main4_11", 8);
		Script.actor.makeHostile("evanger_enemy_sewers", true);
        Script.actor.makeHostile("evanger_devourer_sewers", true);

        MusicPlayer.Play("bossfight_evanger");
	}
}
