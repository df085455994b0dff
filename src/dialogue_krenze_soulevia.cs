/*
 * Runs one scripted conversation with the ch1_st_krenze actor as a chain of static steps. Start
 * sets up the scene, quest and experience, and each step shows one line and registers a single
 * "#111" option whose second argument names the next method. The chain runs Main01, Evia01 to
 * Evia07, Main02 to Main06, then End. End starts a timed exit: Fade and End02 are scheduled by
 * delay, End02 and End03 hand on by class and method name strings through ScriptShadows.wait, and
 * Tutorial05 closes it by restoring controls. The souljasker and soulkalig classes follow the same
 * shape with their own middle section and ids.
 */
using UnityEngine;

public class dialogue_krenze_soulevia {

  public dialogue_krenze_soulevia() {

  }

  /// <summary>
  /// Controls stay disabled from here through the whole chain until Tutorial05 turns them back on,
  /// and the quest, helper and 50 experience changes are made on entry, before the first option is
  /// picked.
  /// </summary>
  public static void Start() {
    ScriptShadows.disable_controls();
    Script.actor.actorLookatPlayer("ch1_st_krenze");
    Script.actor.playerLookatActor("ch1_st_krenze");
    ScriptShadows.follow_actor("devourer_meta");
    ScriptShadows.dialogue_init("#100001", "#3326");
    ScriptShadows.dialogue_add_question("#111", "Main01");
    Script.quest.setQuestFinished("main1_1", 6);
    Script.enableHelper("hero_souls", false);
    ScriptShadows.add_exp(50);
  }

  public static void Main01() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#4060");
    // Main01 branches into Evia01 rather than Main02, and the Evia steps rejoin the shared Main02
    // to Main06 tail at Evia07.
    ScriptShadows.dialogue_add_question("#111", "Evia01");
  }

  public static void Evia01() {
    ScriptShadows.follow_actor("devourer_meta");
    ScriptShadows.dialogue_init("#100001", "#4061");
    ScriptShadows.dialogue_add_question("#111", "Evia02");
  }

  public static void Evia02() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#4062");
    ScriptShadows.dialogue_add_question("#111", "Evia03");
  }

  public static void Evia03() {
    ScriptShadows.follow_actor("devourer_meta");
    ScriptShadows.dialogue_init("#100001", "#4063");
    ScriptShadows.dialogue_add_question("#111", "Evia04");
  }

  public static void Evia04() {
    ScriptShadows.follow_actor("devourer_meta");
    ScriptShadows.dialogue_init("#100001", "#4064");
    ScriptShadows.dialogue_add_question("#111", "Evia05");
  }

  public static void Evia05() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#4065");
    ScriptShadows.dialogue_add_question("#111", "Evia06");
  }

  public static void Evia06() {
    ScriptShadows.follow_actor("devourer_meta");
    ScriptShadows.dialogue_init("#100000", "#4066");
    ScriptShadows.dialogue_add_question("#111", "Evia07");
  }

  public static void Evia07() {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#4067");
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
    // The dream switch is turned on here, off again in End03 and back on in Tutorial05, so its
    // state depends on which of these steps has run last.
    ScriptShadows.enable_dreamswitch(true);
    ScriptShadows.enable_save();
    ScriptShadows.disable_controls();
    Script.fx.spawnFXOnActor("hooded_man_spawn", "ch1_st_krenze", false);
    Script.actor.setTrigger("ch1_st_krenze", "MagicStart");
    Script.quest.setQuestHelperState("main1", 2);
    Script.quest.setQuestState("main1_2", 2);
    Script.quest.setQuestActive("main1_2", true);
    Script.dialogue.hideDialogue();
    // Fade starts at delay 1 with a fade length of 1, so it finishes at about delay 2, when End02
    // switches the actor off; changing one value without the other lets the actor vanish mid-fade
    // or linger after it.
    Script.CallWithDelay(1, Fade);
    Script.CallWithDelay(2, End02);
  }

  public static void Fade() {
    Script.actor.fadeOut("ch1_st_krenze", 1);
  }

  public static void End02() {
    Script.actor.enableActor(false, "ch1_st_krenze");
    // The class and method are passed as strings, so renaming this class or End03 needs this text
    // changed to match; with these values End03 runs about 0.5 after End02, and Tutorial05 runs 1
    // after that.
    ScriptShadows.wait(0.5f, "dialogue_krenze_soulevia", "End03");
  }

  public static void End03() {
    Script.dialogue.endDialogue(true);
    ScriptShadows.enable_dreamswitch(false);
    ScriptShadows.wait(1f, "dialogue_krenze_soulevia", "Tutorial05");
  }

  public static void Tutorial05() {
    ScriptShadows.enable_controls();
    ScriptShadows.enable_dreamswitch(true);
    TutorialManager.Show(TutorialMessageType.Basics_evia);
  }

  public static void Autosave() {
    // No step in this chain names Autosave; it saves and then reports soul id 100001, the value
    // that differs from the jasker and kalig variants.
    ScriptShadows.autosave(false);
    Script.soul_acquired(100001);
  }

}
