/*
 * Lets the player knock the head off the sixth lion statue and pick it up. The first hit while
 * ch2_lion06_full is 1 plays the body's fall animation and sound and moves that helper to 2. Half
 * a second later, GroundHead makes the head interactable instead of attackable. Interacting then
 * gives special_lionhead and sets the headground helper to 3.
 */
using UnityEngine;

public class ch2_sc_lion06_headground : ObjectScript 
{
	public override void Start()
	{	
		base.Start();
		
		m_object.minimumLifePercent = 1;
	}
	
	public override void OnInteract () 
	{
		ScriptShadows.disable_interaction("special_lionhead");
		ScriptShadows.hide_object("special_lionhead");
		ScriptShadows.add_item("special_lionhead");
		Script.quest.setQuestHelperState("ch2_lion06_headground", 3);
	}
	
	public override void OnHit (float damage) {
	
		if(Script.quest.getQuestHelperState("ch2_lion06_full") == 1)
		{
			Script.playHelperAnimation("special_lionbody", "fall");
			Script.fx.spawnFX("sfx_stone_lion_head_fall", "special_lionhead");
			Script.quest.setQuestHelperState("ch2_lion06_full", 2);
			Script.quest.setQuestHelperState("ch2_lion06_headground", 2);
			Script.CallWithDelay (0.5f, GroundHead);
		}
	}
	
	public static void GroundHead() 
	{
		Script.obj.makeAttackable("special_lionhead", false);
		Script.obj.makeInteractable("special_lionhead", true);
		Script.quest.setQuestHelperState("ch2_lion06_headground", 2);
	}
	
	public override void OnDeath() { }
}
