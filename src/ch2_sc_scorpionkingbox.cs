/*
 * Runs the scorpion king intro the first time the player enters while "ch2_scorpionking_spawned"
 * is 1. It blocks saving, and its coroutine spawns and summons the boss, shows it spitting at the
 * wall, drops the rocks and then gives control back with boss music. scorpion_king.OnDeath undoes
 * the save block, the obstacle and the coral settings made here.
 */
using UnityEngine;
using System.Collections;

public class ch2_sc_scorpionkingbox : Trigger
{
    /// <summary>
    /// Optional. When it is unset, the rocks still fall but no explosion effect is spawned.
    /// </summary>
    public FX rockExplosionFx;

    public override void Start()
    {
        base.Start ();
    }

    public void OnTriggerEnter(Collider col)
    {
        if (!IsPlayerTag(col))
            return;

        // Moving the state from 1 to 2 before the cutscene starts makes it play only once.
        if(Script.quest.getQuestHelperState("ch2_scorpionking_spawned") == 1)
        {
            Script.quest.setQuestHelperState("ch2_scorpionking_spawned", 2);
            ScriptShadows.disable_save();

            Game.DoCoroutine(kingCutscene(0.5f));
        }
    }

    /// <summary>
    /// About 11.7 s in all, plus 0.5 s more if the player starts in the dreamworld. Controls and
    /// cutscene skip stay off for the whole run.
    /// </summary>
    public IEnumerator kingCutscene(float delay) {
        yield return new WaitForSeconds (delay);

        Game.player.StopMovement (false);
        ScriptShadows.disable_controls ();
        ScriptShadows.disable_cutscene_skip ();
        Script.fx.spawnFX ("fx_scorpionKing_appearence", "ch2_cave_kinghelper", false);
        yield return new WaitForSeconds (0.5f);

        // In the dreamworld, play switches back to the main character before the boss appears.
        if(ScriptShadows.is_dreamworld())
        {
            ScriptShadows.switch_to_main_char ();
            yield return new WaitForSeconds (0.5f);
        }

        // The three corals cannot be attacked during the fight. The boss's OnDeath makes them
        // attackable again.
        Script.obj.makeAttackable ("coral_d_bossfight_1", false);
        Script.obj.makeAttackable ("coral_d_bossfight_2", false);
        Script.obj.makeAttackable ("coral_d_bossfight_3", false);
        yield return new WaitForSeconds (0.5f);

        Script.actor.spawner.spawnWith<scorpion_king> ("ch2_sc_scorpionkingbox_spawner", "scorpion_king", "ch2_sc_scorpionkingbox_helper", 0, 1);
        // Waits to the end of the frame, so summon and the obstacle run after the spawn call's
        // frame.
        yield return new WaitForEndOfFrame ();
        Script.actor.summon ("scorpion_king", AIController.SummonAnimation.Animation1);
        Script.actor.setNavMeshObstacleEnabled ("bossfight_obstacle", true);

        Script.camera.cameraTransition ("scorpion_king", 1f, 4f, 1f, 0.0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds (3.1f);

        Script.actor.actorLookatHelper ("scorpion_king", "ch2_sc_boss_rock_fall_origin");
        yield return new WaitForSeconds (1.4f);

        Script.actor.cast("scorpion_king", "scorpion_king_cs_wall_spit_skill", null);
        yield return new WaitForSeconds (1f);

        Script.camera.cameraTransition ("ch2_sc_boss_rock_fall_origin", 1.5f, 1f, 1f, 0.0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds (1.2f);

        Script.camera.shake(6f, 0.75f);
        
        // The effect is spawned at the rock-fall helper and marked temporary.
        if(rockExplosionFx)
        {
           FX rockfall = FX.Spawn(rockExplosionFx, Script.getHelper("ch2_sc_boss_rock_fall_origin").transform, false, true).GetComponent<FX>();
           rockfall.temporary = true;
        } 

        Script.playHelperAnimation ("bossfight_rock_1", "fall");
        Script.playHelperAnimation ("bossfight_rock_2", "fall");
        Script.playHelperAnimation ("bossfight_rock_3", "fall");

        Script.actor.actorLookatPlayer ("scorpion_king");
        yield return new WaitForSeconds (2f);

        // Looks at the player a second time, 2 s later, after the rock fall.
        Script.actor.actorLookatPlayer ("scorpion_king");
        yield return new WaitForSeconds (0.5f);
        
        ScriptShadows.enable_cutscene_skip ();
        ScriptShadows.enable_controls ();

        // The lever-seen state and the boss music are set only after the player has control again.
        Script.quest.setQuestHelperState ("ch2_sc_lever_seen", 2);
        MusicPlayer.Play("boss_scorpion");
    }
}
