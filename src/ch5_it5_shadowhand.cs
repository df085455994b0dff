/*
 * Runs when the shadowhand dies. It shows the boss's bark and, through CallWithDelay, a player
 * bark chosen by companion. It gives special_bonekey2, sets side5_101 to 7, lifts both boss-fight
 * obstacles and barriers with their effects, restores common music, re-enables saving and saves
 * the game.
 */
using UnityEngine;

public class ch5_it5_shadowhand : ActorScript
{
    public override void OnInteract()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
        Script.CallWithDelay(Script.showBark(m_actor, 503, 2f), Bark);
        ScriptShadows.add_item("special_bonekey2");
        Script.quest.setQuestState("side5_101", 7);
        Script.actor.setNavMeshObstacleEnabled("it5_bf_area_entrance_obstacle", false);
        Script.actor.setNavMeshObstacleEnabled("it5_bf_area_exit_obstacle", false);
        Script.fx.enableFX(false, "fx_barrier_bf_shadowhand_1");
        Script.fx.enableFX(false, "fx_barrier_bf_shadowhand_2");
        Script.fx.spawnFX("sfx_magicbarrier_out", "fx_barrier_bf_shadowhand_1", false);
        Script.fx.spawnFX("sfx_magicbarrier_out", "fx_barrier_bf_shadowhand_2", false);
        MusicPlayer.Play("common");
        Script.fx.spawnFXOnActor("boss_kill_fanfar_spawner", m_actor);
        ScriptShadows.enable_save();
        // This saves right after saving is turned back on, with the quest and key changes above
        // already applied.
        ScriptShadows.savegame();
    }

    public static void Bark() {
        if (ScriptShadows.is_learned_player("evia_meta"))
            Script.showBark(Game.player, 521, 2f);
        else
            Script.showBark(Game.player, 522, 2f);
    }
}
