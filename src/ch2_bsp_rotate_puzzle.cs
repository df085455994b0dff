/*
 * Overrides the rotating circle puzzle's completion check. After rotationTime it checks each
 * special rune with a non-empty rune name on every circle and fails if its currentPosition is
 * forbidden for that circle's side. On success it marks this puzzle and the others as completed
 * and runs openDoor, a cutscene that sets ch2kog_entrance_puzzle to 2 and opens the Kogogaak door
 * and travel point. On failure every circle's object is made interactable again.
 */
using UnityEngine;
using System.Collections;
public class ch2_bsp_rotate_puzzle : rotating_circle_puzzle
{
	protected override IEnumerator CheckPuzzleCompleted()
	{
		yield return new WaitForSeconds(rotationTime);
		// Starts true and any misplaced rune clears it; circles whose position is not UP, LEFT or
		// RIGHT go unchecked, and a circle with no qualifying runes passes.
		bool allAtRightPlace = true;
		for (int circle = 0; circle < all.Length; circle++)
		{
			switch (all[circle].position)
			{
				case MainCirclePosition.UP:
				{
					for (int i = 0; i < all[circle].circleRunes.Count; i++)
					{
						if (all[circle].circleRunes[i].special && !string.IsNullOrEmpty(all[circle].circleRunes[i].rune))
						{
							// On the UP circle positions 0 to 3 fail, so only 4 or higher passes.
							if (all[circle].circleRunes[i].currentPosition == 0 || all[circle].circleRunes[i].currentPosition == 1 || all[circle].circleRunes[i].currentPosition == 2 || all[circle].circleRunes[i].currentPosition == 3)
							{
								allAtRightPlace = false;
							}
						}
					}
					break;
				}
				case MainCirclePosition.LEFT:
				{
					for (int i = 0; (i < all[circle].circleRunes.Count); i += 1)
					{
						if ((all[circle].circleRunes[i].special && !(string.IsNullOrEmpty(all[circle].circleRunes[i].rune))))
						{
							// On the LEFT circle positions 0 and 3 fail; e.g. a rune at 1 or 2
							// passes.
							if ((((all[circle].circleRunes[i].currentPosition == 0 || all[circle].circleRunes[i].currentPosition == 3))))
							{
								allAtRightPlace = false;
							}
						}
					}
					break;
				}
				case MainCirclePosition.RIGHT:
				{
					for (int i = 0; i < all[circle].circleRunes.Count; i++)
					{
						if (all[circle].circleRunes[i].special && !string.IsNullOrEmpty(all[circle].circleRunes[i].rune))
						{
							// On the RIGHT circle positions 0 and 2 fail, while 1 and 3 pass.
							if (all[circle].circleRunes[i].currentPosition == 0 || all[circle].circleRunes[i].currentPosition == 2)
							{
								allAtRightPlace = false;
							}
						}
					}
					break;
				}
			}
		}
		// m_completed stops openDoor from running twice; once completed, a later all-correct check
		// falls to the else branch and only re-enables the circles.
		if (allAtRightPlace && !m_completed)
		{
			m_completed = true;
			for (int i = 0; i < others.Length; i++)
			{
				others[i].Completed = true;
			}
			Game.DoCoroutine(openDoor(0));
		}
		else
		{
			// Circles are made interactable again so the player can rotate them for another try.
			for (int i = 0; i < all.Length; i++)
			{
				Script.obj.makeInteractable(all[i].ObjectCntrl,true);
			}
		}
	}
	
	IEnumerator openDoor(float delay)
	{
		ScriptShadows.disable_puzzle_screen(true);
		// State 2 is what lets the map script's OnEnter leave the Kogogaak travel point
		// interactable on later visits.
		Script.quest.setQuestHelperState("ch2kog_entrance_puzzle",2);
		yield return new WaitForSeconds(delay);
		Script.fx.spawnFX("sfx_reward_stinger","sfx_reward_stinger",false);
		yield return new WaitForSeconds(1f);
		// Movement is stopped before controls are disabled, and cutscene skipping stays off until
		// the door sequence ends.
		Game.player.StopMovement(false);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		Script.camera.cameraTransition("ch2_bsp_kog_entrance_helper",1f,2.5f,1f,0f,true,false,true,IsometricCamera.TransitionMode.Default,IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1.2f);
		Script.playHelperAnimation("ch2_bsp_kog_door","open");
		Script.fx.spawnFX("fx_kog_gate_open_spawner","ch2_bsp_kog_door_fx_helper",false);
		yield return new WaitForSeconds(3.5f);
		// The travel point opens only after the door animation wait; the autosave comes last,
		// after controls return.
		Script.obj.makeInteractable("ch2_bsp_travelpoint_kogogaak",true);
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_controls();
		ScriptShadows.autosave(false);
	}
}
