/*
 * Runs the closing exchange with the blind_demon actor as a chain of steps. Each
 * dialogue_add_question names, by string, the next method of this class: Start, then Spawn2 after
 * 0.5s, then Main01, Main02, Main03 and End. Main03 finishes quest demon_side_101 with 5 and
 * grants 100 experience. End restores controls and removes the actor in two delayed stages.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class dialogue_blinddemon_final
{
	public static void Start()
	{
		Script.actor.stopPlayer();
		ScriptShadows.disable_controls();
		ScriptShadows.player_look_at("blind_demon");
		Script.CallWithDelay(0.5f, Spawn2);
	}

	public static void Spawn2()
	{

		ScriptShadows.look_at_player("blind_demon");
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.player_look_at("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3950");
		ScriptShadows.dialogue_add_question("#111", "Main01");
	}

	public static void Main01()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3951");
		ScriptShadows.dialogue_add_question("#111", "Main02");
	}

	public static void Main02()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3952");
		ScriptShadows.dialogue_add_question("#111", "Main03");
	}

	public static void Main03()
	{
		Script.camera.cameraFollow("blind_demon");
		ScriptShadows.dialogue_init("#100045", "#3953");
		ScriptShadows.dialogue_add_question("#111", "End");
		Script.quest.setQuestFinished("demon_side_101", 5);
		ScriptShadows.add_exp(100UL);

	}

	public static void End()
	{
		Script.dialogue.endDialogue(true);
		ScriptShadows.enable_controls();
		Script.fx.spawnFX("fx_blinddemon_teleport_spawner", "hc_blinddemon_spawner", false);
		// The 0.5s and 1.5s delays sit 1s apart, which matches the 1f passed to fadeOut in
		// Disappear.
		Script.CallWithDelay(0.5f, Disappear);
		Script.CallWithDelay(1.5f, Disappear2);
		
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
		// These checks are not exclusive, so each enabled player is switched to in turn, in the
		// order Kalig, eria, archer; the last enabled one in that order gets the final call.
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.switch_to_player("Kalig", false);
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.switch_to_player("eria", false);
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.switch_to_player("archer", false);
		}
	}
}
