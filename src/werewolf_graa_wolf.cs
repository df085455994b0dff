/*
 * The code ties three boss shades to this actor's death. Start finds the "shade_spawner" helper
 * and then caches the ch3_hfb_shade component of each actor named taymurian_shade_boss_0 to 2 into
 * matching slots. It subscribes KillShadesOnDead to both real and fake death, but only when the
 * spawner exists. KillShadesOnDead activates and kills every cached shade. OnResurrect makes the
 * actor hostile and retries lookups for empty slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class werewolf_graa_wolf : ActorScript
{
    ch3_hfb_shademanager shadeManager;
    /// <summary>
    /// Slot index i matches the name suffix taymurian_shade_boss_i; a shade not found stays null.
    /// </summary>
    ch3_hfb_shade[] shades = new ch3_hfb_shade[3];

    public void Start()
    {
        Helper shadeSpawner = Script.getHelper("shade_spawner");
        if (shadeSpawner)
        {
            shadeManager = shadeSpawner.gameObject.GetComponent<ch3_hfb_shademanager>();

            for (int i = 0; i < shades.Length; i++)
            {
                Actor actor = Script.actor.getActor($"taymurian_shade_boss_{i}");
                if (actor)
                {
                    shades[i] = actor.GetComponent<ch3_hfb_shade>();
                }
            }
            m_actor.onDeathDelegateSource += KillShadesOnDead;
            (m_actor as AIController).onFakeDeath += KillShadesOnDead;
        }
    }

    public override void OnInteract()
    {

    }

    public override void OnHit(float damage)
    {
        
    }

    public override void OnDeath()
    {
        
    }

    public void KillShadesOnDead(Actor a)
    {
        // Actors are gathered first and killed in a second pass over the collected list.
        List<Actor> actors = new List<Actor>();
        for (int i = 0; i < shades.Length; i++)
        {
            // Shades are activated before being killed, so inactive ones are killed too; a null
            // slot is skipped.
            if (shades[i] == null)
            {
                continue;
            }
            shades[i].gameObject.SetActive(true);
            actors.Add(shades[i].GetComponent<Actor>());
        }
        foreach (Actor actor in actors)
        {
            actor.Kill();
        }
        actors.Clear();
    }

    public override void OnResurrect()
    {
        // Fixes an edge case with the Weranarchist being 0 health at the start of the fight.
        (m_actor as AIController).MakeHostile(true);

        // Only empty slots are looked up again, so shades missing at Start can still be cached
        // before the next death.
        for (int i = 0; i < shades.Length; i++)
        {
            if (shades[i] == null)
            {
                Actor actor = Script.actor.getActor($"taymurian_shade_boss_{i}");
                if (actor)
                {
                    shades[i] = actor.GetComponent<ch3_hfb_shade>();
                }
            }
        }
    }
}
