/*
 * Starts the sewer demon boss fight from a lever, then runs the arena's laser traps in a repeating
 * cycle. OnInteract acts when "ch4_sew2_demon_bossfight" is 1: it moves the state to 2 and plays
 * the cutscene, which ends by setting m_lasersEnabled. Start sets that flag directly when the
 * state is already 2 on load. Update then moves m_laserOnline through three laser groups on a
 * timer, and each step lights one emission updater and starts a SetLasers coroutine. StopLasers,
 * called by the exit lever, stops any further steps.
 */
using System.Collections;
using UnityEngine;

public class ch4_sew2_lever_start_demon_fight : ObjectScript
{
	/// <summary>
	/// Index of the last group fired: -1 before the first group, then 0, 1 and 2 in turn.
	/// </summary>
	private int m_laserOnline = -1;

	/// <summary>
	/// Wait before the very first group; it is compared with &gt; rather than &gt;=.
	/// </summary>
	private const float TIME_INIT_LASERS = 2.0f;
	/// <summary>
	/// Delay between a group's step and its lasers turning on.
	/// </summary>
	private const float TIME_START_LASER = 1.0f;
	/// <summary>
	/// How long each group's lasers stay on.
	/// </summary>
	private const float TIME_DURATION_LASER = 2.0f;
	/// <summary>
	/// Time between later steps. For example, a group steps at 0, is on from 1.0 to 3.0, and the
	/// next group steps at 2.5 and is on from 3.5, so there is a 0.5 second gap with no lasers.
	/// </summary>
	private const float TIME_NEXT_LASERS_GROUP = 2.5f;
	private float m_timer = 0.0f;
	private bool m_lasersEnabled = false;

	public ch4_it4_laser[] lasers;
	public EmissionUpdater[] emissionUpdaters;

	/// <summary>
	/// Four emission actions, set up in Start and queued in this order each time a group steps.
	/// </summary>
	private EmissionUpdaterAction actionBase2Target = new EmissionUpdaterAction();
	private EmissionUpdaterAction actionTarget = new EmissionUpdaterAction();
	private EmissionUpdaterAction actionTarget2Base = new EmissionUpdaterAction();
	private EmissionUpdaterAction actionBase = new EmissionUpdaterAction();

	// Unused methods
	public override void OnHit(float damage) { }
	public override void OnDeath() { }

