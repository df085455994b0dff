/*
 * Lever for the boulder puzzle with two roles. A release lever starts the boulder and makes itself
 * non-interactable until a missed boulder re-enables it. Any other lever raises each linked
 * barricade and plays its slide-in and slide-out sounds.
 */
using UnityEngine;
using System.Collections;

public class ch3_dur_boulderpuzzle_lever : ObjectScript
{
    public bool releaseBoulder;
    /// <summary>
    /// Indices appended to "barricade" to form helper names, so 3 becomes "barricade3". An empty
    /// array makes the lever do nothing.
    /// </summary>
    public int[] linkedBarricades;
    /// <summary>
    /// Seconds between the slide-in and slide-out sounds.
    /// </summary>
    public float slideInSoundDelay = 3f;
    private const string m_barricadeName = "barricade";
    
    public override void OnInteract()
    {
        if (releaseBoulder)
        {
            ch3_dur_boulderpuzzle.ReleaseBoulder();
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
    /// Runs through Game.DoCoroutine, so the sounds are not tied to this lever's own coroutines.
    /// </summary>
    private IEnumerator BarricadeSounds(string helperName, float delay)
    {
        Script.fx.spawnFX("fx_stone_floor_slidein_spawner", helperName, false);
        yield return new WaitForSeconds(delay);
        Script.fx.spawnFX("fx_stone_floor_slideout_spawner", helperName, false);
    }

    /// <summary>
    /// Empty overrides so hits and death have no effect on the lever.
    /// </summary>
    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
