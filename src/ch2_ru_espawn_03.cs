/*
 * An ambush trigger keyed on the ruins_enemyspawn_03 helper state. On a player entry outside the
 * dreamworld, state 1 spawns two black spiders and state 3 spawns none. Both set the state to 2,
 * ending the ambush.
 */
using UnityEngine;

public class ch2_ru_espawn_03 : Trigger
{
    public ch2_ru_espawn_03()
    {
    }
    
    public void OnTriggerEnter(Collider col)
    {
        // Other entries leave the state as it is.
        if (IsPlayerTag(col) && !ScriptShadows.is_dreamworld())
        {
            if (Script.quest.getQuestHelperState("ruins_enemyspawn_03") == 3)
            {
                Script.quest.setQuestHelperState("ruins_enemyspawn_03", 2);
                return;   
            }
            
            if (Script.quest.getQuestHelperState("ruins_enemyspawn_03") == 1)
            {
                Script.quest.setQuestHelperState("ruins_enemyspawn_03", 2);

                ScriptShadows.spawn_actor_object("ch2_ru_espawn_03_box01", "spider_black", "spider_black 7");
                ScriptShadows.spawn_actor_object("ch2_ru_espawn_03_box02", "spider_black", "spider_black 7");
            }  
        }
    }
}
