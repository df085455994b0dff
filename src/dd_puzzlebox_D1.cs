/*
 * Step square: moves the path counter from 13 to 14 and ignores any other value.
 */
using UnityEngine;

public class dd_puzzlebox_D1 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzleflour") == 13)
    {
      Script.quest.setQuestHelperState("dd_puzzleflour", 14);
    }
  }
}
