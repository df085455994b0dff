/*
 * Trap square: while the trap is armed and the puzzle is unsolved, entering springs it once.
 * Moving damage_active to 2 makes repeat entries do nothing.
 */
using UnityEngine;

public class dd_puzzlebox_D4 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzlebox_damage_active") == 1 && Script.quest.getQuestHelperState("dd_puzzlebox_done") == 1)
    {
      Script.quest.setQuestHelperState("dd_puzzlebox_damage_active", 2);
      // The value 16 is one that no step square advances from, so the path stops counting after a
      // spring.
      Script.quest.setQuestHelperState("dd_puzzleflour", 16);
      ScriptShadows.enable_RPG("dd_puzzlebox_damage");
      ScriptShadows.disable_interaction("dd_puzzlebox_chest");
      ScriptShadows.enable_interaction("dd_puzzlebox_paka");
      ScriptShadows.start_particle("5870 OUTLAW_puzzlefiretrap_v01");
    }
  }
}
