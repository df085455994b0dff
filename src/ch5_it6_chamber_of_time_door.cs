/*
 * Door to the chamber of time that responds only when evia_meta is learned. If the player holds
 * special_imperialscepter, it opens both door halves, removes the obstacle and turns off
 * interaction. Without the scepter the player barks, and m_barked with a 10 s coroutine limits
 * that bark to once per ten seconds.
 */
using UnityEngine;
using System.Collections;

public class ch5_it6_chamber_of_time_door : ObjectScript
{
    private bool m_barked;

    public override void Start()
    {
        base.Start();
        // m_barked is cleared on each start, so a reload begins without a bark cooldown.
        m_barked = false;
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        // Without evia_meta the interaction does nothing; ch5_imperial_tomb_VI_mapscript also
        // makes the door non-interactable in that case.
        if (ScriptShadows.is_learned_player("evia_meta")) {
            if (ScriptShadows.has_item("special_imperialscepter")) {
                Script.playHelperAnimation("chamber_door_left", "open");
                Script.playHelperAnimation("chamber_door_right", "open");

                Script.fx.spawnFX("sfx_double_door_open_2s", "chamber_door_right", false);
                Script.actor.setNavMeshObstacleEnabled("time_chamber_obstacle", false);
                Script.obj.makeInteractable(m_object, false);
            } else if (!m_barked) {
                m_barked = true;

                Script.showBark(Game.player, 525, 2f);
                Game.DoCoroutine(enableBark(10.0f));
            }
        }
    }

    private IEnumerator enableBark(float delay) {
        yield return new WaitForSeconds(delay);
        m_barked = false;
    }
}
