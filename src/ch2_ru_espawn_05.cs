/*
 * An ambush trigger keyed on the ruins_enemyspawn_05 helper state. On a player entry outside the
 * dreamworld, state 1 spawns three black spiders and state 3 spawns none. Both set the state to 2,
 * after which the trigger is inert.
 */
using UnityEngine;

public class ch2_ru_espawn_05 : Trigger
{
    public ch2_ru_espawn_05()
    {
    }
    
    public void OnTriggerEnter(Collider col)
    {
        // Other entries leave the state unchanged, keeping the ambush armed.
        if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
        {
            if (Script.quest.getQuestHelperState("ruins_enemyspawn_05") == 3)
            {
                Script.quest.setQuestHelperState("ruins_enemyspawn_05", 2);
                return;   
            }
            
            if (Script.quest.getQuestHelperState("ruins_enemyspawn_05") == 1)
            {
                Script.quest.setQuestHelperState("ruins_enemyspawn_05", 2);

                ScriptShadows.spawn_actor_object("ch2_ru_espawn_05_box01", "spider_black", "spider_black 7");
                ScriptShadows.spawn_actor_object("ch2_ru_espawn_05_box02", "spider_black", "spider_black 7");
                ScriptShadows.spawn_actor_object("ch2_ru_espawn_05_box03", "spider_black", "spider_black 7");
            }  
        }
    }
}
