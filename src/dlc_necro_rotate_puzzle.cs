/*
 * Win check for the necropolis circle puzzle, which replaces the base class's check. After waiting
 * rotationTime seconds, it walks every main circle and tests each special rune that has a
 * non-empty rune name against the rules for that circle's current position. Ordinary runes and
 * special runes with no name are never tested. Circles in a position other than UP, LEFT or RIGHT
 * are not checked. On the first full success it freezes the other circles and runs openPortal,
 * which plays the portal cutscene and advances the quest. Otherwise it unlocks every circle's
 * control object so the player can rotate again.
 */
using UnityEngine;
using System.Collections;

//foot typename="dlc_necro_rotate_puzzle" guid="393616e1-0cf6-4aaa-907a-61b77120412e"
public class dlc_necro_rotate_puzzle : rotating_circle_puzzle
{
    //foot region="Rotating circle puzzle caller" begin
    protected override IEnumerator CheckPuzzleCompleted()
    {
        // Waits so the check reads the positions left by the rotation that triggered it.
        yield return new WaitForSeconds(rotationTime);

        // Set to false by any failing rune and never set back to true.
        bool allAtRightPlace = true;

        // A break in the rune loops below only leaves that circle's rune loop. The remaining
        // circles are still visited, but the result stays false.
        for (int iMove = 0; iMove < all.Length; ++iMove)                //iterate over the main circles
        {
            switch (all[iMove].position)                  //check the main circle position
            {
                // Blue circle rules: RUNE_6 must face FORWARD, and no named rune may sit at LEFT.
                // Other runes may take any other position.
                case rotating_circle_puzzle.MainCirclePosition.UP:    //blue circle
                    for (int i = 0; i < all[iMove].circleRunes.Count; i++)
                    {
                        if (all[iMove].circleRunes[i].special)          //special circle
                        {
                            if (!string.IsNullOrEmpty(all[iMove].circleRunes[i].rune))     //runic circle
                            {
                                if (all[iMove].circleRunes[i].rune == "RUNE_6")    //rune 6
                                {
                                    if (all[iMove].circleRunes[i].currentPosition != (int)rotating_circle_puzzle.RunePosition.FORWARD)     //incorrect position
                                    {
                                        allAtRightPlace = false;
                                        break;
                                    }
                                }

                                // Also applies to RUNE_6, though it has already failed unless it
                                // faces FORWARD.
                                if (all[iMove].circleRunes[i].currentPosition == (int)rotating_circle_puzzle.RunePosition.LEFT)
                                {
                                    allAtRightPlace = false;
                                    break;
                                }
                            }
                        }
                    }
                    break;

                // Red circle rules: no named rune may sit at RIGHT or LEFT. RUNE_2 and RUNE_7 must
                // be DOWN, and RUNE_4 and RUNE_5 must be FORWARD. For example, RUNE_2 at DOWN
                // passes, while RUNE_4 at DOWN fails.
                case rotating_circle_puzzle.MainCirclePosition.LEFT:        //red circle
                    for (int i = 0; i < all[iMove].circleRunes.Count; i++)
                    {
                        if (all[iMove].circleRunes[i].special)              //special circle
                        {
                            if (!string.IsNullOrEmpty(all[iMove].circleRunes[i].rune))     //runic circle
                            {
                                // Checked first, so the rune-specific rules below only ever see
                                // the positions that remain.
                                if (all[iMove].circleRunes[i].currentPosition == (int)rotating_circle_puzzle.RunePosition.RIGHT ||
                                    all[iMove].circleRunes[i].currentPosition == (int)rotating_circle_puzzle.RunePosition.LEFT)      //no rotation allowed
                                {
                                    allAtRightPlace = false;
                                    break;
                                }
                                //check specified runes' positions
                                else if (all[iMove].circleRunes[i].rune == "RUNE_2" ||
                                   all[iMove].circleRunes[i].rune == "RUNE_7")
                                {
                                    if (all[iMove].circleRunes[i].currentPosition != (int)rotating_circle_puzzle.RunePosition.DOWN)   //incorrect position
                                    {
                                        allAtRightPlace = false;
                                        break;
                                    }
                                }
                                else if (all[iMove].circleRunes[i].rune == "RUNE_4" ||
                                  all[iMove].circleRunes[i].rune == "RUNE_5")
                                {
                                    if (all[iMove].circleRunes[i].currentPosition != (int)rotating_circle_puzzle.RunePosition.FORWARD)   //incorrect position
                                    {
                                        allAtRightPlace = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    break;

                // Green circle rules mirror the red circle with different positions: DOWN and LEFT
                // are forbidden, RUNE_2 and RUNE_7 must be RIGHT, and RUNE_4 and RUNE_5 must be
                // FORWARD.
                case rotating_circle_puzzle.MainCirclePosition.RIGHT:       //green circle
                    for (int i = 0; i < all[iMove].circleRunes.Count; i++)
                    {
                        if (all[iMove].circleRunes[i].special)              //special circle
                        {
                            if (!string.IsNullOrEmpty(all[iMove].circleRunes[i].rune))     //runic circle
                            {
                                if (all[iMove].circleRunes[i].currentPosition == (int)rotating_circle_puzzle.RunePosition.DOWN ||
                                    all[iMove].circleRunes[i].currentPosition == (int)rotating_circle_puzzle.RunePosition.LEFT)      //no rotation allowed
                                {
                                    allAtRightPlace = false;
                                    break;
                                }
                                //check specified runes' positions
                                else if (all[iMove].circleRunes[i].rune == "RUNE_2" ||
                                   all[iMove].circleRunes[i].rune == "RUNE_7")
                                {
                                    if (all[iMove].circleRunes[i].currentPosition != (int)rotating_circle_puzzle.RunePosition.RIGHT)   //incorrect position
                                    {
                                        allAtRightPlace = false;
                                        break;
                                    }
                                }
                                else if (all[iMove].circleRunes[i].rune == "RUNE_4" ||
                                  all[iMove].circleRunes[i].rune == "RUNE_5")
                                {
                                    if (all[iMove].circleRunes[i].currentPosition != (int)rotating_circle_puzzle.RunePosition.FORWARD)   //incorrect position
                                    {
                                        allAtRightPlace = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        // m_completed guards the portal cutscene so it starts once per instance.
        if (allAtRightPlace && !m_completed)    //only a single cutscene needed at the end!
        {
            m_completed = true;
            foreach (var other in others)
            {
                // Sets Completed on each linked puzzle circle in others.
                other.Completed = true; //stop other puzzle circle updates and player movement
            }

            Game.DoCoroutine(openPortal(0.5f));     //the portal opens and let's teleport!
        }
        else
        {
            //allow circle_control game objects to be activated!
            for (int index = 0; index < all.Length; ++index)
            {
                // Reached on a failed check, and also when the check succeeds after m_completed is
                // already set.
                Script.obj.makeInteractable(all[index].ObjectCntrl, true);
            }
        }
    }

    /// <summary>
    /// Portal cutscene after the puzzle is solved. The done helper is set before the first wait, so
    /// it is recorded even if the cutscene is interrupted. Controls and cutscene skip stay off from
    /// the camera move until the portal actor is enabled, and the quest reaches 11 before the
    /// autosave.
    /// </summary>
    IEnumerator openPortal(float delay)
    {
        ScriptShadows.disable_puzzle_screen(true);
        Script.quest.setQuestHelperState("dlc_necro_puzzle_done", 2);

        yield return new WaitForSeconds(delay);

        Script.fx.spawnFX("sfx_reward_stinger", "sfx_reward_stinger");

        yield return new WaitForSeconds(1.0f);

        // The player is stopped before the controls are locked, so no movement carries on into the
        // cutscene.
        Game.player.StopMovement(false);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

        // camera to the portalhelper
        Script.camera.cameraTransition("dlc_necro_portal_puzzle_helper", 1.0f, 2.5f, 1.0f, 0.0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1.2f);

        Script.fx.spawnFX("fx_portal_init_spawner", "dlc_necro_portal_puzzle_helper");
        yield return new WaitForSeconds(0.3f);

        // Spawned 0.3 s after the init effect on the same helper.
        Script.fx.spawnFX("fx_portal_spawner", "dlc_necro_portal_puzzle_helper", "fx_boss_portal");

        yield return CutsceneWait.WaitForSeconds(3.0f);

        //the boss level 2 portal opens!
        Script.actor.enableActor(true, "dlc_necro_travelpoint_puzzle_portal");
        // State 11 is below 13, so the portal's first use leads to the boss fight.
        Script.quest.setQuestState("necrophage_curse_4_201", 11);
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_controls();
        ScriptShadows.autosave(false);
    }
    //foot region="Rotating circle puzzle caller" end
}
