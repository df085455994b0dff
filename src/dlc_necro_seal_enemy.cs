/*
 * Drops one of four necro seals when this enemy dies. The seal is chosen by the current scene
 * name, and its number matches the pillar index used by the seal pillar script. In any other scene
 * nothing is granted.
 */
using UnityEngine;
//foot typename="dlc_necro_seal_enemy" guid="65dc5a1c-f8cd-4b5c-a08b-545aaa461a42"
public class dlc_necro_seal_enemy : ActorScript
{
	public override void OnInteract ()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
        // The match is an exact, case-sensitive string compare.
        switch (Scenes.GetCurrentSceneName())
        {
            case "ch2_outlands":
                ScriptShadows.add_item("special_dlc_necro_seal_01");
                break;
            case "ch2_kogogaak":
                ScriptShadows.add_item("special_dlc_necro_seal_02");
                break;
            case "ch4_imperial_tomb_IV":
                ScriptShadows.add_item("special_dlc_necro_seal_03");
                break;
            case "ch3_duratyr":
                ScriptShadows.add_item("special_dlc_necro_seal_04");
                break;
        }
    }
}
