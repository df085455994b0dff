/*
 * Prepares the imperial tomb VI map. On start it locks the chamber of time door unless evia_meta
 * is learned and clears the boss-fight obstacles and barrier effects. Depending on main5_7B, it
 * either hides the Evia actor or jumps the chamber animation to its finished state. Whenever the
 * controlled player changes, the iron gate is made damageable only for ironclad_meta.
 */
using UnityEngine;

public class ch5_imperial_tomb_VI_mapscript : MapScript
{
    public FollowingProjectile soulEatProjectile;
    override public void Start()
    {
        base.Start();
        if (!ScriptShadows.is_learned_player("evia_meta")) {
            Script.obj.makeInteractable("ch5_it6_chamber_of_time_door", false);
        }
        Script.actor.setNavMeshObstacleEnabled("it6_bf_area_entrance_obstacle", false);
        Script.actor.setNavMeshObstacleEnabled("it6_bf_area_exit_obstacle", false);
        Script.actor.setNavMeshObstacleEnabled("evia_bf_obstacle", false);
        Script.fx.enableFX(false, "fx_barrier_bf_shadowhand_1");
        Script.fx.enableFX(false, "fx_barrier_bf_shadowhand_2");
        Script.fx.enableFX(false, "fx_barrier_bf_evia");
        MusicPlayer.Play("common");

        // When main5_7B is exactly 1, the Evia actor is hidden; for any other value,
        // instant_finish is triggered on the chamber animator instead.
        if (Script.quest.getQuestState("main5_7B") == 1) {
            Script.actor.enableActor(false, "ch5_it6_evia");
        } else {
            Script.getHelper("chamber_of_time").GetComponent<Animator>().SetTrigger("instant_finish");
        }

        Script.fx.enableFX(false, "sfx_chamber_time_evia_dialogue");
    }

    override public void OnPlayersReady()
    {
        base.OnPlayersReady();
    }

    override public void OnPlayersChanged(PlayerController oldPlayer, PlayerController newPlayer)
    {
        base.OnPlayersChanged(oldPlayer, newPlayer);

        if (newPlayer.uniqueName == "ironclad_meta") {
            // Setting the minimum health percentage to 0 and removing damage immunity opens the
            // gate to damage for ironclad_meta; any other new player gets damage immunity added
            // back.
            Script.actor.setActorMinimumHealthPercentage("ch5_it6_irongate", 0f);
            Script.actor.removeImunity("ch5_it6_irongate", Actor.ImmunityType.Damage);
        }
        else {
            Script.actor.addImunity("ch5_it6_irongate", Actor.ImmunityType.Damage);
        }
    }
}
