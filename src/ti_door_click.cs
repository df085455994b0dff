/*
 * Handles the iron door. With "special_ironkey" held, interacting uses up one key, opens both door
 * halves with sound and effects, and half a second later removes the blocking obstacle and sets
 * quest "heirloom_side1_103" to 6. Without the key, a try while that quest is below 4 raises it to
 * 4 and plays the locked bark, and later tries do nothing.
 */
using UnityEngine;

public class ti_door_click : ObjectScript
{
    public override void OnInteract()
    {
        if (ScriptShadows.has_item("special_ironkey"))
        {
            Script.quest.setQuestHelperState("ti_irondoor", 2);
            ScriptShadows.remove_item("special_ironkey", 1);
            // Interaction is disabled at once, so a second interact during the opening cannot
            // remove another key.
            ScriptShadows.disable_interaction("ti_door_click");
            Script.playHelperAnimation("ti_door_click_r", "open");
            Script.playHelperAnimation("ti_door_click_l", "open");
            Script.fx.spawnFX("sfx_metal_door_open_1sec", "sfx_metal_door_open_1sec", false);
            Script.fx.spawnFXOnActor("fx_gate_open_spawner", "ti_door_click", false);
            // The door's collision stays in place until this 0.5 second delay ends, while the
            // opening animation plays.
            Script.CallWithDelay(0.5f, IronGateTimer);
        }
        else if (Script.quest.getQuestState("heirloom_side1_103") < 4)
        {
            Script.quest.setQuestState("heirloom_side1_103", 4);
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);
        }
    }

    public static void IronGateTimer()
    {
        ScriptShadows.remove_obstacle("ti_door_kolizia");        
        Script.quest.setQuestState("heirloom_side1_103", 6);
    }

    public override void OnDeath()
    {
        // not used
    }
 
    public override void OnHit(float damage)
    {
        // not used
    }
}
