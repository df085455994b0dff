/*
 * Runs the spider tank reveal when the player enters while queen_side1_1023 is 3. Saving is
 * disabled, and a coroutine stops the player, locks controls and cutscene skip, and moves the
 * camera to the tank. After one second it enables and summons spider_tank, then shakes the camera
 * and drops dust. It plays each enabled member's popup, sets the quest to 4, and restores
 * controls, skip and saving in that order.
 */
using System.Collections;
using UnityEngine;

public class bg_queen02box : Trigger
{
	private ShakeCamera m_shake;
	private bool m_lockTrigger;
	private bool m_spiderTankEnabled;
	public FX fx_falling_dust;

	public override void Start()
	{
		base.Start();
		this.m_shake = base.GetComponent<ShakeCamera>();
		// The flag is set only inside the coroutine, so on a fresh Start it is false and the tank
		// stays disabled until the reveal.
		if (!this.m_spiderTankEnabled)
		{
			ScriptShadows.disable_actor("spider_tank");
		}
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (col.tag != "player")
		{
			return;
		}
		if (Script.quest.getQuestState("queen_side1_1023") == 3 && !this.m_lockTrigger)
		{
			this.m_lockTrigger = true;
			// Saving is switched off before the coroutine starts and only turned back on at its
			// very end, so it stays off for the whole sequence.
			ScriptShadows.disable_save();
			Game.DoCoroutine(this.shakeDustBark(0f));
		}
	}

	public IEnumerator shakeDustBark(float delay)
	{
		yield return new WaitForSeconds(delay);
		Game.player.StopMovement(false);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		Script.camera.cameraTransition("bg_spider_tank_camera", 1f, 3f, 1f, 0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1f);
		ScriptShadows.enable_actor("spider_tank");
		Script.actor.summon("spider_tank");
		this.m_spiderTankEnabled = true;
		// Both branches add up to 3 seconds after the summon, either 1 + 2 or 3, so the popups
		// come at the same time with or without a shake.
		if (this.m_shake)
		{
			this.m_shake.Shake();
			Script.fx.spawnFX("sfx_burial_ground_shaking", "sfx_burial_ground_shaking", false);
			yield return new WaitForSeconds(1f);
			FX.Spawn(this.fx_falling_dust, Game.player.transform.position, Quaternion.identity, Game.player.transform);
			yield return new WaitForSeconds(2f);
		}
		else
		{
			FX.Spawn(this.fx_falling_dust, Game.player.transform.position, Quaternion.identity, Game.player.transform);
			yield return new WaitForSeconds(3f);
		}
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#3918", 2f, VoiceoverManager.Priority.High, null, true);
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.add_player_popup("#3919", 2f, VoiceoverManager.Priority.High, null, true);
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.add_player_popup("#3948", 2f, VoiceoverManager.Priority.High, null, true);
		}
		Script.quest.setQuestState("queen_side1_1023", 4);
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_save();
		yield break;
	}
}
