/*
 * A wall guard that opens the way when hit. Start sets its helper state to 1, and a hit locks
 * interaction, moves the state to 2 and removes its collision obstacle.
 */
using UnityEngine;
public class dd_wall_guardlich : ActorScript {
        
        public dd_wall_guardlich(){}
        public override void Start() {
            base.Start();
            Script.quest.setQuestHelperState("dd_wall_guardlich", 1);
        }
        
        /// <summary>
        /// No state is checked here, so every hit repeats these three calls.
        /// </summary>
        public override void OnHit(float damage) {
            ScriptShadows.disable_interaction("dd_wall_guardlich");
            Script.quest.setQuestHelperState("dd_wall_guardlich", 2);
            ScriptShadows.remove_obstacle("dd_wall_guardlich_kolizia");
        }

        public override void OnInteract() {
            
            }

        public override void OnDeath() {
        }
}
