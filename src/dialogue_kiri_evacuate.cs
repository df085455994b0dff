/*
 * Runs a scripted conversation with the actor ch4_kiri as a chain of static steps. Each step
 * points the camera at the speaker, queues one line and passes the next step as the callback, so
 * the dialogue system drives control from method to method. Start02 offers two choices, and both
 * paths rejoin at Finish01. Leave hides the dialogue and starts a coroutine that, under a fade,
 * teleports the player, makes the door object interactable and plays its close animations.
 * Escort01 then resumes talking, and End hands off to another dialogue.
 */
using System.Collections;
using UnityEngine;

public static class dialogue_kiri_evacuate
{
    public static void Start()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        Script.actor.actorLookatPlayer("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100055", "#627", "#111", Start01);
    }

    public static void Start01()
    {
        ScriptShadows.follow_player();
        Script.actor.playerLookatActor("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100022", "#628", "#111", Start02);
    }

    public static void Start02()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        // Unlike the other steps, this one calls dialogue_init and then dialogue_add_question
        // separately, so one line can carry two answers. The answers name their follow-up steps as
        // strings matching Evacuate01 and Force01, so these strings must be kept in step if those
        // methods are renamed.
        ScriptShadows.dialogue_init("#100055", "#629");
        ScriptShadows.dialogue_add_question("#201025", "Evacuate01");
        ScriptShadows.dialogue_add_question("#201026", "Force01");
    }

    public static void Evacuate01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#630", "#111", Evacuate02);
    }

    public static void Evacuate02()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100055", "#631", "#111", Finish01);
    }

    public static void Force01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#632", "#111", Force02);
    }

    public static void Force02()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100055", "#633", "#111", Finish01);
    }

    public static void Finish01()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100055", "#634", "#111", Finish02);
    }

    public static void Finish02()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100055", "#635", "#111", Finish03);
    }

    public static void Finish03()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100055", "#636", "#111", Leave);
    }

    public static void Leave()
    {
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(TeleportCo());
    }

    public static IEnumerator TeleportCo()
    {
        // The 1.1-second wait is a little longer than the 1-second value passed to Fade, so the
        // teleport and door changes below run only after that span.
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 1f, 1f, null, null);
        yield return new WaitForSeconds(1.1f);

        Script.actor.actorTeleport(Game.player, "ch6_fef_player_kiri_room_helper");
        Script.obj.makeInteractable("ch4_fef_kiridoor", true);
        Script.actor.setNavMeshObstacleEnabled("ch4_fef_kiridoor_kolizia", true);
        Script.quest.setQuestHelperState("ch4_kiri_door", 1);
        Script.playHelperAnimation("left_kiri_door", "close");
        Script.playHelperAnimation("right_kiri_door", "close");

        ScriptShadows.follow_player();

        yield return new WaitForSeconds(1.5f);

        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 1f, 1f, null, null);
        yield return new WaitForSeconds(1.5f);

        // After 1.1 + 1.5 + 1.5 = 4.1 seconds the conversation resumes, and Escort01 calls
        // showDialogue because Leave hid it.
        Escort01();
    }

    public static void Escort01()
    {
        Script.dialogue.showDialogue();
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#637", "#111", Escort02);
    }

    public static void Escort02() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#638", "#111", End);
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
        // Hands off to the dialogue_escort conversation, then sets main6_3C to 5 without the usual
        // message.
        ScriptShadows.start_dialogue("dialogue_escort", true);
        Script.quest.setQuestStateNoMessage("main6_3C", 5);
    }
}
