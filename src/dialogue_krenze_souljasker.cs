/*
 * Plays the same kind of staged conversation with ch1_st_krenze as the soulevia dialogue, but
 * keeps the camera on the player at Start and runs a Jasker01 to Jasker06 section between Main01
 * and the shared Main02 to Main06 tail. Each step shows one line and adds one "#111" option naming
 * the next method, so the steps are linked only by these strings. End hides the dialogue and
 * schedules Fade and End02 by delay, then End02 and End03 chain onward by class and method name
 * through ScriptShadows.wait. Tutorial05 gives control back and shows the Basics_jasker tutorial.
 */
using UnityEngine;

public static class dialogue_krenze_souljasker {

  /// <summary>
  /// Controls are off from here until Tutorial05, and quest main1_1 is marked finished and 50
  /// experience granted as soon as the talk begins, not at its end.
  /// </summary>
  public static void Start() {
    ScriptShadows.disable_controls();
    Script.actor.actorLookatPlayer("ch1_st_krenze");
    Script.actor.playerLookatActor("ch1_st_krenze");
    Script.camera.cameraFollowPlayer();

    ScriptShadows.dialogue_init("#100022", "#3327");
    ScriptShadows.dialogue_add_question("#111", "Main01");
    Script.quest.setQuestFinished("main1_1", 6);
    Script.enableHelper("hero_souls", false);
    ScriptShadows.add_exp(50);
  }
  public static void Main01() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#4000");
    ScriptShadows.dialogue_add_question("#111", "Jasker01");
  }
  public static void Jasker01() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100022", "#4001");
    ScriptShadows.dialogue_add_question("#111", "Jasker02");
  }
  public static void Jasker02() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100022", "#4002");
    ScriptShadows.dialogue_add_question("#111", "Jasker03");
  }
  public static void Jasker03() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#4003");
    ScriptShadows.dialogue_add_question("#111", "Jasker04");
  }
  public static void Jasker04() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#4004");
    ScriptShadows.dialogue_add_question("#111", "Jasker05");
  }
  public static void Jasker05() {
    ScriptShadows.follow_actor("devourer_meta");
    ScriptShadows.dialogue_init("#100000", "#4005");
    ScriptShadows.dialogue_add_question("#111", "Jasker06");
  }
  public static void Jasker06() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#4006");
    ScriptShadows.dialogue_add_question("#111", "Main02");
  }
  public static void Main02() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#3329");
    ScriptShadows.dialogue_add_question("#111", "Main03");
  }
  public static void Main03() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#3336");
    ScriptShadows.dialogue_add_question("#111", "Main04");
  }
  public static void Main04() {
    ScriptShadows.follow_actor("devourer_meta");
    ScriptShadows.dialogue_init("#100000", "#3337");
    ScriptShadows.dialogue_add_question("#111", "Main05");
  }
  public static void Main05() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#3338");
    ScriptShadows.dialogue_add_question("#111", "Main06");
  }
  public static void Main06() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#3339");
    ScriptShadows.dialogue_add_question("#111", "End");
  }
  public static void End() {
    ScriptShadows.enable_dreamswitch(true);
    ScriptShadows.enable_save();
    // Controls are disabled again while the actor leaves, and the quest helper and main1_2 changes
    // are applied before the delayed exit steps run.
    ScriptShadows.disable_controls();
    Script.fx.spawnFXOnActor("hooded_man_spawn", "ch1_st_krenze", false);
    Script.actor.setTrigger("ch1_st_krenze", "MagicStart");
    Script.quest.setQuestHelperState("main1", 2);
    Script.quest.setQuestState("main1_2", 2);
    Script.quest.setQuestActive("main1_2", true);
    Script.dialogue.hideDialogue();
    // With Fade at delay 1 and a fade length of 1, the fade ends about when End02 runs at delay 2
    // and switches the actor off.
    Script.CallWithDelay(1, Fade);
    Script.CallWithDelay(2, End02);
  }

  public static void Fade() {
    Script.actor.fadeOut("ch1_st_krenze", 1);
  }

  public static void End02() {
    Script.actor.enableActor(false, "ch1_st_krenze");
    // This string must equal the class name, since together with "End03" it names the next step;
    // End03 then waits 1 before Tutorial05.
    ScriptShadows.wait(0.5f, "dialogue_krenze_souljasker", "End03");
  }

  public static void End03() {
    Script.dialogue.endDialogue(true);
    ScriptShadows.enable_dreamswitch(false);
    ScriptShadows.wait(1f, "dialogue_krenze_souljasker", "Tutorial05");
  }

  public static void Tutorial05() {
    ScriptShadows.enable_controls();
    ScriptShadows.enable_dreamswitch(true);
    TutorialManager.Show(TutorialMessageType.Basics_jasker);
  }

  public static void Autosave() {
    // Saves and then reports soul id 100002.
    ScriptShadows.autosave(false);
    Script.soul_acquired(100002);
  }

}
