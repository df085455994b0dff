/*
 * Drives the prison rat while the player stands inside this trigger. Entering arms a respawn
 * timer, and Update counts it down. When it runs out, Update either plays the first-spawn reveal
 * (helper "ch5_catching_rat" below 2) or puts the rat at its hole and starts wandering. While
 * wandering, Update sends it to a new random rat_point every 4 seconds. Leaving stops both timers
 * and walks the rat home, where RatInHole hides it, sets the respawn cooldown to 3 s and may show
 * a popup.
 */
using UnityEngine;
using System.Collections;

public class ch4_pr_rat_control_box : Trigger
{
	private bool m_ratSpawn;
	/// <summary>
	/// Counts down only while m_ratSpawn is set; first entry sets it to 0.5, and RatInHole sets it
	/// to 3.
	/// </summary>
	private float m_respawnCooldown;
	private bool m_ratWandering;
	private int m_currentWanderIndex;
	private float m_wanderingCooldown;

	public static bool ratCaught = false;	
	
	public void Update()
	{
		// The timer fires once on reaching zero and then stays at or below zero until it is set
		// again. On re-entry at state 2 the cooldown is not reset, so the rat reappears after
		// whatever remains of the 3 s set by RatInHole.
		if (m_ratSpawn && m_respawnCooldown > 0f)
		{
			m_respawnCooldown -= Time.deltaTime;
			if (m_respawnCooldown <= 0f)
			{
				// Setting state 2 after the reveal sends every later countdown to the
				// hole-and-wander branch.
				if (Script.quest.getQuestHelperState("ch5_catching_rat") < 2)
				{
					Game.DoCoroutine(RatFirstSpawn());
					Script.quest.setQuestHelperState("ch5_catching_rat", 2);
				}
				else
				{
					Script.actor.actorTeleport("rat_npc", "rat_hole");
					Script.actor.enableActor(true, "rat_npc");

					m_ratWandering = true;
					m_wanderingCooldown = 4f;
					// The integer Random.Range excludes its upper bound, so the first target is
					// one of rat_point_1 to rat_point_5.
					m_currentWanderIndex = Random.Range(1, 6);
					Script.actor.moveTo("rat_npc", "rat_point_"+m_currentWanderIndex);
				}
			}
		}
		if (m_ratWandering && m_wanderingCooldown > 0f)
		{
			m_wanderingCooldown -= Time.deltaTime;
			if (m_wanderingCooldown <= 0f)
			{
				m_wanderingCooldown = 4f;

				// Restarts the 4 s cooldown, then takes the first value TakeRandomInts returns for
				// bounds 1 and 6, with the current index passed in the array, as the next point.
				m_currentWanderIndex = Utils.TakeRandomInts(1, 1, 6, new int[] { m_currentWanderIndex })[0];
				Script.actor.moveTo("rat_npc", "rat_point_"+m_currentWanderIndex);
			}
		}
	}
	
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			// At state 3 (caught) entries do nothing. Below 2 the first spawn comes after 0.5 s,
			// while state 2 only re-arms the timer.
			if (Script.quest.getQuestHelperState("ch5_catching_rat") != 3)
			{
				if (Script.quest.getQuestHelperState("ch5_catching_rat") < 2)
				{
					m_respawnCooldown = 0.5f;
					m_ratSpawn = true;
				}
				else if (Script.quest.getQuestHelperState("ch5_catching_rat") < 3)
				{
					m_ratSpawn = true;
				}
			}
		}
	}
	
	public void OnTriggerExit(Collider col)
	{
		if (IsPlayerTag(col))
		{
			m_ratSpawn = false;
			m_ratWandering = false;
			// RatInHole runs as the moveTo callback once the rat reaches rat_hole.
			Script.actor.moveTo("rat_npc", "rat_hole", RatInHole);
		}
	}
	
	void RatInHole()
	{
		m_respawnCooldown = 3f;
		Script.actor.enableActor(false, "rat_npc");

		// Random.Range(0, 5) gives 0 to 4, and only 1, 2 or 3 show a popup, so about 3 in 5
		// returns to the hole speak.
		switch (Random.Range(0, 5))
		{
		case 1:
			ScriptShadows.add_player_popup("#12685", 1f, VoiceoverManager.Priority.High);
			break;
		case 2:
			ScriptShadows.add_player_popup("#12686", 1f, VoiceoverManager.Priority.High);
			break;
		case 3:
			ScriptShadows.add_player_popup("#12687", 1f, VoiceoverManager.Priority.High);
			break;
		}
	}

	void RatInWandering()
	{
		m_respawnCooldown = 3f;
		Script.actor.enableActor(false, "rat_npc");

		switch (Random.Range(0, 5))
		{
		case 1:
			ScriptShadows.add_player_popup("#12685", 1f, VoiceoverManager.Priority.High);
			break;
		case 2:
			ScriptShadows.add_player_popup("#12686", 1f, VoiceoverManager.Priority.High);
			break;
		case 3:
			ScriptShadows.add_player_popup("#12687", 1f, VoiceoverManager.Priority.High);
			break;
		}
	}

	IEnumerator RatFirstSpawn()
	{
		Script.actor.enableActor(true, "rat_npc");
		// The camera moves to the rat as it appears; the rat starts moving toward rat_point_1
		// after 0.5 s.
		Script.camera.cameraTransition("rat_npc", 0.5f, 5f, 0.5f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return CutsceneWait.WaitForSeconds(0.5f);

		Script.actor.moveTo("rat_npc", "rat_point_1");
		yield return CutsceneWait.WaitForSeconds(3f);

		// RatFirstSpawn passes 40 here, while the map script passes 140 when it restores this
		// camera on load at state 2.
		Script.camera.cameraFollowRaw("rat_camera", 2f, 13f, 40f, -45f);
		ScriptShadows.add_player_popup("#12684", 1f, VoiceoverManager.Priority.High);
	}
}
