/*
 * Step square: moves the path counter from 3 to 4 and ignores any other value.
 */
using UnityEngine;

public class dd_puzzlebox_B3 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzleflour") == 3)
    {
      Script.quest.setQuestHelperState("dd_puzzleflour", 4);
    }
  }
}
