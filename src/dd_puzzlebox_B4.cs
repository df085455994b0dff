/*
 * Step square: moves the path counter from 4 to 5 and ignores any other value.
 */
using UnityEngine;

public class dd_puzzlebox_B4 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzleflour") == 4)
    {
      Script.quest.setQuestHelperState("dd_puzzleflour", 5);
    }
  }
}
