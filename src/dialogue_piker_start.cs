/*
 * Plays the first conversation with brigand_soldier and chooses its path from the state of
 * quest_ghostbrother. When that state is 1 the talk runs Main01 to Main09 and ends in End, each
 * step adding one "#111" option that names the next method; otherwise a single line leads straight
 * to End. Main09 advances the quest, so the long path is offered only while the state is still 1.
 */
using UnityEngine;

public static class dialogue_piker_start {

  public static void Start() {
    ScriptShadows.look_at_player("brigand_soldier");
    ScriptShadows.player_look_at("brigand_soldier");
    ScriptShadows.follow_actor("brigand_soldier");

    // For example, on a first talk with state 1 the full chain runs and Main09 sets state 2, so
    // talking again fails this check and shows only #3970.
    if(Script.quest.getQuestState("quest_ghostbrother") == 1) {
      ScriptShadows.dialogue_init("#100046", "#3960");
      ScriptShadows.dialogue_add_question("#111", "Main01");
    }
    else {
      ScriptShadows.dialogue_init("#100046", "#3970");
      ScriptShadows.dialogue_add_question("#111", "End");
    }
  }

  public static void Main01() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100000", "#3961");
    ScriptShadows.dialogue_add_question("#111", "Main02");
  }

  public static void Main02() {
    ScriptShadows.follow_actor("brigand_soldier");
    ScriptShadows.dialogue_init("#100046", "#3962");
    ScriptShadows.dialogue_add_question("#111", "Main03");
  }

  public static void Main03() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100000", "#3963");
    ScriptShadows.dialogue_add_question("#111", "Main04");
  }

  public static void Main04() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100000", "#3964");
    ScriptShadows.dialogue_add_question("#111", "Main05");
  }

  public static void Main05() {
    ScriptShadows.follow_actor("brigand_soldier");
    ScriptShadows.dialogue_init("#100046", "#3965");
    ScriptShadows.dialogue_add_question("#111", "Main06");
  }

  public static void Main06() {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100000", "#3966");
    ScriptShadows.dialogue_add_question("#111", "Main07");
  }


  public static void Main07() {
    ScriptShadows.follow_actor("brigand_soldier");
    ScriptShadows.dialogue_init("#100046", "#3967");
    ScriptShadows.dialogue_add_question("#111", "Main08");
  }

  public static void Main08() {
    ScriptShadows.follow_actor("brigand_soldier");
    ScriptShadows.dialogue_init("#100046", "#3968");
    ScriptShadows.dialogue_add_question("#111", "Main09");
  }

  public static void Main09() {
    ScriptShadows.follow_actor("brigand_soldier");
    ScriptShadows.dialogue_init("#100046", "#3969");
    ScriptShadows.dialogue_add_question("#111", "End");

    // The quest change and the enabling of dd_deadbody03 happen when the last line is shown,
    // before the player picks End.
    Script.quest.setQuestState("quest_ghostbrother", 2);
    ScriptShadows.enable_interaction("dd_deadbody03");
  }

  public static void End() {
    Script.dialogue.endDialogue(true);
  }

}
