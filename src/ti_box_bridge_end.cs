/*
 * Shuts the player in when they reach the end of the bridge. The first entry with
 * heirloom_side1_103 at 7 or below sets it to 8, freezes the player and locks the fight guild
 * travel point. playCameraTransition then shows the main door closing and locking, gives control
 * back, sets quest states and shows a popup line.
 */
using System.Collections;
using UnityEngine;

public class ti_box_bridge_end : Trigger
{
    #region Methods

    #region Public Methods

    public void OnTriggerEnter(UnityEngine.Collider col)
    {
        if(!IsPlayerTag(col))
        {
            return;
        }

        if(Script.quest.getQuestState("heirloom_side1_103") <= 7)
        {
            Script.quest.setQuestState("heirloom_side1_103", 8);

            // In the dreamworld, switch_to_player is called for each enabled character in turn:
            // Kalig, then eria, then archer.
            if(ScriptShadows.is_dreamworld())
            {
                Game.player.StopMovement(false);
                ScriptShadows.disable_controls();
                ScriptShadows.disable_cutscene_skip();

                if(ScriptShadows.is_enabled_player("Kalig"))
                {
                    ScriptShadows.switch_to_player("Kalig", false);
                }

                if(ScriptShadows.is_enabled_player("eria"))
                {
                    ScriptShadows.switch_to_player("eria", false);
                }

                if(ScriptShadows.is_enabled_player("archer"))
                {
                    ScriptShadows.switch_to_player("archer", false);
                }
            }
            else
            {
                Game.player.StopMovement(false);
                ScriptShadows.disable_controls();
                ScriptShadows.disable_cutscene_skip();
            }

            Script.CallCourutineWithDelay(playCameraTransition(0.5f));
            Script.obj.makeInteractable("ti_travelpoint_fightguild", false);
        }
    }

    /// <summary>
    /// Starts a GAME_BLACK_GAME fade on the shared fader, with both timing arguments at 1f.
    /// </summary>
    public static void FadeToGame()
    {
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1f, 1f, null, null);
    }

    /// <summary>
    /// Timeline from entry: at 0.5 s the camera moves to the travel point and at 1.8 s the door
    /// closes. At 2.8 s the lock effect plays, at 4.6 s camera and controls return, and at 5.6 s
    /// the quests and popup follow.
    /// </summary>
    public IEnumerator playCameraTransition(float delay)
    {
        yield return new WaitForSeconds(delay);
        ScriptShadows.follow_actor("ti_travelpoint_fightguild");
        yield return new WaitForSeconds(1.3f);
        // GetComponents reads only the main_door object itself, so animators on its children are
        // not closed.
        ObjectAnimator[] animators = Game.Instance.GetHelper("main_door").GetComponents<ObjectAnimator>();

        foreach(ObjectAnimator animator in animators)
        {
            animator.PlayAnimation("close", true);
        }

        Script.fx.spawnFX("fx_double_door_open_fast", "main_door", false);
        yield return new WaitForSeconds(1);
        Script.fx.spawnFX("ti_fx_door_locking", "ti_fx_door_locking", false);
        Script.quest.setQuestHelperState("ch1_gos_dooravalaible", 1);
        yield return new WaitForSeconds(1.8f);
        Script.camera.cameraFollowPlayer();
        Script.camera.cameraReset(null);
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_controls();
        yield return new WaitForSeconds(1);
        Script.quest.setQuestState("heirloom_side1_103", 8);

        if(ScriptShadows.is_enabled_player("Kalig"))
        {
            Script.quest.setQuestState("main1_4A", 7);
        }

        if(ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.add_player_popup("#3600", 3f);
        }

        if(ScriptShadows.is_player("eria"))
        {
            ScriptShadows.add_player_popup("#3601", 3f);
        }

        if(ScriptShadows.is_player("archer"))
        {
            ScriptShadows.add_player_popup("#3602", 3f);
        }
    }
    #endregion

    #endregion
}
