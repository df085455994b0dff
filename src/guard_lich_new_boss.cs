/*
 * When the guardian lich dies, sets its quest helper to 2 and fades the barrier kept by the map
 * script. It then reopens the travel point and tomb that the map start locked and switches music
 * back to common.
 */
using UnityEngine;
using System.Linq;

public class guard_lich_new_boss : ActorScript 
{
	public override void OnDeath()
    {
    	Script.quest.setQuestHelperState("it_guardianbossdead", 2);
		ScriptShadows.bark(PlayerController.BarkType.BARK_SUBBOSS_DEAD);
		
		if(ch1_it1_mapstart.barrierFx != null)
		    ch1_it1_mapstart.barrierFx.FadeOut(FX.ComponentMask.All, 3f);

        Script.obj.makeInteractable("it_travelpoint_burial", true); 
		ScriptShadows.enable_interaction("it_hrobka");

        MusicPlayer.Play("common");
	}
	
	public override void OnHit(float damage) {}
    public override void OnInteract() {}
}
