/*
 * Map start plays common music and, once the dragon gate helper state is 3, clears the gate's
 * obstacle so a reloaded map keeps the gate passable.
 */
using UnityEngine;

public class ch5_imperial_tomb_VII_mapscript : MapScript
{
    /// <summary>
    /// Read by the war dragon ending through the current map script to spawn its soul projectile.
    /// </summary>
    public FollowingProjectile soulEatProjectile;

    public override void Start()
    {
        base.Start();

        if (Script.quest.getQuestHelperState("ch5_it7_dragon_gate") == 3)
        {
            Script.actor.setNavMeshObstacleEnabled("it7_dragon_gate_obstacle", false);
        }

        MusicPlayer.Play("common");
    }

    public override void OnPlayersReady()
    {
        base.OnPlayersReady();
    }
}
