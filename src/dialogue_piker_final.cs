/*
 * Plays the closing conversation with brigand_soldier, stepping through Start, Main01 to Main05
 * and End via "#111" options that name the next method. End settles the quest, loot, item and
 * karma, then runs two timed tracks in parallel. The DisablePiker coroutine fades and removes the
 * soldier over 3.5 seconds, while a 1.5 second wait leads to Bark02 and Bark03, two player popups
 * in sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class dialogue_piker_final {

  public static void Start() {
    ScriptShadows.look_at_player("brigand_soldier");
    ScriptShadows.player_look_at("brigand_soldier");
    ScriptShadows.follow_actor("brigand_soldier");
    ScriptShadows.dialogue_init("#100046", "#3971");
    ScriptShadows.dialogue_add_question("#111", "Main01");
  }

  public static void Main01() {
    ScriptShadows.follow_actor("brigand_soldier");
    ScriptShadows.dialogue_init("#100046", "#3972");
    ScriptShadows.dialogue_add_question("#111", "Main02");
  }

  public static void Main02() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100000", "#3973");
    ScriptShadows.dialogue_add_question("#111", "Main03");
  }

  public static void Main03() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100000", "#3974");
    ScriptShadows.dialogue_add_question("#111", "Main04");
  }

  public static void Main04() {
    ScriptShadows.follow_actor("brigand_soldier");
    ScriptShadows.dialogue_init("#100046", "#3975");
    ScriptShadows.dialogue_add_question("#111", "Main05");
  }

  public static void Main05() {
    ScriptShadows.follow_actor("brigand_soldier");
    ScriptShadows.dialogue_init("#100046", "#3976");
    ScriptShadows.dialogue_add_question("#111", "End");
  }

  /// <summary>
  /// The soldier's loot drops here, once. The soldier is made untargettable before the fade
  /// starts.
  /// </summary>
  public static void End() {
    Script.dialogue.endDialogue(true);
    // The quest finish and the removal of one special_owlamulet happen in the same step as the
    // loot drop, right after the dialogue is closed.
    Script.quest.setQuestFinished("quest_ghostbrother", 4);
    Script.actor.getActor("brigand_soldier").DropLoot();
    ScriptShadows.remove_item("special_owlamulet", 1);
    Script.actor.makeTargettable("brigand_soldier", false);
    Game.DoCoroutine(DisablePiker());
    Script.karma.increaseCharity();
    ScriptShadows.wait(1.5f, "dialogue_piker_final", "Bark02");
  }

  public static IEnumerator DisablePiker () {
    Script.actor.fadeOut("brigand_soldier", 3.5f);
    Script.fx.spawnFXOnActor("piker_consume_spawner", "brigand_soldier", false);
    // The wait matches the 3.5 fade length, so the actor is disabled only once the fade has had
    // its full time.
    yield return new WaitForSeconds (3.5f);
    ScriptShadows.disable_actor("brigand_soldier");
  }

  public static void Bark02() {
    // The value returned by add_player_popup is used as the wait, so Bark03 follows once that
    // duration passes; with the 1.5 second wait in End, Bark02 starts while the 3.5 second fade is
    // still running.
    ScriptShadows.wait(ScriptShadows.add_player_popup("#3977", 2, VoiceoverManager.Priority.High), "dialogue_piker_final", "Bark03");
  }

  public static void Bark03() {
    ScriptShadows.add_player_popup("#3978", 2, VoiceoverManager.Priority.High);
  }

}
