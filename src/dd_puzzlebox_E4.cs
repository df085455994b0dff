/*
 * Step square: moves the path counter from 9 to 10 and ignores any other value.
 */
using UnityEngine;

public class dd_puzzlebox_E4 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzleflour") == 9)
    {
      Script.quest.setQuestHelperState("dd_puzzleflour", 10);
    }
  }
}
