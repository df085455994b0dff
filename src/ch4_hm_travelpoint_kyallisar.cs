/*
 * Interacting with this travel point either opens a door or loads the ch4_kyallisar level. While
 * quest helper ch4_malfagonkey_req is 2, a held special_malfagonkey is consumed, the state drops
 * to 1, both door halves open and Open runs one second later. Without the key, a locked effect and
 * bark play instead. Any other state travels straight away.
 */
using UnityEngine;

public class ch4_hm_travelpoint_kyallisar: ObjectScript
{
    public static void Reset()
    {
        Script.quest.setQuestHelperState("pr_rsm_imptombbark", 1);
    }

    public override void OnHit(float damage)
    {
        // Called by ActorScript when hit.
    }

    public override void OnDeath()
    {
        // Called by ActorScript when killed.
    }

    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("ch4_malfagonkey_req") == 2)
        {
            if (ScriptShadows.has_item("special_malfagonkey"))
            {
                // Moving the state off 2 means every later interaction takes the travel branch.
                Script.quest.setQuestHelperState("ch4_malfagonkey_req", 1);

                ScriptShadows.remove_item("special_malfagonkey", 1);
                Script.playHelperAnimation("hm_door_main_right", "open");
                Script.playHelperAnimation("hm_door_main_left", "open");
                Script.fx.spawnFXOnActor("fx_door_open", m_object);
                Script.CallWithDelay(1f, Open);
            }
            else
            {
                Script.fx.spawnFXOnActor("fx_door_locked_spawner", m_object);
                Game.player.Bark(PlayerController.BarkType.BARK_LOCKED);
            }
        }
        else
        {
            ScriptShadows.load_level("ch4_kyallisar", "ch4_kya_travelpoint_housemalf_flag");
        }
    }

    public static void Open()
    {
        Script.enableHelper("volumetric_a_exit", true);
    }
}
