using System;
using System.Collections.Generic;

using UnityEngine;

#if !UNITY_STANDALONE_LINUX && !NO_STEAMWORKS
using Steamworks;
#endif

public class SteamAchievements : AchievementsPlatform
{
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;
    private bool m_bRequestedStats;
    private bool m_bStatsValid;

    public override void Initialize(NetworkManager parent)
    {
        base.Initialize(parent);
#if !UNITY_STANDALONE_LINUX && !NO_STEAMWORKS
        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
#endif
    }

    public override void Update()
    {
        if (!m_bRequestedStats)
        {
            if (!SteamNetworkPlatform.Initialized)
            {
                m_bRequestedStats = true;
                return;
            }
            try
            {
#if !UNITY_STANDALONE_LINUX && !NO_STEAMWORKS
                bool bSuccess = SteamUserStats.RequestCurrentStats();
                m_bRequestedStats = bSuccess;
#endif
            }
            catch (Exception e)
            {
                LogError("Exception occured during requestCurrentStats: " + e.Message);
            }
        }
    }

    public override void Destroy()
    {
    }

    public override void Wipe()
    {
    }

    public override void AwardAchievement(int index)
    {
        if (!SteamNetworkPlatform.Initialized)
        {
            return;
        }

        NetworkManager.Achievement achievement = null;
        if (!parent.Achievements.TryGetValue(index, out achievement))
        {
            LogError("Failed to award achievement: cannot find achievement");
            return;
        }

        try
        {
            if (m_bStatsValid)
            {
#if !UNITY_STANDALONE_LINUX && !NO_STEAMWORKS
                bool api_returnTemp = false;
                if (SteamUserStats.GetAchievement(achievement.key_steamAndGalaxy, out api_returnTemp) && api_returnTemp)
                {
                    LogInfo(string.Format("[STEAM] Achievement {0} already achieved, ignoring...", achievement.key_steamAndGalaxy));
                    return;
                }
#endif
            }

            bool api_return = false;
#if !UNITY_STANDALONE_LINUX && !NO_STEAMWORKS
            api_return = SteamUserStats.SetAchievement(achievement.key_steamAndGalaxy);
#endif
            if (!api_return)
            {
                LogError("Failed to set achievement.");
            }

#if !UNITY_STANDALONE_LINUX && !NO_STEAMWORKS
            api_return = SteamUserStats.StoreStats();
#endif
            if (!api_return)
            {
                LogError("Failed to store user stats!");
            }
        }
        catch (Exception e)
        {
            LogError("Exception occured during AwardAchievement: " + e.Message);
        }
    }

    public override void UpdateAchievement(int index, uint progress)
    {
    }

    public override void UpdateGameProgress(float percentileProgress)
    {
    }

    public override void Clear()
    {
        try
        {
            foreach (KeyValuePair<int, NetworkManager.Achievement> kvp in parent.Achievements)
            {
#if !UNITY_STANDALONE_LINUX && !NO_STEAMWORKS
                SteamUserStats.ClearAchievement(kvp.Value.key_steamAndGalaxy);
#endif
            }
            bool api_return = false;
#if !UNITY_STANDALONE_LINUX && !NO_STEAMWORKS
            api_return = SteamUserStats.StoreStats();
#endif
            if (!api_return)
            {
                LogError("Failed to store user stats!");
            }
        }
        catch (Exception e)
        {
            LogError("Exception occured during clearing achievements: " + e.Message);
        }
    }

    public override bool TryGetStat(string apiName, ref int data)
    {
        if (!SteamNetworkPlatform.Initialized)
        {
            return false;
        }

        bool result = false;
#if !UNITY_STANDALONE_LINUX && !NO_STEAMWORKS
        int resultData;
        result = SteamUserStats.GetStat(apiName, out resultData);
        if (result)
        {
            data = resultData;
        }
#endif
        return result;
    }

    public override bool SetStat(string apiName, int value)
    {
        if (!SteamNetworkPlatform.Initialized)
        {
            return false;
        }

        bool result = false;

#if !UNITY_STANDALONE_LINUX && !NO_STEAMWORKS
        result = SteamUserStats.SetStat(apiName, value);
#endif

        return result;
    }

    public override bool UploadStats(bool immediate)
    {
        if (!SteamNetworkPlatform.Initialized)
        {
            return false;
        }

        bool result = false;

#if !UNITY_STANDALONE_LINUX && !NO_STEAMWORKS
        result = SteamUserStats.StoreStats();
#endif

        return result;
    }

#if !UNITY_STANDALONE_LINUX && !NO_STEAMWORKS
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (SteamNetworkPlatform.GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                LogInfo("Received stats and achievements from Steam\n");
                m_bStatsValid = true;

                // load all achievements
                foreach (KeyValuePair<int, NetworkManager.Achievement> kvp in parent.Achievements)
                {
                    bool api_returnTemp = false;
                    bool api_return = SteamUserStats.GetAchievement(kvp.Value.key_steamAndGalaxy, out api_returnTemp);
                    if (api_return)
                    {
                        string name = SteamUserStats.GetAchievementDisplayAttribute(kvp.Value.key_steamAndGalaxy, "name");
                        string desc = SteamUserStats.GetAchievementDisplayAttribute(kvp.Value.key_steamAndGalaxy, "desc");
                        LogInfo(string.Format("Achievement ready: {0}, {1}", name, desc));
                    }
                    else
                    {
                        LogError("SteamUserStats.GetAchievement failed for Achievement " + kvp.Value.key_steamAndGalaxy + "\nIs it registered in the Steam Partner site?");
                    }
                }
            }
            else
            {
                LogError("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
        NetworkManager.OnNetworkStatsReady();
    }

    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if (SteamNetworkPlatform.GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                Debug.Log("StoreStats - some failed to validate");
                // Fake up a callback here so that we re-load the values.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = SteamNetworkPlatform.GameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
    }
#endif
    private void LogInfo(string msg)
    {
    }

    private void LogError(string msg)
    {
    }
}
