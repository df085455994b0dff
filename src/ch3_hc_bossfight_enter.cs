/*
 * Player-entry trigger that starts the wasp queen boss fight once. StartBossfight checks
 * bossfightStarted and runs BossfightStart through Game.DoCoroutine, then sets the flag, so later
 * entries or calls return early. The coroutine locks saving, controls and cutscene skip, then pins
 * the queen to the elevator helper. It plays the intro, entry block and root animations with a
 * camera move. After 6 s it releases her, raises three arena obstacles, makes her hostile and
 * restores skip and controls. Saving stays disabled when the coroutine ends.
 */
using System.Collections;
using UnityEngine;

public class ch3_hc_bossfight_enter : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (!base.IsPlayerTag(col))
        {
            return;
        }
        this.StartBossfight();
    }

    public void StartBossfight()
    {
        if (this.bossfightStarted)
        {
            return;
        }
        Game.DoCoroutine(this.BossfightStart(0.5f));
        this.bossfightStarted = true;
    }

    private IEnumerator BossfightStart(float delay)
    {
        ScriptShadows.disable_save();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.switch_to_main_char();
        Script.actor.addImunity("bossfight_destroy_wall", Actor.ImmunityType.Damage);
        ScriptShadows.disable_interaction("bossfight_destroy_wall");
        Helper elevator = Script.getHelper("wasp_queen_elevator");
        AIController queen = Script.actor.getActor("wasp_queen") as AIController;
        Transform prevParent = queen.transform.parent;
        // Pinning plus copying position and rotation snaps the queen onto the elevator at once.
        // Clearing canMove and canTurn keeps her AI from leaving it during the intro.
        queen.PinTo(elevator.transform, false, AIController.PinType.PositionRotation);
        queen.transform.position = elevator.transform.position;
        queen.transform.rotation = elevator.transform.rotation;
        queen.canMove = false;
        queen.canTurn = false;
        Script.playHelperAnimation("wasp_queen_intro", "intro");
        Script.playHelperAnimation("boss_entry_block_1", "open");
        Script.playHelperAnimation("boss_entry_block_2", "open");
        Script.playHelperAnimation("boss_entry_block_3", "open");
        Script.playHelperAnimation("boss_entry_block_4", "open");
        Script.playHelperAnimation("boss_entry_block_5", "open");
        Script.playHelperAnimation("boss_entry_block_6", "open");
        Script.fx.spawnFX("fx_spawner_bf_roots_appear", "bossfight_obstacle_1", false);
        // The close trigger is skipped when the helper has no Animator.
        Animator roots = (Script.getHelper("roots_anim_wasp_queen_helper_1")).GetComponent<Animator>();
        if (roots)
        {
            roots.SetTrigger("close");
        }
        Script.camera.cameraTransition("bossfight_wasp_queen_intro_look", 2.5f, 2.5f, 1f, 0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        FX appear = Script.fx.spawnFX("fx_spawner_bf_queen_appear", "wasp_queen_elevator", true);
        yield return new WaitForSeconds(6f);
        MusicPlayer.Play("bossfight_wasp");
        queen.PinTo(null, true, AIController.PinType.Position);
        queen.canMove = true;
        queen.canTurn = true;
        Script.actor.setNavMeshObstacleEnabled("bossfight_obstacle_1", true);
        Script.actor.setNavMeshObstacleEnabled("bossfight_obstacle_2", true);
        Script.actor.setNavMeshObstacleEnabled("bossfight_obstacle_3", true);
        Script.actor.makeHostile("wasp_queen", true);
        // Resets the static wasp counter on ch3_hc_wasp_queen so the count starts from zero for
        // this fight.
        ch3_hc_wasp_queen.spawnedWasps = 0;
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_controls();
        yield break;
    }

    protected bool bossfightStarted;
}
