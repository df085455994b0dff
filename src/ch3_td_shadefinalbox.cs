/*
 * When the player enters while quest main3_13_3 is at state 2, it stops the player, locks controls
 * and cutscene skipping, and moves the quest to 4. It then runs a coroutine that reveals
 * shade_doubt and starts its dialogue.
 */
using System.Collections;

public class ch3_td_shadefinalbox : Trigger {
	public ch3_td_shadefinalbox()
	{
	}

	public void OnTriggerEnter(UnityEngine.Collider col)
	{
		if(IsPlayerTag(col) && Script.quest.getQuestState("main3_13_3") == 2)
		{
			Script.actor.stopPlayer();

			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			
			// Setting state 4 here makes the state-2 check fail on later entries, so the reveal
			// runs only once.
			Script.quest.setQuestState("main3_13_3",4);
			Game.DoCoroutine(showShade(0f));

		}
	}

	static IEnumerator showShade(float delay)
	{
		yield return new UnityEngine.WaitForSeconds(delay);
		
		ScriptShadows.teleport_to("shade_doubt", "ch3_td_shadespawnerbox");		
		ScriptShadows.follow_actor("ch3_shade_end_camera");

		ScriptShadows.look_at_player("shade_doubt");
		ScriptShadows.player_look_at("shade_doubt");

		Script.fx.spawnFXOnActor("fx_shade_show", "shade_doubt", false);
		
		// With a delay of 0, shade_doubt is enabled and its dialogue starts about 1.5 seconds
		// after entry: 0.5 seconds before the fade-in, then 1 more.
		yield return new UnityEngine.WaitForSeconds(0.5f);
		
		Script.actor.fadeIn("shade_doubt", 1f);	
		
		yield return new UnityEngine.WaitForSeconds(1f);
		
		ScriptShadows.enable_actor("shade_doubt");

		ScriptShadows.start_dialogue("dialogue_shadedoubt",true);
	}
}
