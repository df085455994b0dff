/*
 * Plays the first sewer demon manifestation once. On player entry with helper sew_demon_manifest_1
 * at 1, it sets the helper to 2 and starts DemonManifestation. The coroutine freezes the player
 * and shows the demon at a start helper, sending it toward an end helper while the camera cuts to
 * a third helper. It then fades the demon out with a sound effect and hides it. Controls and
 * skipping come back after the waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch4_sew_demon_manifest_trigger : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (!IsPlayerTag(col)) return;

        if (Script.quest.getQuestHelperState("sew_demon_manifest_1") == 1)
        {
            Script.quest.setQuestHelperState("sew_demon_manifest_1", 2);
            Game.DoCoroutine(DemonManifestation(0f));
        }
    }

    public IEnumerator DemonManifestation(float delay)
    {
        // With a delay of 0, as OnTriggerEnter passes, this wait ends almost at once.
        yield return new WaitForSeconds(delay);

        Script.actor.stopPlayer();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

        Script.actor.enableActor(true, "sewers_demon");
        Script.actor.actorTeleport(Script.actor.getActor("sewers_demon"), "demon_manifestion_position_start");
        Script.actor.moveActorTo(Script.actor.getActor("sewers_demon"), Script.getHelper("demon_manifestion_position_end").transform.position);

        Script.camera.cameraTransition("demon_manifestion_position_camera", 1f, 2f, 1f, 0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

        yield return new WaitForSeconds(1.5f);

        Script.actor.fadeOut("sewers_demon", 1.0f);
        Script.fx.spawnFXOnActor("sfx_mercurial_demon_sewers_fadeout", Script.actor.getActor("sewers_demon"), false);
        // After the delay the player is locked for 1.5 + 1 + 1.5 = 4 seconds.
        yield return new WaitForSeconds(1f);
        Script.actor.enableActor(false, "sewers_demon");

        yield return new WaitForSeconds(1.5f);

        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
    }
}
