/*
 * On the talon demon boss's death, sets the ch5_smithery_bf helper to 2, removes the smithery
 * barrier and obstacle, plays the barrier and fanfare effects, restores common music and
 * re-enables saving.
 */
using UnityEngine;

public class ch5_it5_smithery_bf_boss : ActorScript
{
    public override void OnInteract()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
        Script.quest.setQuestHelperState("ch5_smithery_bf", 2);
        Script.fx.enableFX(false, "fx_barrier_magic_smithery");
        Script.fx.spawnFX("sfx_magicbarrier_out", "fx_barrier_bf_smither", false);
        Script.actor.setNavMeshObstacleEnabled("it5_imperial_smithery_obstacle", false);
        Script.fx.spawnFXOnActor("boss_kill_fanfar_spawner", m_actor);
        MusicPlayer.Play("common");
        ScriptShadows.enable_save();
    }
}
