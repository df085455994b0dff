/*
 * Spawns two wood elementals and four young wood elementals once, when the player enters outside
 * the dreamworld. The quest helper state taywilds2_enemyspawn_04 controls it: 1 spawns the group,
 * 3 skips the spawn, and both cases write 2.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class ch3_tw2_espawn_04 : Trigger
{
  public ch3_tw2_espawn_04()
  {
  }

  public void OnTriggerEnter(UnityEngine.Collider col)
  {
    if (!this.IsPlayerTag(col) || ScriptShadows.is_dreamworld())
      return;
    // Any value other than 1 or 3 returns untouched, and that includes the 2 written below, so a
    // second entry does nothing.
    if (Script.quest.getQuestHelperState("taywilds2_enemyspawn_04") == 3)
    {
      Script.quest.setQuestHelperState("taywilds2_enemyspawn_04", 2);
    }
    else
    {
      if (Script.quest.getQuestHelperState("taywilds2_enemyspawn_04") != 1)
        return;
      Script.quest.setQuestHelperState("taywilds2_enemyspawn_04", 2);
      // Every actor passes 1 as the fifth argument, unlike the 0.7 used for wolves elsewhere.
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_04_box01", "wood_elemental", "wood_elemental 12", string.Empty, 1f, 0.0f, 0.0f);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_04_box02", "wood_elemental", "wood_elemental 12", string.Empty, 1f, 0.0f, 0.0f);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_04_box03", "wood_elemental_young", "wood_elemental_young_gr 9", string.Empty, 1f, 0.0f, 0.0f);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_04_box04", "wood_elemental_young", "wood_elemental_young_gr 9", string.Empty, 1f, 0.0f, 0.0f);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_04_box05", "wood_elemental_young", "wood_elemental_young_gr 9", string.Empty, 1f, 0.0f, 0.0f);
      ScriptShadows.spawn_actor_object("ch3_tw_espawn_04_box06", "wood_elemental_young", "wood_elemental_young_gr 9", string.Empty, 1f, 0.0f, 0.0f);
    }
  }
}
