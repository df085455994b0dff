/*
 * Picks between two popup lines by whether the "ch4tiberiusdead" helper is exactly 1. No quest
 * state changes.
 */
using UnityEngine;
using static ScriptShadows;

public class noble6 : ActorScript {
	public override void OnInteract(){
		if(Script.quest.getQuestHelperState("ch4tiberiusdead") == 1){
			add_actor_popup("noble6","#12784",4.0f);
		}else{
			add_actor_popup("noble6","#12785",4.0f);
		}
	}
	public override void OnHit(float damage){}
	public override void OnDeath(){}
}
