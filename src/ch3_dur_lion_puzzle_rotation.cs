/*
 * Drives one rotating lion statue in a shared puzzle; the statues are linked through allStatues.
 * Each interaction steps the statue through rotation states 1→2→3→1 and plays the matching
 * rotation animation. After each turn, the statue checks whether every linked statue is at its
 * LION_OK_STATE. When all are, the puzzle finishes: input is locked, the player is moved to the
 * spirit form if not in the dreamworld, and the statues are made non-interactable. The quest
 * helper "ch3_dur_puzzle_finished" is set to 2, and the soulstone is revealed. The light effect
 * shows only while a statue is correct and that quest state is 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
////////////////////////////////////////////////////////////////////
public class ch3_dur_lion_puzzle_rotation : ObjectScript {	
 	/**
	 *<summary> which rotation is OK for puzzle, rotation animation must rotate 360deg 
	 *LION_OK_STATE = 2 means 1st rotation is OK for puzzle </summary>
	 */
	[TooltipAttribute("which rotation is OK for puzzle, rotation animation must rotate 360deg\n" +
		"LION_OK_STATE = 2 means 1st rotation is OK for puzzle")]
	public int 					LION_OK_STATE = 2;
	/// <summary>
	/// Current rotation state, cycling 1, 2, 3. With the default LION_OK_STATE 2, one interaction
	/// from the start (rotate_1, state becomes 2) reaches the correct position.
	/// </summary>
	private int                 _rotationState = 1;
	/// <summary>
	/// Statues checked together for the solution; null entries are skipped, and this statue must
	/// list itself to be counted.
	/// </summary>
	public ch3_dur_lion_puzzle_rotation[] allStatues;
	public GameObject			lionLightEffect;
	/// <summary>
	/// Used to build the actor name "ch3_dur_lion0N" for the rotation sound, so it must match the
	/// statue's scene name.
	/// </summary>
	public int					statueNumber;
	private ObjectAnimator animator;

	////////////////////////////////////////////////////////////////////
	public override void Awake() {
		base.Awake();
		// The animator is fetched once here and used by every interaction.
		animator = this.gameObject.GetComponent<ObjectAnimator>();
	}

	////////////////////////////////////////////////////////////////////
	public override void Start ()
	{
	    base.Start();
		// Sets the light from the saved state on load, so a statue already in position after a
		// reload shows its glow while the puzzle is still at state 1.
		if(checkLightEffectEnabled()){
			lionLightEffect.SetActive(true);
		}else{
			lionLightEffect.SetActive(false);
		}

		// The soulstone stays hidden until the puzzle has been marked finished (state 2); states 3
		// and above also pass this check.
		if(Script.quest.getQuestHelperState("ch3_dur_puzzle_finished")!=2){
			Script.actor.enableActor( false, "ch3_dur_soulstone");
		}
	}
	
	////////////////////////////////////////////////////////////////////
	public override void OnInteract()
	{
		//play sound
		Script.fx.spawnFXOnActor( "sfx_stone_lion_head_puzzle_rotate", string.Format("ch3_dur_lion0{0}", statueNumber), false);
		// Checked before the state advances: if the statue was correct, turning it moves it away,
		// so the glow goes off at once rather than after the animation.
		if ( isCorrectPosition() ) {
			lionLightEffect.SetActive(false);
		}
		switch(_rotationState){
			case 1: 
				// Each case plays "rotate_" plus the current state before advancing, e.g. state 3
				// plays rotate_3 and wraps back to 1.
				animator.PlayAnimation("rotate_"+_rotationState, true);
				_rotationState = 2; 
				break;		
			case 2:
				animator.PlayAnimation("rotate_"+_rotationState, true);
				_rotationState = 3; 
				break;
			case 3: 
				animator.PlayAnimation("rotate_"+_rotationState, true);
				_rotationState = 1; 
				break;
			default:
				break;
		}			
		// The new light state is computed now but applied after one second, once the rotation
		// animation has had time to play.
		Game.DoCoroutine(lionLightEffectEnabled(checkLightEffectEnabled()));
		// The solution check starts now, but it waits for the given delay only after it has found
		// all statues correct.
		Game.DoCoroutine(checkPuzzleSolution(1.0f));//wait rotation then check solution
	}

	////////////////////////////////////////////////////////////////////
	public bool isCorrectPosition() {
		// Correct only when the current state equals the configured LION_OK_STATE.
		if(_rotationState == LION_OK_STATE){
			return true;
		}
		return false;
	}

	////////////////////////////////////////////////////////////////////
	private bool checkLightEffectEnabled() {
		// The glow needs both the correct rotation and quest state 1, so it never shows after the
		// puzzle is finished.
		if(isCorrectPosition() && Script.quest.getQuestHelperState("ch3_dur_puzzle_finished")==1){
			return true;
		}
		return false;
	}

	////////////////////////////////////////////////////////////////////
	public IEnumerator lionLightEffectEnabled(bool enabled) {//need wait due to rotation animation
		// The one second wait keeps the light change in step with the rotation animation.
		yield return new WaitForSeconds(1f);
		lionLightEffect.SetActive(enabled);
	}

	////////////////////////////////////////////////////////////////////
	private IEnumerator checkPuzzleSolution(float delay) {
		// Starts true and ANDs in each non-null statue, so an array with no non-null entries
		// counts as solved.
		bool allCorrect = true;
		for(int i = 0; i< allStatues.Length; i++){
			if(allStatues[i] == null){
				continue;
			}
			allCorrect = allCorrect && allStatues[i].isCorrectPosition();
		}
		if(allCorrect){
			// Player movement, controls and cutscene skip are all stopped before the delay, so
			// nothing can interrupt the finishing sequence.
			Game.player.StopMovement ();
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			yield return new WaitForSeconds(delay);
			// Outside the dreamworld the player is switched to the "spirit" form first, with an
			// extra one second wait.
			if ( !ScriptShadows.is_dreamworld() )
			{
				ScriptShadows.switch_to_player( "spirit" );
				yield return new WaitForSeconds( 1f);				
			}
			// The listed statues are made non-interactable so the solved arrangement cannot be
			// changed.
			Script.obj.makeInteractable("ch3_dur_lion01", false);
			Script.obj.makeInteractable("ch3_dur_lion02", false);
			Script.obj.makeInteractable("ch3_dur_lion03", false);
			Script.obj.makeInteractable("ch3_dur_lion05", false);
			// The state is only written if it is not already 2.
			if(Script.quest.getQuestHelperState("ch3_dur_puzzle_finished")!=2){
				Script.quest.setQuestHelperState("ch3_dur_puzzle_finished", 2);
			}

			Script.camera.cameraTransition( "ch3_dur_puzzle_camera_helper", 1f, 3f, 1f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect );
			yield return new WaitForSeconds(1.5f);

			// The soulstone is enabled and rises with a finish effect, 1.5 seconds after the
			// camera starts moving to the puzzle.
			Script.fx.spawnFXOnActor( "fx_puzzle_finish_spawner", "ch3_dur_soulstone", false);
			Script.actor.enableActor( true, "ch3_dur_soulstone");			
			Script.cutscene.playObjectAnimation ("ch3_dur_soulstone", "rise", true);

			for(int i = 0; i< allStatues.Length; i++){
				if(allStatues[i] == null){
					continue;
				}
				// Every linked statue schedules its glow off, each after its own one second delay.
				Game.DoCoroutine(allStatues[i].lionLightEffectEnabled(false));
			}
			yield return new WaitForSeconds(2f);
			// Skip and controls are restored two seconds after the reveal.
			ScriptShadows.enable_cutscene_skip();
			ScriptShadows.enable_controls();
		}
	}

	////////////////////////////////////////////////////////////////////
	public override void OnHit(float damage)
	{
	}

	////////////////////////////////////////////////////////////////////
	public override void OnDeath()
	{
	}
}
