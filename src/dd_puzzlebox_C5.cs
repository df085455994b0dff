/*
 * Step square: moves the path counter from 6 to 7 and ignores any other value.
 */
using UnityEngine;

public class dd_puzzlebox_C5 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzleflour") == 6)
    {
      Script.quest.setQuestHelperState("dd_puzzleflour", 7);
    }
  }
}
