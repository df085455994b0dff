/*
 * Interacting loads ch3_hidden_fortress at ch3_hid_travelpoint_wilds_flag, with no quest state
 * check or change.
 */
using UnityEngine;

public class ch3_tw_travelpoint_hidden : ObjectScript
{
  public ch3_tw_travelpoint_hidden()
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
    ScriptShadows.load_level("ch3_hidden_fortress", "ch3_hid_travelpoint_wilds_flag", true);
  }
}
