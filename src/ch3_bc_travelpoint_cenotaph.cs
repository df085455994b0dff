/*
 * While helper cenotaph_border is 1, a use moves the helper to 2 and activates the cenotaph
 * component. Otherwise each use sets cenotaph_check to 6 and opens the cenotaph map.
 */
using UnityEngine;


public class ch3_bc_travelpoint_cenotaph : ObjectScript
{
    public override void OnInteract() 
    {
        if (Script.quest.getQuestHelperState("cenotaph_border") == 1)
        {
            Script.quest.setQuestHelperState("cenotaph_border", 2);
            gameObject.GetComponent<cenotaph>().ActivateCenotaph(true);
        }
        else
        {
            Script.quest.setQuestHelperState("cenotaph_check", 6);
            Script.showCenotaphMap();
        }
    }

    public override void OnHit(float damage) 
    {
    }

    public override void OnDeath() 
    {
    }
}
