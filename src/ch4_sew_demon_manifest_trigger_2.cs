/*
 * Plays the second sewer demon manifestation once, when the player enters while helper
 * sew_demon_manifest_2 is 1. It uses its own start, end and camera helpers. The demon is enabled
 * with a zero-length fade in before it moves. The camera transition starts 0.5 s later, and the
 * demon is hidden 1.5 s after its fade out begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch4_sew_demon_manifest_trigger_2 : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (!IsPlayerTag(col)) return;

        if (Script.quest.getQuestHelperState("sew_demon_manifest_2") == 1)
        {
            Script.quest.setQuestHelperState("sew_demon_manifest_2", 2);
            Game.DoCoroutine(DemonManifestation(0f));
        }

    }

    public IEnumerator DemonManifestation(float delay)
    {
        yield return new WaitForSeconds(delay);

        Script.actor.stopPlayer();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

        Script.actor.enableActor(true, "sewers_demon");
        // Resets the demon's fade with a 0-second fadeIn; the first manifestation ends with a
        // fadeOut on the same actor.
        Script.actor.fadeIn("sewers_demon", 0);
        Script.actor.actorTeleport(Script.actor.getActor("sewers_demon"), "demon_manifestion_position_start_2");
        Script.actor.moveActorTo(Script.actor.getActor("sewers_demon"), Script.getHelper("demon_manifestion_position_end_2").transform.position);

        yield return new WaitForSeconds(0.5f);
        Script.camera.cameraTransition("demon_manifestion_position_camera_2", 1f, 2f, 1f, 0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

        yield return new WaitForSeconds(1.5f);

        Script.actor.fadeOut("sewers_demon", 1.0f);
        Script.fx.spawnFXOnActor("sfx_mercurial_demon_sewers_fadeout", Script.actor.getActor("sewers_demon"), false);

        yield return new WaitForSeconds(1.5f);

        Script.actor.enableActor(false, "sewers_demon");

        // After the delay the player is locked for 0.5 + 1.5 + 1.5 + 1 = 4.5 seconds.
        yield return new WaitForSeconds(1f);

        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
    }
}
