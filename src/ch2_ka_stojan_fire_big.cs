/*
 * Gives the fire sigil that ch2_ka_stojan2_fire_small consumes, sets helper ch2_ka_sigilfire to 2
 * and hides this pedestal.
 */
using UnityEngine;

public class ch2_ka_stojan_fire_big : ObjectScript
{
	public override void OnInteract()
    {
        ScriptShadows.add_item("special_sigilfire", "");
		Script.quest.setQuestHelperState("ch2_ka_sigilfire",2);
		ScriptShadows.hide_object("ch2_ka_stojan_fire_big");
    }
	
	
	public override void OnHit(float damage) {}
	public override void OnDeath() {}		
}
