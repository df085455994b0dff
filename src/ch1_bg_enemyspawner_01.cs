/*
 * Trigger that spawns eight aphotic spiders at boxes 01 to 08 the first time the player enters it
 * outside the dream world while burial_enemyspawn_01 is 1. Boxes 04 and 08 get the spider_big
 * variant. Travel points set the flag back to 1, which re-arms it.
 */
using UnityEngine;
public class ch1_bg_enemyspawner_01 : Trigger
{
    public ch1_bg_enemyspawner_01() { }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.tag != "player")
            return;

        if (!ScriptShadows.is_dreamworld() && Script.quest.getQuestHelperState("burial_enemyspawn_01") == 1)
        {
            // The flag goes to 2 before spawning, so further entries skip the block until a travel
            // point resets it.
            Script.quest.setQuestHelperState("burial_enemyspawn_01", 2);
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_01_box01", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_01_box02", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_01_box03", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_01_box04", "aphotic_spiderl", "spider_big 3", "", 2.1f);
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_01_box05", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_01_box06", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_01_box07", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_01_box08", "aphotic_spiderl", "spider_big 3", "", 2.1f);
        }
    }
}
