/*
 * Drives the big_ogre boss encounter. When the player enters, it shows the raids menu, enables
 * itself, caches the boss, moves quest_ulfung from 3 to 4, and on the first entry only runs an
 * intro cutscene. The cutscene locks input, points the camera, has the boss cast skill 1 and walk
 * to a helper, activates three bats and sends them to their helpers, then returns the camera and
 * input after about 7.9 seconds in total. Tick watches for the player's return to life and resets
 * the boss each time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using Object = UnityEngine.Object;

public class trigger02 : Trigger {
    
    protected enum CutsceneState {
        NotPlayed,
        Playing,
        Finished
    }

    /// <summary>
    /// The state moves NotPlayed, then Playing, then Finished, and is never reset, so the cutscene
    /// plays at most once.
    /// </summary>
    protected CutsceneState cutsceneState = CutsceneState.NotPlayed;
    protected AIController boss = null;
    protected bool playerWasDead = false;

    public override void Tick() {
        base.Tick();
        // This fires on the one tick where the player was dead last time and is alive now. The
        // boss is warped back, healed and turned to face the player.
        if (boss != null && (playerWasDead && !Game.player.isDead)) {
            boss.WarpToSpawn();
            boss.Heal();
            boss.Face2D(Game.player.transform.position - boss.transform.position);
        }

        // This must run after the check above, so the next tick compares against this tick's
        // value.
        playerWasDead = Game.player.isDead;
    }

    public void OnTriggerEnter(Collider col) {
        
        if(col.tag == "player")
        {
            Script.raids.setVisibilityRaidsMenu(true);
            enabled = true;

            boss = Script.actor.getActor("big_ogre") as AIController;
            // quest_ulfung moves forward only from exactly state 3. Any other state is left as it
            // is.
            if (Script.quest.getQuestState("quest_ulfung") == 3) {
                Script.quest.setQuestState("quest_ulfung", 4);
            }

            if (cutsceneState == CutsceneState.NotPlayed) {
                cutsceneState = CutsceneState.Playing;
                StartCoroutine(CutsceneThread());
                
            }
        }
    }

    public void OnTriggerExit(Collider col) {
      
    }

    private IEnumerator CutsceneThread() {

        Game.player.SetIgnoreInput(true);
        // The boss is cached just before this coroutine starts, so the big_ogre actor must exist
        // as an AIController.
        Game.player.Face2D(boss.transform.position - Game.player.transform.position);

        yield return new WaitForSeconds(0.5f);

        Script.camera.cameraFollowRaw("bossfight_camera_1", 8.0f, 15f, 0.03f, -42.0f);
        yield return new WaitForSeconds(0.8f);

        boss.Cast(null, boss.GetSkill(1) as ActiveRPGSkill, true);
        
        Helper hBossTarget = Script.getHelper("bossfight_helper_1");
        boss.Goto(hBossTarget.transform.position);

        yield return new WaitForSeconds(1.8f);

        AIController bat1 = Script.actor.getActor("bat_1") as AIController;
        AIController bat2 = Script.actor.getActor("bat_2") as AIController;
        AIController bat3 = Script.actor.getActor("bat_3") as AIController;

        // All three bats must exist as AIControllers. Each one is activated before it is sent to
        // its own helper.
        bat1.ActivateAll(true);
        bat2.ActivateAll(true);
        bat3.ActivateAll(true);

        Helper hBat1 = Script.getHelper("bossfight_bat_1");
        Helper hBat2 = Script.getHelper("bossfight_bat_2");
        Helper hBat3 = Script.getHelper("bossfight_bat_3");

        bat1.Goto(hBat1.transform.position);
        bat2.Goto(hBat2.transform.position);
        bat3.Goto(hBat3.transform.position);

        yield return new WaitForSeconds(4.8f);
        Script.camera.cameraFollowPlayer();

        Game.player.SetIgnoreInput(false);
        // Marking the cutscene Finished happens only after input has been returned to the player.
        cutsceneState = CutsceneState.Finished;


    }

}
