/*
 * A player entry with ch4_darius_introavalaible at 2 moves that state to 3, locks controls and
 * skipping, and starts a coroutine. The coroutine stages the player, plays animation and FX
 * between fades, and enables and heals darius. It then removes special_soul_darius, updates quest,
 * counter and network state, restores controls and starts the Darius soul dialogue.
 */
using System.Collections;
using UnityEngine;

public class ch4_fef_darius : Trigger
{
	/// <summary>
	/// This per-instance guard stops a second entry on the same trigger from starting the coroutine
	/// twice.
	/// </summary>
	bool m_csStarted = false;

    public void OnTriggerEnter(Collider col)
    {
		if(IsPlayerTag(col) &&  Script.quest.getQuestHelperState("ch4_darius_introavalaible") == 2)
		{
			Script.quest.setQuestHelperState("ch4_darius_introavalaible",3);
			
			if (!m_csStarted)
			{
				m_csStarted = true;
				
				ScriptShadows.disable_cutscene_skip();
				ScriptShadows.disable_controls();

				Game.DoCoroutine(ConsumeDarius());
			}

		}
	}

	IEnumerator ConsumeDarius()
	{
		ScriptShadows.disable_controls();

		yield return new WaitForSeconds (1.1f);
	
		ScriptShadows.teleport_player("ch4_fef_cutscene_player");
		ScriptShadows.player_look_at("ch4_fef_cutscene_playerlook");
		
		if (!ScriptShadows.is_dreamworld())
		{
			ScriptShadows.switch_to_player("spirit");
		}

		Script.camera.cameraTransition("ch4_fef_cutscene_player",0.3f,7f,0.1f,1f, true, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
				
		yield return new WaitForSeconds (0.5f);
		ScriptShadows.fade_out(0f,1f);
		
		// special_index goes to 1 and back to 0 after 0.1 seconds, so the animator sees a short
		// pulse.
		Game.player.animator.SetInteger ("special_index", 1);
		Game.player.SetAnimatorFloat ("special_speed_mult", 0.7f);

		yield return new WaitForSeconds (0.1f);
		Game.player.animator.SetInteger ("special_index", 0);

		Script.fx.spawnFX("soul_eating_global_spawner", "ch4_fef_cutscene_player");		
		yield return new WaitForSeconds (5.5f);
		ScriptShadows.fade_in(0f,1f);
		yield return new WaitForSeconds (1.1f);
	
		ScriptShadows.enable_player("darius");
		ScriptShadows.heal_player("darius");	


		Script.player.banPlayer("falon_meta");

		Script.camera.cameraFollowPlayer();
		yield return new WaitForSeconds (0.4f);
		ScriptShadows.fade_out(0f,1f);
		
		ScriptShadows.remove_item("special_soul_darius", 1);		
		Script.quest.setQuestHelperState("ch4_darius_learned",2);
		
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.LIBERATE_CORWENTH, NetworkManager.EventValueOp.Add);		
		// The counter is read and written back plus one, so 2 becomes 3.
		int counter = Script.quest.getQuestHelperState("puppet_counter");						
		Script.quest.setQuestHelperState("puppet_counter",counter+1);						

		Script.quest.setQuestHelperState("ch4_penta_nera_arrive",2);

		yield return new WaitForSeconds (1f);
		
		Script.soul_acquired(100057);

		yield return new WaitForSeconds (1f);
		
		// Controls return about 10.7 seconds after the coroutine starts: 1.1 + 0.5 + 0.1 + 5.5 +
		// 1.1 + 0.4 + 1 + 1.
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_controls();

		ScriptShadows.start_dialogue("dialogue_fortress_dariussoul", true);		
	}	
	
}
