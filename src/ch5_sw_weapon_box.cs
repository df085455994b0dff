using UnityEngine;

public class ch5_sw_weapon_box : ObjectScript
{

    public override void OnHit(float damage)
    {

    }

    public override void OnDeath()
    {

    }

    public override void OnInteract()
    {
        // add Sura weapon
        ScriptShadows.add_item("special_weapons_sura");

        // The box is disabled before the quest check, so the weapon can only be picked up once
        // from this object.
        Script.actor.enableActor(false, "ch5_sw_weapon_box");

        // after find the sura weapon , set item step done
        if (Script.quest.getQuestState("side_suraweapon_3_108") == 2)
        {
            Script.quest.setQuestState("side_suraweapon_3_108", 3);
        }
    }
}
