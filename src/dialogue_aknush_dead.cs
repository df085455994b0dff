/// <summary>
/// Runs a four-step closing conversation with one fixed chain, Start, Continue01, Continue02,
/// Continue03, End, where each step sets a line and offers one question naming the next method.
/// Continue01 and Continue03 pick their line by whether falon_meta is learned, and End closes the
/// fight area.
/// </summary>
public class dialogue_aknush_dead {

	public static void Start()
	{
        MusicPlayer.Play("common");

		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#18940");
		ScriptShadows.dialogue_add_question("#111", "Continue01");
	}

	public static void Continue01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_learned_player("falon_meta"))
			ScriptShadows.dialogue_init("#100058","#18942");
		else
			ScriptShadows.dialogue_init("#100057", "#18941");
		ScriptShadows.dialogue_add_question("#111", "Continue02");
	}

    public static void Continue02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#18943");
		ScriptShadows.dialogue_add_question("#111", "Continue03");
	}

	public static void Continue03()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_learned_player("falon_meta"))
			ScriptShadows.dialogue_init("#100058", "#18945");
		else
			ScriptShadows.dialogue_init("#100057", "#13018");
		ScriptShadows.dialogue_add_question("#111", "End");
	}

    public static void End()
    {
        Script.dialogue.endDialogue(true);
        ScriptShadows.enable_save();
        // The same falon_meta check picks the final side5_105 state: 7 when learned, 6 otherwise.
        if (ScriptShadows.is_learned_player("falon_meta"))
            Script.quest.setQuestState("side5_105", 7);
        else
            Script.quest.setQuestState("side5_105", 6);

        // Turns off the two obstacles and reopens the gate that dialogue_aknush_hellgate enables
        // and closes around the fight.
        Script.actor.setNavMeshObstacleEnabled("ic_bf_obstacle_01", false);
        Script.actor.setNavMeshObstacleEnabled("ic_bf_obstacle_02", false);
        Script.playHelperAnimation("frozen_gate_anim_helper", "open");

        ShadowNetwork.SendEvent(ShadowNetwork.EventType.DEMISE_OF_THE_DEMONTAMER, NetworkManager.EventValueOp.Add, new object[0]);
        ScriptShadows.autosave(false);
    }

}
