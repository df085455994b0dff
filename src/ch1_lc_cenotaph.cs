/*
 * At helper state 1, an interaction activates the cenotaph component and sets the state to 2.
 * Every other interaction sets the cenotaph check to 12 and shows the cenotaph map.
 */
using UnityEngine;

public class ch1_lc_cenotaph : ObjectScript {

    public override void OnInteract ()
    {
        if(Script.quest.getQuestHelperState("cenotaph_lowcatacombs") == 1)
        {
            Script.quest.setQuestHelperState("cenotaph_lowcatacombs", 2);
            GetComponent<cenotaph>().ActivateCenotaph(true);
        }
        else
        {
            Script.quest.setQuestHelperState("cenotaph_check", 12);
            Script.showCenotaphMap();
        }
    }

    public override void OnHit(float damage) { }
    public override void OnDeath() { }
}
