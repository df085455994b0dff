/*
 * When Gorgog dies, the music returns to common and two popups are queued. The camera holds on the
 * body for their combined length, and one second later Dialogue grants the moonchalice, updates
 * two quests and starts the death dialogue.
 */
using UnityEngine;

public class ch5_gorgog : ActorScript
{
	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
		MusicPlayer.Play("common");
		// add_actor_popup returns a duration, and bp sums both. If each returns 2, the camera
		// holds for 4 s and Dialogue runs at 5 s.
		float bp = ScriptShadows.add_actor_popup("ch5_gorgog", "#12331", 2f);
		bp += ScriptShadows.add_actor_popup("ch5_gorgog", "#12332", 2f);
		Script.camera.cameraTransition(gameObject, 0.5f, bp, 0.5f, 0.2f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		Script.CallWithDelay(bp + 1f, Dialogue);
	}

	public static void Dialogue()
	{
		ScriptShadows.add_item("special_moonchalice", string.Empty, null, false);
		Script.quest.setQuestFinished("main5_1", 4);
		Script.quest.setQuestState("main2_8", 5);
		ScriptShadows.start_dialogue("dialogue_gorgog_death", true);
	}
}
