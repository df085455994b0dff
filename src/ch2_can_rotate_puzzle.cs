/*
 * Overrides the rotating-circle puzzle's completion check for the canyon puzzle. After the
 * rotation time has passed, it tests the special runes on each circle according to that circle's
 * position. On the first success it marks this puzzle and the linked puzzles completed and plays
 * the hidden-wall opening sequence. On failure, every circle is made interactable again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch2_can_rotate_puzzle : rotating_circle_puzzle
{
	protected override IEnumerator CheckPuzzleCompleted()
	{
		// Waits out the rotation so positions are read after the circles have turned.
		yield return new WaitForSeconds(this.rotationTime);
		
		// A special rune with a non-null, non-empty rune string fails the check at position 0 or 1
		// on the UP circle, or at 2 or 3 on the LEFT or RIGHT circle. Circles in any other
		// position are not checked.
		bool allAtRightPlace = true;
		
		for (var i=0; i < this.all.Length;i++)
		{
			switch(this.all[i].position)
			{
			case MainCirclePosition.UP:
				for (int j=0; j < this.all[i].circleRunes.Count; j++)
				{
					if (this.all[i].circleRunes[j].special)
					{
						if (((this.all[i].circleRunes[j].currentPosition == 0)||(this.all[i].circleRunes[j].currentPosition == 1))&&(this.all[i].circleRunes[j].rune != null) && (this.all[i].circleRunes[j].rune != ""))
						{
							allAtRightPlace = false;
						}
					}
				}
				break;
			case MainCirclePosition.LEFT:
				for (int j=0; j < this.all[i].circleRunes.Count; j++)
				{
					if (this.all[i].circleRunes[j].special)
					{
						if (((this.all[i].circleRunes[j].currentPosition == 2)||(this.all[i].circleRunes[j].currentPosition == 3))&&(this.all[i].circleRunes[j].rune != null) && (this.all[i].circleRunes[j].rune != ""))
						{
							allAtRightPlace = false;
						}
					}
				}
				break;
			case MainCirclePosition.RIGHT:
				for (int j=0; j < this.all[i].circleRunes.Count; j++)
				{
					if (this.all[i].circleRunes[j].special)
					{
						if (((this.all[i].circleRunes[j].currentPosition == 2)||(this.all[i].circleRunes[j].currentPosition == 3))&&(this.all[i].circleRunes[j].rune != null) && (this.all[i].circleRunes[j].rune != ""))
						{
							allAtRightPlace = false;
						}
					}
				}
				break;
			}
		}
		
		// m_completed keeps the door sequence to a single run even if the check passes again.
		if (allAtRightPlace == true && this.m_completed == false)
		{
			this.m_completed = true;
			
			for (int i=0; i < this.others.Length; i++)
			{
				this.others[i].Completed = true;
			}
			Game.DoCoroutine(openDoor(0f));
		} else {
			for (var i=0; i < this.all.Length;i++)
			{
				Script.obj.makeInteractable(this.all[i].ObjectCntrl, true);
			}
		}
	}
	
	/// <summary>
	/// Controls stay disabled from just after the stinger until 3.5 s after the wall animation
	/// starts, and the autosave runs only after they return.
	/// </summary>
	private IEnumerator openDoor(float delay)
	{
		ScriptShadows.disable_puzzle_screen (true);
		yield return new WaitForSeconds(delay);
		Script.fx.spawnFX ("sfx_reward_stinger","sfx_reward_stinger",false);
		yield return new WaitForSeconds(1.0f);
		Game.player.StopMovement(false);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		
		Script.obj.makeInteractable ("ch2_oa_secret_chest",true);
		
		Script.camera.cameraTransition ("ch2_canyon_hidden_wall", 1.0f, 2.5f, 1.0f, 0.0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1.2f);
		Script.playHelperAnimation ("ch2_canyon_hidden_wall","down");
		Script.fx.spawnFX ("sfx_wall_stone_slideout","ch2_canyon_hidden_wall",false);
		Script.fx.spawnFX ("fx_dust_canyon_wall","ch2_canyon_hidden_wall",false);
		yield return new WaitForSeconds(3.5f);
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_controls();
		ScriptShadows.autosave(false);
	}
}
