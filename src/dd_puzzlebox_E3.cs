/*
 * Step square: moves the path counter from 10 to 11 and ignores any other value.
 */
using UnityEngine;

public class dd_puzzlebox_E3 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzleflour") == 10)
    {
      Script.quest.setQuestHelperState("dd_puzzleflour", 11);
    }
  }
}
