/*
 * Opens the spider wall passage once, when the player enters in the real world while
 * "lc_spiderwall_destroy" is 1. Entry sets the state to 2, holds the camera on the wall and runs
 * BoulderRelease, which rolls a boulder, opens the door, clears the obstacle and raises "main1_7"
 * to at least 4. A second path spawns a spider, walks it to the wall and kills it there, and its
 * death runs WallBreak, which opens the same passage.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class lc_spiderwall_destroy : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        // The player check here uses the "player" tag directly instead of IsPlayerTag.
        if (col.CompareTag("player") && !ScriptShadows.is_dreamworld() && Script.quest.getQuestHelperState("lc_spiderwall_destroy") == 1)
        {
            Script.quest.setQuestHelperState("lc_spiderwall_destroy", 2);
            // The 7-second camera hold covers the boulder roll and the door opening at 5.5 s.
            Script.camera.cameraTransition("spider_wall_cam", 1f, 7f, 1f, 1f, true, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
            Game.DoCoroutine(BoulderRelease());
        }
    }

    public IEnumerator BoulderRelease()
    {
        yield return new WaitForSeconds(1f);
        Script.playHelperAnimation("boulder_01", "go");
        yield return new WaitForSeconds(4.5f);
        Script.playHelperAnimation("boulder_door_1", "open");
        Script.actor.setNavMeshObstacleEnabled("lc_spiderwall_obstacle", false);
        yield return new WaitForSeconds(2f);
        // The stage is only raised, and the check runs 7.5 s after entry.
        if (Script.quest.getQuestState("main1_7") < 4)
        {
            Script.quest.setQuestState("main1_7", 4);
        }
    }

    public IEnumerator SpiderSpawn()
    {
        yield return new WaitForSeconds(1f);
        Actor spider = Script.actor.spawner.spawn("spider_wall_spawn_point", "spider_kamikaze_wall_spawner", "spiderWall", 0, 1);
        Script.actor.summon(spider as AIController);
        // The death handler is hooked up before the move, so the wall still breaks if the spider
        // dies on the way.
        spider.onDeathDelegateSource += OnSpiderDeath;
        yield return new WaitForSeconds(2f);
        // When it arrives, SpiderKill runs and kills the spider, which leads to OnSpiderDeath and
        // then WallBreak.
        Script.actor.moveTo("spiderWall", "spider_wall_destination", SpiderKill);
    }

    public void SpiderKill()
    {
        Script.actor.kill("spiderWall");
    }

    public void OnSpiderDeath(Actor spider)
    {
        // The handler unsubscribes first so one death triggers the wall break only once.
        spider.onDeathDelegateSource -= OnSpiderDeath;
        Game.DoCoroutine(WallBreak());
    }

    public IEnumerator WallBreak()
    {
        yield return new WaitForSeconds(1f);
        Script.getHelper("spider_wall_dest").GetComponentInChildren<Animator>().SetTrigger("open");
        Script.actor.setNavMeshObstacleEnabled("lc_spiderwall_obstacle",false);
        yield return new WaitForSeconds(1f);
        if (Script.quest.getQuestState("main1_7") < 4)
        {
            Script.quest.setQuestState("main1_7", 4);
        }
    }
}
