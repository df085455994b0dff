/// <summary>
/// Chooses one of three conversations with ch1_ht_shakkik from helper states, each opening with a
/// line picked by player character. The first-meeting and sniper branches set their own helper to 2
/// inside Start, so each plays once even if the player leaves partway. Otherwise a short exchange
/// plays that can be repeated. Only the archer's first meeting, through the IntroJasker chain,
/// changes main1_4C and ch1shakkik.
/// </summary>
public class dialogue_shakkik_start
{
    public dialogue_shakkik_start()
    {
    }

    public static void Start()
    {
        // Branches are checked in order, so a pending intro wins over the sniper exchange even
        // when both conditions hold.
        if(Script.quest.getQuestHelperState("dialogue_shakkik_intro") == 1)
        {
            if(ScriptShadows.is_player("Kalig") == true)
            {
                ScriptShadows.dialogue_init("#100027", "#3980");
                ScriptShadows.dialogue_add_question("#111", "IntroKalig01");
            }

            if(ScriptShadows.is_player("eria") == true)
            {
                ScriptShadows.dialogue_init("#100001", "#3982");
                ScriptShadows.dialogue_add_question("#111", "IntroEvia01");
            }

            if(ScriptShadows.is_player("archer") == true)
            {
                ScriptShadows.dialogue_init("#100022", "#3984");
                ScriptShadows.dialogue_add_question("#111", "IntroJasker01");
            }

            // The helper is set before any reply is read, so closing the dialogue now still counts
            // the intro as seen.
            Script.quest.setQuestHelperState("dialogue_shakkik_intro", 2);
        }
        else if(Script.quest.getQuestHelperState("ch1shakkikandsniper") == 2 && Script.quest.getQuestHelperState("ch1shakkikdialog") == 1)
        {
            // The sniper branch needs ch1shakkikandsniper at 2 and ch1shakkikdialog still at 1,
            // and every player continues to Sniper01.
            if(ScriptShadows.is_player("Kalig") == true)
                ScriptShadows.dialogue_init("#100027", "#4260");

            if(ScriptShadows.is_player("eria") == true)
                ScriptShadows.dialogue_init("#100001", "#4261");

            if(ScriptShadows.is_player("archer") == true)
                ScriptShadows.dialogue_init("#100022", "#4262");

            ScriptShadows.dialogue_add_question("#111", "Sniper01");

            // This marks the sniper exchange as done, so later calls fall through to the repeat
            // branch.
            Script.quest.setQuestHelperState("ch1shakkikdialog", 2);
        }
        else
        {
            if(ScriptShadows.is_player("Kalig") == true)
            {
                ScriptShadows.dialogue_init("#100027", "#3990");
                ScriptShadows.dialogue_add_question("#111", "NextKalig01");
            }

            if(ScriptShadows.is_player("eria") == true)
            {
                ScriptShadows.dialogue_init("#100001", "#3992");
                ScriptShadows.dialogue_add_question("#111", "NextEvia01");
            }

            if(ScriptShadows.is_player("archer") == true)
            {
                ScriptShadows.dialogue_init("#100022", "#3994");
                // For the archer the repeat exchange ends after the player's line, while the other
                // two players get a reply from Shakkik.
                ScriptShadows.dialogue_add_question("#111", "End");
            }
        }
    }

    //First time talking with Shakkik
    public static void IntroKalig01()
    {
        ScriptShadows.follow_actor("ch1_ht_shakkik");

        ScriptShadows.dialogue_init("#100047", "#3981");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void IntroEvia01()
    {
        ScriptShadows.follow_actor("ch1_ht_shakkik");

        ScriptShadows.dialogue_init("#100047", "#3983");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void IntroJasker01()
    {
        ScriptShadows.follow_actor("ch1_ht_shakkik");

        ScriptShadows.dialogue_init("#100047", "#3985");
        ScriptShadows.dialogue_add_question("#111", "IntroJasker02");
    }

    public static void IntroJasker02()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100022", "#3986");
        ScriptShadows.dialogue_add_question("#111", "IntroJasker03");
    }

    public static void IntroJasker03()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100022", "#3987");
        ScriptShadows.dialogue_add_question("#111", "IntroJasker04");
    }

     public static void IntroJasker04()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100022", "#3988");
        ScriptShadows.dialogue_add_question("#111", "IntroJasker05");
    }

    public static void IntroJasker05()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100022", "#3989");
        ScriptShadows.dialogue_add_question("#111", "End");

        // This is reached only from the archer's intro. main1_4C goes to state 4 here, and
        // dialogue_shakkik_free.Main01 finishes it with 8.
        Script.quest.setQuestHelperState("ch1shakkik", 2);
        Script.quest.setQuestState("main1_4C", 4);
    }

    //Second time talking with Shakkik: Not asking to let him free
    public static void NextKalig01()
    {
        ScriptShadows.follow_actor("ch1_ht_shakkik");

        ScriptShadows.dialogue_init("#100047", "#3991");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void NextEvia01()
    {
        ScriptShadows.follow_actor("ch1_ht_shakkik");

        ScriptShadows.dialogue_init("#100047", "#3993");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    //Shakkik tries release
    public static void Sniper01()
    {
        // Shakkik speaks in all three sniper steps, so the camera stays on him until End.
        ScriptShadows.follow_actor("ch1_ht_shakkik");

        ScriptShadows.dialogue_init("#100047", "#4263");
        ScriptShadows.dialogue_add_question("#111", "Sniper02");
    }

    public static void Sniper02()
    {
        ScriptShadows.follow_actor("ch1_ht_shakkik");
        
        ScriptShadows.dialogue_init("#100047", "#4264");
        ScriptShadows.dialogue_add_question("#111", "Sniper03");
    }

    public static void Sniper03()
    {
        ScriptShadows.follow_actor("ch1_ht_shakkik");

        ScriptShadows.dialogue_init("#100047", "#4265");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void End()
    {
        // This ends the dialogue with no follow-up wait, unlike the merchant End methods.
        Script.dialogue.endDialogue(true);
    }
}
