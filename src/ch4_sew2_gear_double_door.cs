/*
 * Drives a lever that opens a double door in two stages, keyed on the helper states
 * "ch4_sew2_lever_5" and "ch4_sew2_lever_6". When both states are 1, OnInteract runs the
 * first-pull coroutine, which removes one blocker. Otherwise it runs the second-pull coroutine,
 * which removes the second blocker, opens both doors and disables the NavMesh obstacle. Both
 * coroutines share the same lever, wheel and camera opening, and both keep controls, cutscene skip
 * and saving off until they end. Start disables the obstacle on load when both states are already
 * 2.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class ch4_sew2_gear_double_door : ObjectScript
{
	public ObjectAnimator leverPull;
	public ObjectAnimator leverWheel1;
	public ObjectAnimator leverWheel2;
	public ObjectAnimator firstPullBlocker;
	public ObjectAnimator firstPullWheel;
	public ObjectAnimator secPullBlocker;
	public ObjectAnimator secPullWheel;
	public ObjectAnimator secPullDoorA;
	public ObjectAnimator secPullDoorB;
	/// <summary>
	/// Blocks navigation through the closed doors. It is disabled when the second pull opens them,
	/// or in Start when both lever states are 2.
	/// </summary>
	public NavMeshObstacle obstacle;

	/// <summary>
	/// Camera target for the transition to the doors in both pulls.
	/// </summary>
	public Helper cameraPosition;

	// Unused methods
	public override void OnHit(float damage) { }
	public override void OnDeath() { }

	public void Start()
	{
		// The null check lets Start run when no obstacle is assigned.
		if (obstacle != null)
		{
			if (Script.quest.getQuestHelperState("ch4_sew2_lever_5") == 2 && Script.quest.getQuestHelperState("ch4_sew2_lever_6") == 2)
			{
				obstacle.enabled = false;
			}
		}
	}

	public override void OnInteract()
	{
		// Saving is disabled here, at interaction time; each coroutine turns it back on as its
		// last step.
		ScriptShadows.disable_save();
		
		// Only the pair 1 and 1 counts as a first pull. Any other pair takes the second-pull
		// branch, for example lever_5 = 2 and lever_6 = 1 after a first pull.
		bool firstPull = Script.quest.getQuestHelperState("ch4_sew2_lever_5") == 1 && Script.quest.getQuestHelperState("ch4_sew2_lever_6") == 1;
		if (firstPull)
		{
			// Only lever_5 moves to 2, so lever_6 left at 1 sends the next interaction to the
			// second pull.
			Script.quest.setQuestHelperState("ch4_sew2_lever_5", 2);
			// Interaction is switched off before the sequence starts, so the lever cannot be used
			// again during the cutscene.
			m_object.isInteractable = false;
			Game.DoCoroutine(openDoor1stPull());
		}
		else
		{
			Script.quest.setQuestHelperState("ch4_sew2_lever_5", 2);
			// Both states reach 2, which is the pair Start checks to keep the doorway open on
			// later loads.
			Script.quest.setQuestHelperState("ch4_sew2_lever_6", 2);
			m_object.isInteractable = false;
			Game.DoCoroutine(openDoor2ndPull());
		}
	}

	/// <summary>
	/// First stage, about 7.5 seconds in all (1.0 + 0.5 + 2.5 + 3.5). It ends with only the first
	/// blocker and its wheel moved.
	/// </summary>
	private IEnumerator openDoor1stPull(float delay = 0f)
	{
		yield return new WaitForSeconds(delay);

		Script.actor.stopPlayer();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();

		leverPull.PlayAnimation("open", true);
		Script.fx.spawnFXOnActor("sfx_sew_lever_open", name);

		yield return new WaitForSeconds(1.0f);

		leverWheel1.PlayAnimation("run", true);
		leverWheel2.PlayAnimation("run", true);
		Script.fx.spawnFXOnActor("sfx_sew_lever_wheels", name);

		yield return new WaitForSeconds(0.5f);

		leverPull.PlayAnimation("back", true);
		Script.fx.spawnFXOnActor("sfx_sew_lever_open", name);

		// The camera makes a faded jump to cameraPosition; the second pull passes 4.0 instead of
		// 2.0 as the second timing argument.
		Script.camera.cameraTransition(cameraPosition.gameObject, 2.0f, 2.0f, 2.0f, 0.1f, false, false, false, IsometricCamera.TransitionMode.FadedJump, IsometricCamera.TransitionFlags.HandyCamEffect);

		yield return new WaitForSeconds(2.5f);

		firstPullBlocker.PlayAnimation("open", true);
		firstPullWheel.PlayAnimation("run", true);
		Script.fx.spawnFX("sfx_double_door_blocker_removed", firstPullWheel.name);
		
		yield return new WaitForSeconds(3.5f);

		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_save();

		yield break;
	}

	/// <summary>
	/// Second stage, about 8.5 seconds (1.0 + 0.5 + 2.5 + 2.0 + 2.5). It has the same opening as
	/// the first pull, then removes the second blocker, opens both door halves and lifts the
	/// obstacle.
	/// </summary>
	private IEnumerator openDoor2ndPull(float delay = 0f)
	{
		yield return new WaitForSeconds(delay);

		Script.actor.stopPlayer();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();

		leverPull.PlayAnimation("open", true);
		Script.fx.spawnFXOnActor("sfx_sew_lever_open", name);

		yield return new WaitForSeconds(1.0f);

		leverWheel1.PlayAnimation("run", true);
		leverWheel2.PlayAnimation("run", true);
		Script.fx.spawnFXOnActor("sfx_sew_lever_wheels", name);

		yield return new WaitForSeconds(0.5f);

		leverPull.PlayAnimation("back", true);
		Script.fx.spawnFXOnActor("sfx_sew_lever_open", name);

		Script.camera.cameraTransition(cameraPosition.gameObject, 2.0f, 4.0f, 2.0f, 0.1f, false, false, false, IsometricCamera.TransitionMode.FadedJump, IsometricCamera.TransitionFlags.HandyCamEffect);

		yield return new WaitForSeconds(2.5f);

		secPullBlocker.PlayAnimation("open", true);
		secPullWheel.PlayAnimation("run", true);
		Script.fx.spawnFX("sfx_double_door_blocker_removed", secPullWheel.name);

		yield return new WaitForSeconds(2.0f);

		secPullDoorA.PlayAnimation("open", true);
		secPullDoorB.PlayAnimation("open", true);
		Script.fx.spawnFX("fx_double_door_open_fast", secPullDoorA.name);
		// The obstacle is disabled in the same step as the door animations, so agents can path
		// through the open doorway.
		obstacle.enabled = false;

		yield return new WaitForSeconds(2.5f);

		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_save();

		yield break;
	}
}
