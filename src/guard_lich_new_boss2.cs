/*
 * On the lich boss's death, undoes what the fight start set up. It returns to common music, sets
 * the dead state, removes both barriers and the obstacle, opens the coffin, drops a reward effect,
 * barks, re-enables saving and autosaves.
 */
using UnityEngine;

public class guard_lich_new_boss2 : ActorScript
{
    public override void OnDeath()
    {
        MusicPlayer.Play("common");
        // State 2 keeps the start trigger from firing again and makes the map script open the
        // coffin on the next load.
        Script.quest.setQuestHelperState("it_guardianbossdead_II", 2);
        Script.fx.enableFX(false, "fx_barrier_it2_bf");
        Script.actor.setNavMeshObstacleEnabled("ch2_it2_bf_obstacle", false);
        Script.obj.makeInteractable("it_hrobka", true);
        Script.fx.enableFX(false, "fx_barrier_coffin_it2_bf");
        Script.fx.spawnFXOnActor ("fx_spawner_reward_general", m_actor.uniqueName, "GeneralReward_fx", false);

        ScriptShadows.bark(PlayerController.BarkType.BARK_SUBBOSS_DEAD);
        // Matches the disable_save call in ch2_it2_bf_start_trigger, so saving comes back only
        // once the boss is dead.
        ScriptShadows.enable_save();
        ScriptShadows.autosave(false);
    }

    public override void OnInteract() {}

    public override void OnHit(float damage) { }
}
