/*
 * A floor button that opens a secret door once the budha helper states line up. Stepping on it
 * presses the button. If budhadoor is 1 and budhaA, budhaC, budhaE and budhaF hold 2, 4, 2 and 3,
 * OpenDoor plays a cutscene, locks those four objects and advances the quest states. Stepping off
 * raises the button again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class dvere01 : Trigger
{
    #region Methods

    #region Public Methods

    public void OnTriggerEnter(Collider col)
    {
        if(IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
        {
            // The button goes down on every player entry outside the dreamworld, whether or not
            // the door opens.
            Script.playHelperAnimation("floor_button", "down");

            if(Script.quest.getQuestHelperState("budhadoor") == 1 && Script.quest.getQuestHelperState("budhaA") == 2 &&
               Script.quest.getQuestHelperState("budhaC") == 4 && Script.quest.getQuestHelperState("budhaE") == 2 &&
               Script.quest.getQuestHelperState("budhaF") == 3)
            {
                Game.DoCoroutine(OpenDoor());
            }
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if(IsPlayerTag(col))
        {
            Script.playHelperAnimation("floor_button", "up");
        }
    }

    IEnumerator OpenDoor()
    {
        // Input stays blocked through the 0.5 + 1 + 3.5 seconds of the cutscene and is restored
        // before the autosave.
        Game.player.SetIgnoreInput(true);
        yield return new WaitForSeconds(0.5f);
        Script.camera.cameraTransition("dd_lowecrypts_helper", 1, 2.5f, 1, 0.01f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1);
        Script.playHelperAnimation("secretDoor", "open");
        ScriptShadows.disable_interaction("dd_budhaA");
        ScriptShadows.disable_interaction("dd_budhaC");
        ScriptShadows.disable_interaction("dd_budhaE");
        ScriptShadows.disable_interaction("dd_budhaF");
        Script.quest.setQuestState("main2_5", 6);
        Script.quest.setQuestHelperState("ch2secretdoor", 2);
        // Moving budhadoor to 2 makes the entry check fail from now on, so the door opens only
        // once.
        Script.quest.setQuestHelperState("budhadoor", 2);
        Script.quest.setQuestHelperState("c_travelpoint_lowercrypts", 2);
        yield return CutsceneWait.WaitForSeconds(3.5f);
        Game.player.SetIgnoreInput(false);
        ScriptShadows.autosave(false);

        if(ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.add_player_popup("#3959", 2f);
        }

        if(ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.add_player_popup("#3979", 2f);
        }

        // With archer enabled, only the first three checks can add popups. Otherwise, for example
        // with Kalig and eria enabled, they get #3959 and #3979, then #3996 and #3997.
        if(ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.add_player_popup("#3995", 2f);
        }
        else
        {
            if(ScriptShadows.is_enabled_player("Kalig"))
            {
                ScriptShadows.add_player_popup("#3996", 2f);
            }

            if(ScriptShadows.is_enabled_player("eria"))
            {
                ScriptShadows.add_player_popup("#3997", 2f);
            }

            if(ScriptShadows.is_enabled_player("archer"))
            {
                ScriptShadows.add_player_popup("#3998", 2f);
            }
        }
    }

    #endregion

    #endregion
}
