/*
 * Keeps one persistent object that starts the Steam API, runs its callbacks every frame and shuts
 * it down when destroyed. GetOrCreateInstance builds a "SteamManager" object on demand, and its
 * attribute makes Unity also call it at load. Awake rejects duplicates and may quit so Steam can
 * relaunch the game before calling SteamAPI.Init. OnEnable then hooks the warning and overlay
 * callbacks only if Init succeeded. Opening the overlay suspends the game.
 */
using System;
using UnityEngine;
using System.Text;
using Steamworks;
using System.Linq;

[DisallowMultipleComponent]
public class SteamNetworkPlatform : MonoBehaviour {

	private static SteamNetworkPlatform s_instance;
	private Callback<GameOverlayActivated_t> m_GameOverlayActivated;
	public static readonly ulong GameID = 585450u;

	public static SteamNetworkPlatform Instance
	{
		get
		{
			return GetOrCreateInstance();
		}
	}

	[RuntimeInitializeOnLoadMethod]
	protected static SteamNetworkPlatform GetOrCreateInstance()
	{
		if(s_instance == null)
		{
			var go = new GameObject("SteamManager");
			// AddComponent runs Awake before returning, so Awake sees s_instance still null and
			// registers itself.
			s_instance = go.AddComponent<SteamNetworkPlatform>();
			DontDestroyOnLoad(go);
		}
		return s_instance;
	}

	/// <summary>
	/// Static, so it outlives the object. A later Awake after a successful Init throws instead of
	/// initializing again.
	/// </summary>
	private static bool s_EverInialized = false;

	private bool m_bInitialized = false;
	public static bool Initialized
	{
		get
		{
			return Instance.m_bInitialized;
		}
	}
	private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

	static void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText)
	{
	}

	protected virtual void Awake()
	{
		if(s_instance != null)
		{
			Destroy(gameObject);
			return;
		}
		s_instance = this;

		if(s_EverInialized)
		{
			throw new System.Exception("Tried to Initialize the SteamAPI twice in one session!");
		}

		DontDestroyOnLoad(gameObject);

		if(!Packsize.Test())
		{
		}

		if(!DllCheck.Test())
		{
		}

		try
		{
			// A true result means Steam will start the game itself, so this copy quits. A missing
			// native library also quits.
			if(SteamAPI.RestartAppIfNecessary((AppId_t)PlatformSettings.SteamAppID))
			{
				Application.Quit();
				return;
			}
		}
		catch(System.DllNotFoundException)
		{
			Application.Quit();
			return;
		}

		// If Init fails the flag stays false, and Update, OnEnable and OnDestroy then skip every
		// Steam call.
		m_bInitialized = SteamAPI.Init();
		if(!m_bInitialized)
		{
			return;
		}

		s_EverInialized = true;
	}

	// This should only ever get called on first load and after an Assembly reload, You should never Disable the Steamworks Manager yourself.
	protected virtual void OnEnable()
	{
		if(s_instance == null)
		{
			s_instance = this;
		}

		if(!m_bInitialized)
			return;

		if(m_SteamAPIWarningMessageHook == null)
		{
			// Set up our callback to recieve warning messages from Steam.
			// You must launch with "-debug_steamapi" in the launch args to recieve warnings.
			m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
			SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
		}
		
		if(Initialized)
		{
			m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
		}
	}

	protected virtual void Start()
	{
	}

	protected virtual void OnDestroy()
	{
		// Only the registered instance shuts Steam down, so destroying a rejected duplicate leaves
		// the API running.
		if(s_instance != this)
			return;

		s_instance = null;

		if(!m_bInitialized)
			return;

		SteamAPI.Shutdown();
	}

	protected virtual void Update()
	{
		if(!m_bInitialized)
			return;

		// Run Steam client callbacks
		SteamAPI.RunCallbacks();
	}

	void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
	{
		if(Game.Instance)
		{
			// A nonzero m_bActive means the overlay opened, which suspends the game. Zero resumes
			// it.
			Game.Instance.SetSuspended(pCallback.m_bActive != 0);
		}
	}
}
