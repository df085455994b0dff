/*
 * If cenotaph_wastes is 1, interacting activates the attached cenotaph component and sets the
 * helper to 2. Otherwise it sets cenotaph_check to 10 and opens the cenotaph map.
 */
using UnityEngine;

public class ch5_sw_travelpoint_cenotaph : ObjectScript
{
    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("cenotaph_wastes") == 1)
        {
            Script.quest.setQuestHelperState("cenotaph_wastes", 2);
            GetComponent<cenotaph>().ActivateCenotaph(true);
        }
        else
        {
            Script.quest.setQuestHelperState("cenotaph_check", 10);
            Script.showCenotaphMap();
        }
    }
}
