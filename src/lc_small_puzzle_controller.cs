/*
 * Keeps a fire ambience sound in step with a set of traps: it plays while any trap is active and
 * pauses when none are. Refresh runs on Start and must be called again whenever a trap changes.
 * The ISwitchable members register it with Game, but the world-switch callbacks are empty.
 */
using UnityEngine;
using brireto;

public class lc_small_puzzle_controller : MonoBehaviour, ISwitchable
{
    public TrapController[] traps;
    public AudioSource fireAmbientSource;

    public void Start()
    {
        Refresh();
    }

    public void Refresh()
    {
        // Stays true for an empty trap array, so with no traps the sound is paused.
        bool allOff = true;
        for (int i =0; i < traps.Length; ++i)
        {
            // The loop stops at the first active trap, since one is enough to keep the fire sound
            // on.
            if (traps[i].isActive)
            {
                allOff = false;
                break;
            }
        }

        if (allOff)
        {
            fireAmbientSource.Pause();
        }
        else
        {
            fireAmbientSource.UnPause();
            fireAmbientSource.Play();
        }
    }

    #region ISwitchable

    /// <summary>
    /// BOTH registers the object for both worlds, and the empty switch handlers below leave it
    /// unchanged.
    /// </summary>
    public WorldType switcher { get { return WorldType.BOTH; } }
    public void SwitchToRealworld()
    {
    }
    public void SwitchToDreamworld()
    {
    }

    public void RegisterSwitchable()
    {
        if (Game.Instance != null)
        {
            Game.Instance._AddSwitchableObject(this);
        }
    }

    public void RemoveSwitchable()
    {
        if (Game.Instance != null)
        {
            Game.Instance._RemoveSwitchableObject(this);
        }
    }
    #endregion
}
