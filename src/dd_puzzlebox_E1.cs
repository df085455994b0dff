/*
 * Step square: moves the path counter from 14 to 15 and ignores any other value.
 */
using UnityEngine;

public class dd_puzzlebox_E1 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzleflour") == 14)
    {
      Script.quest.setQuestHelperState("dd_puzzleflour", 15);
    }
  }
}
