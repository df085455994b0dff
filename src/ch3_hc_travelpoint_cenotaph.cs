/*
 * Travel point at the cenotaph. The first use while cenotaph_hermit is 1 activates the cenotaph
 * component on this object and moves the state to 2. Every other use sets cenotaph_check to 19 and
 * opens the cenotaph travel map.
 */
using UnityEngine;

public class ch3_hc_travelpoint_cenotaph : ObjectScript
{
    public ch3_hc_travelpoint_cenotaph() : base()
    {
    }

    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("cenotaph_hermit") == 1)
        {
            Script.quest.setQuestHelperState("cenotaph_hermit", 2);
            GetComponent<cenotaph>().ActivateCenotaph(true);
        }
        else
        {
            Script.quest.setQuestHelperState("cenotaph_check", 19);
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
