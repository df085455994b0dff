/*
 * Has the player either help or ransom the ch3_bc_kiri actor, then removes that actor from the
 * scene under a fade and updates quest states. Start branches on ch3kiricamp. Both branches meet
 * in FadeIn, which starts a wait chain to Beacon05 after 2 seconds and to Beacon07 after 1 more,
 * with controls and cutscene skipping off in between.
 */
using UnityEngine;


public class dialogue_kiri2 
{

	public static void Start()
	{
        ScriptShadows.follow_player();

        if (Script.quest.getQuestHelperState("ch3kiricamp") == 2)
        {
            ScriptShadows.dialogue_init("#100049", "#6326");
            ScriptShadows.dialogue_add_question("#111", "KiriHelp");
        }
        else
        {
            ScriptShadows.dialogue_init("#100049", "#6327");
            ScriptShadows.dialogue_add_question("#111", "KiriRansom");
        }
	} 

    public static void KiriHelp()
    {
        ScriptShadows.follow_actor("ch3_bc_kiri");
        ScriptShadows.dialogue_init("#100055", "#6328");
        ScriptShadows.dialogue_add_question("#111", "FadeIn");
    }

    public static void KiriRansom()
    {
        ScriptShadows.follow_actor("ch3_bc_kiri");
        ScriptShadows.dialogue_init("#100055", "#6329");
        ScriptShadows.dialogue_add_question("#111", "FadeIn");
        // Only the ransom branch sets ch3kirihateszaar.
        Script.quest.setQuestHelperState("ch3kirihateszaar", 2);
    }

    public static void FadeIn()
    {
        Script.dialogue.endDialogue(true);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.fade_in(0.0f, 1.0f);
        ScriptShadows.wait(2.0f, "dialogue_kiri2", "Beacon05");
    }

    public static void Beacon05()
    {
        ScriptShadows.disable_actor("ch3_bc_kiri");
        ScriptShadows.fade_out(0.0f, 1.0f);
        ScriptShadows.wait(1.0f, "dialogue_kiri2", "Beacon07");
    }

    public static void Beacon07()
    {
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        Script.quest.setQuestHelperState("ch3kirihome", 2);

        // These two checks are independent. If both ch3kiricamp and ch3kiricaptured are 2,
        // main2_12 ends at 10 because the second write wins.
        if (Script.quest.getQuestHelperState("ch3kiricamp") == 2)
            Script.quest.setQuestState("main2_12", 9);

        if (Script.quest.getQuestHelperState("ch3kiricaptured") == 2)
            Script.quest.setQuestState("main2_12", 10);

        // main4_5 at 2 or 3 is advanced to 4; any other value is left as it is.
        if (Script.quest.getQuestState("main4_5") == 3 || Script.quest.getQuestState("main4_5") == 2)
            Script.quest.setQuestState("main4_5", 4);

    }
		

}
