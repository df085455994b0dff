/*
 * Step square: moves the path counter from 2 to 3 and ignores any other value.
 */
using UnityEngine;

public class dd_puzzlebox_B2 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzleflour") == 2)
    {
      Script.quest.setQuestHelperState("dd_puzzleflour", 3);
    }
  }
}
