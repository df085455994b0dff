/*
 * Last square of the path: at step 15 it sets the counter to 17, skipping the trap value 16. It
 * then marks the puzzle done, removes the barrier and sets main1_7 to 13.
 */
using UnityEngine;

public class dd_puzzlebox_F1 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzleflour") == 15)
    {
      Script.quest.setQuestHelperState("dd_puzzleflour", 17);
      Script.quest.setQuestHelperState("dd_puzzlebox_done", 2);
      ScriptShadows.remove_obstacle("dd_puzzlebox_barrier");
      Script.quest.setQuestState("main1_7", 13);
    }
  }
}
