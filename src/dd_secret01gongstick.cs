/*
 * Picking up the gong stick gives the player special04, the item the gong's counter branch
 * requires. It then hides the stick, stops its torch particle and advances quest_tomeofsmithery to
 * 6.
 */
using UnityEngine;
public class dd_secret01gongstick : ObjectScript {
        
        public dd_secret01gongstick(){}
        public override void Start() {
            base.Start();
        }
        public override void OnInteract() {
            
            // Works only while the helper state is 2; setting it to 3 below makes the pickup
            // happen once.
            if (Script.quest.getQuestHelperState("dd_secret01gongstick") == 2)
            {
                ScriptShadows.add_item("special04", string.Empty, null, false);
                ScriptShadows.stop_particle("5760 OUTLAW_Torch_v01");
                ScriptShadows.hide_object("dd_secret01gongstick");
                ScriptShadows.disable_interaction("dd_secret01gongstick");
                Script.quest.setQuestHelperState("dd_secret01gongstick",3);
                Script.quest.setQuestState("quest_tomeofsmithery", 6);

            }
        }
        public override void OnHit(float damage) {
        }
        
        public override void OnDeath() {
        }
}
