/*
 * Step square: moves the path counter from 7 to 8 and ignores any other value.
 */
using UnityEngine;

public class dd_puzzlebox_D5 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzleflour") == 7)
    {
      Script.quest.setQuestHelperState("dd_puzzleflour", 8);
    }
  }
}
