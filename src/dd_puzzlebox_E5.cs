/*
 * Step square: moves the path counter from 8 to 9 and ignores any other value.
 */
using UnityEngine;

public class dd_puzzlebox_E5 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzleflour") == 8)
    {
      Script.quest.setQuestHelperState("dd_puzzleflour", 9);
    }
  }
}
