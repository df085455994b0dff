/*
 * Keeps the music silent while the player stays inside and restores the common scenario on exit.
 * On the first stay while queen_side1_1023 is below 5, it also spawns a scare effect and
 * autosaves.
 */
using UnityEngine;

public class ch1_c_before_bf_trigger : Trigger  {
	
	public const string silenceMusicScenario = "silence";
	
	public const string commonMusicScenario = "common";
	
	private bool m_savedBeforeBf;
	
	public override void Start()
	{
		base.Start();
		
		m_savedBeforeBf = false;
	}
	
	public void OnTriggerStay(Collider col)
	{
		if (IsPlayerTag(col))
		{
			// OnTriggerStay runs every physics step, and this check keeps Play from being called
			// again once silence is playing.
			if (MusicPlayer.CurrentScenario != MusicPlayer.GetScenario(silenceMusicScenario))
			{
				MusicPlayer.Play(silenceMusicScenario);
			}

			if (Script.quest.getQuestState("queen_side1_1023") < 5 && !m_savedBeforeBf)
			{
				m_savedBeforeBf = true;
			
				Script.fx.spawnFX("fx_spawner_spider_queen_scary", "boss_helper");
				
				ScriptShadows.autosave(false);
			}
		}
	}

	public void OnTriggerExit(Collider col)
	{
		if (IsPlayerTag(col) && MusicPlayer.CurrentScenario != MusicPlayer.GetScenario(commonMusicScenario))
		{
			MusicPlayer.Play(commonMusicScenario);
		}
	}
}
