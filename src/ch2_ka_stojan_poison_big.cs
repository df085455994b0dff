/*
 * Gives the poison sigil that ch2_ka_stojan2_poison_small consumes, sets helper ch2_ka_sigilpoison
 * to 2 and hides this pedestal.
 */
using UnityEngine;

public class ch2_ka_stojan_poison_big : ObjectScript
{
	public override void OnInteract()
    {
        ScriptShadows.add_item("special_sigilpoison", "");

		Script.quest.setQuestHelperState("ch2_ka_sigilpoison",2);
		ScriptShadows.hide_object("ch2_ka_stojan_poison_big");
    }


	public override void OnHit(float damage) {}
	public override void OnDeath(){}	
}
