/*
 * Gives the air sigil that ch2_ka_stojan2_light_small consumes, hides this pedestal and sets
 * helper ch2_ka_sigilair to 2.
 */
using UnityEngine;

public class ch2_ka_stojan_light_big : ObjectScript
{
	public override void OnInteract()
    {
        ScriptShadows.add_item("special_sigilair", "");
		ScriptShadows.hide_object("ch2_ka_stojan_light_big");
		Script.quest.setQuestHelperState("ch2_ka_sigilair",2);
    }


	public override void OnHit(float damage) {}
	public override void OnDeath() {}
}
