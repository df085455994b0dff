/// <summary>
/// Plays a short scripted exchange with the camera held on the player throughout, in one of two
/// versions: the Jasker chain when the archer player is enabled, otherwise the Carissa chain. Each
/// node shows one line and names the next method by string. Both chains can insert one extra node
/// when the ch3demon helper is 2, and both finish in End. End is where the fortress changes: it
/// opens the ch4_kiri door, makes ch4_kiri interactable and moves it into place, advances the
/// fortress intro helper, and picks which player is active.
/// </summary>
public static class dialogue_fotress_personal
{
    public static void Start()
    {
        ScriptShadows.follow_player();
        // The archer check is made once here. The later nodes of the chosen chain do not test it
        // again; they check only the Kalig and ch3demon states.
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.dialogue_init("#100000", "#12515");
            ScriptShadows.dialogue_add_question("#111", "Main_Jasker_01");
        }
        else
        {
            ScriptShadows.dialogue_init("#100000", "#12525");
            ScriptShadows.dialogue_add_question("#111", "Main_Carissa_01");
        }
    }

    public static void Main_Jasker_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#12516");
        ScriptShadows.dialogue_add_question("#111", "Main_Jasker_02");
    }

    public static void Main_Jasker_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#12517");
        ScriptShadows.dialogue_add_question("#111", "Main_Jasker_03");
    }

    public static void Main_Jasker_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#12518");
        ScriptShadows.dialogue_add_question("#111", "Main_Jasker_04");
    }

    public static void Main_Jasker_04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#12519");
        // The ch3demon helper at 2 adds one extra line, then rejoins the shared path. Without it
        // the script goes straight to 05.
        if (Script.quest.getQuestHelperState("ch3demon") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "Main_Jasker_05A");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "Main_Jasker_05");
        }
    }

    public static void Main_Jasker_05A()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#12501");
        ScriptShadows.dialogue_add_question("#111", "Main_Jasker_05");
    }

    public static void Main_Jasker_05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#12520");
        ScriptShadows.dialogue_add_question("#111", "Main_Jasker_06");
    }

    public static void Main_Jasker_06()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#12521");
        ScriptShadows.dialogue_add_question("#111", "Main_Jasker_07");
    }

    public static void Main_Jasker_07()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#12522");
        ScriptShadows.dialogue_add_question("#111", "Main_Jasker_08");
    }

    public static void Main_Jasker_08()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#12523");
        ScriptShadows.dialogue_add_question("#111", "Main_Jasker_09");
    }

    public static void Main_Jasker_09()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#12524");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void Main_Carissa_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#12526");
        ScriptShadows.dialogue_add_question("#111", "Main_Carissa_02");
    }

    public static void Main_Carissa_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#12527");
        ScriptShadows.dialogue_add_question("#111", "Main_Carissa_03");
    }

    public static void Main_Carissa_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#12528");
        ScriptShadows.dialogue_add_question("#111", "Main_Carissa_04");
    }

    public static void Main_Carissa_04()
    {
        ScriptShadows.follow_player();
        // The line shown here depends on whether the Kalig player is enabled, independent of the
        // ch3demon check below.
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#12529");
        }
        else
        {
            ScriptShadows.dialogue_init("#100043", "#12530");
        }
        // Same ch3demon detour as the Jasker chain: 05A adds one line and rejoins at 05.
        if (Script.quest.getQuestHelperState("ch3demon") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "Main_Carissa_05A");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "Main_Carissa_05");
        }
    }

    public static void Main_Carissa_05A()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#12502");
        ScriptShadows.dialogue_add_question("#111", "Main_Carissa_05");
    }

    public static void Main_Carissa_05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#12531");
        ScriptShadows.dialogue_add_question("#111", "Main_Carissa_06");
    }

    public static void Main_Carissa_06()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#12532");
        ScriptShadows.dialogue_add_question("#111", "Main_Carissa_07");
    }

    public static void Main_Carissa_07()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#12533");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
        // The door's interaction is turned off and its collision obstacle removed before the open
        // animations play, so nothing blocks the doorway once the doors open.
        ScriptShadows.disable_interaction("ch4_fef_kiridoor");
        ScriptShadows.remove_obstacle("ch4_fef_kiridoor_kolizia");
        // The actor lookup is cast to AIController so canInteract can be set; ch4_kiri is made
        // interactable and placed at its dialogue spot as part of finishing this scene.
        AIController actor = Script.actor.getActor("ch4_kiri") as AIController;
        actor.canInteract = true;
        Script.quest.setQuestHelperState("ch4_kiri_door", 2);
        Script.playHelperAnimation("left_kiri_door", "open");
        Script.playHelperAnimation("right_kiri_door", "open");
        // Both helper writes sit in End, so they happen only when the last node's option is
        // picked, not when either chain starts.
        Script.quest.setQuestHelperState("ch4_fortress_intro", 3);
        ScriptShadows.teleport_to("ch4_kiri", "ch4_fef_kiridialogbox");
        ScriptShadows.look_at("ch4_kiri", "ch4_fef_playerdialogbox");
        // Player choice order is jasker_meta, then carissa_meta, then devourer_meta. The first two
        // also require the current player not to be devourer_meta; for example, with jasker_meta
        // enabled but devourer_meta active, the switch goes to devourer_meta.
        if (Game.Instance.IsPlayerEnabled("jasker_meta") && (Game.player.uniqueName != "devourer_meta"))
        {
            Game.Instance.SwitchPlayer("jasker_meta", false, true, true, false);
        }
        else if (Game.Instance.IsPlayerEnabled("carissa_meta") && (Game.player.uniqueName != "devourer_meta"))
        {
            Game.Instance.SwitchPlayer("carissa_meta", false, true, true, false);
        }
        else
        {
            Game.Instance.SwitchPlayer("devourer_meta", false, true, true, false);
        }
        // Kalig, Evia and Zaar are disabled on the map after the switch, whichever player was
        // picked.
        ScriptShadows.disable_map_player("kalig_meta");
        ScriptShadows.disable_map_player("evia_meta");
        ScriptShadows.disable_map_player("zaar_meta");
    }
}
