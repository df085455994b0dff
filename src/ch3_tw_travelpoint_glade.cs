/*
 * Interacting loads ch3_glade at ch3_gl_travelpoint_wilds2_flag without checking any quest state.
 */
using UnityEngine;

public class ch3_tw_travelpoint_glade : ObjectScript
{
  public ch3_tw_travelpoint_glade()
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
    ScriptShadows.load_level("ch3_glade", "ch3_gl_travelpoint_wilds2_flag", true);
  }
}
