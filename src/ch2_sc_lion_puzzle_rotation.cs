/*
 * Drives each rotating lion statue of the puzzle. statueNumber picks its quest helpers:
 * ch2_lion0N_pos holds the facing, 1 to 3, and ch2_lion0Navalaible acts as a lock. Interacting
 * while unlocked locks the statue, plays rotate_<state> and steps the facing 1→2→3→1. After one
 * second it sets the light to match and runs the shared solution check. If the puzzle is not
 * solved, that check unlocks the statue again; if it is, it locks all five and reveals the main
 * crystal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch2_sc_lion_puzzle_rotation : ObjectScript 
{
	public GameObject lionLightEffect;
	[Tooltip("LionStatue No.")]	
	public int statueNumber;
	/// <summary>
	/// Compared with the facing before rotation to turn the light off, and with the facing after
	/// rotation to turn it on. With the default 2, the light is on only while the helper reads 2.
	/// </summary>
	[Tooltip("which rotation is OK for puzzle, rotation animation must rotate 360deg\nLION_OK_STATE = 2 means 1st rotation is OK for puzzle")]	
	public int LION_OK_STATE = 2;
	[Tooltip("QuestHelper name for this particular lion statue, e.g. ch2_lion03_pos")]	
	string LION_QUEST_HELPER_STATE = "ch2_lion03_pos";
	[Tooltip("if value == 1 player can rotate lion statue, e.g. ch2_lion03avalaible")]	
	string AVAILABLE_QUEST_STATE;
	const int CAN_ROTATE = 1;
	const int CANNOT_ROTATE = 2;
	ObjectAnimator animator;
				
	public override void Awake() 
	{
		base.Awake();
		animator = gameObject.GetComponent<ObjectAnimator> ();
		// Both names are rebuilt here, so the initializer above is replaced. statueNumber 3 gives
		// ch2_lion03avalaible and ch2_lion03_pos, and the pattern holds one digit after the 0.
		AVAILABLE_QUEST_STATE = "ch2_lion0" + statueNumber + "avalaible";
		LION_QUEST_HELPER_STATE = "ch2_lion0" + statueNumber + "_pos";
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

	public override void OnInteract () 
	{
		// Read before rotating, so this is the old facing, used both to pick the animation and to
		// turn the light off.
		int state = Script.quest.getQuestHelperState(LION_QUEST_HELPER_STATE);

		if(Script.quest.getQuestHelperState(AVAILABLE_QUEST_STATE) == 1)
		{
			Script.quest.setQuestHelperState(AVAILABLE_QUEST_STATE, 2);
			Script.fx.spawnFXOnActor("sfx_stone_lion_head_puzzle_rotate", "ch2_sc_lion0" + statueNumber);

			if( state == LION_OK_STATE)
			{
				lionLightEffect.SetActive(false);
			}

			switch (state) 
			{
				case 1:
					Script.obj.makeInteractable(gameObject.GetComponent<ObjectController>(), false);
					animator.PlayAnimation("rotate_" + state, true);
					Script.quest.setQuestHelperState(LION_QUEST_HELPER_STATE, 2);
				break;
				case 2:
					Script.obj.makeInteractable(gameObject.GetComponent<ObjectController>(), false);
					animator.PlayAnimation("rotate_" + state, true);
					Script.quest.setQuestHelperState(LION_QUEST_HELPER_STATE, 3);
				break;
				case 3:
					Script.obj.makeInteractable(gameObject.GetComponent<ObjectController>(), false);
					animator.PlayAnimation("rotate_" + state, true);
					Script.quest.setQuestHelperState(LION_QUEST_HELPER_STATE, 1);
				break;
			}
			// checkLightEffectEnabled runs now against the new facing; the coroutine applies that
			// result after 1 s, letting the rotation play first.
			Game.DoCoroutine(lionLightEffectEnabled(checkLightEffectEnabled()));
			Game.DoCoroutine(checkPuzzleSolution(1.0f));
		}
	}
	
	private bool checkLightEffectEnabled()
	{
		// A ch2_crystalmain_show value of 3 means the crystal was taken, after which no light
		// shows.
		if(Script.quest.getQuestHelperState(LION_QUEST_HELPER_STATE) == LION_OK_STATE && Script.quest.getQuestHelperState("ch2_crystalmain_show") < 3)
		{
			return true;
		}
		return false;
	}
	
	public IEnumerator lionLightEffectEnabled(bool enabled) 
	{
		yield return new WaitForSeconds(1.0f);
		lionLightEffect.SetActive(enabled);
	}
	
	IEnumerator checkPuzzleSolution(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if(Script.quest.getQuestHelperState("ch2_lion01_pos") == 3 && 
			Script.quest.getQuestHelperState("ch2_lion02_pos") == 3 && 
			Script.quest.getQuestHelperState("ch2_lion03_pos") == 2 && 
			Script.quest.getQuestHelperState("ch2_lion04_pos") == 2 && 
			Script.quest.getQuestHelperState("ch2_lion05_pos") == 3)
		{	
			Game.player.StopMovement (false);
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();

			if (!ScriptShadows.is_dreamworld())
			{
				ScriptShadows.switch_to_player("spirit", false);

				yield return new WaitForSeconds(1.0f);
			}

			ScriptShadows.disable_interaction("ch2_sc_lion01");
			ScriptShadows.disable_interaction("ch2_sc_lion02");
			ScriptShadows.disable_interaction("ch2_sc_lion03");
			ScriptShadows.disable_interaction("ch2_sc_lion05");
			ScriptShadows.disable_interaction("ch2_sc_lion04");
			
			Script.camera.cameraTransition("ch2_sc_crystalmain_helper", 1f, 1.5f, 1f, 1f, true, false, true);
			yield return new WaitForSeconds(1.0f);
			Script.fx.spawnFX("fx_maincrystal_appears", "ch2_sc_crystalmain_helper");
			yield return new WaitForSeconds(0.5f);
			ScriptShadows.show_object("ch2_sc_crystalmain");
			ScriptShadows.enable_interaction("ch2_sc_crystalmain");
			Script.quest.setQuestHelperState("ch2_crystalmain_show", 2);
			yield return new WaitForSeconds(2.0f);
			ScriptShadows.enable_cutscene_skip();
			ScriptShadows.enable_controls();
		}
		else
		{
			// Not solved: reopening the lock and making the statue interactable lets the player
			// rotate it again.
			Script.quest.setQuestHelperState(AVAILABLE_QUEST_STATE, 1);
			Script.obj.makeInteractable(GetComponent<ObjectController>(), true);
		}
	}
	
	public override void OnHit (float damage) { }
	public override void OnDeath() { }
}
