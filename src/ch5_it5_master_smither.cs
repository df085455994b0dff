/*
 * On the master smither's death, removes the boss-fight barrier and its obstacle, plays the
 * barrier and fanfare effects, returns to common music and re-enables the saving that the start
 * trigger disabled.
 */
using UnityEngine;

public class ch5_it5_master_smither : ActorScript
{
    public override void OnInteract()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
        Script.actor.setNavMeshObstacleEnabled("it5_smither_bf_obstacle", false);
        Script.fx.enableFX(false, "fx_barrier_bf_smither");
        Script.fx.spawnFX("sfx_magicbarrier_out", "fx_barrier_bf_smither", false);
        Script.fx.spawnFXOnActor("boss_kill_fanfar_spawner", m_actor);
        MusicPlayer.Play("common");
        ScriptShadows.enable_save();
    }
}
