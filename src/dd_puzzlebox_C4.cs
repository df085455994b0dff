/*
 * Step square: moves the path counter from 5 to 6 and ignores any other value.
 */
using UnityEngine;

public class dd_puzzlebox_C4 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzleflour") == 5)
    {
      Script.quest.setQuestHelperState("dd_puzzleflour", 6);
    }
  }
}
