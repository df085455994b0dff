/*
 * Travel point into ch1_lower_crypts. Before loading, it sets the five burial_enemyspawn helper
 * flags to 1, which re-arms the ch1_bg_enemyspawner triggers. When the archer is enabled, Jasker's
 * availability is checked first. With main1_5C at 1, it advances that quest instead, switches to
 * the main character, disables saving and starts a dialogue after half a second.
 */
using System.Collections;

using UnityEngine;
using System.Collections.Generic;

public class bg_travelpoint_crypts : ObjectScript
{

    public bg_travelpoint_crypts() { }

    public override void OnInteract()
    {
        if( ScriptShadows.is_enabled_player("archer") )
        {
            List<Utils.PlayableCharacters> list = new List<Utils.PlayableCharacters>() { Utils.PlayableCharacters.Jasker };
			// A failed availability check returns before any quest or level change, so the press
			// has no effect.
			if( !ScriptShadows.checkPlayerAvailability(true, list) )
            {
                return;
            }
            
            if( Script.quest.getQuestState("main1_5C")==1 )
            {
                // Disabling interaction and moving main1_5C to 2 keep the dialogue from starting
                // twice; once interaction is enabled again, a press takes the level-loading
                // branch.
                ScriptShadows.disable_interaction("bg_travelpoint_crypts");
                Script.quest.setQuestState("main1_5C",2);
        
                ScriptShadows.switch_to_main_char();
                ScriptShadows.disable_save();
        
                Game.DoCoroutine(startDialogue(0.5f));
            }
            else
            {
                    
                Script.quest.setQuestHelperState("burial_enemyspawn_01",1);
                Script.quest.setQuestHelperState("burial_enemyspawn_02",1);
                Script.quest.setQuestHelperState("burial_enemyspawn_03",1);
                Script.quest.setQuestHelperState("burial_enemyspawn_04",1);
                Script.quest.setQuestHelperState("burial_enemyspawn_05",1);


                ScriptShadows.load_level("ch1_lower_crypts", "lc_travelpoint_crypts_flag", true);
            }
        }
        else
        {
            Script.quest.setQuestHelperState("burial_enemyspawn_01",1);
            Script.quest.setQuestHelperState("burial_enemyspawn_02",1);
            Script.quest.setQuestHelperState("burial_enemyspawn_03",1);
            Script.quest.setQuestHelperState("burial_enemyspawn_04",1);
            Script.quest.setQuestHelperState("burial_enemyspawn_05",1);


            ScriptShadows.load_level("ch1_lower_crypts", "lc_travelpoint_crypts_flag", true);
        }
    }

    IEnumerator startDialogue(float delay)
    {
        yield return new WaitForSeconds(delay);
        ScriptShadows.start_dialogue("dialogue_shakkik_return",true);
    }
    
    public override void OnHit( float damage )
    {
    }

    public override void OnDeath()
    {
    }
}
