/*
 * Drives a shielded spider fight. StartFight records the start time. Update shows a hint once if
 * the shield stays nearly full for a minute. On death the script sets quest states, drops a weapon
 * chosen by the learned character and runs a short cutscene that clears the rift barrier.
 */
using System.Collections;
using UnityEngine;

public class ch1_st_shielded_spider : ActorScript
{
	private int m_disabledCounter;

	private FX m_shieldFx;

	/// <summary>
	/// Whole-second game time at which StartFight ran. Zero means the fight has not started, which
	/// keeps Update from showing the hint.
	/// </summary>
	private int m_startTime;

	private bool m_hintShown;

	public ch1_st_shielded_spider()
	{
	}

	public override void OnDeath()
	{
		Script.quest.setQuestHelperState("ch1_st_rift_fight", 3);
		Game.DoCoroutine(SpiderDeath());
	}

	public override void Start()
	{
		base.Start();
	}

	private void Update()
	{
		// Example: with StartFight at time 100, the hint can show from time 160 on, if
		// shieldPercent is still above 0.9 and tutorial_bf_hint is at state 1.
		if (m_startTime > 0 && !m_actor.isDead && !m_hintShown && m_actor.shieldPercent > 0.9f && GameStats.currentGameTime - m_startTime >= 60f && Script.quest.getQuestHelperState("tutorial_bf_hint") == 1)
		{
			m_hintShown = true;
			ch1_sacred_tombs_mapscript.ShowBfHint();
		}
	}

	public void StartFight()
	{
		m_hintShown = false;
		m_startTime = (int)GameStats.currentGameTime;
	}

	public IEnumerator SpiderDeath()
	{
		if (ScriptShadows.is_learned_player("evia_meta"))
		{
			// The drop checks evia_meta first, then jasker_meta, with heavy_blade_01 as the
			// fallback.
			Script.spawn.spawnItem("staff_01_a", 1u, base.transform.position, true, string.Empty, IItem.DropRarity.LOOTMAGIC, default(Vector3), -1);
		}
		else if (ScriptShadows.is_learned_player("jasker_meta"))
		{
			Script.spawn.spawnItem("heavy_bow_01", 1u, base.transform.position, true, string.Empty, IItem.DropRarity.LOOTMAGIC, default(Vector3), -1);
		}
		else
		{
			Script.spawn.spawnItem("heavy_blade_01", 1u, base.transform.position, true, string.Empty, IItem.DropRarity.LOOTMAGIC, default(Vector3), -1);
		}
		yield return CutsceneWait.WaitForSeconds(1f);
		Script.fx.spawnFX("fx_boss_death_spawner", "bf_cam_helper");
		MusicPlayer.Play("common");
		Script.camera.cameraTransition("final_rift_obstacle", 1f, 2.5f, 0.5f, 0.1f);
		yield return CutsceneWait.WaitForSeconds(1f);
		Script.fx.enableFX(enable: false, "fx_rift_barrier");
		Script.fx.enableFX(enable: false, "fx_rift_barrier_back");
		yield return CutsceneWait.WaitForSeconds(1.3f);
		Script.quest.setQuestState("main1_2", 3);
		Script.enableHelper("final_rift_obstacle", enable: false);
		Script.enableHelper("final_rift_obstacle_back", enable: false);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
	}
}
