/*
 * Trigger that spawns eight aphotic spiders at boxes 01 to 08 when the player enters it outside
 * the dream world while burial_enemyspawn_05 is 1. Boxes 04 and 08 use "spider_big 4" rather than
 * the "spider_big 3" of the other spawners.
 */
using UnityEngine;
public class ch1_bg_enemyspawner_05 : Trigger
{
    public ch1_bg_enemyspawner_05() { }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.tag != "player")
            return;

        if (!ScriptShadows.is_dreamworld() && Script.quest.getQuestHelperState("burial_enemyspawn_05") == 1)
        {
            // The flag goes to 2 before spawning, so the zone fires once until a travel point
            // resets it to 1.
            Script.quest.setQuestHelperState("burial_enemyspawn_05", 2);
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_05_box01", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_05_box02", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_05_box03", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_05_box04", "aphotic_spiderl", "spider_big 4", "", 2.1f);
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_05_box05", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_05_box06", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_05_box07", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_05_box08", "aphotic_spiderl", "spider_big 4", "", 2.1f);
        }
    }
}
