/*
 * Plays a short scene in which the sewer demon appears, walks to an end point and fades away. It
 * runs once: the player must enter while "sew_demon_manifest_3" is 1, and the state is set to 2
 * before the coroutine starts. The player is stopped, and controls and cutscene skip stay off for
 * the whole 4.5 seconds (0.5 + 1.5 + 1.5 + 1.0).
 */
using System.Collections;
using UnityEngine;

public class ch4_sew2_demon_manifest_trigger : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col)) return;

		if (Script.quest.getQuestHelperState("sew_demon_manifest_3") == 1)
		{
			Script.quest.setQuestHelperState("sew_demon_manifest_3", 2);
			Game.DoCoroutine(DemonManifestation());
		}
	}

	public IEnumerator DemonManifestation(float delay = 0.0f)
	{
		yield return new WaitForSeconds(delay);

		Script.actor.stopPlayer();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();

		Script.actor.enableActor(true, "sewers_demon");
		// The fade-in is given a duration of zero, while the fade-out below is given one second.
		Script.actor.fadeIn("sewers_demon", 0.0f);
		Script.actor.actorTeleport(Script.actor.getActor("sewers_demon"), "demon_manifest_position_start");
		Script.actor.moveActorTo(Script.actor.getActor("sewers_demon"), Script.getHelper("demon_manifest_position_end").transform.position, null, true);

		yield return new WaitForSeconds(0.5f);

		Script.camera.cameraTransition("demon_manifest_camera", 1.0f, 2.0f, 1.0f, 0.0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		
		yield return new WaitForSeconds(1.5f);

		Script.actor.fadeOut("sewers_demon", 1.0f);
		Script.fx.spawnFXOnActor("sfx_mercurial_demon_sewers_fadeout", Script.actor.getActor("sewers_demon"));
		yield return new WaitForSeconds(1.5f);
		// The actor is disabled only after a 1.5 second wait, which is longer than the 1 second
		// fade-out, so the fade can finish first.
		Script.actor.enableActor(false, "sewers_demon");

		yield return new WaitForSeconds(1.0f);

		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		yield break;
	}
}
