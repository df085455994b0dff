/*
 * Plays a short scripted bark sequence the first time the player enters after side_moon_3_104 has
 * moved past state 1.
 */
using System.Collections;
using UnityEngine;

public class ch3_tay_barrow_enter : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (!IsPlayerTag(col))
        {
            return;
        }
        if (Script.quest.getQuestHelperState("ch3_barrow_bark") == 1 && Script.quest.getQuestState("side_moon_3_104") > 1)
        {
            // Setting the helper to 2 before the coroutine starts makes the condition above false
            // on every later entry, so the sequence runs once.
            Script.quest.setQuestHelperState("ch3_barrow_bark", 2);
            Game.DoCoroutine(ZaarBarks(0f));
        }
    }

    /// <summary>
    /// Stops the player and locks controls and cutscene skip, then shows two barks on the player.
    /// The 4-second wait outlasts the 2-second second bark; camera follow, camera reset and
    /// controls are restored afterwards.
    /// </summary>
    public IEnumerator ZaarBarks(float delay)
    {
        yield return new WaitForSeconds(delay);
        Game.player.StopMovement();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        yield return new WaitForSeconds(0.5f);
        Script.showBark(Game.player, 11059, 1.5f);
        yield return new WaitForSeconds(1.5f);
        Script.showBark(Game.player, 11060, 2f);
        yield return new WaitForSeconds(4f);
        Script.camera.cameraFollowPlayer();
        Script.camera.cameraReset();
        yield return new WaitForSeconds(0.5f);
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_controls();
    }
}
