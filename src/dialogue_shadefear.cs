/*
 * Runs the shade_fear encounter as a chain of timed cutscene coroutines and dialogue steps,
 * branching on the state of quest main3_13_2. Start hides dialogue, locks controls and cutscene
 * skip, then picks one of two reveal coroutines. Each dialogue step passes the name of the method
 * that follows it as a string, so those strings must keep matching the method names here. Every
 * path ends in an End method, which closes dialogue and starts a coroutine that hides the shade,
 * writes the quest result and re-enables saving.
 */
using System.Collections;
using UnityEngine;

//Calls
//Start();

public class dialogue_shadefear {
	
	public static void Start() {
        // State 7 leads to the closing exchange that ends in EndFinish; every other state goes
        // through showShade01 and ShadeStart_01.
        if(Script.quest.getQuestState("main3_13_2") == 7) {
            Script.dialogue.hideDialogue();
            ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			Game.DoCoroutine(showWinShade(0.0f));
        } else {
            Script.dialogue.hideDialogue();
            ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			Game.DoCoroutine(showShade01(0.0f));
        }
    }
	
	/// <summary>
	/// Unlike showShade01, this waits 0.5 s after the teleport before turning the actors, uses the
	/// "_after" camera, and opens dialogue itself instead of going through ShadeStart_01.
	/// </summary>
	private static IEnumerator showWinShade(float delay) {
		yield return new WaitForSeconds(delay);
		Script.actor.actorTeleport(Script.actor.getActor("shade_fear"), "ch3_tf_shadespawnerbox");
		yield return new WaitForSeconds(0.5f);
		ScriptShadows.look_at_player("shade_fear");
		ScriptShadows.player_look_at("shade_fear");
		Script.fx.spawnFXOnActor("fx_shade_show", "shade_fear", false);
		ScriptShadows.follow_actor("ch3_tf_shadespawnerbox_camera_after");
		yield return new WaitForSeconds(0.5f);
		Script.actor.fadeIn("shade_fear", 1.0f);
		// The 1 s wait matches the 1 s fade, so the actor is enabled only once it is fully
		// visible.
		yield return new WaitForSeconds(1.0f);
		Script.actor.enableActor(true, "shade_fear");
		ScriptShadows.dialogue_init("#100090", "#11631");
        ScriptShadows.dialogue_add_question("#111", "Finish");
	}
	
	private static IEnumerator showShade01(float delay) {
		yield return new WaitForSeconds(delay);
		Script.actor.actorTeleport(Script.actor.getActor("shade_fear"), "ch3_tf_shadespawnerbox");
		ScriptShadows.look_at_player("shade_fear");
		ScriptShadows.player_look_at("shade_fear");
		Script.fx.spawnFXOnActor("fx_shade_show", "shade_fear", false);
		yield return new WaitForSeconds(0.5f);
		Script.actor.fadeIn("shade_fear", 1.0f);
		yield return new WaitForSeconds(1.0f);
		ScriptShadows.enable_actor("shade_fear");
		ScriptShadows.follow_actor("ch3_tf_shadespawnerbox_camera");
		// Hands off to ShadeStart_01 by class and method name once the wait ends.
		ScriptShadows.wait(1, "dialogue_shadefear", "ShadeStart_01");
	}
	
	public static void ShadeStart_01() {
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.look_at_player("shade_fear");
		ScriptShadows.player_look_at("shade_fear");
		ScriptShadows.follow_actor("ch3_tf_shadespawnerbox_camera");
		// State 1 leads through ShadeStart_02 to EndStart, which sets state 2; any other state
		// leads through ShadeStart_03 and ShadeStart_04 to EndAgain, which sets state 5.
		if(Script.quest.getQuestState("main3_13_2") == 1) {
			ScriptShadows.dialogue_init("#100090", "#11626");
			ScriptShadows.dialogue_add_question("#111", "ShadeStart_02");
		} else {
			ScriptShadows.dialogue_init("#100090", "#11628");
			ScriptShadows.dialogue_add_question("#111", "ShadeStart_03");
		}
	}
	
