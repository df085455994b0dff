/*
 * Runs a short dialogue that opens a tomb door, with each step showing a line and naming the next
 * step method as the answer's callback. Main01 stops the player, turns off controls and cutscene
 * skipping, moves follow_actor to the door and starts openDoor. openDoor makes the door glow,
 * plays its opening animation and sound, then fades the glow back. Main02 hands the camera back to
 * the player, turns skipping and controls on again and sets the quest state, and End closes the
 * dialogue.
 */
using UnityEngine;
using System.Collections;

public class dialogue_evia_door
{
	public static void Start()
	{
		ScriptShadows.follow_actor("bg_travelpoint_tomb_helper");

		ScriptShadows.dialogue_init("#100001", "#4090");
		ScriptShadows.dialogue_add_question("#111", "Main01");
	}

	public static void Main01()
	{
		ScriptShadows.follow_actor("bg_travelpoint_tomb_helper");

		ScriptShadows.dialogue_init("#100001", "#4091");
		ScriptShadows.dialogue_add_question("#111", "Main02");

		Game.player.StopMovement(false);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();

		ScriptShadows.follow_actor("bg_travelpoint_tomb");

		// openDoor runs as a coroutine, so Main01 returns at once and the dialogue line shows
		// while the door sequence is still running.
		Game.DoCoroutine(openDoor(0.5f));
	}

	private static IEnumerator openDoor(float delay)
	{
		yield return new WaitForSeconds(delay);

		EmissionUpdater emission = Game.Instance.GetHelper("bg_travelpoint_tomb").GetComponent<EmissionUpdater>();
        // With an EmissionUpdater the door opens 1.8 s after the coroutine starts (0.5 + 1.3);
        // without one the glow steps and their waits are skipped and it opens after 0.5 s.
        if(emission)
        {
        	// Any transition still queued is dropped so the new one starts straight away.
        	emission.ClearQueue();

			EmissionUpdaterAction toTargetColor = new EmissionUpdaterAction();
			toTargetColor.setParams(1f, EmissionUpdaterAction.ActionType.BASE_2_TARGET);
			emission.AddAction(toTargetColor);

			yield return new WaitForSeconds(1.3f);		    
        }

		Game.Instance.GetHelper("dvere_04A").GetComponent<ObjectAnimator>().PlayAnimation("open", true);
		Script.fx.spawnFXOnActor("sfx_lowerCrypts_key01door_opening_spawner", "bg_travelpoint_tomb", false);

		yield return new WaitForSeconds(1.5f);

        if(emission)
        {
			emission.ClearQueue();

			EmissionUpdaterAction toBaseColor = new EmissionUpdaterAction();
			toBaseColor.setParams(1f, EmissionUpdaterAction.ActionType.TARGET_2_BASE);
			emission.AddAction(toBaseColor);

			yield return new WaitForSeconds(0.5f);	        
        }
	}

	public static void Main02()
	{
		Script.camera.cameraFollowPlayer();
		Script.camera.cameraReset();

		// Reverses the locks Main01 set, in the opposite order.
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_controls();

		ScriptShadows.follow_actor("bg_travelpoint_tomb_helper");

		Script.quest.setQuestState("main1_4B", 5);

		ScriptShadows.dialogue_init("#100001", "#4092");
		ScriptShadows.dialogue_add_question("#111", "End");
	}

	public static void End()
	{
		Script.dialogue.endDialogue();
	}
}
