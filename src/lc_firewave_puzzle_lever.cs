/*
 * Each interaction starts or restarts the linked fire-wave puzzle in this lever's direction.
 * forward defaults to true, which runs the traps from the first index.
 */
using UnityEngine;
public class lc_firewave_puzzle_lever : ObjectScript {
        
        public lc_fire_waves_puzzle puzzle;
        public bool forward = true;
        public lc_firewave_puzzle_lever(){}
        public override void OnDeath() {
        }
        public override void OnHit(float damage) {
        }
        public override void OnInteract() {
            this.puzzle.StartBurn(this.forward);
        }
}
