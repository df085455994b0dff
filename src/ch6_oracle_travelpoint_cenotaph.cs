/*
 * Interacting when "cenotaph_oracle" is 1 moves it to 2 and activates the cenotaph component on
 * this object. In any other state it sets "cenotaph_check" to 25 and opens the cenotaph map.
 */
using UnityEngine;

public class ch6_oracle_travelpoint_cenotaph : ObjectScript
{
    //////////////////////
    #region built in
    //////////////////////

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("cenotaph_oracle") == 1)
        {
            Script.quest.setQuestHelperState("cenotaph_oracle", 2);
            GetComponent<cenotaph>().ActivateCenotaph();
        }
        else
        {
            // This branch runs every time once the helper has left state 1.
            Script.quest.setQuestHelperState("cenotaph_check", 25);
            Script.showCenotaphMap();
        }
    }

    #endregion
}
