/*
 * On interaction, gives the special_weapons_kya item and disables the box actor. It advances
 * side_kyaweapon_3_107 to 3 only when that quest is at exactly 2.
 */
using System;
using Random = UnityEngine.Random;

public class ch4_lk_weapon_box : ObjectScript
{
    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
    override public void OnInteract()
    {
        ScriptShadows.add_item("special_weapons_kya");
        Script.actor.enableActor(false, "ch4_lk_weapon_box");

        if (Script.quest.getQuestState("side_kyaweapon_3_107") == 2)
        {
            Script.quest.setQuestState("side_kyaweapon_3_107", 3);
        }    
    }
}
