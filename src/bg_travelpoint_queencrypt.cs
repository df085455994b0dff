/*
 * Travel point into ch1_crypts that works only once quest queen_side1_1023 or main2_5 is past
 * state 1; Start sets its interaction and map marker to match. Using it re-arms the five burial
 * spawner flags before loading.
 */
using UnityEngine;

public class bg_travelpoint_queencrypt : ObjectScript
{

    public bg_travelpoint_queencrypt() { }

    public override void Start()
    {
        base.Start();
        
        // Either condition is enough: queen_side1_1023 at 0 and main2_5 at 2 enables it.
        if(Script.quest.getQuestState("queen_side1_1023")>1 || Script.quest.getQuestState("main2_5")>1 )
        {
            ScriptShadows.enable_interaction("bg_travelpoint_queencrypt");
            Script.enableHelper("travelpoint_marker_queen_crypts", true);
            
        }
        else
        {
            ScriptShadows.disable_interaction("bg_travelpoint_queencrypt");
            Script.enableHelper("travelpoint_marker_queen_crypts", false);
        }
        
    }
    
    public override void OnInteract()
    {
        Script.quest.setQuestHelperState("burial_enemyspawn_01",1);
        Script.quest.setQuestHelperState("burial_enemyspawn_02",1);
        Script.quest.setQuestHelperState("burial_enemyspawn_03",1);
        Script.quest.setQuestHelperState("burial_enemyspawn_04",1);
        Script.quest.setQuestHelperState("burial_enemyspawn_05",1);


        ScriptShadows.load_level("ch1_crypts", "dd_travelpoint_enter", true);
    }
    
    public override void OnHit( float damage )
    {
    }

    public override void OnDeath()
    {
    }
}
