/*
 * Interacting loads the crypt level and, if the "ch4mausoleum" helper is 1, advances it to 2.
 */
using UnityEngine;
using static ScriptShadows;

public class ch4_kya_travelpoint_mausoleum : ObjectScript {
	public override void OnHit(float damage){
	}
	public override void OnDeath(){
	}
	public override void OnInteract(){
		 load_level("ch4_crypt_XIII","ch4_cr_travelpoint_kya_flag");
		if (Script.quest.getQuestHelperState("ch4mausoleum") == 1) {
			Script.quest.setQuestHelperState("ch4mausoleum",2);
		}
	}
}
