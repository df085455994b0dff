/*
 * Interacting with this cenotaph activates it while its helper state is 1 and opens the cenotaph
 * map otherwise.
 */
using UnityEngine;
public class dd_travel_ceno_thole : ObjectScript {
        
        public dd_travel_ceno_thole(){}
        public override void OnInteract() {
           
    if (Script.quest.getQuestHelperState("cenotaph_active_tholecrypts") == 1)
        {
            // The state moves to 2 before activation, so every later interaction takes the map
            // branch.
            Script.quest.setQuestHelperState("cenotaph_active_tholecrypts", 2);
            base.GetComponent<cenotaph>().ActivateCenotaph(true);
        }
        else
        {
            Script.quest.setQuestHelperState("cenotaph_check", 2);
      
            Script.showCenotaphMap();

        }
        }
        public override void OnHit(float damage) {
        }
        
        public override void OnDeath() {
        }
}
