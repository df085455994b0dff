/*
 * When the player enters while queen_side1_1023 is 2, the quest advances to 3. lockTrigger
 * latches, and a coroutine waits 2.5 seconds. If a ShakeCamera is present it shakes the camera,
 * plays a sound and waits 2 more seconds. Then it spawns falling dust on the player, advances the
 * quest and plays one popup per enabled party member through Bark.
 */
using System.Collections;
using UnityEngine;

public class bg_queen01box : Trigger
{
	/// <summary>
	/// Not saved. It stops repeated entries from starting more coroutines before the quest reaches
	/// state 3.
	/// </summary>
	private bool lockTrigger;
	private ShakeCamera m_shake;
	public FX fx_falling_dust;

	public override void Start()
	{
		base.Start();
		this.m_shake = base.GetComponent<ShakeCamera>();
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (col.tag != "player")
		{
			return;
		}
		if (Script.quest.getQuestState("queen_side1_1023") == 2 && !this.lockTrigger)
		{
			this.lockTrigger = true;
			Game.DoCoroutine(this.shakeDustBark(2.5f));
		}
	}

	public IEnumerator shakeDustBark(float delay)
	{
		yield return new WaitForSeconds(delay);
		if (this.m_shake)
		{
			this.m_shake.Shake();
			Script.fx.spawnFX("sfx_burial_ground_shaking", "sfx_burial_ground_shaking", false);
			yield return new WaitForSeconds(2f);
		}
		// Runs with or without a shake, so the quest advances even when no ShakeCamera is
		// attached.
		FX.Spawn(this.fx_falling_dust, Game.player.transform.position, Quaternion.identity, Game.player.transform);
		Script.quest.setQuestState("queen_side1_1023", 3);
		bg_queen01box.Bark();
		yield break;
	}

	public static void Bark()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#3898", 2f, VoiceoverManager.Priority.High, null, true);
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.add_player_popup("#3899", 2f, VoiceoverManager.Priority.High, null, true);
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.add_player_popup("#3917", 2f, VoiceoverManager.Priority.High, null, true);
		}
	}
}
