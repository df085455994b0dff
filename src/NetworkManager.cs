/*
 * Tracks integer game events, mirrors them to platform stats, and awards achievements when rule
 * thresholds are reached. Create<T> makes a single instance on a GameObject that survives scene
 * loads. Awake builds a Steam backend and then calls the subclass Initialize, which registers
 * achievements and events. _SendEvent changes an event's value, writes it to its stat once stats
 * are loaded, and then awards or reports progress for each rule. OnNetworkStatsReady and _Restore
 * let platform stats overwrite local values, and _Store snapshots every event that is not PerRun.
 * Update ticks the backend, retries a pending presence and flushes throttled event counts.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class NetworkManager : MonoBehaviour
{
	/// <summary>
	/// CreateAchievement sets index in creation order, and rules and platform calls use it to
	/// identify the achievement.
	/// </summary>
	public class Achievement
	{
		public int index;

		public string name;

		public string description;

		public string key_xbox;

		public string key_steamAndGalaxy;

		public int key_ps4;
	}

	[System.Serializable]
	public class GameEvent
	{
		public enum GameEventType
		{
			Global,
			PerRun
		}

		[System.Serializable]
		public class Rule
		{
			/// <summary>
			/// Inclusive threshold used both for awarding and as the 100% mark for progress.
			/// </summary>
			public int treshold;

			public int triggerAchievementIdx;

			/// <summary>
			/// Set once the threshold is reached, which stops further progress reports for this
			/// rule; ResetEvents clears it.
			/// </summary>
			public bool triggered;

			public Rule()
			{
			}

			/// <summary>
			/// A value equal to the threshold already triggers, so threshold 10 fires at 10.
			/// </summary>
			public bool ShouldTrigger(int value)
			{
				if (value >= treshold)
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Value as a percentage of the threshold, truncated: value 3 with threshold 12 gives
			/// 25.
			/// </summary>
			public uint PercentComplete(int value)
			{
				return (uint)((float)value / (float)treshold * 100f);
			}
		}

		/// <summary>
		/// Running count. OnNewRound zeroes it for PerRun events, and _Store only saves it for the
		/// other events.
		/// </summary>
		public int value;

		public GameEventType type;

		/// <summary>
		/// Platform stat name; an empty key means the event is never written to or read from a
		/// stat.
		/// </summary>
		public string key;

		public string statRule_xbox;

		public List<Rule> rules = new List<Rule>();

		/// <summary>
		/// When false, _SendEvent awards on threshold but never reports partial progress.
		/// </summary>
		public bool showProgress = true;

		/// <summary>
		/// Reads the achievement's index, so the achievement must be created before the rule is
		/// added.
		/// </summary>
		public void AddRule(int threshold, Achievement triggerAchievement)
		{
			Rule rule = new Rule();
			rule.treshold = threshold;
			rule.triggerAchievementIdx = triggerAchievement.index;
			rules.Add(rule);
		}
	}

	/// <summary>
	/// Per-event-type counts waiting to be sent; Update sends a non-zero value once its timer
	/// reaches zero.
	/// </summary>
	public class EventThrottleData
	{
		public float timer;

		public int value;
	}

	/// <summary>
	/// Parallel arrays: eventValues[i] is the saved value of the event registered under
	/// eventIndices[i].
	/// </summary>
	[System.Serializable]
	public class Storage
	{
		public int[] eventIndices;

		public int[] eventValues;
	}

    public enum Presence
    {
        None,
        InMenus,
        Playing
    }

    public enum EventValueOp
	{
		Add,
		Replace
	}

	public const float EventThrottleTimeout = 2f;

	protected AchievementsPlatform platform;

	protected bool _statsLoaded;

	private static Presence s_currentPresence = Presence.None;

	/// <summary>
	/// None means nothing is pending; any other value is retried every Update until _SetPresence
	/// accepts it.
	/// </summary>
	private static Presence s_pendingPresence = Presence.None;

	public Dictionary<int, EventThrottleData> _throttle = new Dictionary<int, EventThrottleData>();

	protected Dictionary<int, GameEvent> m_events = new Dictionary<int, GameEvent>();

	protected Dictionary<int, Achievement> m_achievements = new Dictionary<int, Achievement>();

	/// <summary>
	/// Set once by Create&lt;T&gt;; every static method here works through it.
	/// </summary>
	protected static NetworkManager s_instance = null;

	public Dictionary<int, Achievement> Achievements => m_achievements;

	protected abstract void Initialize();

	/// <summary>
	/// The platform is initialized before the subclass Initialize, so registrations made there
	/// already have a backend.
	/// </summary>
	public virtual void Awake()
	{
		platform = new SteamAchievements();
		if (platform != null)
		{
			platform.Initialize(this);
		}
		Initialize();
	}

	public virtual void Update()
	{
		if (platform != null)
		{
			platform.Update();
		}
		if (s_pendingPresence != Presence.None && _SetPresence(s_pendingPresence))
		{
			s_currentPresence = s_pendingPresence;
			s_pendingPresence = Presence.None;
		}
		// Entries are reference objects, so changing their fields while enumerating Keys leaves
		// the dictionary unchanged; unscaled time keeps flushes going while the game's time scale
		// is zero.
		foreach (int item in _throttle.Keys)
		{
			EventThrottleData eventThrottleData = _throttle[item];
			eventThrottleData.timer -= Time.unscaledDeltaTime;
			if (eventThrottleData.value > 0 && eventThrottleData.timer <= 0f)
			{
				eventThrottleData.timer = 0f;
				ShadowNetwork.SendEvent((ShadowNetwork.EventType)item, EventValueOp.Add, eventThrottleData.value);
				eventThrottleData.value = 0;
			}
		}
	}

	/// <summary>
	/// Clearing the reference turns every later wrapper call into a no-op.
	/// </summary>
	public virtual void Destroy()
	{
		if (platform != null)
		{
			platform.Destroy();
		}
		platform = null;
	}

	public void _UpdateGameProgress(float progress)
	{
		if (platform != null)
		{
			platform.UpdateGameProgress(progress);
		}
	}

	public static void OnNetworkStatsReady()
	{
		// The flag is set before the override, so sends after this point write their values to
		// stats.
		s_instance._statsLoaded = true;
		s_instance._OverrideNetworkEventsAndCheckTrigger();
	}

	/// <summary>
	/// A repeated request for the current presence does nothing, and the current presence is
	/// recorded only when _SetPresence returns true.
	/// </summary>
	public static void SetPresence(Presence type)
	{
		if (s_currentPresence != type)
		{
			if (_SetPresence(type))
			{
				s_currentPresence = type;
			}
		}
	}

	private static bool _SetPresence(Presence type)
	{
		return true;
	}

	/// <summary>
	/// Later calls return early, whatever type they ask for, while an instance exists.
	/// </summary>
	protected static void Create<T>() where T : NetworkManager
	{
		if (s_instance != null)
		{
			return;
		}
		GameObject managerObject = new GameObject("AchievementsManager");
		s_instance = managerObject.AddComponent<T>();

		DontDestroyOnLoad(managerObject);
	}

	/// <summary>
	/// The index is the current count, so achievements get 0, 1, 2 in creation order; a negative
	/// text ID gives an empty string.
	/// </summary>
	protected Achievement CreateAchievement(int name = -1, int description = -1)
	{
		int count = m_achievements.Count;
		Achievement achievement = new Achievement();
		achievement.index = count;
		achievement.name = ((name < 0) ? string.Empty : GFLanguageManager.GetText(name));
		achievement.description = ((description < 0) ? string.Empty : GFLanguageManager.GetText(description));
		m_achievements[count] = achievement;
		return achievement;
	}

	/// <summary>
	/// Registering an evtIdx again replaces the earlier event, including its rules.
	/// </summary>
	protected GameEvent CreateEvent(int evtIdx, string key = "", bool showProgress = true)
	{
		GameEvent gameEvent = new GameEvent();
		gameEvent.key = key;
		gameEvent.showProgress = showProgress;
		m_events[evtIdx] = gameEvent;
		return gameEvent;
	}

	/// <summary>
	/// Unlike _Clear, this also clears every rule's triggered flag.
	/// </summary>
	protected void ResetEvents()
	{
		foreach (GameEvent value in m_events.Values)
		{
			if (value != null)
			{
				value.value = 0;
				foreach (GameEvent.Rule rule in value.rules)
				{
					if (rule != null)
					{
						rule.triggered = false;
					}
				}
			}
		}
	}

	public int GetEventValue(int evtIdx)
	{
		if (!m_events.ContainsKey(evtIdx))
		{
			return 0;
		}
		GameEvent gameEvent = m_events[evtIdx];
		if (gameEvent == null)
		{
			return 0;
		}
		return gameEvent.value;
	}

	/// <summary>
	/// Returns the first matching rule in dictionary enumeration order, or null when no rule
	/// targets that achievement.
	/// </summary>
	public GameEvent.Rule GetRuleForAchievement(int achiId)
	{
		foreach (KeyValuePair<int, GameEvent> @event in m_events)
		{
			foreach (GameEvent.Rule rule in @event.Value.rules)
			{
				if (rule.triggerAchievementIdx == achiId)
				{
					return rule;
				}
			}
		}
		return null;
	}

	public static string[] GetStatNames()
	{
		List<string> statNames = new List<string>();
		foreach (KeyValuePair<int, GameEvent> @event in s_instance.m_events)
		{
			if (!string.IsNullOrEmpty(@event.Value.key))
			{
				statNames.Add(@event.Value.key);
			}
		}
		return statNames.ToArray();
	}

	/// <summary>
	/// Returns an empty string when no event has that Xbox stat rule.
	/// </summary>
	public static string GetEventKey(string statRuleXbox)
	{
		foreach (GameEvent value in s_instance.m_events.Values)
		{
			if (value.statRule_xbox == statRuleXbox)
			{
				return value.key;
			}
		}
		return string.Empty;
	}

	public static string[] GetStatRuleNamesXbox()
	{
		List<string> statRuleNames = new List<string>();
		foreach (KeyValuePair<int, GameEvent> @event in s_instance.m_events)
		{
			if (!string.IsNullOrEmpty(@event.Value.statRule_xbox))
			{
				statRuleNames.Add(@event.Value.statRule_xbox);
			}
		}
		return statRuleNames.ToArray();
	}

	public bool _TryGetStat(string apiName, ref int data)
	{
		if (platform != null)
		{
			return platform.TryGetStat(apiName, ref data);
		}
		return false;
	}

	public bool _SetStat(string apiName, int value)
	{
		if (platform != null)
		{
			return platform.SetStat(apiName, value);
		}
		return false;
	}

	protected void _Award(int index)
	{
		if (platform != null)
		{
			platform.AwardAchievement(index);
		}
	}

	/// <summary>
	/// Progress is clamped to 0..100 before it reaches the platform.
	/// </summary>
	protected void _Update(int index, uint progress)
	{
		if (platform != null)
		{
			platform.UpdateAchievement(index, (uint)Mathf.Clamp(progress, 0, 100));
		}
	}

		/// <summary>
		/// With no args, Add increments by one and Replace sets the value to 1. Otherwise only
		/// args[0] is used, and only when it is an int or uint: from value 4, Add(3) gives 7,
		/// Replace(3u) gives 3, and Add("x") gives 5.
		/// </summary>
		internal void _SendEvent(int evtIdx, EventValueOp op = EventValueOp.Add, params object[] args)
	{
		if (!m_events.ContainsKey(evtIdx))
		{
			return;
		}
		GameEvent gameEvent = m_events[evtIdx];
		if (gameEvent == null)
		{
			return;
		}
		if (args == null || args.Length == 0)
		{
			switch (op)
			{
			case EventValueOp.Add:
				gameEvent.value++;
				break;
			case EventValueOp.Replace:
				gameEvent.value = 1;
				break;
			}
		}
		else
		{
			switch (op)
			{
			case EventValueOp.Add:
				if (args[0] is int)
				{
					gameEvent.value += (int)args[0];
				}
				else if (args[0] is uint)
				{
					gameEvent.value += (int)(uint)args[0];
				}
				else
				{
					gameEvent.value++;
				}
				break;
			case EventValueOp.Replace:
				if (args[0] is int)
				{
					gameEvent.value = (int)args[0];
				}
				else if (args[0] is uint)
				{
					gameEvent.value = (int)(uint)args[0];
				}
				else
				{
					gameEvent.value = 1;
				}
				break;
			}
		}
		// Stats are written, and queued for a non-immediate upload, only after platform stats have
		// loaded, so earlier local values can't overwrite the stored ones.
		if (!string.IsNullOrEmpty(gameEvent.key) && _statsLoaded)
		{
			_SetStat(gameEvent.key, gameEvent.value);
			platform.UploadStats(false);
		}
		// Each rule is checked on every send. A rule at or above its threshold is awarded again on
		// each send, because triggered only stops progress reports. Below it, threshold 10 and
		// value 4 report 40%.
		foreach (GameEvent.Rule rule in gameEvent.rules)
		{
			bool awardAllowed = true;
			if (awardAllowed && rule.ShouldTrigger(gameEvent.value))
			{
				rule.triggered = true;
				_Award(rule.triggerAchievementIdx);
			}
			else if (!rule.triggered && gameEvent.showProgress)
			{
				_Update(rule.triggerAchievementIdx, rule.PercentComplete(gameEvent.value));
			}
		}
	}

	/// <summary>
	/// Copies each keyed stat from the platform into the event value, then marks rules whose
	/// threshold is met as triggered without awarding them.
	/// </summary>
	private void _OverrideNetworkEventsAndCheckTrigger()
	{
		foreach (GameEvent value in m_events.Values)
		{
			if (!string.IsNullOrEmpty(value.key))
			{
				_TryGetStat(value.key, ref value.value);
			}
			foreach (GameEvent.Rule rule in value.rules)
			{
				if (rule.ShouldTrigger(value.value))
				{
					rule.triggered = true;
				}
			}
		}
	}

	/// <summary>
	/// Also pushes each stored, keyed value to its stat once stats are loaded, then asks the
	/// platform for an immediate upload.
	/// </summary>
	public void _Store(out Storage stor)
	{
		stor = new Storage();
		// Arrays are sized for all events, but PerRun ones are skipped, so they are trimmed to the
		// stored count afterwards.
		stor.eventIndices = new int[m_events.Count];
		stor.eventValues = new int[m_events.Count];
		int storedCount = 0;
		foreach (int key in m_events.Keys)
		{
			GameEvent gameEvent = m_events[key];
			if (gameEvent.type != GameEvent.GameEventType.PerRun)
			{
				stor.eventIndices[storedCount] = key;
				stor.eventValues[storedCount] = gameEvent.value;
				storedCount++;
				if (!string.IsNullOrEmpty(gameEvent.key) && _statsLoaded)
				{
					_SetStat(gameEvent.key, gameEvent.value);
				}
			}
		}
		System.Array.Resize(ref stor.eventIndices, storedCount);
		System.Array.Resize(ref stor.eventValues, storedCount);
		platform.UploadStats(true);
	}

	/// <summary>
	/// Saved entries are skipped if their key is not registered or the event is PerRun.
	/// eventIndices must be at least as long as eventValues. Once stats are loaded, platform values
	/// then override the restored ones.
	/// </summary>
	public void _Restore(Storage stor)
	{
		if (stor != null && stor.eventValues != null && stor.eventIndices != null)
		{
			for (int i = 0; i < stor.eventValues.Length; i++)
			{
				int key = stor.eventIndices[i];
				if (m_events.ContainsKey(key))
				{
					GameEvent gameEvent = m_events[key];
					if (gameEvent.type != GameEvent.GameEventType.PerRun)
					{
						gameEvent.value = stor.eventValues[i];
					}
				}
			}
		}
		if (_statsLoaded)
		{
			_OverrideNetworkEventsAndCheckTrigger();
		}
	}

	/// <summary>
	/// Zeroes values only; rules keep their triggered flags.
	/// </summary>
	public void _Clear()
	{
		foreach (GameEvent value in m_events.Values)
		{
			value.value = 0;
		}
	}

    /// <summary>
    /// Resets the platform's achievement state and local events, including triggered flags.
    /// </summary>
    public static void Clear()
    {
        if (s_instance != null)
        {
            if (s_instance.platform != null)
            {
                s_instance.platform.Clear();
            }
            s_instance.ResetEvents();
        }
    }

    /// <summary>
    /// Zeroes local values, keeping triggered flags, and then asks the platform to wipe.
    /// </summary>
    public static void Wipe()
    {
        if (s_instance != null)
        {
            s_instance._Clear();
            if (s_instance.platform != null)
            {
                s_instance.platform.Wipe();
            }
        }
    }

    /// <summary>
    /// Zeroes only PerRun event values; their rules' triggered flags stay as they are.
    /// </summary>
    public static void OnNewRound()
    {
        if (s_instance != null)
        {
            foreach (KeyValuePair<int, GameEvent> evt in s_instance.m_events)
            {
                if (evt.Value.type == GameEvent.GameEventType.PerRun)
                {
                    evt.Value.value = 0;
                }
            }
        }
    }


}
