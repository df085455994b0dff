using System.Collections;
using System.Collections.Generic;
using LorvoZa.ImageEffects;
using UnityEngine;

/// <summary>
/// The real world and the dream world. Objects that look or behave differently in the two
/// worlds register as brireto.ISwitchable; a world switch tells each of them, between the
/// worldChangeStarted and worldChanged events. The visual transition (post effects, lighting,
/// fading) is left out; the music and the minimap's picture follow the world.
/// </summary>
public partial class Game
{
    private static bool s_isDreamworld;

    public static bool isDreamworld
    {
        get { return s_isDreamworld; }
    }

    public static bool canSwitchWorlds = true;
    /// <summary>Set by pawns while they stand on a world-switch navigation area.</summary>
    public static bool OnSwitchWorldNav;
    public static float timeSpentInRealWorld;
    public static float timeSpentInDreamWorld;

    /// <summary>Raised before the switchable objects change world.</summary>
    public event WorldChangedDelegate worldChangeStarted;
    /// <summary>Raised after the switchable objects changed world.</summary>
    public event WorldChangedDelegate worldChanged;

    /// <summary>The world before the last switch.</summary>
    public WorldType PreviousWorld { get; private set; }
    public bool IsSwitchingWorlds { get; private set; }

    private readonly List<brireto.ISwitchable> m_switchables = new List<brireto.ISwitchable>();

    public void _AddSwitchableObject(brireto.ISwitchable switchable)
    {
        if (switchable != null && !m_switchables.Contains(switchable))
        {
            m_switchables.Add(switchable);
        }
    }

    public void _RemoveSwitchableObject(brireto.ISwitchable switchable)
    {
        m_switchables.Remove(switchable);
    }

    public bool IsSwitchableRegistered(brireto.ISwitchable switchable)
    {
        return m_switchables.Contains(switchable);
    }

    /// <summary>
    /// Switches to the dream world. The transition flag and mode choose the screen effect, which
    /// is not rendered here.
    /// </summary>
    public void SwitchToDreamworld(bool transitionEffect, DreamWorldPostFX.TransitionMode transitionMode)
    {
        SwitchWorld(true);
    }

    /// <summary>Switches to the real world; see SwitchToDreamworld.</summary>
    public void SwitchToRealworld(bool transitionEffect, DreamWorldPostFX.TransitionMode transitionMode)
    {
        SwitchWorld(false);
    }

    private void SwitchWorld(bool intoDreamworld)
    {
        WorldType destination = intoDreamworld ? WorldType.DREAMWORLD : WorldType.REALWORLD;

        PreviousWorld = s_isDreamworld ? WorldType.DREAMWORLD : WorldType.REALWORLD;
        IsSwitchingWorlds = true;

        if (worldChangeStarted != null)
        {
            worldChangeStarted(destination);
        }

        s_isDreamworld = intoDreamworld;
        MusicPlayer.SwitchMusicPlayerWorld(intoDreamworld ? MusicPlayer.WorldTypeMusicState.Shadows : MusicPlayer.WorldTypeMusicState.Real);
        ChangeMinimapImageTo(MinimapImage.Current);
        ApplyWorldToSwitchables();

        IsSwitchingWorlds = false;

        if (worldChanged != null)
        {
            worldChanged(destination);
        }
    }

    /// <summary>Tells every registered switchable object which world it is in now.</summary>
    private void ApplyWorldToSwitchables()
    {
        brireto.ISwitchable[] list = m_switchables.ToArray();
        for (int i = 0; i < list.Length; i++)
        {
            brireto.ISwitchable switchable = list[i];
            if (switchable == null)
            {
                continue;
            }
            // A destroyed component still sits in the list until its removal call comes.
            Object unityObject = switchable as Object;
            if (!ReferenceEquals(unityObject, null) && unityObject == null)
            {
                continue;
            }
            if (s_isDreamworld)
            {
                switchable.SwitchToDreamworld();
            }
            else
            {
                switchable.SwitchToRealworld();
            }
        }
    }

    /// <summary>
    /// One frame after the map started, when every object has run its Start and registered:
    /// switchable objects get the current world, the map script hears that the heroes are ready
    /// and a pending travel autosave is made.
    /// </summary>
    private IEnumerator _AfterSceneStart()
    {
        yield return null;

        ApplyWorldToSwitchables();

        if (mapScript != null)
        {
            mapScript.OnPlayersReady();
        }

        if (s_autoSaveOnArrival)
        {
            s_autoSaveOnArrival = false;
            SaveOnSlot(VikingSerialization.SaveSlot.AutoSave, true);
        }
    }
}
