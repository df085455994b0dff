/*
 * Turns gameplay moments into Unity Analytics custom events: each public On method checks the
 * enabled gate, builds a string-keyed dictionary of context values and passes it to Send, or to
 * SendHeatmap when a world position is recorded. Both senders prefix the event name with Version
 * through GetEventName, so every event name looks like "v1_PlayerKilled". The gate drops events
 * while save data is being deserialized and while the in-game console is open or was used within
 * the last second. Several handlers wrap their work in try/catch, so an exception while gathering
 * data drops that event instead of reaching the game.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;



public static class GameAnalytics
{
    /// <summary>
    /// Prefix that GetEventName joins to every event name, so changing it renames all events sent
    /// from here.
    /// </summary>
    public static readonly string Version = "v1";

    /// <summary>
    /// Switch written through the enabled setter; the getter can still report false while this is
    /// true.
    /// </summary>
    private static bool _enabled = true;

    public static bool enabled
    {
        get
        {
            // Deserialization and console use both force false. The console check applies only
            // when GuiMain has a console and a GuiConsole instance exists; it then blocks while
            // the console is visible and for one real-time second after lastTimeActive. For
            // example, with the console closed at 100.0 s, an event at 100.5 s gives 0.5 < 1 and
            // is dropped.
            if (VikingSerialization.isDeserializing || (
                    GuiMain.Instance && GuiMain.Instance.console &&
                    GuiConsole.Instance &&
                    (GuiConsole.Instance.isVisible || Time.realtimeSinceStartup - GuiConsole.Instance.lastTimeActive < 1)
                ))
                return false;
            return GameAnalytics._enabled;
        }
        set { GameAnalytics._enabled = value; }
    }

    private static string CurrentPlayerName
    {
        // Falls back to "none" so events still carry a value when no player exists.
        get { return Game.player != null ? Game.player.uniqueName : "none"; }
    }
    private static string CurrentSceneName
    {
        get
        {
            return SceneManager.GetActiveScene().name;
        }
    }
    private static float TotalPlayTime
    {
        // Accumulated play time of the loaded profile, or 0 when no profile is loaded.
        get { return VikingSerialization.currentProfile != null ? VikingSerialization.currentProfile.playTime : 0f; }
    }

    public static void OnGameSessionStarted()
    {
        if (!enabled)
            return;

        var eventName = "SessionStarted";
        var eventData = new Dictionary<string, object>();
        // Only Gamepad is reported as "gamepad"; any other last active device is reported as
        // "keyboard".
        eventData.Add("controller", VInput.lastActiveDevice == VInput.InputDevice.Gamepad ? "gamepad" : "keyboard");
        eventData.Add("difficulty", GameStats.difficulty.ToString());


        GameAnalytics.Send(eventName, eventData);
    }
    public static void OnPlayerLevelUp(int newLevel)
    {
        if (!enabled)
			return;

		var eventName = "PlayerLevelUp";
        var eventData = new Dictionary<string, object>();
		eventData.Add ("level", newLevel);
		eventData.Add ("scene", GameAnalytics.CurrentSceneName);
		eventData.Add ("time_total", GameAnalytics.TotalPlayTime);
		eventData.Add ("player_name", GameAnalytics.CurrentPlayerName);


		GameAnalytics.Send (eventName, eventData);
	}
	public static void OnPlayerDeath(PlayerController player, GameObject killer, DamageConfig cfg)
	{
		if (!enabled || player == null)
			return;

		try
		{
			// Reported when there is no killer object or it has no Actor component.
			string killerName = "<none>";
			if (killer)
			{
				Actor killerActor = killer.GetComponent<Actor>();
				if (killerActor)
				{
					killerName = killerActor.name;
					// Keeps the text before the first space, so "Skeleton Archer" is reported as
					// "Skeleton"; a name with no space is kept whole.
					killerName = (killerName.IndexOf(' ') > -1 ? killerName.Substring(0, killerName.IndexOf(' ')) : killerName);
				}
			}

			var eventName = "PlayerKilled";
			var eventPos = player.transform.position;
			// Heatmap time is measured from the load of the current scene, not from session start.
			var time = Time.timeSinceLevelLoad;
            var eventData = new Dictionary<string, object>();
			eventData.Add ("player_name", player.uniqueName);
			eventData.Add ("killer", killerName);
			// A missing damage config is reported as the string "null".
			eventData.Add ("source", cfg != null ? cfg.source.ToString () : "null");
			eventData.Add ("scene", GameAnalytics.CurrentSceneName);

            GameAnalytics.SendHeatmap(eventName, eventPos, time, eventData);
        }
		catch (Exception)
		{
		}
	}
	public static void OnPlayerStunned(PlayerController player)
	{
		if (!enabled || player == null)
			return;

		// Stuns that happen while the player is casting are not reported.
		if (player.isCasting)
			return;

		var eventName = "PlayerStunned";
		var eventPos = player.transform.position;
		var time = Time.timeSinceLevelLoad;
        var eventData = new Dictionary<string, object>();

        eventData.Add ("player_name", player.uniqueName);
		eventData.Add ("scene", GameAnalytics.CurrentSceneName);

        GameAnalytics.SendHeatmap(eventName, eventPos, time, eventData);
    }
	public static void OnGameSceneExit()
	{
        // Requires a current player because the item counts and level are read from Game.player.
        if (!enabled || Game.player == null)
			return;

		try
		{
			// player combo
			var players = PlayerManager.GetUsablePlayers();
			// The combo uses slots 1 to 3 only, ignoring slot 0, with "_meta" removed and names
			// joined by "_". For ["a", "b_meta", "c"] the combo is "b_c"; with a single usable
			// player it is empty.
			string p2 = players.Length >= 2 ? players[1].Replace("_meta", string.Empty) : string.Empty;
			string p3 = players.Length >= 3 ? players[2].Replace("_meta", string.Empty) : string.Empty;
			string p4 = players.Length >= 4 ? players[3].Replace("_meta", string.Empty) : string.Empty;
			string playerCombo = p2;
			if (!string.IsNullOrEmpty(p3))
				playerCombo += "_" + p3;
			if (!string.IsNullOrEmpty(p4))
				playerCombo += "_" + p4;

			// exit items
			int commonItemsCnt;
			int magicItemsCnt;
			int rareItemsCnt;
			int uniqueItemsCnt;
			int questItemsCnt;
			int noneItemsCnt;
			int artefactItemsCnt;
			// All seven rarity counters are filled before either event is sent, so an exception
			// here drops both events.
			Game.player.CountItemsByRarity(
				out commonItemsCnt,
				out magicItemsCnt,
				out rareItemsCnt,
				out uniqueItemsCnt,
				out questItemsCnt,
				out noneItemsCnt,
				out artefactItemsCnt);

			var eventData = new Dictionary<string, object>();
			eventData.Add ("scene", GameAnalytics.CurrentSceneName);           
            // avgFPS falls back to 0 when no Game instance exists.
            eventData.Add ("avgFPS", Game.Instance != null ? Game.Instance.fpsAvg : 0f);
			eventData.Add("time_realworld", Game.timeSpentInRealWorld);
			eventData.Add("time_dreamworld", Game.timeSpentInDreamWorld);
			eventData.Add ("time_total", GameAnalytics.TotalPlayTime);
			eventData.Add ("player_combo", playerCombo);
			eventData.Add ("selected_player", GameAnalytics.CurrentPlayerName);
			eventData.Add ("player_level", Game.player.level);
			eventData.Add ("gold_current", GameStats.gold);
			eventData.Add ("gold_received", GameStats.goldReceived);
			// Stats go out as two events sent back to back, both tagged with the same scene name.
			GameAnalytics.Send("GameSceneExit", eventData);

			eventData = new Dictionary<string, object>();
			eventData.Add ("scene", GameAnalytics.CurrentSceneName);
			eventData.Add("items_common", commonItemsCnt);
			eventData.Add("items_magic", magicItemsCnt);
			eventData.Add("items_rare", rareItemsCnt);
			eventData.Add("items_unique", uniqueItemsCnt);
			eventData.Add("items_quest", questItemsCnt);
			eventData.Add("items_none", noneItemsCnt);
			eventData.Add("items_artefact", artefactItemsCnt);
			GameAnalytics.Send("ExitSceneItems", eventData);
		}
		catch (Exception)
		{
		}
	}
	public static void OnPlayerChosen(string name)
	{
        if (!enabled)
            return;

		var eventName = "PlayerChosen";
        var eventData = new Dictionary<string, object>();
        eventData.Add ("name", name);


		GameAnalytics.Send (eventName, eventData);
	}
	public static void OnDifficultyChosen(GameSettings.GameDifficulty difficulty)
	{
		if (!enabled)
			return;

		var eventName = "DifficultyChosen";
		var eventData = new Dictionary<string, object>();
		eventData.Add ("difficulty", difficulty.ToString());
		eventData.Add("controller", VInput.lastActiveDevice == VInput.InputDevice.Gamepad ? "gamepad" : "keyboard");


		GameAnalytics.Send (eventName, eventData);
	}
	public static void OnItemBought(IItem item)
	{
        if (!enabled || item == null)
            return;

		var eventName = "ItemBought";
        var eventData = new Dictionary<string, object>();
        eventData.Add ("item_name", item.name);
        eventData.Add("player_name", GameAnalytics.CurrentPlayerName);


		GameAnalytics.Send (eventName, eventData);
	}
	public static void OnItemSold(IItem item, int rewardGold)
	{
        if (!enabled || item == null)
            return;

		var eventName = "ItemSold";
        var eventData = new Dictionary<string, object>();
        eventData.Add ("item_name", item.name);
        eventData.Add("player_name", GameAnalytics.CurrentPlayerName);
        eventData.Add("gold", rewardGold);

		GameAnalytics.Send (eventName, eventData);
	}


    // to measure progress on skill tree
    [UsedImplicitly]
	public static void OnSkillPointAssigned(int skillID, int skillLevel)
	{
		if (!enabled || Game.Instance == null)
			return;

		try
		{
			// only the first word of the skill name is taken
			// so that most similar (unique) skills can be represented as one

			// gather info about skill
			var gift = Game.Instance.GetGift(skillID);
			if (gift == null)
				return;
			// skillLevel is 1-based, so level 1 reads skills[0]. Only the upper bound is checked;
			// any exception from the lookup is absorbed by the catch and nothing is sent.
			int idx = skillLevel - 1;
			if (idx >= gift.skills.Count)
				return;
			var skill = gift.skills[idx];
			if (skill == null)
				return;
			
			// send info
			var skillName = skill.name;
			// For example, "Fire Bolt" and "Fire Nova" are both reported as "Fire".
			skillName = (skillName.IndexOf(' ') > -1 ? skillName.Substring(0, skillName.IndexOf(' ')) : skillName);

			var eventName = "SkillPointAssigned";
			var eventData = new Dictionary<string, object>();

			eventData.Add("skill_name", skillName);
			eventData.Add("skill_level", skillLevel);
			eventData.Add("player_name", GameAnalytics.CurrentPlayerName);
			
			GameAnalytics.Send(eventName, eventData);
		}
		catch (Exception)
		{
		}
	}
	public static void OnItemDestroyed(Item item)
	{
        if (!enabled)
            return;

		try
		{
			var eventName = "ItemDestroyed";
			var eventData = new Dictionary<string, object>();

			eventData.Add("item_name", item.name);
			eventData.Add("player_name", GameAnalytics.CurrentPlayerName);
			
			GameAnalytics.Send(eventName, eventData);
		}
		catch (Exception)
		{
		}
	}
	public static void OnIncreaseAttribute(PlayerAttribute.Type attribType)
	{
        if (!enabled)
            return;

        var eventName = "AttributeIncreased";
        var eventData = new Dictionary<string, object>();
        eventData.Add("player_name", GameAnalytics.CurrentPlayerName);
        eventData.Add ("attrib_type", attribType.ToString());


		GameAnalytics.Send (eventName, eventData);
	}
	public static void OnAddTalent(RPGSkill skill)
	{
		if (!enabled || skill == null)
			return;

		try
		{
			var eventName = "AddTalent";
			var eventData = new Dictionary<string, object>();
			eventData.Add("player_name", GameAnalytics.CurrentPlayerName);
			eventData.Add("talent_name", skill.name);


			GameAnalytics.Send(eventName, eventData);
		}
		catch (Exception)
		{
		}
	}


	public static void OnGameEnter()
	{
		if (!enabled)
			return;
		
		try
		{
			var eventName = "GameEnter";
			var eventData = new Dictionary<string, object>();		
			// Values come from Screen.currentResolution rather than from the game window size.
			eventData.Add("res_x", Screen.currentResolution.width);
			eventData.Add("res_y", Screen.currentResolution.height);

			GameAnalytics.Send(eventName, eventData);
		}
		catch (Exception)
		{
		}
	}

	public static void OnDlcContentUnlocked(string name)
	{
		if (!enabled)
			return;

		try
		{
			var eventName = "DlcContentUnlocked";
			var eventData = new Dictionary<string, object>();
			eventData.Add("name", name);

			GameAnalytics.Send(eventName, eventData);
		}
		catch (Exception)
		{
		}
	}

	public static void OnSocialFeatureAccessed(string name)
	{
		if (!enabled)
			return;

		try
		{
			var eventName = "SocialFeature";
			var eventData = new Dictionary<string, object>();
			eventData.Add("name", name);

			GameAnalytics.Send(eventName, eventData);
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Versions the name, then returns the AnalyticsResult from Analytics.CustomEvent.
	/// </summary>
	static AnalyticsResult Send(string customEventName, IDictionary<string, object> eventData)
	{
        var fullEventName = GetEventName(customEventName);

        AnalyticsResult res = Analytics.CustomEvent(fullEventName, eventData);

        return res;
	}
	static AnalyticsResult SendHeatmap(string customEventName, Vector3 position, float time, Dictionary<string, object> eventData)
	{
        var fullEventName = GetEventName(customEventName);

        // Heatmap events go through UnityAnalyticsHeatmap.HeatmapEvent.Send, with the position and
        // time passed alongside the data.
        AnalyticsResult res = UnityAnalyticsHeatmap.HeatmapEvent.Send(fullEventName, position, time, eventData);

        return res;
	}
	static string GetEventName(string baseName)
	{
		// String plus char concatenation: "v1" and "SkillPointAssigned" give
		// "v1_SkillPointAssigned".
		return GameAnalytics.Version + '_' + baseName;
	}
}
