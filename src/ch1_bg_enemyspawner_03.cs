/*
 * Trigger that spawns eight aphotic spiders at boxes 01 to 08 when the player enters it outside
 * the dream world while burial_enemyspawn_03 is 1. Boxes 04 and 08 get spider_big. Travel points
 * set the flag back to 1, which re-arms it.
 */
using UnityEngine;

public class ch1_bg_enemyspawner_03 : Trigger
{
    public ch1_bg_enemyspawner_03() { }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.tag != "player")
            return;

        if (!ScriptShadows.is_dreamworld() && Script.quest.getQuestHelperState("burial_enemyspawn_03") == 1)
        {
            // The flag leaves 1 before any spawn, so re-entering the zone spawns nothing until a
            // travel point resets it.
            Script.quest.setQuestHelperState("burial_enemyspawn_03", 2);
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_03_box01", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_03_box02", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_03_box03", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_03_box04", "aphotic_spiderl", "spider_big 3", "", 2.1f);
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_03_box05", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_03_box06", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_03_box07", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_03_box08", "aphotic_spiderl", "spider_big 3", "", 2.1f);
        }
    }
}
