/*
 * Springs the crypt poison trap when the player enters while ch1_crypts_poisontrap is 1, outside
 * the dreamworld. Saving is disabled, the state moves to 2 so the trap cannot fire again,
 * dungeon_demo_paka becomes interactable, and a short cutscene shuts the door.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class dungeon_demo_trapdoor01_close : Trigger
{
    #region Methods

    #region Public Methods

    public void OnTriggerEnter(Collider col)
    {
        if(IsPlayerTag(col))
        {
            if(Script.quest.getQuestHelperState("ch1_crypts_poisontrap") == 1 && !ScriptShadows.is_dreamworld())
            {
                ScriptShadows.disable_save();
                Script.quest.setQuestHelperState("ch1_crypts_poisontrap", 2);
                Script.obj.makeInteractable("dungeon_demo_paka", true);
                Game.DoCoroutine(CloseDoorCutscene());
            }
        }
    }

    /// <summary>
    /// Pans the camera, then after 1 s closes the door, plays the gate effect and adds the door
    /// obstacle. One second later it calls enable_RPG for the trap.
    /// </summary>
    IEnumerator CloseDoorCutscene()
    {
        Script.camera.cameraTransition("poison_trap_camera_helper", 1f, 2, 1, 1, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1);
        ScriptShadows.play_custom_actor_animation("poison_door", "close");
        Script.fx.spawnFX("gate_open_spawner", "dungeon_demo_trapdoor01_kolizia", false);
        ScriptShadows.create_obstacle("dungeon_demo_trapdoor01_kolizia");
        yield return new WaitForSeconds(1);
        ScriptShadows.enable_RPG("ch1_crypts_poisontrap");
    }

    #endregion

    #endregion
}