	public override void Start()
	{
		base.Start();

		actionBase2Target.setParams(1f, EmissionUpdaterAction.ActionType.BASE_2_TARGET);
		actionTarget.setParams(2f, EmissionUpdaterAction.ActionType.TARGET_COLOR);
		actionTarget2Base.setParams(0.4f, EmissionUpdaterAction.ActionType.TARGET_2_BASE);
		actionBase.setParams(0.4f, EmissionUpdaterAction.ActionType.BASE_COLOR);

		// All lasers start off; only SetLasers turns a group on.
		foreach (ch4_it4_laser laser in lasers)
		{
			laser.DisableLaser();
		}

		// When the state is 2 on load, the cycle restarts from group -1 without replaying the
		// cutscene.
		if (Script.quest.getQuestHelperState("ch4_sew2_demon_bossfight") == 2)
		{
			m_lasersEnabled = true;
		}
	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("ch4_sew2_demon_bossfight") == 1)
		{
			m_object.canInteract = false;
			ScriptShadows.disable_save();
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();

			Script.quest.setQuestHelperState("ch4_sew2_demon_bossfight", 2);
			Game.DoCoroutine(startBossFightCutscene());
		}
	}

	IEnumerator startBossFightCutscene(float delay = 0.5f)
	{
		yield return new WaitForSeconds(delay);

		Actor demon = Script.actor.getActor("sewers_demon");
		Script.actor.actorTeleport(demon, "demon_boss_fight_helper");

		Script.camera.cameraPin("demon_boss_fight_helper_camera", 50.0f, 0.6f, 0.0f, 0.3f);
		Script.camera.cameraSetOtherFollower(Game.player.gameObject);

		yield return new WaitForSeconds(1.5f);

		Script.actor.enableActor(true, "sewers_demon");
		Script.fx.spawnFX("sfx_demon_sewers_appearence_spawner", "demon_boss_fight_helper");
		Script.actor.fadeIn("sewers_demon", 1f);
		// This cutscene plays "close" on door b and enables its obstacle.
		Script.helper.playAnimation("bossfight_door_b", "close");
		Script.actor.setNavMeshObstacleEnabled("bossfight_door_b_kolizia", true);

		yield return new WaitForSeconds(1.0f);

		Script.actor.makeHostile("sewers_demon", true);
		Script.actor.attackPlayer("sewers_demon");

		// The flag is set after the demon turns hostile, so the laser timer starts from that
		// point.
		m_lasersEnabled = true;
		MusicPlayer.Play("bossfight_demon");

		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		yield break;
	}

	#region Lasers
	public void Update()
	{
		if (m_lasersEnabled)
		{
			m_timer += Time.deltaTime;
			// Worked cycle: -1 goes to 0 after more than 2.0 s and fires lasers 0 to 3. Then 0
			// goes to 1 and fires 4 to 7, 1 goes to 2 and fires 8 to 11, and 2 goes back to 0 and
			// fires 0 to 3, each after 2.5 s.
			switch (m_laserOnline)
			{
				case -1:
					if (m_timer > TIME_INIT_LASERS)
					{
						m_timer = 0;
						m_laserOnline = (m_laserOnline + 1) % 3;
						// The updater lit is the one at the new index (0, 1 or 2), so
						// emissionUpdaters needs at least three entries.
						SetEmitterActions(m_laserOnline);
						Game.DoCoroutine(SetLasers(TIME_START_LASER, TIME_DURATION_LASER, 0, 3));
					}
					break;
				case 0:
					if (m_timer >= TIME_NEXT_LASERS_GROUP)
					{
						m_timer = 0;
						m_laserOnline = (m_laserOnline + 1) % 3;
						SetEmitterActions(m_laserOnline);
						Game.DoCoroutine(SetLasers(TIME_START_LASER, TIME_DURATION_LASER, 4, 7));
					}
					break;
				case 1:
					if (m_timer >= TIME_NEXT_LASERS_GROUP)
					{
						m_timer = 0;
						m_laserOnline = (m_laserOnline + 1) % 3;
						SetEmitterActions(m_laserOnline);
						Game.DoCoroutine(SetLasers(TIME_START_LASER, TIME_DURATION_LASER, 8, 11));
					}
					break;
				case 2:
					if (m_timer >= TIME_NEXT_LASERS_GROUP)
					{
						m_timer = 0;
						m_laserOnline = (m_laserOnline + 1) % 3;
						SetEmitterActions(m_laserOnline);
						Game.DoCoroutine(SetLasers(TIME_START_LASER, TIME_DURATION_LASER, 0, 3));
					}
					break;
			}
		}
	}

	/// <summary>
	/// Queues the four emission actions on the updater at m_laserOnline. The same four action
	/// objects are shared by every updater.
	/// </summary>
	private void SetEmitterActions(int index)
	{
		emissionUpdaters[m_laserOnline].AddAction(actionBase2Target);
		emissionUpdaters[m_laserOnline].AddAction(actionTarget);
		emissionUpdaters[m_laserOnline].AddAction(actionTarget2Base);
		emissionUpdaters[m_laserOnline].AddAction(actionBase);
	}

	/// <summary>
	/// Turns on lasers from through to, inclusive, after startDelay, and turns them off again
	/// endDelayFromStart seconds later.
	/// </summary>
	private IEnumerator SetLasers(float startDelay, float endDelayFromStart, int from, int to)
	{
		yield return new WaitForSeconds(startDelay);

		// The loop stops at the end of the array or at the first null entry, so a null cuts the
		// rest of the group short.
		for (int i = from; i <= to && i < lasers.Length && lasers[i] != null; i++)
		{
			lasers[i].EnableLaser();
		}

		yield return new WaitForSeconds(endDelayFromStart);

		for (int i = from; i <= to && i < lasers.Length && lasers[i] != null; i++)
		{
			lasers[i].DisableLaser();
		}
	}

	/// <summary>
	/// This only blocks new steps; lasers already switched on by a running SetLasers still switch
	/// off when their duration ends.
	/// </summary>
	public void StopLasers()
	{
		m_lasersEnabled = false;
	}
	#endregion
}
