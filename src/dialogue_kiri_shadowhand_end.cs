/*
 * Plays the closing conversation with ch4_kiri and then wraps up the quest. The opening steps
 * alternate the camera between ch4_kiri and the player. KiriTakeAway hides the dialogue and runs a
 * faded transition that disables ch4_kiri and moves the player. The After steps continue the talk,
 * with variants chosen by what the player has learned and by quest helper state. End finishes
 * main6_3C at 8, grants experience and disables on the map the same twelve entries that
 * dialogue_kiri_shadowhand_start enables.
 */
using System.Collections;
using UnityEngine;

public static class dialogue_kiri_shadowhand_end
{
    public static void Start()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        Script.actor.actorLookatPlayer("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100055", "#646", "#111", Start01);
    }

    public static void Start01()
    {
        ScriptShadows.follow_player();
        Script.actor.playerLookatActor("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100022", "#647", "#111", Start02);
    }

    public static void Start02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#648", "#111", Start03);
    }

    public static void Start03()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100055", "#649", "#111", Start04);
    }

    public static void Start04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#650", "#111", Start05);
    }

    public static void Start05()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100055", "#651", "#111", Start06);
    }

    public static void Start06()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#652", "#111", KiriTakeAway);
    }

    public static void KiriTakeAway()
    {
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(KiriTakeAwayCo());
    }

    public static IEnumerator KiriTakeAwayCo()
    {
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 1f, 1f, null, null);
        yield return new WaitForSeconds(1.1f);

        // These changes run after the 1.1-second wait, which outlasts the 1-second value passed to
        // Fade. ch4_kiri is disabled before the player is teleported and switch_to_main_char is
        // called.
        Script.actor.enableActor(false, "ch4_kiri");
        Script.actor.actorTeleport(Game.player, "ch6_fef_player_afterbf_helper");
        ScriptShadows.switch_to_main_char();
        ScriptShadows.follow_player();

        yield return new WaitForSeconds(1f);

        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 1f, 1f, null, null);
        yield return new WaitForSeconds(2f);

        // After01 runs about 4.1 seconds (1.1 + 1 + 2) after the fade begins.
        After01();
    }

    public static void After01()
    {
        ScriptShadows.follow_player();

        // After01 to After03 each test darius_meta on their own. When it is learned, lines #653,
        // #654 and #655 play. Otherwise #656 and #657 play and After03 jumps straight to After04,
        // so that path is one line shorter.
        if (ScriptShadows.is_learned_player("darius_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100022", "#653", "#111", After02);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100022", "#656", "#111", After02);
        }
    }

    public static void After02()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_learned_player("darius_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100057", "#654", "#111", After03);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100058", "#657", "#111", After03);
        }
    }

    public static void After03()
    {
        ScriptShadows.follow_player();

        if (ScriptShadows.is_learned_player("darius_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100057", "#655", "#111", After04);
        }
        else
        {
            After04();
        }
    }

    public static void After04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#658", "#111", After05);
    }

    public static void After05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100049", "#604", "#111", After06);
    }

    public static void After06()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#659", "#111", After07);
    }

    public static void After07()
    {
        ScriptShadows.follow_player();

        // Only a helper state of exactly 2 selects line #660; any other value selects #661, and
        // both lead to End.
        if (Script.quest.getQuestHelperState("ch4tiberiusdead") == 2)
        {
            ScriptShadows.dialogue_init_add_question("#100022", "#660", "#21001", End);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100022", "#661", "#21001", End);
        }
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);

        // Closes main6_3C at 8, the highest of the states these files set (3, 5, 7, 8), then adds
        // 2,000,000 experience.
        Script.quest.setQuestFinished("main6_3C", 8);
        ScriptShadows.add_exp(2000000);
        // Disables the same twelve entries that dialogue_kiri_shadowhand_start.End enables,
        // undoing those enable calls once the quest is finished.
        ScriptShadows.disable_map_player("zaar_meta");
        ScriptShadows.disable_map_player("ishkai_meta");
        ScriptShadows.disable_map_player("ironclad_meta");
        ScriptShadows.disable_map_player("sebekan_meta");
        ScriptShadows.disable_map_player("woodman_meta");
        ScriptShadows.disable_map_player("wasp_meta");
        ScriptShadows.disable_map_player("darius_meta");
        ScriptShadows.disable_map_player("falon_meta");
        ScriptShadows.disable_map_player("shadowhand_meta");
        ScriptShadows.disable_map_player("draconite_meta");
        ScriptShadows.disable_map_player("necromancer_meta");
        ScriptShadows.disable_map_player("chromaton_meta");
    }
}
