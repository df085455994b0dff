/*
 * A three-line exchange, with two lines from the demon hunter and one from the player, ending in
 * End, which closes the dialogue and sets main3_4 to state 2.
 */
using UnityEngine;


public class dialogue_demonhunter_03
{
    public static void Start()
    {
        ScriptShadows.look_at_player("taymurian_demonhunter_01_main");
        ScriptShadows.player_look_at("taymurian_demonhunter_01_main");
        ScriptShadows.follow_actor("taymurian_demonhunter_01_main");
        ScriptShadows.dialogue_init("#100089", "#10916");
        ScriptShadows.dialogue_add_question("#111", "Main_02");
    }

    /// <summary>
    /// Its option names Main_04, the next method in this class.
    /// </summary>
    public static void Main_02()
    {
        ScriptShadows.follow_actor("taymurian_demonhunter_01_main");
        ScriptShadows.dialogue_init("#100089", "#10917");
        ScriptShadows.dialogue_add_question("#111", "Main_04");
    }

    public static void Main_04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#10918");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestState("main3_4", 2);
    }
}
