using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class ch3_tw2_gladebox : Trigger
{
  public ch3_tw2_gladebox()
  {
  }

  /// <summary>
  /// The player entering while the charm is held enables the glade travel point.
  /// </summary>
  public void OnTriggerEnter(UnityEngine.Collider col)
  {
    if (!IsPlayerTag(col) || !ScriptShadows.has_item("special_greyclawcharm"))
      return;
    ScriptShadows.enable_interaction("ch3_tw_travelpoint_glade");
  }

  /// <summary>
  /// The player's exit always disables the travel point, with or without the charm.
  /// </summary>
  public void OnTriggerExit(UnityEngine.Collider col)
  {
    if (!IsPlayerTag(col))
      return;
    ScriptShadows.disable_interaction("ch3_tw_travelpoint_glade");
  }
}
