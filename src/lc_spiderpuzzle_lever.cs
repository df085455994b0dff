/*
 * Runs the puzzle levers. Every use raises quest "main1_7" to at least 6. A lever with
 * releaseSpider set starts a boulder run through lc_spiderpuzzle and locks itself until
 * lc_spiderpuzzle_collider makes "boulder_lever_start" interactable again. Any other lever
 * animates its linked barricades and plays their slide sounds.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class lc_spiderpuzzle_lever : ObjectScript
{
    public bool releaseSpider = false;
    /// <summary>
    /// Indices appended to "barricade" to build helper names; index 3 becomes "barricade3".
    /// </summary>
    public int[] linkedBarricades;
    const string m_barricadeName = "barricade"; //m_barricadeName + indexFromArray
    public float slideInSoundDelay = 3f;

    public override void OnInteract()
    {
        if (Script.quest.getQuestState("main1_7") < 6)
        {
            Script.quest.setQuestState("main1_7", 6);
        }

        if (releaseSpider)
        {
            lc_spiderpuzzle.ReleaseBoulder();
            // The early return skips the barricade loop, so a release lever never moves
            // barricades.
            Script.obj.makeInteractable(m_object,false);
            return;
        }

        // An empty array moves nothing, and each barricade gets its own sound coroutine.
        for (int i= 0; i < linkedBarricades.Length; ++i )
        {
            Script.playHelperAnimation(m_barricadeName + linkedBarricades[i], "activate");
            Game.DoCoroutine(BarricadeSounds(m_barricadeName + linkedBarricades[i], slideInSoundDelay));
        }
    }

    IEnumerator BarricadeSounds(string helperName, float delay)
    {
        Script.fx.spawnFX("fx_stone_floor_slidein_spawner", helperName, false);
        // The slide-out FX plays slideInSoundDelay seconds after the slide-in, 3 by default.
        yield return new WaitForSeconds(delay);
        Script.fx.spawnFX("fx_stone_floor_slideout_spawner", helperName, false);
    }

    /// <summary>
    /// These overrides are empty and do not call the base, so hits and death have no effect on
    /// levers.
    /// </summary>
    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
