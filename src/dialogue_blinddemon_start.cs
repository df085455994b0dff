/*
 * Plays the first meeting with the blind_demon actor. Start freezes the player and plays a spawn
 * particle, then timed calls reach Spawn and Main00, after which each step advances through the
 * method named in its dialogue_add_question. Main01 and Main08 offer the same two option strings:
 * one leads on and the other goes to Ending01. Main06 branches on whether Kalig is an enabled
 * player, and both routes rejoin at Main08. Only the path through Main09 to Main11 updates quest
 * demon_side_101 and adds special_poisonphial. End finishes the dialogue and reuses
 * dialogue_blinddemon_final's disappear steps.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class dialogue_blinddemon_start
{
	public static void Start()
	{

		ScriptShadows.disable_controls();
		Script.actor.stopPlayer();
		ScriptShadows.start_particle("2975 PN_blinddemon_spawn");
		// Spawn runs 0.1s after the particle starts and Main00 a further 0.5s later, so the first
		// line appears about 0.6s into the scene.
		Script.CallWithDelay(0.1f, Spawn);
	}

	public static void Spawn()
	{

		ScriptShadows.look_at_player("blind_demon");
		ScriptShadows.player_look_at("blind_demon");
		Script.CallWithDelay(0.5f, Main00);
	}

	public static void Main00()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.player_look_at("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3920");

		ScriptShadows.dialogue_add_question("#111", "Main01");
	}

	public static void Main01()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3921");
		// The option strings #3922 and #3923 recur in Main08 with the same split, so picking the
		// second one here jumps to Ending01 and skips the quest update and item in Main11.
		ScriptShadows.dialogue_add_question("#3922", "Main02");
		ScriptShadows.dialogue_add_question("#3923", "Ending01");
	}

	public static void Main02()
	{
		Script.camera.cameraFollowPlayer();
		// Main09 shows this same pair of strings, but it moves the camera with follow_player and
		// continues to Main09b instead of Main03.
		ScriptShadows.dialogue_init("#100000", "#3924");
		ScriptShadows.dialogue_add_question("#111", "Main03");
	}

	public static void Main03()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3925");
		ScriptShadows.dialogue_add_question("#111", "Main06");
	}

	public static void Main04()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3926");
		ScriptShadows.dialogue_add_question("#111", "Main06");
	}

	public static void Main05()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3927");
		ScriptShadows.dialogue_add_question("#111", "Main06");
	}

	public static void Main06()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3928");
		// With Kalig enabled, the talk runs Kalig01 through Kalig03; otherwise it runs the single
		// step Main07. Both routes end at Main08.
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_add_question("#111", "Kalig01");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "Main07");
		}
	}

	public static void Kalig01()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3929");
		ScriptShadows.dialogue_add_question("#111", "Kalig02");
	}

	public static void Kalig02()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3930");
		ScriptShadows.dialogue_add_question("#111", "Kalig03");
	}

	public static void Kalig03()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3931");
		ScriptShadows.dialogue_add_question("#111", "Main08");
	}

	public static void Main07()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3932");
		ScriptShadows.dialogue_add_question("#111", "Main08");
	}

	public static void Main08()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3933");
		ScriptShadows.dialogue_add_question("#3922", "Main09");
		ScriptShadows.dialogue_add_question("#3923", "Ending01");
	}

	public static void Main09()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#3924");
		ScriptShadows.dialogue_add_question("#111", "Main09b");
		
	}

	public static void Main09b()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100000", "#3934");
		ScriptShadows.dialogue_add_question("#111", "Main10");
	}

	public static void Main10()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3935");
		ScriptShadows.dialogue_add_question("#111", "Main11");
	}

	public static void Main11()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3936");
		ScriptShadows.dialogue_add_question("#111", "End");
		// The quest state, the item and the interactable object are applied as soon as this step
		// is shown, before the player picks the End option.
		Script.quest.setQuestState("demon_side_101", 3);
		ScriptShadows.add_item("special_poisonphial", string.Empty, null, false);
		Script.obj.makeInteractable("ht_poisonbag02_original", true);

	}

	public static void Ending01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#3937");
		ScriptShadows.dialogue_add_question("#111", "Ending02");
	}

	public static void Ending02()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3938");
		ScriptShadows.dialogue_add_question("#111", "End");
	}

	public static void End()
	{
		Script.dialogue.endDialogue(true);
		ScriptShadows.start_particle("3085 PN_blinddemon_dissapear");
		Script.fx.spawnFX("fx_blinddemon_teleport_spawner", "hc_blinddemon_spawner", false);
		// These calls point at dialogue_blinddemon_final, so any edit to its Disappear or
		// Disappear2 also changes this ending: the fade starts at 0.5s and the actor is disabled
		// at 1.5s.
		Script.CallWithDelay(0.5f, dialogue_blinddemon_final.Disappear);
		Script.CallWithDelay(1.5f, dialogue_blinddemon_final.Disappear2);
	}

	public static void Disappear()
	{
		Script.actor.fadeOut("blind_demon", 1f);
	}

	public static void Disappear2()
	{
		ScriptShadows.disable_actor("blind_demon");
	}

	public static void Switch()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.switch_to_player("Kalig", false);
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.switch_to_player("eria", false);
		}
	}
}
