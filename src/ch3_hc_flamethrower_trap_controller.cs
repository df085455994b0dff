/*
 * Runs a timed sweep along an ordered row of traps, switching off one trap at a time from one end
 * to the other. StartBurn cancels any running sweep, switches every trap on, clears the jump-back
 * count and starts BurnCoroutine. Each step of the sweep lasts two seconds. Up to three times per
 * sweep the inactive position may randomly jump two places back against the direction of travel,
 * and every sweep ends with all traps switched on.
 */
using UnityEngine;
using System.Collections;

public class ch3_hc_flamethrower_trap_controller : MonoBehaviour
{
    public TrapController[] traps;

    public const float time = 1f;

    public const int maxPuzzleReturnCount = 3;

    private int m_actualReturnCount;

    private bool forward = true;

    public ch3_hc_flamethrower_trap_controller()
        : base()
    {
    }

    public void Start()
    {
        EnableAllTraps();
    }

    public void StartBurn(bool forward)
    {
        // Stopping the old coroutine first keeps two sweeps from toggling the same traps at once
        // when a lever is pulled mid-sweep.
        StopAllCoroutines();
        EnableAllTraps();
        m_actualReturnCount = 0;
        StartCoroutine(BurnCoroutine(forward));
    }

    private IEnumerator BurnCoroutine(bool _forward)
    {
        if (_forward)
        {
            for (int i = 0; i < traps.Length; ++i)
            {
                // Random.Range with integer bounds returns 1 to 100, so values 1 to 29 pass, about
                // a 29% chance per step. The index limits keep jumps away from the first three
                // traps and the last two. Example with 10 traps: at i = 5 a jump sets i to 3, and
                // the sweep then repeats 3, 4 and 5.
                if (m_actualReturnCount < maxPuzzleReturnCount && Random.Range(1, 101) < 30 && i > 2 && i < traps.Length - 2)
                {
                    i = i - 2;
                    m_actualReturnCount++;
                }

                DisableTrapAtIndex(i);
                yield return new WaitForSeconds(time);
                // Trap i stays off while the trap before it comes back on. For the first second of
                // a step two neighbouring traps are off, and for the second second only trap i is
                // off.
                EnableAllTrapsWithoutIndex(i);
                yield return new WaitForSeconds(time);
            }
        }
        else
        {
            // Mirror of the forward sweep, running from the last index down to 0. Here a jump adds
            // 2, so with 10 traps a jump at i = 6 goes back to 8.
            for (int i = traps.Length - 1; i > -1; --i)
            {
                if (m_actualReturnCount < maxPuzzleReturnCount && Random.Range(1, 101) < 30 && i < traps.Length - 2 && i > 2)
                {
                    i = i + 2;
                    m_actualReturnCount++;
                }

                DisableTrapAtIndex(i);
                yield return new WaitForSeconds(time);
                EnableAllTrapsWithoutIndex(i);
                yield return new WaitForSeconds(time);
            }
        }

        // Switches trap i back on, since the last loop step leaves it off.
        EnableAllTraps();
    }

    private void EnableAllTraps()
    {
        for (int t = 0; t < traps.Length; ++t)
        {
            traps[t].TrapSetActive(true);
        }
    }

    private void EnableAllTrapsWithoutIndex(int without)
    {
        for (int t = 0; t < traps.Length; ++t)
        {
            if (t == without)
                continue;

            traps[t].TrapSetActive(true);
        }
    }

    private void DisableTrapAtIndex(int index)
    {
        for (int t = 0; t < traps.Length; ++t)
        {
            if (t == index)
                traps[t].TrapSetActive(false);
        }
    }
}
