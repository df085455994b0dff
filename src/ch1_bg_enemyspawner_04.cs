/*
 * Trigger that spawns eight aphotic spiders when the player enters it outside the dream world
 * while burial_enemyspawn_04 is 1. Here the spider_big variant goes to boxes 02 and 08, and boxes
 * 01 to 04 are spawned out of order. Travel points re-arm the flag.
 */
using UnityEngine;
public class ch1_bg_enemyspawner_04 : Trigger
{
    public ch1_bg_enemyspawner_04() { }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.tag != "player")
            return;

        if (!ScriptShadows.is_dreamworld() && Script.quest.getQuestHelperState("burial_enemyspawn_04") == 1)
        {
            // Setting 2 first keeps later entries from spawning again until a travel point sets 1.
            Script.quest.setQuestHelperState("burial_enemyspawn_04", 2);
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_04_box04", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_04_box01", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_04_box03", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_04_box02", "aphotic_spiderl", "spider_big 3", "", 2.1f);
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_04_box05", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_04_box06", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_04_box07", "aphotic_spiderl", "spider 3");
            ScriptShadows.spawn_actor_object("ch1_bg_enemyspawner_04_box08", "aphotic_spiderl", "spider_big 3", "", 2.1f);
        }
    }
}
