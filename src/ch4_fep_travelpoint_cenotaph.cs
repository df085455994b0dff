using UnityEngine;

public class ch4_fep_travelpoint_cenotaph : ObjectScript {

    /// <summary>
    /// Not used
    /// </summary>
    public override void OnHit(float damage) { }

    /// <summary>
    /// Not used
    /// </summary>
    public override void OnDeath() {  }
    
    /// <summary>
    /// Activate the cenotaph on first use, otherwise show the cenotaph map
    /// </summary>
    public override void OnInteract() {
        // State 1 means not yet activated; any other value opens the map.
        if(Script.quest.getQuestHelperState("cenotaph_fallen") == 1) {
            Script.quest.setQuestHelperState("cenotaph_fallen", 2);
            GetComponent<cenotaph>().ActivateCenotaph(true);
        } else {
            // Helper value 20 marks this cenotaph for the map; the other fallen cenotaph uses 30.
            Script.quest.setQuestHelperState("cenotaph_check", 20);
            Script.showCenotaphMap();
        }
    }
}
