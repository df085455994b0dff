/*
 * Plays the party's entrance banter the first time the player enters while the helper state
 * "ch2_ruins_entrancebark" is 1. Entry hides the three spawn-trigger enemies, starts the banter
 * after 1.5 s and moves the helper to 2 so this cannot run again. The banter is a chain of static
 * steps: BarkStart, an extra BarkEvia step for eria, then Bark, Bark2 and Bark3. Each popup's
 * returned value is used as the delay before the next step is scheduled.
 */
using UnityEngine;

public class ch2_ru_startbox : Trigger
{

	public ch2_ru_startbox()
	{

	}

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (Script.quest.getQuestHelperState("ch2_ruins_entrancebark") == 1)
			{
                // These actors stay hidden until the sebekan spawn trigger enables and fades them
                // in.
                Script.actor.enableActor(false, "sebekan_mage_ruins");
                Script.actor.enableActor(false, "sebekan_priest_ruins_01");
                Script.actor.enableActor(false, "sebekan_priest_ruins_02");
                Script.CallWithDelay(1.5f, BarkStart);
                // Moving the helper to 2 is what keeps later entries from repeating the hide and
                // the banter.
                Script.quest.setQuestHelperState("ch2_ruins_entrancebark", 2);
			}
		}
	}

    /// <summary>
    /// Each enabled character schedules its own next step, so every matching check adds another
    /// delayed call. Only eria goes through BarkEvia before reaching Bark.
    /// </summary>
    public static void BarkStart()
    {
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            Script.CallWithDelay(ScriptShadows.add_player_popup("#10740", 3), Bark);
        }
        if (ScriptShadows.is_enabled_player("eria"))
        {
            Script.CallWithDelay(ScriptShadows.add_player_popup("#10742", 3), BarkEvia);
        }
        if (ScriptShadows.is_enabled_player("archer"))
        {
            Script.CallWithDelay(ScriptShadows.add_player_popup("#10744", 3), Bark);
        }
    }

    public static void BarkEvia()
    {
        Script.CallWithDelay(ScriptShadows.add_player_popup("#10762", 3), Bark);
    }

    public static void Bark()
    {
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            Script.CallWithDelay(ScriptShadows.add_player_popup("#10741", 3), Bark2);
        }
        if (ScriptShadows.is_enabled_player("eria"))
        {
            Script.CallWithDelay(ScriptShadows.add_player_popup("#10743", 3), Bark2);
            // Only a "main1_5B" state of exactly 2 is advanced to 3. Any other state is left
            // alone.
            if (Script.quest.getQuestState("main1_5B") == 2)
            {
                Script.quest.setQuestState("main1_5B", 3);
            }
        }
        if (ScriptShadows.is_enabled_player("archer"))
        {
            Script.CallWithDelay(ScriptShadows.add_player_popup("#10745", 3), Bark2);
        }
    }

    /// <summary>
    /// The chain continues to Bark3 only when Zaar is enabled. Otherwise the banter ends here.
    /// </summary>
    public static void Bark2()
    {
        if (ScriptShadows.is_enabled_player("Zaar"))
        {
            Script.CallWithDelay(ScriptShadows.add_player_popup("#10746", 3), Bark3);
        }
    }

    /// <summary>
    /// This is the last step: its popups are shown without scheduling anything after them.
    /// </summary>
    public static void Bark3()
    {
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            ScriptShadows.add_player_popup("#10747", 3);
        }
        if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.add_player_popup("#10748", 3);
        }
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.add_player_popup("#10749", 3);
        }
    }
}
