/*
 * A sword pickup that sets off a guard ambush. On load, a ti_swordbox state of 3 means the sword
 * is taken, so it stays hidden; otherwise the three exit guards are kept disabled. Interacting
 * while the state is 2 takes the sword, disables saving and runs PlayGuardCutscene. That cutscene
 * opens the gates, releases the guards, moves heirloom_side1_103 to 10 and turns saving back on.
 */
using UnityEngine;
using System.Collections;

public class ti_arashad_sword : ObjectScript
{
    #region Methods

    #region Public Methods

    public override void Start()
    {
        base.Start();

        // OnInteract writes 3, so reloading after the pickup keeps the sword gone and lets the
        // guards appear.
        if(Script.quest.getQuestHelperState("ti_swordbox") == 3)
        {
            Script.getHelper("arashad_sword").gameObject.SetActive(false);
            Script.obj.makeInteractable("ti_arashad_sword", false);
        }
        else
        {
            Script.actor.enableActor(false, "nemek_guard_exit_01");
            Script.actor.enableActor(false, "nemek_guard_exit_02");
            Script.actor.enableActor(false, "nemek_guard_exit_03");
        }
    }

    public override void OnHit(float damage)
    { }

    public override void OnDeath()
    { }

    public override void OnInteract()
    {
        if(Script.quest.getQuestHelperState("ti_swordbox") == 2)
        {
            Script.quest.setQuestHelperState("ti_swordbox", 3);
            Script.fx.spawnFXOnActor("sfx_item_pickup_arashad_sword", "ti_swordbox", false);
            Script.obj.makeInteractable("ti_swordbox", false);
            Script.obj.makeInteractable("ti_arashad_sword", false);
            Script.getHelper("arashad_sword").gameObject.SetActive(false);
            ScriptShadows.add_item("mainhand12", string.Empty, null, false);
            ScriptShadows.disable_save();
            // The 1.5 s delay is applied inside the coroutine through its argument.
            Script.CallCourutineWithDelay(PlayGuardCutscene(1.5f));
        }
    }

    /// <summary>
    /// Timeline from the start: at 1.5 s controls go off and the alarm sounds. At 2.5 s the camera
    /// moves to the travel point and its obstacle is removed. From 3.0 to 3.2 s the gates open and
    /// one guard joins every 0.1 s. At 6.2 s camera and controls return, at 7.2 s the quest states
    /// are set, and at 10.2 s saving is back on.
    /// </summary>
    public static IEnumerator PlayGuardCutscene(float delay)
    {
        yield return new WaitForSeconds(delay);
        Game.player.StopMovement(false);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        Script.fx.spawnFX("ti_fx_alarm_guards", "ti_fx_alarm_guards", false);
        yield return new WaitForSeconds(1);
        ScriptShadows.follow_actor("ti_travelpoint_mainfightguild");
        ScriptShadows.remove_obstacle("ti_travelpoint_obstacle");
        yield return new WaitForSeconds(0.5f);
        Script.playHelperAnimation("iron_gate_2_r", "open");
        Script.playHelperAnimation("iron_gate_2_l", "open");
        Script.fx.spawnFX("sfx_metal_door_open_1sec", "iron_gate_2", false);
        Script.actor.enableActor(true, "nemek_guard_exit_01");
        Script.actor.attackPlayer("nemek_guard_exit_01");
        Script.actor.setChaseRadius("nemek_guard_exit_01", 50, 30);
        yield return new WaitForSeconds(0.1f);
        Script.actor.enableActor(true, "nemek_guard_exit_02");
        Script.actor.attackPlayer("nemek_guard_exit_02");
        Script.actor.setChaseRadius("nemek_guard_exit_02", 50, 30);
        yield return new WaitForSeconds(0.1f);
        Script.actor.enableActor(true, "nemek_guard_exit_03");
        Script.actor.attackPlayer("nemek_guard_exit_03");
        Script.actor.setChaseRadius("nemek_guard_exit_03", 50, 30);
        Script.fx.spawnFX("sfx_fighters_appear_02", "sfx_fighters_appear_02", false);
        ScriptShadows.enable_interaction("ti_travelpoint_mainfightguild");
        Script.actor.setChaseRadius("nemek_guard_exit_02", 50, 30);
        Script.quest.setQuestHelperState("doorcutscene_done", 2);
        yield return new WaitForSeconds(3);
        Script.camera.cameraFollowPlayer();
        Script.camera.cameraReset(null);
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        yield return new WaitForSeconds(1);
        Script.quest.setQuestHelperState("quest_merchantguild", 19);
        // The cellar map start reads state 10 to keep the travel point open and the sword box
        // closed on later loads.
        Script.quest.setQuestState("heirloom_side1_103", 10);
        yield return new WaitForSeconds(3);
        ScriptShadows.enable_save();
    }
    #endregion

    #endregion
}
