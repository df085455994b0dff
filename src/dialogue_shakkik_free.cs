/// <summary>
/// Plays a fixed conversation with ch1_ht_shakkik and then removes the actor from the scene. Start
/// and Main01 through Main14 each show one line and name the next step, switching the camera
/// between the player and the actor. Main01 and Main02 grant rewards and quest changes as soon as
/// they are shown. Main15 swaps the dialogue UI for a bark and then chains timed steps through
/// wait, from Gate01 to Gate02, which ends the dialogue.
/// </summary>
public class dialogue_shakkik_free
{
    public dialogue_shakkik_free()
    {
    }

    public static void Start()
    {
        // Both actors are turned toward each other before the first line is shown.
        Script.actor.actorLookatPlayer("ch1_ht_shakkik");
        Script.actor.playerLookatActor("ch1_ht_shakkik");

        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#4040");
        ScriptShadows.dialogue_add_question("#111", "Main01");
    }

    public static void Main01()
    {
        ScriptShadows.follow_actor("ch1_ht_shakkik");
        ScriptShadows.dialogue_init("#100047", "#4041");
        ScriptShadows.dialogue_add_question("#111", "Main02");

        // Finishing main1_4C and the 100 experience happen when this line is displayed, not at the
        // end of the chain.
        Script.quest.setQuestFinished("main1_4C", 8);
        ScriptShadows.add_exp(100);
    }

    public static void Main02()
    {
        ScriptShadows.follow_actor("ch1_ht_shakkik");
        ScriptShadows.dialogue_init("#100047", "#4042");
        ScriptShadows.dialogue_add_question("#111", "Main03");

        // This gives key05 and sets main1_3 to state 6 with the quest marked active.
        ScriptShadows.add_item("key05");

        Script.quest.setQuestState("main1_3", 6);
        Script.quest.setQuestActive("main1_3", true);
    }

    public static void Main03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#4043");
        ScriptShadows.dialogue_add_question("#111", "Main04");
    }

    public static void Main04()
    {
        ScriptShadows.follow_actor("ch1_ht_shakkik");
        ScriptShadows.dialogue_init("#100047", "#4044");
        ScriptShadows.dialogue_add_question("#111", "Main05");
    }

    public static void Main05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#4045");
        ScriptShadows.dialogue_add_question("#111", "Main06");
    }

    public static void Main06()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#4046");
        ScriptShadows.dialogue_add_question("#111", "Main07");
    }

    public static void Main07()
    {
        ScriptShadows.follow_actor("ch1_ht_shakkik");
        ScriptShadows.dialogue_init("#100047", "#4047");
        ScriptShadows.dialogue_add_question("#111", "Main08");
    }

    public static void Main08()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#4048");
        ScriptShadows.dialogue_add_question("#111", "Main09");
    }

    public static void Main09()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#4049");
        ScriptShadows.dialogue_add_question("#111", "Main10");
    }

    public static void Main10()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#4050");
        ScriptShadows.dialogue_add_question("#111", "Main11");
    }

    public static void Main11()
    {
        ScriptShadows.follow_actor("ch1_ht_shakkik");
        ScriptShadows.dialogue_init("#100047", "#4051");
        ScriptShadows.dialogue_add_question("#111", "Main12");
    }

    public static void Main12()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#4052");
        ScriptShadows.dialogue_add_question("#111", "Main13");
    }

    public static void Main13()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#4053");
        ScriptShadows.dialogue_add_question("#111", "Main14");
    }

    public static void Main14()
    {
        ScriptShadows.follow_actor("ch1_ht_shakkik");
        ScriptShadows.dialogue_init("#100047", "#4054");
        ScriptShadows.dialogue_add_question("#111", "Main15");
    }

    public static void Main15()
    {
        // The dialogue is hidden rather than ended, so the bark can play, and Gate02 ends it later
        // through End.
        Script.dialogue.hideDialogue();
        Script.showBark("ch1_ht_shakkik", 4055, 2f, VoiceoverManager.Priority.High);

        // After a wait of 1, Gate01 is found by class and method name, so renaming either one
        // breaks the chain.
        ScriptShadows.wait(1, "dialogue_shakkik_free", "Gate01");
    }

    public static void Gate01()
    {
        // The effect spawns at ht_ishkai_helper while the actor fades over 1. Gate02 follows after
        // 2, which is longer than the fade.
        Script.fx.spawnFX("fx_shakkik_teleport_spawner", "ht_ishkai_helper");

        Script.actor.fadeOut("ch1_ht_shakkik", 1);

        ScriptShadows.wait(2, "dialogue_shakkik_free", "Gate02");
    }

    public static void Gate02()
    {
        // The actor is disabled only after the fade and wait, and then End closes the hidden
        // dialogue.
        ScriptShadows.disable_actor("ch1_ht_shakkik");
        End();
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