	public static void ShadeStart_02() {
		ScriptShadows.dialogue_init("#100090", "#11627");
		ScriptShadows.dialogue_add_question("#111", "EndStart");
	}
	
	public static void ShadeStart_03() {
		ScriptShadows.dialogue_init("#100090", "#11629");
		ScriptShadows.dialogue_add_question("#111", "ShadeStart_04");
	}
	
	public static void ShadeStart_04() {
		ScriptShadows.dialogue_init("#100090", "#11630");
		ScriptShadows.dialogue_add_question("#111", "EndAgain");
	}
	
	public static void Finish() {
		ScriptShadows.dialogue_init("#100090", "#11632");
		ScriptShadows.dialogue_add_question("#111", "EndFinish");
	}
	
	public static void EndStart() {
		Script.dialogue.endDialogue(true);
		Game.DoCoroutine(end01Co(0.0f));
	}

	/// <summary>
	/// Hide effect, then 0.5 s, then a 1 s fade with a matching 1 s wait, so the actor is disabled
	/// only after it has faded out.
	/// </summary>
	private static IEnumerator end01Co(float delay) { 
		yield return new WaitForSeconds(delay);
		Script.fx.spawnFXOnActor("fx_shade_hide", "shade_fear", false);
		yield return new WaitForSeconds(0.5f);
		Script.actor.fadeOut("shade_fear", 1.0f);
		yield return new WaitForSeconds(1.0f);
		ScriptShadows.disable_actor("shade_fear");
		// State 2 marks the first meeting as done, so a later Start takes the ShadeStart_03 path.
		Script.quest.setQuestState("main3_13_2", 2);
		Script.quest.setQuestActive("main3_13_2", true);
		ScriptShadows.enable_save();
	}

	public static void EndAgain() {
		Script.dialogue.endDialogue(true);
		Game.DoCoroutine(end02Co(0.0f));
	}

	private static IEnumerator end02Co(float delay) { 
		yield return new WaitForSeconds(delay);
		Script.fx.spawnFXOnActor("fx_shade_hide", "shade_fear", false);
		yield return new WaitForSeconds(0.5f);
		Script.actor.fadeOut("shade_fear", 1.0f);
		yield return new WaitForSeconds(1.0f);
		ScriptShadows.disable_actor("shade_fear");
		// Unlike end01Co, this writes 5 instead of 2; the steps before and after are the same.
		Script.quest.setQuestState("main3_13_2", 5);
		Script.quest.setQuestActive("main3_13_2", true);
		ScriptShadows.enable_save();
	}

	public static void EndFinish() {
		Script.dialogue.endDialogue(true);
		Game.DoCoroutine(endFinishCo(0.0f));
	}

	private static IEnumerator endFinishCo(float delay) { 
		yield return new WaitForSeconds(delay);
		Script.fx.spawnFXOnActor("fx_shade_hide", "shade_fear", false);
		yield return new WaitForSeconds(0.5f);
		Script.actor.fadeOut("shade_fear", 1.0f);
		yield return new WaitForSeconds(1.0f);
		ScriptShadows.disable_actor("shade_fear");
		// The 7 here is the same value Start checks for its first branch.
		Script.quest.setQuestFinished("main3_13_2", 7);
		ScriptShadows.add_exp(20000);
        // Moves the helper quest one step from an odd state to the next even one, e.g. 3 becomes
        // 4; any other value, even ones included, is left as it is.
        if (Script.quest.getQuestHelperState("ch3_ziggurattrials") == 1)
        {
            Script.quest.setQuestHelperState("ch3_ziggurattrials", 2);
        } else if (Script.quest.getQuestHelperState("ch3_ziggurattrials") == 3)
        {
            Script.quest.setQuestHelperState("ch3_ziggurattrials", 4);
        } else if (Script.quest.getQuestHelperState("ch3_ziggurattrials") == 5)
        {
            Script.quest.setQuestHelperState("ch3_ziggurattrials", 6);
        }
		ScriptShadows.enable_save();
    }

}
