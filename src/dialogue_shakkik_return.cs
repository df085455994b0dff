/*
 * Stages a scripted return of the ch1_ht_shakkik actor. Start locks controls and cutscene skipping
 * and starts spawnShakik, which plays a teleport effect, spawns the actor and waits into Main01.
 * Main01 to Main21 are steps linked by single "#111" options that name the next method, and along
 * the way they give note_message01 and set quest main1_5C. Main21 starts despawnShakik on a timer
 * while its line is shown, and End reopens the travel point interaction and saving before closing
 * the dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class dialogue_shakkik_return {

 public dialogue_shakkik_return() {

  }

  public static void Start() {
    ScriptShadows.disable_controls();
    ScriptShadows.disable_cutscene_skip();
    // A delay of 0 makes spawnShakik begin right away: the effect plays first, the actor appears
    // 0.4 seconds later, and Main01 follows about 1 after that.
    Game.DoCoroutine(spawnShakik(0f));
  }

  static IEnumerator spawnShakik(float delay)
  {
    yield return new WaitForSeconds(delay);
    Script.fx.spawnFX("fx_shakkik_teleport_spawner", "bg_ishkai_spawner", false);
    yield return new WaitForSeconds (0.4f);
    // The actor is spawned after the effect starts, so the effect comes before its appearance, and
    // the camera and facing calls follow the spawn because they target the new actor.
    Script.actor.spawner.spawn("bg_ishkai_spawner", "shakkik_spawner", "ch1_ht_shakkik", 0);
    ScriptShadows.follow_actor("ch1_ht_shakkik");
    ScriptShadows.look_at_player("ch1_ht_shakkik");
    ScriptShadows.player_look_at("ch1_ht_shakkik");
    // The class and method names are given as strings, so renaming this class or Main01 means
    // updating this call.
    ScriptShadows.wait(1, "dialogue_shakkik_return", "Main01");
  }
  public static void Main01() {
    ScriptShadows.follow_actor("ch1_ht_shakkik");
    ScriptShadows.dialogue_init("#100047", "#4100");
    ScriptShadows.dialogue_add_question("#111", "Main02");
  }

  public static void Main02() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100022", "#4101");
    ScriptShadows.dialogue_add_question("#111", "Main03");
  }

  public static void Main03() {
    ScriptShadows.follow_actor("ch1_ht_shakkik");
    ScriptShadows.dialogue_init("#100047", "#4102");
    ScriptShadows.dialogue_add_question("#111", "Main04");
  }

  public static void Main04() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100022", "#4103");
    ScriptShadows.dialogue_add_question("#111", "Main05");
    // The note is added when this line is shown, not when the player moves past it.
    ScriptShadows.add_item("note_message01");
  }

  public static void Main05() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100048", "#4104");
    ScriptShadows.dialogue_add_question("#111", "Main06");
  }

  public static void Main06() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100048", "#4105");
    ScriptShadows.dialogue_add_question("#111", "Main07");
  }

  public static void Main07() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100048", "#4106");
    ScriptShadows.dialogue_add_question("#111", "Main08");
  }

  public static void Main08() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100048", "#4107");
    ScriptShadows.dialogue_add_question("#111", "Main09");
  }

  public static void Main09() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100048", "#4108");
    ScriptShadows.dialogue_add_question("#111", "Main10");
  }

  public static void Main10()
  {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100048", "#4109");
    ScriptShadows.dialogue_add_question("#111", "Main11");
  }

  public static void Main11()
  {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100048", "#4110");
    ScriptShadows.dialogue_add_question("#111", "Main12");
  }

  public static void Main12()
  {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100048", "#4111");
    ScriptShadows.dialogue_add_question("#111", "Main13");
  }

  public static void Main13()
  {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100048", "#4112");
    ScriptShadows.dialogue_add_question("#111", "Main14");
  }

  public static void Main14()
  {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100048", "#4113");
    ScriptShadows.dialogue_add_question("#111", "Main15");
  }

  public static void Main15()
  {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100048", "#4114");
    ScriptShadows.dialogue_add_question("#111", "Main16");
  }

  public static void Main16()
  {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100022", "#4115");
    ScriptShadows.dialogue_add_question("#111", "Main17");
  }

  public static void Main17()
  {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100022", "#4116");
    ScriptShadows.dialogue_add_question("#111", "Main18");
    // The main1_5C quest state is set while Main17's line is on screen, before the player moves
    // on.
    Script.quest.setQuestState("main1_5C", 2);
  }

  public static void Main18()
  {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100022", "#4117");
    ScriptShadows.dialogue_add_question("#111", "Main19");
  }

  public static void Main19()
  {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100022", "#4118");
    ScriptShadows.dialogue_add_question("#111", "Main20");
  }

  public static void Main20()
  {
    ScriptShadows.follow_actor("ch1_ht_shakkik");
    ScriptShadows.dialogue_init("#100047", "#4119");
    ScriptShadows.dialogue_add_question("#111", "Main21");
  }

  public static void Main21()
  {
    ScriptShadows.follow_actor("ch1_ht_shakkik");
    ScriptShadows.dialogue_init("#100047", "#4120");
    ScriptShadows.dialogue_add_question("#111", "End");

    // The despawn runs on its own 2-second timer rather than waiting for the player, so it
    // proceeds whether End has been picked or not; the effect plays at 2 seconds and the actor is
    // disabled 0.3 later.
    Game.DoCoroutine(despawnShakik(2f));
  }

  static IEnumerator despawnShakik(float delay)
  {
    yield return new WaitForSeconds(delay);
    Script.fx.spawnFX("fx_shakkik_teleport_spawner", "bg_ishkai_spawner", false);
    yield return new WaitForSeconds (0.3f);
    ScriptShadows.disable_actor("ch1_ht_shakkik");
  }

  public static void End()
  {
    // Interaction and saving are reopened before the dialogue is ended.
    ScriptShadows.enable_interaction("bg_travelpoint_crypts");
    ScriptShadows.enable_save();
    Script.dialogue.endDialogue(true);
  }
}
