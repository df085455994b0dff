/*
 * Once the scorpion king is dead, entering this trigger with "ch2_sebekan_spawned" at 1 plays a
 * short reveal. Behind a fade, three sebekans spawn and walk to their marks while the camera
 * follows the mage. Control then returns, six more spawn at the exits and the game autosaves.
 */
using UnityEngine;
using System.Collections;

public class ch2_sc_sebekanbox : Trigger
{
    /// <summary>
    /// Passed to cameraFollowRaw as the distance setting while the camera follows the mage.
    /// </summary>
    public float sebekanCameraOffset = 10f;
    /// <summary>
    /// How long, in seconds, the camera stays on the mage before the fade back.
    /// </summary>
    public float sebekanCameraDuration = 3f;

    public override void Start()
    {
        base.Start ();
    }

    public void OnTriggerEnter(Collider col)
    {
        if (!IsPlayerTag(col))
            return;

        // Both conditions are needed: the spawn state must still be 1 and "ch2scorpionkingdead"
        // must be 2. Setting the spawn state to 2 makes the reveal happen once.
        if(Script.quest.getQuestHelperState("ch2_sebekan_spawned") == 1
            && Script.quest.getQuestHelperState("ch2scorpionkingdead") == 2)
        {
            Script.quest.setQuestHelperState("ch2_sebekan_spawned", 2);
            Game.DoCoroutine(addSebekans(0.5f)); 
        }
    }

    /// <summary>
    /// Timeline after `delay`: fade in for 0.2 s, spawns and moves, follow the mage for
    /// sebekanCameraDuration, fade for 0.7 s, camera back to the player, a 0.2 s fade, then
    /// controls return.
    /// </summary>
    IEnumerator addSebekans(float delay)
    {
        yield return new WaitForSeconds (delay);

        Game.player.StopMovement (false);
        ScriptShadows.disable_controls ();
        ScriptShadows.disable_cutscene_skip ();

        ScriptShadows.fade_in(0.2f, 1f);
        yield return new WaitForSeconds (0.2f);

        // Spawned while the screen is faded, so the player does not see them appear.
        Script.actor.spawner.spawn ("ch2_sc_sebekan_spawn_helper_1", "sebekan_mage", "sebekan_mage_1", 0, 1);
        Script.actor.spawner.spawn ("ch2_sc_sebekan_spawn_helper_2", "sebekan_warrior", "sebekan_warrior_1", 0, 1);
        Script.actor.spawner.spawn ("ch2_sc_sebekan_spawn_helper_3", "sebekan_warrior", "sebekan_warrior_2", 0, 1);

        // Occlusion is ignored so the three stay visible while the camera follows them.
        Script.actor.setIgnoreOcclusion ("sebekan_mage_1", true);
        Script.actor.setIgnoreOcclusion ("sebekan_warrior_1", true);
        Script.actor.setIgnoreOcclusion ("sebekan_warrior_2", true);

        Script.actor.moveActorTo (Script.actor.getActor ("sebekan_mage_1"), Script.getHelper ("ch2_sc_sebekan_spawn_helper_1_move").transform.position, null, true);
        Script.actor.moveActorTo (Script.actor.getActor ("sebekan_warrior_1"), Script.getHelper ("ch2_sc_sebekan_spawn_helper_2_move").transform.position, null, true);
        Script.actor.moveActorTo (Script.actor.getActor ("sebekan_warrior_2"), Script.getHelper ("ch2_sc_sebekan_spawn_helper_3_move").transform.position, null, true);

        ScriptShadows.fade_out(0.2f, 1f);
        Script.camera.cameraFollowRaw ("sebekan_mage_1", 1.5f, sebekanCameraOffset, 1.5f, 0f);
        yield return new WaitForSeconds (sebekanCameraDuration);

        ScriptShadows.fade_in(0.2f, 1f);
        yield return new WaitForSeconds (0.7f);

        // The camera goes back to the player behind the fade, before controls are enabled.
        Script.camera.cameraFollowPlayer();
        Script.camera.cameraReset ();
        ScriptShadows.fade_out(0.2f, 1f);
        yield return new WaitForSeconds (0.2f);

        ScriptShadows.enable_controls ();
        ScriptShadows.enable_cutscene_skip ();

        // These six spawn only after control returns, away from the revealed group.
        Script.actor.spawner.spawn ("ch2_sc_sebekan_spawn_exit_1", "sebekan_mage", "sebekan_mage_2", 0, 1);
        Script.actor.spawner.spawn ("ch2_sc_sebekan_spawn_exit_2", "sebekan_priest", "sebekan_priest_1", 0, 1);
        Script.actor.spawner.spawn ("ch2_sc_sebekan_spawn_exit_3", "sebekan_priest", "sebekan_priest_2", 0, 1);
        Script.actor.spawner.spawn ("ch2_sc_sebekan_spawn_exit_4", "sebekan_warrior", "sebekan_warrior_3", 0, 1);
        Script.actor.spawner.spawn ("ch2_sc_sebekan_spawn_exit_5", "sebekan_warrior", "sebekan_warrior_4", 0, 1);
        Script.actor.spawner.spawn ("ch2_sc_sebekan_spawn_exit_6", "sebekan_warrior", "sebekan_warrior_5", 0, 1);

        ScriptShadows.autosave(false);
    }
}
