/*
 * Spawns a one-time ambush of a shaman, three warriors and three wolves when the player enters
 * outside the dreamworld. The quest helper state taywilds2_enemyspawn_01 controls it: 1 spawns the
 * actors, 3 skips the spawn, and both cases write 2.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class ch3_tw2_espawn_01 : Trigger
{
  public ch3_tw2_espawn_01()
  {
  }

  public void OnTriggerEnter(UnityEngine.Collider col)
  {
    if (!this.IsPlayerTag(col) || ScriptShadows.is_dreamworld())
      return;
    // Any value other than 1 or 3 returns with nothing changed, and that includes the 2 written
    // below, so a second entry does nothing.
    if (Script.quest.getQuestHelperState("taywilds2_enemyspawn_01") == 3)
    {
      Script.quest.setQuestHelperState("taywilds2_enemyspawn_01", 2);
    }
    else
    {
      if (Script.quest.getQuestHelperState("taywilds2_enemyspawn_01") != 1)
        return;
      Script.quest.setQuestHelperState("taywilds2_enemyspawn_01", 2);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_01_box01", "taymurian_shaman", "taymurian_shaman 12", string.Empty, 1f, 0.0f, 0.0f);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_01_box02", "taymurian_warrior_B", "taymurian_warrior_B 11", string.Empty, 1f, 0.0f, 0.0f);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_01_box03", "taymurian_warrior_C", "taymurian_warrior_C 11", string.Empty, 1f, 0.0f, 0.0f);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_01_box04", "taymurian_warrior_A", "taymurian_warrior_A 11", string.Empty, 1f, 0.0f, 0.0f);
      // The wolves pass 0.7 as the fifth argument, while the other four actors pass 1.
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_01_box05", "Wolf_body", "wolf 9", string.Empty, 0.7f, 0.0f, 0.0f);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_01_box06", "Wolf_body", "wolf 9", string.Empty, 0.7f, 0.0f, 0.0f);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_01_box07", "Wolf_body", "wolf 9", string.Empty, 0.7f, 0.0f, 0.0f);
    }
  }
}
