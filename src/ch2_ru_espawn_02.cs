/*
 * An ambush trigger keyed on the ruins_enemyspawn_02 helper state. When the player enters outside
 * the dreamworld, state 1 spawns five black spiders at this trigger's five boxes, and state 3 is
 * used up silently. Either way the state becomes 2, so later entries do nothing.
 */
using UnityEngine;

public class ch2_ru_espawn_02 : Trigger
{
    public ch2_ru_espawn_02()
    {
    }
    
    public void OnTriggerEnter(Collider col)
    {
        // Entries by non-players or in the dreamworld keep the ambush armed.
        if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
        {
            if (Script.quest.getQuestHelperState("ruins_enemyspawn_02") == 3)
            {
                Script.quest.setQuestHelperState("ruins_enemyspawn_02", 2);
                return;   
            }
            
            if (Script.quest.getQuestHelperState("ruins_enemyspawn_02") == 1)
            {
                Script.quest.setQuestHelperState("ruins_enemyspawn_02", 2);

                ScriptShadows.spawn_actor_object("ch2_ru_espawn_02_box01", "spider_black", "spider_black 7");
                ScriptShadows.spawn_actor_object("ch2_ru_espawn_02_box02", "spider_black", "spider_black 7");
                ScriptShadows.spawn_actor_object("ch2_ru_espawn_02_box03", "spider_black", "spider_black 7");
                ScriptShadows.spawn_actor_object("ch2_ru_espawn_02_box04", "spider_black", "spider_black 7");
                ScriptShadows.spawn_actor_object("ch2_ru_espawn_02_box05", "spider_black", "spider_black 7");
            }  
        }
    }
}
