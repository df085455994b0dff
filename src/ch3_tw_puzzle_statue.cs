/*
 * Statues turn through positions 0 to 3 and report when every statue in allStatues sits at its
 * correctPosition. The first time all of them match, ch3_tw_puzzle_finished goes to 2 and
 * PuzzleFinish reveals the moon totem over about 3.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch3_tw_puzzle_statue : ObjectScript {
	public ch3_tw_puzzle_statue[] allStatues;
	public int numberOfTotem = 0;
	[Tooltip("Valid positions are 0, 1, 2, 3. Every statue starts at position 0.")]
	public int correctPosition;

	private ObjectAnimator m_animator = null;
	private int m_currentPosition = 0;
public override void OnInteract() {
	if (m_animator == null) {
		m_animator = GetComponent<ObjectAnimator>();
	}

	m_currentPosition++;
	// The clip is named for the position being left: from 3 the counter reaches 4, rotate3 plays,
	// and the position then wraps to 0.
	m_animator.PlayAnimation("rotate" + (m_currentPosition - 1), true);

	if (m_currentPosition > 3) {
		m_currentPosition = 0;
	}
	// Only a move onto this statue's own correct position triggers the full check; a
	// correctPosition outside 0 to 3 never matches.
	if (m_currentPosition == correctPosition) {
		CheckAllStatues();
	}
}
public override void OnHit(float damage) {}
public override void OnDeath() {}
public void StartCheck() {
	if (m_currentPosition == correctPosition) {
		CheckAllStatues();
	}
}
public void CheckAllStatues() {
	bool check = true;

	// An empty allStatues counts as all correct.
	for (int i = 0; i < allStatues.Length; i++) {
		check = check && allStatues[i].IsInCorrectPosition();
	}

	if (check) {
		Script.obj.makeInteractable("ch3_tw_statue_wolf_01", false);
		Script.obj.makeInteractable("ch3_tw_statue_eagle_01", false);
		Script.obj.makeInteractable("ch3_tw_statue_ape_01", false);

		// The state guard makes the reveal run only once, even if the statues are checked again.
		if (Script.quest.getQuestHelperState("ch3_tw_puzzle_finished") != 2) {
			Script.quest.setQuestHelperState("ch3_tw_puzzle_finished", 2);
			Game.DoCoroutine(PuzzleFinish());
		}
	}
}
public IEnumerator PuzzleFinish() {
	yield return new WaitForSeconds(1);
	Script.camera.cameraTransition("ch3_tw_puzzle_cam_helper", 1, 4, 0.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
	yield return new WaitForSeconds(1);
	Script.playHelperAnimation("volumetric_moontotem_animator", "appear");
	yield return new WaitForSeconds(0.6f);
	Script.actor.fadeIn("ch3_tw_moontotem04", 2);
	Script.fx.spawnFX("sfx_moontotem_appear", "ch3_tw_puzzle_cam_helper");
	yield return new WaitForSeconds(0.6f);
	Script.obj.makeInteractable("ch3_tw_moontotem04");
}
public bool IsInCorrectPosition() {
	return m_currentPosition == correctPosition;
}
}
