/*
 * Runs the intro to the smithery boss fight. Start hides the smithery barrier. When the player
 * enters while ch5_smithery_bf is 1, it disables saving, sets the helper to 2 and plays a
 * cutscene. The cutscene raises the barrier and obstacle, fades in and enables the demon at its
 * spawn point, then sets the demon and two ghost enemies on the player. ch5_it5_smithery_bf_boss
 * reopens the barrier and saving when the demon dies.
 */
using UnityEngine;
using System.Collections;

public class ch5_it5_smithery_bf_trigger : Trigger
{
    public void Start()
    {
        base.Start();
        // The barrier effect is hidden on each load, so it shows only after the cutscene turns it
        // on.
        Script.fx.enableFX(false, "fx_barrier_magic_smithery");
    }

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch5_smithery_bf") == 1) {
            ScriptShadows.disable_save();
            // Raising the helper before the coroutine starts keeps a repeat entry from replaying
            // the intro.
            Script.quest.setQuestHelperState("ch5_smithery_bf", 2);
            Game.DoCoroutine(playCutscene(0.0f));
        }
    }

    private IEnumerator playCutscene(float delay) {
        yield return new WaitForSeconds(delay);

        // Disable controls.
        Game.player.StopMovement(false);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

        ScriptShadows.disable_save();
        yield return new WaitForSeconds(0.5f);

        // Play effects.
        Script.fx.enableFX(true, "fx_barrier_magic_smithery");
        Script.actor.setNavMeshObstacleEnabled("it5_imperial_smithery_obstacle", true);
        yield return new WaitForSeconds(0.2f);

        // Start cutscene / switch to boss fight camera.
        Script.camera.cameraFollow("talon_demon_elite_spawn_pos");
        // Timing from entry: the fade-in starts at about 0.7 s, the spawn effect at 1.2 s,
        // enableActor at 2.2 s and the music at 2.5 s.
        Script.actor.fadeIn("talon_demon_elite", 0.5f);
        yield return new WaitForSeconds(0.5f);

        Script.fx.spawnFXOnActor("fx_talon_demon_elite_spawn_spawner", "talon_demon_elite");
        yield return new WaitForSeconds(1f);
        Script.actor.enableActor(true, "talon_demon_elite");
        yield return new WaitForSeconds(0.3f);

        MusicPlayer.Play("bossfight_tomb");

        // Spawn other enemies and make them hostile.
        Script.actor.makeHostile("talon_demon_elite", true);
        Script.actor.makeTargettable("talon_demon_elite", true);
        Script.actor.attackPlayer("talon_demon_elite");
        Script.actor.attackPlayer("ghost_archer_bf");
        Script.actor.attackPlayer("ghost_rogue_bf");

        // Cancel cutscene.
        Script.camera.cameraFollowPlayer();
        Script.camera.cameraReset();

        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
    }
}
