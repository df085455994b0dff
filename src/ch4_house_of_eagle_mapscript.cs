/*
 * Map script that, on Start, runs the entry steps, then the post-entry actor setup, and then calls
 * Script.RevealMap. Entry announces the map and sets the travel_check helper to 10. Post-entry
 * hides ch4_cyrene when the ch4cyrenefortress helper is 2 and shows her otherwise.
 */
using UnityEngine;

/// <summary>
/// Class ch4_house_of_eagle_mapscript.
/// </summary>
public class ch4_house_of_eagle_mapscript : MapScript
{
    #region Methods

    /// <summary>
    /// Start this instance.
    /// </summary>
    public override void Start()
    {
        base.Start();
        OnEnter();
        OnPostEnter();
        Script.RevealMap();
    }

    public static void OnEnter()
    {
        ScriptShadows.map_entering("#2555");

		Script.quest.setQuestHelperState("travel_check", 10);
    }

    public static void OnPostEnter()
    {
        if (Script.quest.getQuestHelperState("ch4cyrenefortress") == 2)
            ScriptShadows.disable_actor("ch4_cyrene");
        else
            ScriptShadows.enable_actor("ch4_cyrene");

		// Moving the helper from 2 to 3 makes this autosave happen on one visit only.
		if (Script.quest.getQuestHelperState("ch2_kiri_teleporthet") == 2) {
			Script.quest.setQuestHelperState("ch2_kiri_teleporthet", 3);
			ScriptShadows.autosave (false);
		}
    }

    public static void OnLeave()
    {

    }

    #endregion
}
