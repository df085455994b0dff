/// <summary>
/// Fixed feature switches and limits read by other code. Every property returns a constant, all
/// switches are on except UseLightweightObstacleSystem, AIOverrideFootsteps is the only member that
/// looks at its input, and SteamAppID is a writable field.
/// </summary>
public static class PlatformSettings
{
    public static bool AISinking
    {
        get
        {
            return true;
        }
    }

    public static bool AnyTesselation
    {
        get
        {
            return true;
        }
    }

    public static bool AudioAllowLowHighPass
    {
        get
        {
            return true;
        }
    }

    public static bool AudioAllowReverb
    {
        get
        {
            return true;
        }
    }

    public static bool AITesselation
    {
        get
        {
            return true;
        }
    }

    public static bool AIFootsteps
    {
        get
        {
            return true;
        }
    }

    public static bool AIWaterWading
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// True only when the AI's footstepGroup equals "giant" under Utils.CompareStringsOrdinal; any
    /// other group gives false.
    /// </summary>
    public static bool AIOverrideFootsteps(AIController ai)
    {
        if (Utils.CompareStringsOrdinal(ai.footstepGroup, "giant"))
            return true;
        return false;
    }

    public static bool CameraSSAO
    {
        get
        {
            return true;
        }
    }

    public static bool WreckAdvancedPhysics
    {
        get
        {
            return true;
        }
    }

    public static bool DistortionParticles
    {
        get
        {
            return true;
        }
    }

    public static bool OverHeadBarPhysicsEnabled
    {
        get
        {
            return true;
        }
    }

    public static bool HighQualityCameraEffects
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// The hit-object, hit and death FX groups share the same cap of 30 and throttle value of 1.0.
    /// </summary>
    public static int MaxHitObjectFXs
    {
        get
        {
            return 30;
        }
    }
    public static float HitObjectFXThrottle
    {
        get
        {
            return 1.0f;
        }
    }


    public static int MaxHitFXs
    {
        get
        {
            return 30;
        }
    }
    public static float HitFXThrottle
    {
        get
        {
            return 1.0f;
        }
    }
    public static bool ReturnedDamageCanSpawnFXs
    {
        get
        {
            return true;
        }
    }

    public static int MaxDeathFXs
    {
        get
        {
            return 30;
        }
    }
    public static float DeathFXThrottle
    {
        get
        {
            return 1.0f;
        }
    }

    public static bool SpellsCanApplyPhysics
    {
        get
        {
            return true;
        }
    }

    public static bool NonDirectionalLightsCanCastShadows
    {
        get
        {
            return true;
        }
    }

    public static int MaxFXParticles
    {
        get
        {
            return 2000;
        }
    }

    /// <summary>
    /// Returns 4 whatever the platform.
    /// </summary>
    public static int VisibilityIterationRotation
    {
        get
        {
            return 4;
        }
    }

    public static int MaxDecalFXInstances
    {
        get
        {
            return 10;
        }
    }

    public static int MaxRagdollsActive
    {
        get
        {
            return 30;
        }
    }

    /// <summary>
    /// Attackers are capped at 15, half of the 30 used for ragdolls, footsteps and the FX groups.
    /// </summary>
    public static int MaxAttackers
    {
        get
        {
            return 15;
        }
    }

    public static int MaxFootsteps
    {
        get
        {
            return 30;
        }
    }

    public static float MinimumReturnRange
    {
        get
        {
            return 100.0f;
        }
    }

    public static float ChaseSignalCooldown
    {
        get
        {
            return 5.0f;
        }
    }

    /// <summary>
    /// Summoning is tied to this count of 12 active enemies.
    /// </summary>
    public static int MaxActiveEnemiesAllowingSummon
    {
        get
        {
            return 12;
        }
    }

    /// <summary>
    /// As a time step in seconds, 0.02 means 50 steps per second.
    /// </summary>
    public static float FixedTimeStep
    {
        get
        {
            return 0.02f;
        }
    }

    public static int MaxActiveAIsForPathToCalculate
    {
        get
        {
            return 100;
        }
    }

    public static bool PlayerShadowsAllowed
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Item FX preloading uses 4 instances.
    /// </summary>
    public static int ItemFxPreloadCount
    {
        get
        {
            return 4;
        }
    }

    public static bool StationaryAICarvingEnabled
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// The only switch here that returns false.
    /// </summary>
    public static bool UseLightweightObstacleSystem
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// A plain static field rather than a property, so other code can assign it at runtime; it
    /// starts at 0.
    /// </summary>
    public static ulong SteamAppID = 0;
}
