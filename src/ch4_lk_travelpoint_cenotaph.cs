/*
 * The first interaction sets the cenotaph_kyallisar helper state to 2 and activates the cenotaph
 * component. Any later interaction, with that state already at 2, sets cenotaph_check to 9 and
 * opens the cenotaph map.
 */
using System;
using Random = UnityEngine.Random;

public class ch4_lk_travelpoint_cenotaph : ObjectScript
{
    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }    
    override public void OnInteract()
    {
        if (Script.quest.getQuestHelperState("cenotaph_kyallisar") != 2)
        {            
            Script.quest.setQuestHelperState("cenotaph_kyallisar", 2);
            GetComponent<cenotaph>().ActivateCenotaph(true);
        }
        else
        {
            Script.quest.setQuestHelperState("cenotaph_check", 9);
            Script.showCenotaphMap();            
        }
    }
}
