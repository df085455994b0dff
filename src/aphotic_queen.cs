/*
 * Runs a boss fight with two health-gated reinforcement waves. OnSpawn clears the phase flags and
 * sets minimumLifePercent. OnHit spawns each wave as lifePercent falls and lowers
 * minimumLifePercent after each one. OnDeath records quest state, shows party voice popups, opens
 * the web animators and barrier, restores music and camera, then enables saving and autosaves.
 */
using UnityEngine;

public class aphotic_queen : ActorScript  {
	
	/// <summary>
	/// Each phase flag limits its wave to one spawn, since OnHit runs on every hit below the
	/// threshold.
	/// </summary>
	private bool m_firstPhaseSpawned;
	private bool m_secondPhaseSpawned;

	public void OnSpawn()
	{
		m_firstPhaseSpawned = false;
		
		m_secondPhaseSpawned = false;
		
		// Each minimumLifePercent value sits just under the next threshold: 0.59 under 0.6, then
		// 0.34 under 0.35, then 0 once both waves have spawned.
		m_actor.minimumLifePercent = 0.59f;
	}
	
	public override void OnDeath()
	{
		Script.quest.setQuestHelperState("aphoticqueenalive", 2);
		
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#3949", 2f, VoiceoverManager.Priority.High, null, true);
		}
		
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.add_player_popup("#3954", 2f, VoiceoverManager.Priority.High, null, true);
		}
		
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.add_player_popup("#3955", 2f, VoiceoverManager.Priority.High, null, true);
		}
		
		// Only a quest state above 1 is moved to 6; states 0 and 1 are left unchanged.
		if (Script.quest.getQuestState("queen_side1_1023") > 1)
		{
			Script.quest.setQuestState("queen_side1_1023", 6);
		}
		
		ScriptShadows.remove_obstacle("web_barrier01");
		
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.ARACHNOPHOBIA, NetworkManager.EventValueOp.Add);

		// Every ObjectAnimator under the web_cs helper, at any depth, is told to play open.
		ObjectAnimator[] anims = Script.getHelper("web_cs").GetComponentsInChildren<ObjectAnimator>();

		int animIndex = 0;

		while (animIndex < anims.Length)
		{
			anims[animIndex].PlayAnimation("open");

			animIndex++;
		}

		MusicPlayer.Play("common");
		
		Script.camera.set_shake_enabled(true);
		
		Script.camera.cameraReset();
		
		Script.camera.cameraFollowPlayer();
		
		Script.camera.cameraSetOtherFollower(null);
		
		Script.camera.cameraTransition(m_actor.uniqueName, 1f, 1f, 1f, 4f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		
		ScriptShadows.enable_save();
		
		ScriptShadows.autosave(false);
	}
	
	public override void OnInteract()
	{
	}
	
	public override void OnHit(float damage)
	{
		// The two checks are separate ifs, so a hit that takes life from 0.7 to 0.3 spawns both
		// waves in the same call.
		if (m_actor.lifePercent <= 0.6f && !m_firstPhaseSpawned)
		{
			m_firstPhaseSpawned = true;

			Actor spawner = Script.actor.spawner.spawn("ch1_c_queenaspawn_helper", "boss_tank_spawner", "tank spider bf", 0);
			
			AIController cont1 = spawner as AIController;
			
			cont1.Summon();
			
			Script.actor.setStartPosition(cont1, "ch1_c_queenaspawn_helper");
			
			m_actor.minimumLifePercent = 0.34f;
		}
		
		if (m_actor.lifePercent <= 0.35f && !m_secondPhaseSpawned)
		{
			m_secondPhaseSpawned = true;
			
			Actor spawner1 = Script.actor.spawner.spawn("ch1_c_queenaspawn_helper", "boss_tank_spawner", "tank spider bf", 0);
			
			AIController cont11 = spawner1 as AIController;
			
			Script.actor.setStartPosition(cont11, "ch1_c_queenaspawn_helper");
			
			cont11.Summon();
			
			Actor spawner2 = Script.actor.spawner.spawn("ch1_c_queenaspawner_lookbox", "boss_tank_spawner", "tank spider bf", 0);
			
			AIController cont12 = spawner2 as AIController;
			
			Script.actor.setStartPosition(cont12, "ch1_c_queenaspawner_lookbox");
			
			cont12.Summon();
			
			m_actor.minimumLifePercent = 0f;
		}
	}
}
