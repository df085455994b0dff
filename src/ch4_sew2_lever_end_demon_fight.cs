/*
 * Opens the boss arena exit door when the player uses this lever, and ends the laser cycle. Start
 * finds the start-lever script on the actor registered as "ch4_sew2_lever_start_demon_fight".
 * OnInteract locks saving, controls and skip. The coroutine then pans to the door, opens it, sets
 * "ch4_sew2_demon_bossfight" to 3 and calls StopLasers, and gives control back after three
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class ch4_sew2_lever_end_demon_fight : ObjectScript
{
	/// <summary>
	/// Set in Start from the registered actor; it stays null if the lookup finds nothing.
	/// </summary>
	private ch4_sew2_lever_start_demon_fight startScriptLasers;

	// Unused methods
	public override void OnHit(float damage) { }
	public override void OnDeath() { }

	public override void Start()
	{
		base.Start();

		Actor startScriptActor = Game.Instance.GetActor("ch4_sew2_lever_start_demon_fight");
		if (startScriptActor)
		{
			startScriptLasers = startScriptActor.GetComponent<ch4_sew2_lever_start_demon_fight>();
		}
	}

	public override void OnInteract()
	{
		// canInteract is cleared at once, so the lever fires only once.
		m_object.canInteract = false;
		ScriptShadows.disable_save();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();

		Game.DoCoroutine(openExitDoor(0.5f));
	}

	private IEnumerator openExitDoor(float delay)
	{
		yield return new WaitForSeconds(delay);

		Script.camera.cameraTransition("bossfight_door_a", 1.5f, 2f, 1.5f, 0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(2.0f);

		Script.actor.setNavMeshObstacleEnabled("bossfight_door_a_kolizia", false);
		Script.playHelperAnimation("bossfight_door_a", "open");
		Script.fx.spawnFX("sfx_metal_door_open_1sec", "bossfight_door_a");

		// The map script reads state 3 on load and switches the lasers and trap animations off.
		Script.quest.setQuestHelperState("ch4_sew2_demon_bossfight", 3);
		startScriptLasers.StopLasers();
		
		yield return new WaitForSeconds(3.0f);

		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_save();
	}
}
