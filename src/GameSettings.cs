/*
 * Holds process-wide game settings as static state: the difficulty levels, a rumble switch
 * mirrored into VInput, and five volume levels stored as integers and read back as fractions.
 */
using UnityEngine;


public class GameSettings
{
    public enum GameDifficulty
    {
        Easy = 0,
        Normal = 1,
        Hard = 2,
        Insane = 3
    }

    protected static bool m_rumbleEnabled = true;
    public static bool rumbleEnabled
    {
        get
        {
            return m_rumbleEnabled;
        }
        // Pushes the value to VInput before storing it, so the input layer and this flag change
        // together.
        set
        {
            VInput.rumbleEnabled = value;
            m_rumbleEnabled = value;
        }
    }

    /// <summary>
    /// Each volume property divides its level by 10, so the default 5 gives 0.5; no range is
    /// enforced here.
    /// </summary>
    public static float musicVolume
    {
        get
        {
            return music / 10f;
        }
    }

    public static float soundVolume
    {
        get
        {
            return sound / 10f;
        }
    }

    public static float ambientVolume
    {
        get
        {
            return ambient / 10f;
        }
    }

    public static float voiceOverVolume
    {
        get
        {
            return voiceOver / 10f;
        }
    }

    public static float masterVolume
    {
        get
        {
            return master / 10f;
        }
    }

    /// <summary>
    /// Raw levels read by the volume properties; a level of 10 maps to 1.0.
    /// </summary>
    public static int music = 5;
    public static int sound = 5;
    public static int voiceOver = 5;
    public static int master = 5;
    public static int ambient = 5;
}
