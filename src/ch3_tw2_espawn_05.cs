/*
 * Spawns four wolves once, when the player enters outside the dreamworld. The quest helper state
 * taywilds2_enemyspawn_05 controls it: 1 spawns them, 3 skips the spawn, and both cases write 2.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class ch3_tw2_espawn_05 : Trigger
{
  public ch3_tw2_espawn_05()
  {
  }

  public void OnTriggerEnter(UnityEngine.Collider col)
  {
    if (!this.IsPlayerTag(col) || ScriptShadows.is_dreamworld())
      return;
    // Any other value returns at once, and that includes the 2 written below, so later entries do
    // nothing.
    if (Script.quest.getQuestHelperState("taywilds2_enemyspawn_05") == 3)
    {
      Script.quest.setQuestHelperState("taywilds2_enemyspawn_05", 2);
    }
    else
    {
      if (Script.quest.getQuestHelperState("taywilds2_enemyspawn_05") != 1)
        return;
      Script.quest.setQuestHelperState("taywilds2_enemyspawn_05", 2);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_05_box01", "Wolf_body", "wolf 9", string.Empty, 0.7f, 0.0f, 0.0f);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_05_box02", "Wolf_body", "wolf 9", string.Empty, 0.7f, 0.0f, 0.0f);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_05_box03", "Wolf_body", "wolf 9", string.Empty, 0.7f, 0.0f, 0.0f);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_05_box04", "Wolf_body", "wolf 9", string.Empty, 0.7f, 0.0f, 0.0f);
    }
  }
}
