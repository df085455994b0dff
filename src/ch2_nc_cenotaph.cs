/*
 * On first use, while cenothaph_ncamp is 1, the cenotaph is activated and the state moves to 2.
 * Each later use sets cenotaph_check to 16, sets cenotaph_damaged to 1 and opens the cenotaph map.
 */
using UnityEngine;

public class ch2_nc_cenotaph : ObjectScript
{
    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("cenothaph_ncamp") == 1)
        {
            Script.quest.setQuestHelperState("cenothaph_ncamp", 2);
            GetComponent<cenotaph>().ActivateCenotaph(true);
        }
        else
        {
            Script.quest.setQuestHelperState("cenotaph_check", 16);
            Script.quest.setQuestHelperState("cenotaph_damaged", 1);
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
