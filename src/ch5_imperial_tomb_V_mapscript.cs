/*
 * Prepares the imperial tomb V map. On load it clears the smither and shadowhand boss-fight
 * obstacles and barriers, and hides talon_demon_elite while the ch5_smithery_bf helper is 1.
 * Whenever the controlled player changes, the hidden gate is made damageable only for
 * ironclad_meta.
 */
using UnityEngine;

public class ch5_imperial_tomb_V_mapscript : MapScript
{
    override public void Start()
    {
        base.Start();

        Script.actor.setNavMeshObstacleEnabled("it5_smither_bf_obstacle", false);
        Script.fx.enableFX(false, "fx_barrier_bf_smither");
        Script.actor.setNavMeshObstacleEnabled("it5_bf_area_entrance_obstacle", false);
        Script.actor.setNavMeshObstacleEnabled("it5_bf_area_exit_obstacle", false);
        Script.fx.enableFX(false, "fx_barrier_bf_shadowhand_1");
        Script.fx.enableFX(false, "fx_barrier_bf_shadowhand_2");
        // At helper state 1 the smithery fight has not been triggered yet;
        // ch5_it5_smithery_bf_trigger fades the demon in and enables it when the player enters.
        if (Script.quest.getQuestHelperState("ch5_smithery_bf") == 1) {
            Script.actor.enableActor(false, "talon_demon_elite");
        }
    }

    override public void OnPlayersReady()
    {
        base.OnPlayersReady();
    }

    override public void OnPlayersChanged(PlayerController oldPlayer, PlayerController newPlayer)
    {
        base.OnPlayersChanged(oldPlayer, newPlayer);

        // Pairs with ch5_it5_hiddengate.OnDamageAttempt, which forwards damage only for ironclad;
        // here immunity is lifted for ironclad_meta and added for any other player.
        if (newPlayer.uniqueName == "ironclad_meta") {
            Script.actor.setActorMinimumHealthPercentage("ch5_it5_hiddengate", 0f);
            Script.actor.removeImunity("ch5_it5_hiddengate", Actor.ImmunityType.Damage);
        }
        else {
            Script.actor.addImunity("ch5_it5_hiddengate", Actor.ImmunityType.Damage);
        }
    }
}
