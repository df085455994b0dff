/*
 * Paragon door that opens with a short cutscene. Interaction first needs the party check on Evia,
 * Jasker and Kalig to pass. Without the imperial staff, a bark plays. With the staff and
 * ch4_imptombopen at 1, OpenDoor runs while input is frozen: a bark, a camera move, an emission
 * raise, the gate effect, both door animations and the obstacle removal, then the emission is
 * lowered and input returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ch4_it4_paragondoor : ObjectScript
{
    /// <summary>
    /// Both leaf animators must be assigned, because OpenDoor uses them without a null check.
    /// </summary>
    public ObjectAnimator anim1;
    public ObjectAnimator anim2;

    #region ObjectScript implementation
    public override void OnInteract()
    {
        var tmpParty = new List<Utils.PlayableCharacters> { Utils.PlayableCharacters.Evia, Utils.PlayableCharacters.Jasker, Utils.PlayableCharacters.Kalig };
        if (ScriptShadows.checkPlayerAvailability(true, tmpParty))
        {
            if (ScriptShadows.has_item("special_imperialstaff"))
            {
                if (Script.quest.getQuestHelperState("ch4_imptombopen") == 1)
                {
                    // The helper moves to 2 before the cutscene starts, so a repeat interaction
                    // fails the state-1 check.
                    Script.quest.setQuestHelperState("ch4_imptombopen", 2);
                    ScriptShadows.disable_interaction("ch4_it4_paragondoor");
                    Game.player.SetIgnoreInput(true);
                    Game.DoCoroutine(OpenDoor());
                }
            }
            else
            {
                Script.showBark(Game.player, 4091, 2.0f, false, false, VoiceoverManager.Priority.High, null, false, true);
            }
        }

    }

    private IEnumerator OpenDoor()
    {
        Script.showBark(Game.player, 13744, 2.0f, false, false,VoiceoverManager.Priority.High, null, true, true);
        yield return new WaitForSeconds(2f);
        Script.camera.cameraTransition("ch4_it4_paragondoor", 1f, 4f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(0.5f);

        var emission = this.gameObject.GetComponent<EmissionUpdater>();
        if (emission)
        {
            var emAction = new EmissionUpdaterAction();
            emAction.setParams(1.5f, EmissionUpdaterAction.ActionType.BASE_2_TARGET);
            emission.AddAction(emAction);
            // This wait happens only when an EmissionUpdater exists; without one, the gate opens
            // right after the camera move.
            yield return new WaitForSeconds(1.5f);
        }

        Script.fx.spawnFX("iron_gate_open_fx_spawner", "ch4_it4_paragondoor_kolizia", false);
        anim1.PlayAnimation("open", true);
        anim2.PlayAnimation("open", true);
        ScriptShadows.remove_obstacle("ch4_it4_paragondoor_kolizia");

        if (emission)
        {
            // With emission, the gate opens at 4.0 s and input returns at 6.0 s. Without it, the
            // gate opens at 2.5 s and input returns at 3.0 s.
            yield return new WaitForSeconds(1.5f);
            var emAction = new EmissionUpdaterAction();
            emAction.setParams(1.5f, EmissionUpdaterAction.ActionType.TARGET_2_BASE);
            emission.AddAction(emAction);
        }

        yield return new WaitForSeconds(0.5f);
        Game.player.SetIgnoreInput(false);
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
    #endregion
}
