/*
 * A lever that does one of two jobs, depending on releaseSpider. It either releases the boulder
 * through ch2_it2_puzzle and locks itself, or plays the activate animation on each linked
 * barricade with slide-in and slide-out sounds.
 */
using UnityEngine;
using System.Collections;

public class ch2_it2_puzzle_lever : ObjectScript
{
    public bool releaseSpider;
    /// <summary>
    /// Each number is added to "barricade" to form a helper name. For example, {1, 3} drives
    /// "barricade1" and "barricade3".
    /// </summary>
    public int[] linkedBarricades;
    const string m_barricadeName = "barricade";
    public float slideInSoundDelay= 3.0f;
    
    public override void OnInteract()
    {
        if (releaseSpider)
        {
            ch2_it2_puzzle.ReleaseBoulder();
            // Locked after one release. BoulderFall in the collider script makes the start lever
            // usable again after a failed run.
            Script.obj.makeInteractable(m_object, false);            
        }
        else
        {
            for (int i = 0; i < linkedBarricades.Length; i++)
            {
                Script.playHelperAnimation(m_barricadeName + linkedBarricades[i], "activate");
                Game.DoCoroutine(BarricadeSounds(m_barricadeName + linkedBarricades[i], slideInSoundDelay));
            }
        }
    }

    /// <summary>
    /// The slide-in sound plays at once and the slide-out after `delay` seconds (slideInSoundDelay,
    /// 3 s by default).
    /// </summary>
    IEnumerator BarricadeSounds(string helperName, float delay)
    {
        Script.fx.spawnFX("fx_stone_floor_slidein_spawner", helperName, false);
        yield return new WaitForSeconds(delay);
        Script.fx.spawnFX("fx_stone_floor_slideout_spawner", helperName, false);
    }

    public override void OnHit(float damage) { }

    public override void OnDeath() { }
}
