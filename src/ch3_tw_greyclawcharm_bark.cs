/*
 * When a player carrying the grey claw charm enters, shows and enables the glade travel point,
 * then deactivates this trigger and plays a short scene. The scene fades the foliage, shows a
 * popup and sets tw2_charmparticles to 2. Without the charm, entering does nothing and the trigger
 * stays active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch3_tw_greyclawcharm_bark : Trigger
{
  public ch3_tw_greyclawcharm_bark()
  {
  }

  private void OnTriggerEnter(UnityEngine.Collider col)
  {
    if (!this.IsPlayerTag(col) || !ScriptShadows.has_item("special_greyclawcharm"))
      return;
    if (ScriptShadows.has_item("special_greyclawcharm"))
    {
      Script.enableHelper("travelpoint_marker_glade", true);
      ScriptShadows.enable_interaction("ch3_tw_travelpoint_glade");
    }
    ScriptShadows.disable_save();
    Game.DoCoroutine(ch3_tw_greyclawcharm_bark.fadeFoliage(0.0f));
    // The coroutine is started before this object is deactivated. A deactivated object gets no
    // further trigger calls.
    this.gameObject.SetActive(false);
  }

  private static IEnumerator fadeFoliage(float delay)
  {
    yield return new WaitForSeconds(delay);
    Script.actor.stopPlayer();
    ScriptShadows.disable_controls();
    Script.camera.cameraTransition("glade_foliage_fade", 1f, 1.5f, 1f, 0.0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
    yield return new WaitForSeconds(1f);
    Script.actor.fadeOut("glade_foliage_fade", 2f);
    yield return new WaitForSeconds(1f);
    ScriptShadows.add_player_popup("#22100", 2f, VoiceoverManager.Priority.High, null, true);
    // Writing 2 here makes the map script enable the glade travel point on later loads, since only
    // state 1 disables it.
    Script.quest.setQuestHelperState("tw2_charmparticles", 2);
    ScriptShadows.enable_controls();
    ScriptShadows.enable_save();
  }
}
