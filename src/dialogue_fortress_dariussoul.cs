/// <summary>
/// Plays a linear conversation whose branch depends on is_enabled_player("archer"). If archer is
/// enabled, Start shows one line and the JaskerDarius chain runs from 02 to 06. If not, a different
/// line is shown and the CarissaDarius chain runs from 02 to 05. Every step calls follow_player,
/// shows one line and adds a single "#111" option naming the next method, and both chains end in
/// End. End closes the dialogue and sets quest main4_4 to state 6 and marks it active. The same
/// quest is set to state 2 by the Lowkya entry dialogue.
/// </summary>
public static class dialogue_fortress_dariussoul
{
    public static void Start()
    {
        ScriptShadows.follow_player();

        // The test happens once, here. The later steps never recheck the player, so the chosen
        // chain runs to End even if the enabled players change during the talk.
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_init("#100058", "#12504");
            ScriptShadows.dialogue_add_question("#111", "JaskerDarius_02");
        }
        else
        {
            ScriptShadows.dialogue_init("#100022", "#12510");
            ScriptShadows.dialogue_add_question("#111", "CarissaDarius_02");
        }
    }

    public static void JaskerDarius_02()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100057", "#12505");
        ScriptShadows.dialogue_add_question("#111", "JaskerDarius_03");
    }

    public static void JaskerDarius_03()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100022", "#12506");
        ScriptShadows.dialogue_add_question("#111", "JaskerDarius_04");
    }

    public static void JaskerDarius_04()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100057", "#12507");
        ScriptShadows.dialogue_add_question("#111", "JaskerDarius_05");
    }

    public static void JaskerDarius_05()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100058", "#12508");
        ScriptShadows.dialogue_add_question("#111", "JaskerDarius_06");
    }

    public static void JaskerDarius_06()
    {
        ScriptShadows.follow_player();

        // The last Jasker line routes to End, the same exit the Carissa chain uses.
        ScriptShadows.dialogue_init("#100058", "#12509");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    /* --------------------------- */

    public static void CarissaDarius_02()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100058", "#12511");
        ScriptShadows.dialogue_add_question("#111", "CarissaDarius_03");
    }

    public static void CarissaDarius_03()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100058", "#12512");
        ScriptShadows.dialogue_add_question("#111", "CarissaDarius_04");
    }

    public static void CarissaDarius_04()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100058", "#12513");
        ScriptShadows.dialogue_add_question("#111", "CarissaDarius_05");
    }

    public static void CarissaDarius_05()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100058", "#12514");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    /* --------------------------- */

    public static void End()
    {
        Script.dialogue.endDialogue(true);

        // The quest state is set only after the dialogue has been closed.
        Script.quest.setQuestState("main4_4", 6);
        Script.quest.setQuestActive("main4_4", true);
    }
}
