/*
 * A trigger that records the first collider entering it by setting dd_startbox_enter from 0 to 1;
 * later entries change nothing.
 */
using UnityEngine;
public class dd_startbox : Trigger {
        private int dd_startbox_enter;
        private int dd_switch_player;
        
        public dd_startbox(){}
        public void OnTriggerEnter(Collider col){
            if(this.dd_startbox_enter == 0){
                this.dd_startbox_enter = 1;
                
            }
        }
}
