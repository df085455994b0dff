/*
 * Fires a set of fireball traps in rounds at random intervals, with the pattern chosen by type.
 * Each trap's Fired flag records what shot in the last round, and SingleShoot reads it to choose
 * the next shot. With useGroups, whole TrapGroup lists take the place of single traps. The
 * alwaysShoot traps also fire each round in SingleShoot, MultiShoot and grouped DoubleShoot.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireballTrapCoordinator : MonoBehaviour
{
    public enum CoordinatorType
    {
        SingleShoot, DoubleShoot, All, MultiShoot, SideShootsOnly
    }
    public List<FireballTrapController> traps;
    public List<TrapGroup> trapsGroups = new List<TrapGroup>();
    public List<FireballTrapController> alwaysShoot = new List<FireballTrapController>();

    public CoordinatorType type;
    [ShowWhen("type", ShowWhenAttribute.Condition.Equals, CoordinatorType.SingleShoot)]
    public bool continual;
    /// <summary>
    /// Seconds between rounds; the float Random.Range can return either end of this range.
    /// </summary>
    public Vector2 intervalSpread = new Vector2(1.0f, 2.0f);

    public bool useGroups;
    [ShowWhen("type", ShowWhenAttribute.Condition.Equals, CoordinatorType.MultiShoot)]
    public int minimumMultiShoot = 2;

    private float timer;
    private float nextShootTime;

    void OnEnable()
    {
        timer = 0.0f;
        // The first round fires one second after enabling.
        nextShootTime = 1.0f;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= nextShootTime)
        {
            // Subtracting instead of resetting carries the overshoot forward. Example: next time
            // 1.5 and timer 1.6 leave 0.1.
            timer -= nextShootTime;
            nextShootTime = Random.Range(intervalSpread.x, intervalSpread.y);
            if (type == CoordinatorType.SingleShoot)
            {
                // -1 means nothing fired last round; otherwise it holds the trap or group index.
                int firedIndex = -1;

                if(useGroups)
                {
                    for (int i = 0; i < trapsGroups.Count; i++)
                    {
                        for (int j = 0; j < trapsGroups[i].traps.Count; j++)
                        {
                            // If several flags are set, the last index wins. Every flag is cleared
                            // during the scan.
                            if (trapsGroups[i].traps[j].Fired)
                                firedIndex = i;
                            trapsGroups[i].traps[j].Fired = false;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < traps.Count; i++)
                    {
                        if (traps[i].Fired)
                            firedIndex = i;
                        traps[i].Fired = false;
                    }
                }

                // Happens on the first round, or after another mode left all flags clear; the pick
                // is then uniformly random.
                if (firedIndex == -1)
                {
                    if(useGroups)
                    {
                        int groupIndex = Random.Range(0, trapsGroups.Count);
                        for (int i = 0; i < trapsGroups[groupIndex].traps.Count; i++)
                        {
                            trapsGroups[groupIndex].traps[i].ShootAtTarget();
                            trapsGroups[groupIndex].traps[i].Fired = true;
                        }
                    }
                    else
                    {
                        int index = Random.Range(0, traps.Count);
                        traps[index].ShootAtTarget();
                        traps[index].Fired = true;
                    }
                }
                else
                {
                    if(useGroups)
                    {
                        // continual moves to the next group. Otherwise the step is 1 to
                        // traps.Count - 1, because the integer Random.Range excludes its maximum.
                        int step = continual ? 1 : Random.Range(1, traps.Count);
                        firedIndex += step;
                        firedIndex %= trapsGroups.Count;
                    
                        for (int i = 0; i < trapsGroups[firedIndex].traps.Count; i++)
                        {
                            trapsGroups[firedIndex].traps[i].ShootAtTarget();
                            trapsGroups[firedIndex].traps[i].Fired = true;
                        }
                    }
                    else
                    {
                        // Example: 5 traps, trap 3 fired last, step 3 gives (3+3)%5 = 1. Since the
                        // step is never a multiple of Count, the same trap never fires twice in a
                        // row.
                        int step = continual ? 1 : Random.Range(1, traps.Count);
                        firedIndex += step;
                        firedIndex %= traps.Count;
                        traps[firedIndex].ShootAtTarget();
                        traps[firedIndex].Fired = true;
                    }
                }
                for(int i = 0; i < alwaysShoot.Count; i++)
                {
                    // Each alwaysShoot trap has its flag cleared before ShootAtTarget and set
                    // again after, in every mode that fires them.
                    alwaysShoot[i].Fired = false;
                    alwaysShoot[i].ShootAtTarget();
                    alwaysShoot[i].Fired = true;
                }
            }
            else if (type == CoordinatorType.DoubleShoot)
            {
                // Flags are cleared first, so only this round's two picks are marked.
                if(!useGroups)
                {
                    for (int i = 0; i < traps.Count; i++)
                    {
                        traps[i].Fired = false;
                    }

                    // Both indices come from Utils.TakeRandomInts and are used directly as list
                    // indices.
                    int[] takeRandomInts = Utils.TakeRandomInts(2, 0, traps.Count);
                    int firstIndex = takeRandomInts[0];
                    int secondIndex = takeRandomInts[1];
                    traps[firstIndex].ShootAtTarget();
                    traps[firstIndex].Fired = true;
                    traps[secondIndex].ShootAtTarget();
                    traps[secondIndex].Fired = true;
                }
                else
                {
                    // Same pattern per group: clear every group's flags, then fire both chosen
                    // groups in full.
                    for(int i = 0; i < trapsGroups.Count; i++)
                    {
                        for (int j = 0; j < trapsGroups[i].traps.Count; j++)
                            trapsGroups[i].traps[j].Fired = false;
                    }

                    int[] takeRandomInts = Utils.TakeRandomInts(2, 0, trapsGroups.Count);                   
                    int firstIndex = takeRandomInts[0];
                    int secondIndex = takeRandomInts[1];                   
                    for(int i = 0; i < trapsGroups[firstIndex].traps.Count; i++)
                    {
                        trapsGroups[firstIndex].traps[i].ShootAtTarget();
                        trapsGroups[firstIndex].traps[i].Fired = true;
                    }
                    for(int i = 0; i < trapsGroups[secondIndex].traps.Count; i++)
                    {
                        trapsGroups[secondIndex].traps[i].ShootAtTarget();
                        trapsGroups[secondIndex].traps[i].Fired = true;                        
                    }                    
                    for (int i = 0; i < alwaysShoot.Count; i++)
                    {
                        alwaysShoot[i].Fired = false;
                        alwaysShoot[i].ShootAtTarget();
                        alwaysShoot[i].Fired = true;
                    }
                }
            }
            else if (type == CoordinatorType.All)
            {
                // Fires every trap without clearing flags first, and fires no alwaysShoot traps.
                for (int i = 0; i < traps.Count; i++)
                {
                    traps[i].ShootAtTarget();
                    traps[i].Fired = true;
                }
            }
            else if (type == CoordinatorType.MultiShoot)
            {
                // Needs more than two traps; with fewer, only the alwaysShoot traps fire.
                if (traps.Count > 2)
                {
                    // If the minimum covers the whole list, every trap fires.
                    if(minimumMultiShoot >= traps.Count)
                    {
                        for (int i = 0; i < traps.Count; i++)
                        {
                            traps[i].ShootAtTarget();
                            traps[i].Fired = true;
                        }                        
                    }
                    else
                    {
                        List<int> l = new List<int>();
                        for (int i = 0; i < traps.Count; i++)
                        {
                            l.Add(i);
                        }
                        {
                            // Removes Count - minimumMultiShoot random entries, leaving exactly
                            // minimumMultiShoot indices in ascending order. Example: 6 traps with
                            // minimum 2 removes 4 and fires 2.
                            int difCount = traps.Count - minimumMultiShoot;
                            for (int i = 0; i < difCount; i++)
                            {
                                int r = Random.Range(0, l.Count);
                                l.RemoveAt(r);
                            }
                        }
                        foreach (var e in l)
                        {
                            traps[e].Fired = false;
                            traps[e].ShootAtTarget();
                            traps[e].Fired = true;
                        }
                    }
                }
                for (int i = 0; i < alwaysShoot.Count; i++)
                {
                    alwaysShoot[i].Fired = false;
                    alwaysShoot[i].ShootAtTarget();
                    alwaysShoot[i].Fired = true;
                }
            }
            else if(type == CoordinatorType.SideShootsOnly)
            {
                if(!useGroups)
                {
                    for (int i = 0; i < traps.Count; i++)
                    {
                        traps[i].Fired = false;
                    }

                    // 0 or 1 maps to the first or the last trap; with a single trap both are the
                    // same.
                    int groupIndex = Random.Range(0, 2);
                    if (groupIndex > 0)
                        groupIndex = traps.Count - 1;
                    traps[groupIndex].ShootAtTarget();
                    traps[groupIndex].Fired = true;
                }
                else
                {
                    for (int i = 0; i < trapsGroups.Count; i++)
                    {
                        for (int j = 0; j < trapsGroups[i].traps.Count; j++)
                            trapsGroups[i].traps[j].Fired = false;
                    }

                    // The same first-or-last choice, applied to whole groups.
                    int groupIndex = Random.Range(0, 2);
                    if (groupIndex > 0)
                        groupIndex = trapsGroups.Count - 1;
                    for (int i = 0; i < trapsGroups[groupIndex].traps.Count; i++)
                    {
                        trapsGroups[groupIndex].traps[i].ShootAtTarget();
                        trapsGroups[groupIndex].traps[i].Fired = true;
                    }
                }
            }
        }
    }

}

[System.Serializable]
public sealed class TrapGroup
{
    public List<FireballTrapController> traps = new List<FireballTrapController>();
}
