/*
 * Shows one of two lines depending on the "ch4minesopen" helper. Only the open-mines line also
 * sets quest "ch4strike" to 2.
 */
using UnityEngine;
using static ScriptShadows;

public class noble10 : ActorScript {
	public override void OnInteract(){
		if(Script.quest.getQuestHelperState("ch4minesopen")==1){
			add_actor_popup("noble10","#12790",4.0f);
			Script.quest.setQuestState("ch4strike",2);
		}else{
			add_actor_popup("noble10","#12791",4.0f);
		}
	}
	public override void OnHit(float damage){}
	public override void OnDeath(){}
}
