/*
 * SteamDLCPlatform answers DLC ownership through Steamworks. It unboxes the id as a uint, reports
 * false when Steam isn't running, and otherwise asks SteamApps whether that DLC is installed.
 */
using System;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using uint32 = System.UInt32;

public class SteamDLCPlatform : IDLCPlatform
{
    public void Initialize()
    {
    }

    public bool IsDLCAvailable(object id)
    {
        try
        {
            // Unboxing succeeds only for a boxed uint; any other type throws and ends in the
            // catch, which returns false.
            var steamID = (uint32) id;

            if (!SteamAPI.IsSteamRunning())
            {
                return false;
            }

            return SteamApps.BIsDlcInstalled(new AppId_t(steamID));
        }
        catch (Exception)
        {
            return false;
        }
    }
}
