/*
 * Interacting advances travel_duratyr from 1 to 2 on first use and always sets travel_check to 7.
 * It then loads ch3_duratyr at ch3_dur_travelpoint_twilds2_flag.
 */
using UnityEngine;

public class ch3_tw_travelpoint_duratyr : ObjectScript
{
  public ch3_tw_travelpoint_duratyr()
  {
  }

  public override void OnDeath()
  {
  }

  public override void OnHit(float damage)
  {
  }

  public override void OnInteract()
  {
    if (Script.quest.getQuestHelperState("travel_duratyr") == 1)
      Script.quest.setQuestHelperState("travel_duratyr", 2);
    Script.quest.setQuestHelperState("travel_check", 7);
    ScriptShadows.load_level("ch3_duratyr", "ch3_dur_travelpoint_twilds2_flag", true);
  }
}
