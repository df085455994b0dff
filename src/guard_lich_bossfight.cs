/*
 * Each death of an actor with this script lowers bossfight_dwcounter by one. For example, 3
 * becomes 2 and 0 becomes -1.
 */
using UnityEngine;
public class guard_lich_bossfight : ActorScript{
        
        public guard_lich_bossfight(){}
        public override void Start(){
            base.Start();
        }
        public override void OnDeath(){
     	    int counter = Script.quest.getQuestHelperState("bossfight_dwcounter");
    	      Script.quest.setQuestHelperState("bossfight_dwcounter", counter - 1);
            
        }
        public override void OnInteract() {
        }
        public override void OnHit(float damage) {
        }
}
