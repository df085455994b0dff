/*
 * Travel door: while quest "heirloom_side1_103" is below 8, interacting loads level "ch1_thole" at
 * the given flag; from 8 on, it shows the locked effect and plays the locked bark.
 */
using UnityEngine;

public class ti_travelpoint_fightguild : ObjectScript
{
    public override void OnInteract()
    {
        if (Script.quest.getQuestState("heirloom_side1_103") < 8)
        {
            ScriptShadows.load_level("ch1_thole", "ht_travelpoint_fightguildcellar_flag", true);
        }
        else
        {
            Script.fx.spawnFX("ti_fx_door_locked", "ti_fx_door_locked", false);
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);
        }
    }

    public override void OnHit(float damage)
    {
        // not used
    }

    public override void OnDeath()
    {
        // not used
    }
}
