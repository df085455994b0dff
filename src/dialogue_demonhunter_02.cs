/*
 * A two-line exchange with the demon hunter. Its End step closes the dialogue and sets main3_4 to
 * state 2.
 */
using UnityEngine;


public class dialogue_demonhunter_02
{
	public static void Start()
	{
        ScriptShadows.look_at_player("taymurian_demonhunter_01_main");
        ScriptShadows.player_look_at("taymurian_demonhunter_01_main");
        ScriptShadows.follow_actor("taymurian_demonhunter_01_main");
        ScriptShadows.dialogue_init("#100089", "#10914");
		ScriptShadows.dialogue_add_question("#111", "Main_02");
	}
	
    public static void Main_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#10915");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
	
    /// <summary>
    /// Reached only through Main_02's single option.
    /// </summary>
    public static void End()
    {
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestState("main3_4", 2);
    }
}
