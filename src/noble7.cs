/*
 * Shows one of two lines depending on "ch4minesopen". The line for helper value 1 also sets quest
 * "ch4strike" to 2.
 */
using UnityEngine;
using static ScriptShadows;

public class noble7 : ActorScript {
	public override void OnInteract(){
		if(Script.quest.getQuestHelperState("ch4minesopen")==1){
			add_actor_popup("noble7","#12786",4.0f);
			Script.quest.setQuestState("ch4strike",2);
		}else{
			add_actor_popup("noble7","#12787",4.0f);
		}
	}
	public override void OnHit(float damage){}
	public override void OnDeath(){}
}
