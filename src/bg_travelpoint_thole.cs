/*
 * Travel point that sets the five burial_enemyspawn helper flags back to 1, re-arming the crypt
 * spider spawners, and then loads ch1_thole at the ht_travelpoint_crypt entry.
 */
using UnityEngine;

public class bg_travelpoint_thole : ObjectScript
{
    public bg_travelpoint_thole() { }

    public override void OnInteract()
    {
        Script.quest.setQuestHelperState("burial_enemyspawn_01",1);
        Script.quest.setQuestHelperState("burial_enemyspawn_02",1);
        Script.quest.setQuestHelperState("burial_enemyspawn_03",1);
        Script.quest.setQuestHelperState("burial_enemyspawn_04",1);
        Script.quest.setQuestHelperState("burial_enemyspawn_05",1);

        ScriptShadows.load_level("ch1_thole", "ht_travelpoint_crypt", true);
    }
    
    public override void OnHit( float damage )
    {
    }

    public override void OnDeath()
    {
    }
}
