/*
 * Step square: moves the path counter from 12 to 13 and ignores any other value.
 */
using UnityEngine;

public class dd_puzzlebox_D2 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzleflour") == 12)
    {
      Script.quest.setQuestHelperState("dd_puzzleflour", 13);
    }
  }
}
