/*
 * Plays a fixed four-line exchange between the demon hunter and the player, switching the camera
 * between them on each line, then closes and sets main3_4 to state 2. Each step registers one
 * option whose string names the next step.
 */
using UnityEngine;


public class dialogue_demonhunter_01
{
    public static void Start()
    {
        ScriptShadows.look_at_player("taymurian_demonhunter_01_main");
        ScriptShadows.player_look_at("taymurian_demonhunter_01_main");
        ScriptShadows.follow_actor("taymurian_demonhunter_01_main");
        ScriptShadows.dialogue_init("#100089", "#10902");
        ScriptShadows.dialogue_add_question("#111", "Main_02");
    }

    public static void Main_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#10903");
        ScriptShadows.dialogue_add_question("#111", "Main_03");
    }

    public static void Main_03()
    {
        ScriptShadows.follow_actor("taymurian_demonhunter_01_main");
        ScriptShadows.dialogue_init("#100089", "#10904");
        ScriptShadows.dialogue_add_question("#111", "Main_04");
    }

    public static void Main_04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#10905");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    /// <summary>
    /// Sets the same main3_4 state as dialogue_demonhunter_02 and dialogue_demonhunter_03, so
    /// whichever of the three runs leaves the quest at state 2.
    /// </summary>
    public static void End()
    {
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestState("main3_4", 2);
    }
}
