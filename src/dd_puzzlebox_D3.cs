/*
 * Step square: moves the path counter from 11 to 12 and ignores any other value.
 */
using UnityEngine;

public class dd_puzzlebox_D3 : Trigger
{
  public void OnTriggerEnter(Collider col)
  {
    if (Script.quest.getQuestHelperState("dd_puzzleflour") == 11)
    {
      Script.quest.setQuestHelperState("dd_puzzleflour", 12);
    }
  }
}
