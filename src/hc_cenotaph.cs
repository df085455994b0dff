/*
 * Interacting sets the cenotaph check helper to 2 and shows the cenotaph map.
 */
using UnityEngine;

public class hc_cenotaph : ObjectScript {

    public override void OnInteract ()
    {
        Script.quest.setQuestHelperState("cenotaph_check", 2);
        Script.showCenotaphMap();
    }

    public override void OnHit(float damage){}
    public override void OnDeath(){}
}
