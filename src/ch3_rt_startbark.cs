/*
 * On player entry, while quest main3_14 is below state 3, the code sets it to 3 and starts a chain
 * of four popups. Each wait uses the popup's returned value as its delay before calling the next
 * static method by name. Because the state is raised first, the trigger fires only once.
 */
using UnityEngine;

public class ch3_rt_startbark : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (!IsPlayerTag(col))
            return;

        if (Script.quest.getQuestState("main3_14") < 3)
        {
            Script.quest.setQuestState("main3_14", 3);

            ScriptShadows.wait(ScriptShadows.add_player_popup("#11000", 3f, VoiceoverManager.Priority.High, null, true), "ch3_rt_startbark", "RootsEnterBark01");
        }
    }

    public static void RootsEnterBark01()
    {
        ScriptShadows.wait(ScriptShadows.add_player_popup("#11001", 3f, VoiceoverManager.Priority.High, null, true), "ch3_rt_startbark", "RootsEnterBark02");
    }

    public static void RootsEnterBark02()
    {
        ScriptShadows.wait(ScriptShadows.add_player_popup("#11002", 3f, VoiceoverManager.Priority.High, null, true), "ch3_rt_startbark", "RootsEnterBark03");
    }

    public static void RootsEnterBark03()
    {
        ScriptShadows.wait(ScriptShadows.add_player_popup("#11003", 3f, VoiceoverManager.Priority.High, null, true), "ch3_rt_startbark", "RootsEnterBark04");
    }

    public static void RootsEnterBark04()
    {
        // The chain ends by setting the same state 3 already set on entry.
        Script.quest.setQuestState("main3_14", 3);
    }
}
