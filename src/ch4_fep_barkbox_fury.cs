/*
 * Runs a scripted summon when a player first enters. The camera moves to teleportShamanPlace, a
 * shaman actor appears there, casts, and vanishes. Then, unless onlySpawnfury is set, a popup
 * chain starts and helper state ch4stormfury becomes 2. The chain shares state with the griffin
 * trigger: BarkGriffFury01 continues past its first line only when ch4griffin is already 2, so
 * whichever trigger fires second plays the shared follow-up lines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ch4_fep_barkbox_fury : Trigger
{
	/// <summary>
	/// When true, only the summon plays, with no popups and no quest state change.
	/// </summary>
	public bool onlySpawnfury = false;

	public string teleportShamanPlace = string.Empty;

	private bool m_triggered = false;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !m_triggered)
		{
			m_triggered = true;
			Game.DoCoroutine(SpawnFury());
		}
	}

	public static void BarkGriffFury01()
	{
		if (Script.quest.getQuestHelperState("ch4griffin") == 2)
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11461", 2f), "ch4_fep_barkbox_fury", "BarkGriffFury02");
		}
		else
		{
			ScriptShadows.add_player_popup("#11461", 3f);
		}
	}

	public static void BarkGriffFury02()
	{
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11463", 2f), "ch4_fep_barkbox_fury", "BarkGriffFury03");
		}
		else
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11462", 2f), "ch4_fep_barkbox_fury", "BarkGriffFury03");
		}
	}

	public static void BarkGriffFury03()
	{
		ScriptShadows.add_player_popup("#11464", 3f);
	}

	/// <summary>
	/// The waits add up to 1 + 2 + 0.4 + 1 = 4.4 seconds before the popup chain can start.
	/// </summary>
	public IEnumerator SpawnFury()
	{
		Script.camera.cameraTransition(teleportShamanPlace, 1f, 3f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1f);
		Script.actor.enableActor(enable: true, "shaman_fury_spawn_map");
		Script.fx.spawnFXOnActor("fx_shaman_boss_spawn", "shaman_fury_spawn_map", false);
		Script.actor.fadeIn("shaman_fury_spawn_map", 0.5f);
		Script.actor.actorTeleport("shaman_fury_spawn_map", teleportShamanPlace);
		Script.actor.cast("shaman_fury_spawn_map", "greyclaw_summon_storm_fury_map");
		yield return new WaitForSeconds(2f);
		Script.fx.spawnFXOnActor("fx_shaman_boss_despawn", "shaman_fury_spawn_map", false);
		Script.actor.fadeOut("shaman_fury_spawn_map", 0.5f);
		yield return new WaitForSeconds(0.4f);
		Script.actor.enableActor(enable: false, "shaman_fury_spawn_map");
		yield return new WaitForSeconds(1f);
		if (!onlySpawnfury)
		{
			ScriptShadows.wait(ScriptShadows.add_player_popup("#11460", 2f), "ch4_fep_barkbox_fury", "BarkGriffFury01");
			Script.quest.setQuestHelperState("ch4stormfury", 2);
		}
	}
}
