/*
 * On each interaction a totem cycles EAGLE, WOLF, SNAKE, MONKEY and back to EAGLE, playing the
 * matching animation. When it lands on its correctState and every totem in others has its correct
 * flag set, the moon totem is shown and made interactable. At the same moment the platform opens
 * and the three puzzle totems are locked.
 */
using UnityEngine;

public class ch3_tw_puzzle_totem : ObjectScript {
	public enum TotemSide {
		NORTH,
		EAST,
		WEST,
		SOUTH
	}
	public enum State {
		EAGLE = 1,
		WOLF,
		SNAKE,
		MONKEY
	}

	public State startingState = State.EAGLE;
	public State correctState = State.SNAKE;
	public string animator; 
	public ch3_tw_puzzle_totem[] others;

	[HideInInspector] public bool correct;

	State m_currentState = State.EAGLE;
	ObjectAnimator m_animator;

public override void Start() {
	base.Start();
	// The animator lives on a helper object, found by the name stored in animator.
	m_animator = Script.getHelper(animator).GetComponent<ObjectAnimator>();
	Reset();
}
public override void OnDeath() {}
public override void OnHit(float damage) {}
public override void OnInteract() {
	if (m_currentState < State.MONKEY) {
		m_currentState++;
	} else {
		m_currentState = State.EAGLE;
	}

	// The correct flag changes only here, so a totem that starts in its correct state still counts
	// as wrong to the others until it is turned.
	correct = m_currentState == correctState ? true : false;

	if (correct) {
		bool check = true;
		for (int i = 0; i < others.Length; i++) {
			if (!others[i].correct) {
				check = false;
			}
		}

		if (check) {
			Script.camera.cameraTransition("ch3_tw_puzzle_cam_helper", 1, 3, 0.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
			Script.actor.enableObjects(true, "ch3_tw_moontotem04");
			Script.playHelperAnimation("moontotem_platform_animator", "open");
			Script.obj.makeInteractable("ch3_tw_moontotem04");
			Script.obj.makeInteractable("puzzle_totem_1", false);
			Script.obj.makeInteractable("puzzle_totem_2", false);
			Script.obj.makeInteractable("puzzle_totem_3", false);
		}
	}
	Rotate();
}
void Rotate() {
	switch (m_currentState) {
		case State.EAGLE: m_animator.PlayAnimation("eagle", true); break;
		case State.WOLF: m_animator.PlayAnimation("wolf", true); break;
		case State.SNAKE: m_animator.PlayAnimation("snake", true); break;
		case State.MONKEY: m_animator.PlayAnimation("monkey", true); break;
	}
}
public void Reset() {
	m_currentState = startingState;
	Rotate();
}

}
