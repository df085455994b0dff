/*
 * Runs the third variant of the ch1_st_krenze soul conversation. Start sets up the scene and
 * rewards, Main01 leads into a Kalig01 to Kalig05 section, and Kalig05 rejoins the Main02 to
 * Main06 tail shared with the other variants. Steps advance through single "#111" options whose
 * second argument names the next method. End then drives a timed exit through Fade, End02, End03
 * and Tutorial05, where controls return and the Basics_kalig tutorial is shown.
 */
using UnityEngine;

public static class dialogue_krenze_soulkalig {

  /// <summary>
  /// Controls stay disabled until Tutorial05, and the quest, helper and experience changes happen
  /// at the start of the talk.
  /// </summary>
  public static void Start() {
    ScriptShadows.disable_controls();
    Script.actor.actorLookatPlayer("ch1_st_krenze");
    Script.actor.playerLookatActor("ch1_st_krenze");
    Script.camera.cameraFollowPlayer();

    ScriptShadows.dialogue_init("#100027", "#3325");
    ScriptShadows.dialogue_add_question("#111", "Main01");
    Script.quest.setQuestFinished("main1_1", 6);
    Script.enableHelper("hero_souls", false);
    ScriptShadows.add_exp(50);
  }

  public static void Main01() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#3328");
    ScriptShadows.dialogue_add_question("#111", "Kalig01");
  }

  public static void Kalig01() {
    ScriptShadows.follow_actor("devourer_meta");
    ScriptShadows.dialogue_init("#100027", "#3331");
    ScriptShadows.dialogue_add_question("#111", "Kalig02");
  }

  public static void Kalig02() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#3332");
    ScriptShadows.dialogue_add_question("#111", "Kalig03");
  }

  public static void Kalig03() {
    ScriptShadows.follow_actor("devourer_meta");
    ScriptShadows.dialogue_init("#100000", "#3333");
    ScriptShadows.dialogue_add_question("#111", "Kalig04");
  }

  public static void Kalig04() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#3334");
    ScriptShadows.dialogue_add_question("#111", "Kalig05");
  }

  public static void Kalig05() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#3335");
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

  /// <summary>
  /// End sets the main1 helper state and the main1_2 quest state and activation at once, before the
  /// delayed steps below run.
  /// </summary>
  public static void End() {
    ScriptShadows.enable_dreamswitch(true);
    ScriptShadows.enable_save();
    ScriptShadows.disable_controls();
    Script.fx.spawnFXOnActor("hooded_man_spawn", "ch1_st_krenze", false);
    Script.actor.setTrigger("ch1_st_krenze", "MagicStart");
    Script.quest.setQuestHelperState("main1", 2);
    Script.quest.setQuestState("main1_2", 2);
    Script.quest.setQuestActive("main1_2", true);
    Script.dialogue.hideDialogue();
    // Fade begins at delay 1 and lasts 1, so it ends around delay 2, when End02 disables the
    // actor; keep these values in step.
    Script.CallWithDelay(1, Fade);
    Script.CallWithDelay(2, End02);
  }

  public static void Fade() {
    Script.actor.fadeOut("ch1_st_krenze", 1);
  }

  public static void End02() {
    // This variant disables the actor through ScriptShadows.disable_actor rather than
    // Script.actor.enableActor, which the other two variants use.
    ScriptShadows.disable_actor("ch1_st_krenze");
    ScriptShadows.wait(0.5f, "dialogue_krenze_soulkalig", "End03");
  }

  public static void End03() {
    Script.dialogue.endDialogue(true);
    ScriptShadows.enable_dreamswitch(false);
    // The class and method names travel as strings, so renaming this class or Tutorial05 must
    // update them.
    ScriptShadows.wait(1f, "dialogue_krenze_soulkalig", "Tutorial05");
  }

  public static void Tutorial05() {
    ScriptShadows.enable_controls();
    ScriptShadows.enable_dreamswitch(true);
    TutorialManager.Show(TutorialMessageType.Basics_kalig);
  }

  public static void Autosave() {
    // Saves and then reports soul id 100003.
    ScriptShadows.autosave(false);
    Script.soul_acquired(100003);
  }

}
