/*
 * A lever that undoes the gong trap: it reopens the key door, removes the barrier, re-enables
 * saving and turns off the damage box.
 */
using UnityEngine;
public class dd_secret01paka : ObjectScript {
        
        public dd_secret01paka(){}
        public override void OnInteract() {

            // Any helper state below 3 passes, and writing 3 afterwards limits the lever to one
            // pull.
            if (Script.quest.getQuestHelperState("lc_dd_secret01paka") < 3)
            {
                Script.cutscene.playObjectAnimation("dd_key01door", "open", true);
                Script.fx.spawnFX("fx_door2_open_spawner", "dd_key01door_helper", false);
                ScriptShadows.enable_save();
                ScriptShadows.remove_obstacle("dd_barrier_key01_02");
                Script.cutscene.playObjectAnimation("dd_secret01paka", "pull", true);               
                ScriptShadows.disable_interaction("dd_secret01paka");
                Script.quest.setQuestHelperState("lc_dd_secret01paka", 3);
                ScriptShadows.disable_RPG("dd_secret01damagebox");
                // Moves the damage box helper state from the 2 set by the gong trap to 3.
                Script.quest.setQuestHelperState("dd_secret01damagebox", 3);

            }
        }
        public override void OnHit(float damage) {
        }
        
        public override void OnDeath() {
        }
}
