/*
 * One-shot entrance conversation for the hidden area. The first player entry while
 * ch3_hidden_entrancebark is 1 marks it as 2 and starts a chain of static methods. Each method
 * shows a popup and schedules the next through ScriptShadows.wait using class and method names,
 * 1.5 seconds and then 3.5 seconds apart. Bark2 raises main3_9 to 4. Unless the player is Zaar,
 * the chain goes on to two demon barks, the last of which sets ch3demon and ch3demonhidden to 2.
 */
using UnityEngine;

public class ch3_hf_startbox : Trigger
{
    public ch3_hf_startbox() : base()
    {
    }

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch3_hidden_entrancebark") == 1)
        {
            ScriptShadows.wait(1.5f, "ch3_hf_startbox", "BarkStart");
            // The state is marked right away, so entering again while the chain runs does not
            // start it a second time.
            Script.quest.setQuestHelperState("ch3_hidden_entrancebark", 2);
        }
    }

    public static void BarkStart()
    {
        ScriptShadows.add_player_popup("#11548", 3f, VoiceoverManager.Priority.High, null, true);
        ScriptShadows.wait(3.5f, "ch3_hf_startbox", "Bark");
    }
    
    public static void Bark()
    {
        ScriptShadows.add_actor_popup("werewolf_anarchist_main", "#11549", 3f);
        ScriptShadows.wait(3.5f, "ch3_hf_startbox", "Bark2");
    }

    public static void Bark2()
    {
        ScriptShadows.add_player_popup("#11565", 3f, VoiceoverManager.Priority.High, null, true);
        // The check and the write both use the main3_9 quest key.
        if (Script.quest.getQuestState("main3_9") < 4)
            Script.quest.setQuestState("main3_9", 4);

        // For Zaar the chain ends here, and ch3demon and ch3demonhidden stay unchanged.
        if (!ScriptShadows.is_player("Zaar"))
        {
            ScriptShadows.wait(3.5f, "ch3_hf_startbox", "DemonBark01");
        }
    }

    public static void DemonBark01()
    {
        ScriptShadows.add_actor_popup("werewolf_anarchist_main", "#11569", 3f);
        ScriptShadows.wait(3.5f, "ch3_hf_startbox", "DemonBark02");
    }

    public static void DemonBark02()
    {
        ScriptShadows.add_actor_popup("werewolf_anarchist_main", "#11570", 3f);
        Script.quest.setQuestHelperState("ch3demon", 2);
        Script.quest.setQuestHelperState("ch3demonhidden", 2);
    }
}
