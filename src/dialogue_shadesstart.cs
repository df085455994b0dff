/// <summary>
/// Drives a scene with shade_anger, shade_doubt and shade_fear as a chain of static steps; each
/// step sets up a line and an answer naming the next method. The opening alternates pairs of steps.
/// One step hides the dialogue, disables controls and skip, points follow and look-at at a shade,
/// and waits 1 s. The next step shows the dialogue and re-enables both. ShadeStart_05 forks into
/// the Gate, Honor and Cease branches; Gate and Honor meet at Trial_01, and all branches reach End.
/// End fades the shades, sets main3_13 and later calls DisableShades.
/// </summary>
public class dialogue_shadesstart
{
    public static void Start ()
	{
		// Each hidden step disables controls and cutscene skip, and the step it waits for turns
		// them back on, so these calls have to stay paired or the player is left without them.
		Script.dialogue.hideDialogue();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.follow_actor("shade_anger");
        ScriptShadows.look_at_player("shade_anger");
        ScriptShadows.player_look_at("shade_anger");
		// wait takes the class and step names as strings, as dialogue_add_question does, so
		// renaming a step method breaks the link without a compile error.
		ScriptShadows.wait(1.0f, "dialogue_shadesstart", "ShadeStart_01");
    }
	public static void ShadeStart_01 ()
	{
		// Undoes the hiding done in Start before the first shade line appears.
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
        ScriptShadows.look_at_player("shade_anger");
        ScriptShadows.player_look_at("shade_anger");
		ScriptShadows.follow_actor("shade_anger");
        ScriptShadows.dialogue_init("#100090", "#11603");
        ScriptShadows.dialogue_add_question("#111", "ShadeStart_02");
    }
	public static void ShadeStart_02 ()
	{
		Script.dialogue.hideDialogue();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		// The same hide-and-wait pattern as Start, now aimed at shade_doubt.
		ScriptShadows.follow_actor("shade_doubt");
        ScriptShadows.look_at_player("shade_doubt");
        ScriptShadows.player_look_at("shade_doubt");
		ScriptShadows.wait(1.0f, "dialogue_shadesstart", "ShadeStart_03");
    }
	public static void ShadeStart_03 ()
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
        ScriptShadows.look_at_player("shade_doubt");
        ScriptShadows.player_look_at("shade_doubt");
		ScriptShadows.follow_actor("shade_doubt");
        ScriptShadows.dialogue_init("#100090", "#11604");
        ScriptShadows.dialogue_add_question("#111", "ShadeStart_04");
    }
	public static void ShadeStart_04 ()
	{
		Script.dialogue.hideDialogue();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		// The third pass of the pattern, aimed at shade_fear.
		ScriptShadows.follow_actor("shade_fear");
        ScriptShadows.look_at_player("shade_fear");
        ScriptShadows.player_look_at("shade_fear");
		ScriptShadows.wait(1.0f, "dialogue_shadesstart", "ShadeStart_05");
    }
	public static void ShadeStart_05 ()
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
        ScriptShadows.look_at_player("shade_fear");
        ScriptShadows.player_look_at("shade_fear");
		ScriptShadows.follow_actor("shade_fear");
        ScriptShadows.dialogue_init("#100090", "#11605");
        // Three answers fork here, and each string has to match one of the methods below.
        ScriptShadows.dialogue_add_question("#11606", "Gate_01");
        ScriptShadows.dialogue_add_question("#11607", "Honor_01");
        ScriptShadows.dialogue_add_question("#11608", "Cease_01");
    }
	public static void Gate_01 ()
	{
		// The Gate and Honor branches open with follow_player and then hand the next line to a
		// shade.
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#11609");
        ScriptShadows.dialogue_add_question("#111", "Gate_02");
    }
	public static void Gate_02 ()
	{
		ScriptShadows.player_look_at("shade_anger");
		ScriptShadows.follow_actor("shade_anger");
		ScriptShadows.dialogue_init("#100090", "#11610");
        ScriptShadows.dialogue_add_question("#111", "Trial_01");
    }
	public static void Honor_01 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#11611");
        ScriptShadows.dialogue_add_question("#111", "Honor_02");
    }
	public static void Honor_02 ()
	{
		// The quest state is read again on every line. A state above 3, such as 4, gives the
		// shade_anger line and Honor_03, while 3 or below gives shade_doubt and Trial_01.
		if (Script.quest.getQuestState("side_moon_3_104") > 3) ScriptShadows.player_look_at("shade_anger");
		if (Script.quest.getQuestState("side_moon_3_104") > 3) ScriptShadows.follow_actor("shade_anger");
		if (Script.quest.getQuestState("side_moon_3_104") > 3) ScriptShadows.dialogue_init("#100090", "#11612");
        if (Script.quest.getQuestState("side_moon_3_104") > 3) ScriptShadows.dialogue_add_question("#111", "Honor_03");
		if (Script.quest.getQuestState("side_moon_3_104") <= 3) ScriptShadows.player_look_at("shade_doubt");
		if (Script.quest.getQuestState("side_moon_3_104") <= 3) ScriptShadows.follow_actor("shade_doubt");
		if (Script.quest.getQuestState("side_moon_3_104") <= 3) ScriptShadows.dialogue_init("#100090", "#11614");
        if (Script.quest.getQuestState("side_moon_3_104") <= 3) ScriptShadows.dialogue_add_question("#111", "Trial_01");
    }
	public static void Honor_03 ()
	{
		ScriptShadows.player_look_at("shade_fear");
		ScriptShadows.follow_actor("shade_fear");
		ScriptShadows.dialogue_init("#100090", "#11613");
        ScriptShadows.dialogue_add_question("#111", "Trial_01");
    }
	public static void Cease_01 ()
	{
		ScriptShadows.follow_player();
        // Cease opens with two player lines before the shades answer, then goes to End without
        // passing Trial_01.
        ScriptShadows.dialogue_init("#100000", "#10982");
        ScriptShadows.dialogue_add_question("#111", "Cease_02");
    }
	public static void Cease_02 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#10983");
        ScriptShadows.dialogue_add_question("#111", "Cease_03");
    }
	public static void Cease_03 ()
	{
		ScriptShadows.player_look_at("shade_anger");
		ScriptShadows.follow_actor("shade_anger");
		ScriptShadows.dialogue_init("#100090", "#11615");
        ScriptShadows.dialogue_add_question("#111", "Cease_04");
    }
	public static void Cease_04 ()
	{
		ScriptShadows.player_look_at("shade_doubt");
		ScriptShadows.follow_actor("shade_doubt");
		ScriptShadows.dialogue_init("#100090", "#11616");
		ScriptShadows.dialogue_add_question("#111", "End");
    }
	public static void Trial_01 ()
	{
		ScriptShadows.player_look_at("shade_doubt");
		ScriptShadows.follow_actor("shade_doubt");
		// Gate_02, Honor_02 and Honor_03 all lead here before End.
		ScriptShadows.dialogue_init("#100090", "#11617");
		ScriptShadows.dialogue_add_question("#111", "End");
    }
    public static void End ()
	{
		// All three shades get the same fadeout FX and a 1 s fadeOut, matched by the 1 s wait
		// before DisableShades.
		Script.dialogue.endDialogue(true);
		Script.fx.spawnFXOnActor("fx_spawner_shades_fadeout", "shade_anger", false);
		Script.actor.fadeOut("shade_anger", 1f);
		Script.fx.spawnFXOnActor("fx_spawner_shades_fadeout", "shade_doubt", false);
		Script.actor.fadeOut("shade_doubt", 1f);
		Script.fx.spawnFXOnActor("fx_spawner_shades_fadeout", "shade_fear", false);
		Script.actor.fadeOut("shade_fear", 1f);
		ScriptShadows.wait(1.0f, "dialogue_shadesstart", "DisableShades");
		// The quest change runs in the same call as the fades, before DisableShades has run.
		Script.quest.setQuestState("main3_13", 3);
    }
	public static void DisableShades ()
	{
		// Reached only through End's 1 s wait, after the fadeOut calls have started.
		ScriptShadows.disable_actor("shade_anger");
		ScriptShadows.disable_actor("shade_doubt");
		ScriptShadows.disable_actor("shade_fear");
    }
}
