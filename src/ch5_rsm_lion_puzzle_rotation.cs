/*
 * Drives one stone lion of a rotation puzzle. Each interaction moves the statue through three
 * rotation states, and the statue is correct when its state equals LION_OK_STATE. After every
 * turn, the statue checks all statues in allStatues. Once every one is correct, it plays a
 * sequence with controls locked that opens the gate, turns off the lights and unlocks the chest.
 * The light effect shows only on a correct statue while the finished helper state is 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch5_rsm_lion_puzzle_rotation : ObjectScript
{
	[Tooltip("which rotation is OK for puzzle, rotation animation must rotate 360deg\nLION_OK_STATE = 2 means 1st rotation is OK for puzzle")]
	public int LION_OK_STATE = 2;
	public ch5_rsm_lion_puzzle_rotation[] allStatues;
	public GameObject lionLightEffect;
	public int statueNumber;
	private ObjectAnimator _animator;
	private int _rotationState = 1;
	public override void Awake()
	{
		base.Awake();
		_animator = this.gameObject.GetComponent<ObjectAnimator>();
	}
	
	public override void Start()
	{
		base.Start();
		if(checkLightEffectEnabled())
		{
			lionLightEffect.SetActive(true);
		}
		else
		{
			lionLightEffect.SetActive(false);
		}
	}
	
	public override void OnInteract()
	{
		// The effect target name is built from statueNumber, so 3 gives ch5_rsm_lion03.
		Script.fx.spawnFXOnActor("sfx_stone_lion_head_puzzle_rotate", string.Format("ch5_rsm_lion0{0}", statueNumber));
		
		// This is checked before the state advances, so a statue leaving its correct position
		// loses its light at once.
		if(isCorrectPosition())
		{
			lionLightEffect.SetActive(false);
		}
		
		switch(_rotationState)
		{
			case 1:
			{
				_animator.PlayAnimation("rotate_" + _rotationState, true);
				_rotationState = 2;
				break;
			}
			case 2:
			{
				_animator.PlayAnimation("rotate_" + _rotationState, true);
				_rotationState = 3;
				break;
			}
			case 3:
			{
				_animator.PlayAnimation("rotate_" + _rotationState, true);
				_rotationState = 1;
				break;
			}
			default:
				break;
		}
		
		// The light flag is computed now, after the state change, but applied one second later.
		// For example, with LION_OK_STATE 2, a turn from state 1 to 2 makes the statue correct.
		Game.DoCoroutine(lionLightEffectEnabled(this.checkLightEffectEnabled()));
		Game.DoCoroutine(checkPuzzleSolution(1f));
	}
	
	public bool isCorrectPosition()
	{
		if(_rotationState == LION_OK_STATE)
		{
			return true;
		}
		
		return false;
	}
	
	private bool checkLightEffectEnabled()
	{
		if(isCorrectPosition() && Script.quest.getQuestHelperState("ch5_rsm_puzzle_finished") == 1)
		{
			return true;
		}
				
		return false;
	}
	
	public IEnumerator lionLightEffectEnabled(bool enabled)
	{
		yield return new WaitForSeconds(1f);
		lionLightEffect.SetActive(enabled);
	}
	
	private IEnumerator checkPuzzleSolution(float delay)
	{
		bool allCorrect = true;
		
		
		for(int i = 0; i < allStatues.Length; i++)
		{
			// Missing statues are skipped, so an empty or all-null array counts as solved.
			if(allStatues[i] == null)
			{
				continue;
			}
			allCorrect = allCorrect && allStatues[i].isCorrectPosition();
		}
		
		if(allCorrect)
		{
			Game.player.StopMovement();
			
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			
			// Correctness was read before this delay, at the moment of the turn.
			yield return new WaitForSeconds(delay);
			Script.obj.makeInteractable("ch5_rsm_lion01", false);
			Script.obj.makeInteractable("ch5_rsm_lion02", false);
			Script.obj.makeInteractable("ch5_rsm_lion03", false);
			Script.obj.makeInteractable("ch5_rsm_lion04", false);
			
			// Setting the state to 2 also ends the light condition, which needs helper state 1.
			if (Script.quest.getQuestHelperState ("ch5_rsm_puzzle_finished") != 2) 
			{
				Script.quest.setQuestHelperState ("ch5_rsm_puzzle_finished", 2);
			}
			
			Script.camera.cameraTransition("ch5_rsm_puzzle_camera_helper", 1f, 3f, 1f, 0.1f, true, false, true);
			
			Script.fx.spawnFX("fx_puzzle_finish_spawner", "ch5_rsm_puzzle_camera_helper");
			
			yield return new WaitForSeconds(1.5f);
			
			
			Script.cutscene.playObjectAnimation("lion_gate", "open", true);
			
			Script.fx.spawnFX("sfx_stone_slideout_wall_spawner", "ch5_rsm_puzzle_camera_helper");
						
			for(int n=0; n < allStatues.Length; n++)
			{
				if(allStatues[n] == null)
				{
					continue;
				}
				Game.DoCoroutine(allStatues[n].lionLightEffectEnabled(false));
			}
			
			yield return new WaitForSeconds(2f);
			
			// Controls and cutscene skip come back only after the chest is unlocked, at the end of
			// the sequence.
			Script.obj.makeInteractable("lion_chest", true);
			
			ScriptShadows.enable_cutscene_skip();
			
			ScriptShadows.enable_controls();
		}
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
}
