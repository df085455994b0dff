/*
 * Plays the opening conversation with ch1_st_krenze as a chain of steps linked by "#111" options
 * that name the next method, running from Start through Main01D and Main02 to Main06 into End. End
 * starts the actor's exit effects and hands timing to the KrenzeTeleport coroutine. That coroutine
 * removes the actor, closes the dialogue and activates quest main1_1, the quest the three soul
 * dialogues later mark finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class dialogue_krenze_start {

  public static void Start()
  {
    ScriptShadows.look_at_player("ch1_st_krenze");
    ScriptShadows.follow_actor("devourer_meta");
    ScriptShadows.dialogue_init("#100000", "#3303");
    ScriptShadows.dialogue_add_question("#111", "Main01D");
  }

  public static void Main01D()
  {
    // Main01D is the only step here that calls show_dialogue.
    ScriptShadows.show_dialogue();
    ScriptShadows.look_at_player("ch1_st_krenze");
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#3304");
    ScriptShadows.dialogue_add_question("#111", "Main02");
  }

  public static void Main02()
  {
    ScriptShadows.follow_actor("devourer_meta");
    ScriptShadows.dialogue_init("#100000", "#3305");
    ScriptShadows.dialogue_add_question("#111", "Main03");
  }

  public static void Main03()
  {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#3300");
    ScriptShadows.dialogue_add_question("#111", "Main04");
  }

  public static void Main04()
  {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#3301");
    ScriptShadows.dialogue_add_question("#111", "Main05");
  }

  public static void Main05()
  {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#3302");
    ScriptShadows.dialogue_add_question("#111", "Main06");
  }

  public static void Main06()
  {
    ScriptShadows.follow_actor("ch1_st_krenze");
    ScriptShadows.dialogue_init("#100005", "#3306");
    ScriptShadows.dialogue_add_question("#111", "End");
  }

  public static void End() {
    Script.dialogue.hideDialogue();
    Script.actor.setTrigger("ch1_st_krenze", "MagicStart");
    Script.fx.spawnFX("hooded_man_spawn", "dd_cutscene_boxinviskrenze", false);
    Game.DoCoroutine(KrenzeTeleport());
  }

  static IEnumerator KrenzeTeleport () {
    // The actor is switched off only after a wait equal to the fade length of 2, so it is not
    // removed mid-fade.
    Script.actor.fadeOut("ch1_st_krenze", 2);
    yield return new WaitForSeconds (2);
    Script.actor.enableActor(false, "ch1_st_krenze");
    Script.dialogue.endDialogue(true);
    ScriptShadows.map_entering("#2500");
    Script.quest.setQuestState("main1_1", 2);
    QuestManager.Instance.SetQuestActive("main1_1", true);
    yield return new WaitForSeconds (0.5f);
    // The autosave comes last, 0.5 seconds after the quest state and activation are set.
    ScriptShadows.autosave(false);
  }

}
