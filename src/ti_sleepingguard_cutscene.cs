/*
 * Trigger that plays a short intro to the sleeping guard when the player enters while helper
 * states "ti_key_dropped" and "ch1_sleepingguard_intro" are both 1. It stops the player and
 * disables controls and skip, and in the dream world it first switches to the first enabled of
 * "Kalig", "eria" and "archer". After a one second delay, playCameraTransition points the camera
 * at the guard and plays the sleeping sound. It then sets the intro state to 2, returns the camera
 * and restores control. playCutscene is a variant that fades to black around the
 * "cutsceneSleepingGuard" cutscene.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ti_sleepingguard_cutscene : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) == false)
        {
            return;
        }

        if (Script.quest.getQuestHelperState("ti_key_dropped") == 1 && Script.quest.getQuestHelperState("ch1_sleepingguard_intro") == 1)
        {
            if (ScriptShadows.is_dreamworld())
            {
                Game.player.StopMovement(false);
                ScriptShadows.disable_controls();
                ScriptShadows.disable_cutscene_skip();

                // If none of the three is enabled, no switch happens and the sequence goes on with
                // the current player.
                if (ScriptShadows.is_enabled_player("Kalig"))
                {
                    ScriptShadows.switch_to_player("Kalig", false);
                }
                else if (ScriptShadows.is_enabled_player("eria"))
                {
                    ScriptShadows.switch_to_player("eria", false);
                }
                else if (ScriptShadows.is_enabled_player("archer"))
                {
                    ScriptShadows.switch_to_player("archer", false);
                }

                Script.CallCourutineWithDelay(playCameraTransition(1.0f));
            }
            else
            {
                Game.player.StopMovement(false);
                ScriptShadows.disable_controls();
                ScriptShadows.disable_cutscene_skip();

                Script.CallCourutineWithDelay(playCameraTransition(1.0f));
            }
        }
    }

    public IEnumerator playCameraTransition(float delay)
    {
        // Timeline: 1 s wait, camera to the guard, 0.6 s, sound, 2.5 s, then state and control
        // return, about 4.1 s in all.
        yield return new WaitForSeconds(delay);

        ScriptShadows.follow_actor("ti_sleepingguard");

        yield return new WaitForSeconds(0.6f);


        Script.fx.spawnFX("sfx_guard_sleeping_short", "sfx_guard_sleeping_short", false);


        yield return new WaitForSeconds(2.5f);

        // State 2 keeps the trigger from starting the intro again.
        Script.quest.setQuestHelperState("ch1_sleepingguard_intro", 2);
        Script.camera.cameraFollowPlayer();
        Script.camera.cameraReset(null);

        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_controls();
    }

    public IEnumerator playCutscene(float delay)
    {
        yield return new WaitForSeconds(delay);

        Script.quest.setQuestHelperState("ch1_sleepingguard_intro", 2);
        float lenght = Script.cutscene.getCutsceneLenght("cutsceneSleepingGuard");

        // Only a positive length plays the fades and the cutscene and then restores skip and
        // controls.
        if (lenght > 0.0f)
        {
            GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1f, 1f);
            yield return new WaitForSeconds(1f);
            
            Script.cutscene.playCutscene("cutsceneSleepingGuard");
            // Example: a 20 s cutscene waits 15 s here, so the second fade starts before the
            // cutscene's end.
            yield return new WaitForSeconds(lenght - 5.0f);

            GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1f, 1f);
            yield return new WaitForSeconds(1f);

            Script.camera.cameraFollowPlayer();
            yield return new WaitForSeconds(1.5f);

            ScriptShadows.enable_cutscene_skip();
            ScriptShadows.enable_controls();
        }
    }
}
