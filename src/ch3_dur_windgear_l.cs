using UnityEngine;
using System.Collections;

public class ch3_dur_windgear_l : ObjectScript
{
	// 4233 window gear activation
	public override void OnInteract()
	{
		// Runs once: activate must be 1 and the windlass helper state must be 2; setting activate
		// to 2 and disabling interaction block a rerun.
		if (Script.quest.getQuestHelperState("ch3_dur_windgear_l_activate") == 1)
		{
			if (Script.quest.getQuestHelperState("ch3windlass") == 2)
			{
				// overlay window gear - change cam-position
				Game.DoCoroutine(LavaDownCo());
				Script.quest.setQuestHelperState("ch3_dur_windgear_l_activate",2);
				ScriptShadows.disable_interaction("ch3_dur_windgear_l");
			}
		}
	}

	public IEnumerator LavaDownCo()
	{
		// blend to helper-cam
		Script.camera.cameraTransition("ch3_dur_windgear_l",1.0f,8.0f,1.0f,0.1f,false,false,false,IsometricCamera.TransitionMode.Default,IsometricCamera.TransitionFlags.HandyCamEffect);

		// window gear action starts

		// wait till some if done and pop-up for hint about the stop of the lava rises
		yield return new WaitForSeconds(0.5f);
		Script.fx.spawnFXOnActor("fx_windlass_player_spawner",Game.player,false);
		yield return new WaitForSeconds(1.0f);
		Script.fx.spawnFX("fx_windlass_gator_spawner","ch3_dur_gator_l_windlass_helper",false);
		// Every animator under this object plays its activate animation; null entries are skipped.
		ObjectAnimator[] animators = m_object.GetComponentsInChildren<ObjectAnimator>();
		for (int i = 0; i < animators.Length; ++i)
		{
			if (animators[i] != null)
			{
				animators[i].PlayAnimation("activate", true);
			}
		}


		// gator sagt "play fx"
		Script.fx.spawnFXOnActor("fx_gator_activation_spawner",m_object.uniqueName,false);

		// Lava starts flowing down

		// wait
		yield return new WaitForSeconds(4.0f);

		// fall lava
		Script.fx.spawnFX("fx_gator_lava_spawner","ch3_gator_l_lava_helper",false);

		// wait
		yield return new WaitForSeconds(1.0f);

		// move camera back to player

		// blend back to camera-root
		Script.camera.cameraTransition("ch3_dur_lava_cam_point",1.5f,3.5f,1.5f,0.2f,false,false,false,IsometricCamera.TransitionMode.FadedJump,IsometricCamera.TransitionFlags.HandyCamEffect);

		// wait till lava stops
		yield return new WaitForSeconds(1.5f);
		Script.fx.enableFX(false,"fx_lava_flowsplash_barrier_l");
		Script.fx.spawnFX("fx_trap_flamethrower_stop_spawner","ch3_dur_windgear_l_fx_helper",false);
		Script.enableHelper("additional_lava_top_left",false);
		Script.enableHelper("windgear_lava_spash_dream_left",false);
		// The barrier check comes only after the whole sequence, so the second winch sees activate
		// already 2 on the first.
		yield return new WaitForSeconds(4.5f);

		// lifts barrier, if other lever is already pulled and sends to Conclave
		if (Script.quest.getQuestHelperState("ch3_dur_windgear_r_activate") == 2)
		{
			ScriptShadows.remove_obstacle("ch2_dur_balefire_kolizia");
			ScriptShadows.enable_interaction("ch3_dur_travelpoint_conclave");

			// 4235 - new travel destination, barrier down - check for isk
			ScriptShadows.add_player_popup("#11564",3.0f,VoiceoverManager.Priority.High,null,true);
			Script.quest.setQuestState("main3_8",9);
			ScriptShadows.hide_object("4233 lava_move_single_a");
		}
		else
		{
			ScriptShadows.add_player_popup("#11563",3.0f,VoiceoverManager.Priority.High,null,true);
			// The left winch alone sets main3_8 to 7, the right alone to 8.
			Script.quest.setQuestState("main3_8",7);
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
