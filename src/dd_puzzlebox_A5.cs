/*
 * Trap square of the box puzzle. When the trap is armed (damage_active 1) and the puzzle is
 * unsolved (done 1), entering springs it: damage_active moves to 2, the step counter is set to 16,
 * the damage volume turns on, the chest is locked and the reset object becomes usable.
 */
using UnityEngine;

public class dd_puzzlebox_A5 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzlebox_damage_active") == 1 && Script.quest.getQuestHelperState("dd_puzzlebox_done") == 1)
    {
      // The fire effect plays only while effect_active is 1, and moving it to 2 stops later
      // springs from replaying it.
      if (Script.quest.getQuestHelperState("dd_puzzlebox_effect_active") == 1)
      {
        ScriptShadows.start_particle("5870 OUTLAW_puzzlefiretrap_v01");
        Script.quest.setQuestHelperState("dd_puzzlebox_effect_active", 2);
      }
      Script.quest.setQuestHelperState("dd_puzzlebox_damage_active", 2);
      Script.quest.setQuestHelperState("dd_puzzleflour", 16);
      ScriptShadows.enable_RPG("dd_puzzlebox_damage");
      ScriptShadows.disable_interaction("dd_puzzlebox_chest");
      ScriptShadows.enable_interaction("dd_puzzlebox_paka");
    }
    // This check sits outside the trap condition, so the icon flag moves from 1 to 2 on the first
    // entry whether or not the trap is armed.
    if (Script.quest.getQuestHelperState("dd_puzzlebox_icon_active") == 1)
    {
      Script.quest.setQuestHelperState("dd_puzzlebox_icon_active", 2);
    }
  }
}
