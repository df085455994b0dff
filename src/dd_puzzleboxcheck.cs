/*
 * Trigger past the puzzle. Entering it once raises main1_7 to 14 without lowering a higher value,
 * and the player entering turns saving back on.
 */
using UnityEngine;

public class dd_puzzleboxcheck : Trigger
{
  public void OnEnterOnce()
  {
    if (Script.quest.getQuestState("main1_7") < 14)
    {
      Script.quest.setQuestState("main1_7", 14);
    }
  }
  public void OnTriggerEnter(Collider col)
  {
    if (IsPlayerTag(col))
    {
      ScriptShadows.enable_save();
    }
  }
}
