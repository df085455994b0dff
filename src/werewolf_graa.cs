/*
 * The code drives a boss that resurrects twice while losing health and updates quest progress on
 * its death. Start records the starting life and sets a 0.49 minimumLifePercent floor. OnHit
 * compares life before and after each hit. Crossing 0.5 resurrects the owner and lowers the floor
 * to 0.24. Crossing 0.25 resurrects again and lowers the floor to 0. OnDeath advances the hidden
 * counter toward 5 on main3_9, with branches that depend on Kalig and Nemek states.
 * EndBattleBark01 and EndBattleBark02 are called by name through delayed waits.
 */
using UnityEngine;

public class werewolf_graa : ActorScript
{
    public RPGEffect resurrectRpgEffect;
    /// <summary>
    /// Each flag stops its threshold from triggering a second resurrection.
    /// </summary>
    private bool resurrectedNo1 = false;
    private bool resurrectedNo2 = false;
	private float lifePercentBefore = 1;

    public override void Start()
    {
        base.Start();

		// Seeded from current life so the first hit compares against the starting value, not the
		// default 1.
		this.lifePercentBefore = this.m_actor.lifePercent;

		this.m_actor.minimumLifePercent = 0.49f;
    }

    public override void OnDeath()
    {
        Script.quest.setQuestHelperState("ch3_graa_dead", 2);

		MusicPlayer.Play("common");

        // When Kalig is enabled, the result depends on Nemek: a dead Nemek adds delayed barks, a
        // spared one starts a dialogue instead of counting, and otherwise the kill is counted
        // without making the travelpoint interactable.
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            if (Script.quest.getQuestHelperState("ch3nemekdead") == 2)
            {
                Script.obj.makeInteractable("ch3_hfb_travelpoint_hidden", true);
                Script.quest.setQuestHelperState("ch3_hidden_weranarchist_counter", Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter") + 1);
                
                // The counter is shown out of 5 at the quest's current state. For example, counter
                // 4 becomes 5, which finishes main3_9 at 7 and grants 10000 experience. Counter 2
                // becomes 3, which sets state 6.
                Script.quest.setQuestCounter("main3_9",
                    Script.quest.getQuestState("main3_9"),
                    Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter"),
                    5);
                
                if (Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter") >= 5)
                {
                    Script.quest.setQuestFinished("main3_9", 7);
                    ScriptShadows.add_exp(10000);
                }
                else
                {
                    Script.quest.setQuestState("main3_9", 6);
                }
                // The bark chain starts 3.5 seconds after death and runs only on this branch.
                ScriptShadows.wait(3.5f, "werewolf_graa", "EndBattleBark01");
            }
            else if (Script.quest.getQuestHelperState("ch3sparenemek") == 2)
            {
                // This branch starts the spare dialogue and opens the travelpoint but leaves the
                // counter and main3_9 untouched.
                ScriptShadows.start_dialogue("dialogue_sparenemek.lua", true);
                Script.obj.makeInteractable("ch3_hfb_travelpoint_hidden", true);
            }
            else
            {
                Script.quest.setQuestHelperState("ch3_hidden_weranarchist_counter", Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter") + 1);
                
                Script.quest.setQuestCounter("main3_9",
                    Script.quest.getQuestState("main3_9"),
                    Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter"),
                    5);
                
                if (Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter") >= 5)
                {
                    Script.quest.setQuestFinished("main3_9", 7);
                    ScriptShadows.add_exp(10000);
                }
                else
                {
                    Script.quest.setQuestState("main3_9", 6);
                }
            }
        }
        else
        {
            // Without Kalig, the travelpoint opens, the kill is counted and a single 2-second
            // popup plays instead of the bark chain.
            Script.obj.makeInteractable("ch3_hfb_travelpoint_hidden", true);
            Script.quest.setQuestHelperState("ch3_hidden_weranarchist_counter", Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter") + 1);

            Script.quest.setQuestCounter("main3_9",
                Script.quest.getQuestState("main3_9"),
                Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter"),
                5);


            if (Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter") >= 5)
            {
                Script.quest.setQuestFinished("main3_9", 7);
                ScriptShadows.add_exp(10000);
            }
            else
            {
                Script.quest.setQuestState("main3_9", 6);
            }

            ScriptShadows.add_player_popup("#11575", 2f, VoiceoverManager.Priority.High, null, true);
        }

        
        // Saving is re-enabled on every branch.
        ScriptShadows.enable_save();

    }

    public static void EndBattleBark01()
    {
        // Quest main3_11A above state 2 selects a different pair of lines, and the same test picks
        // the second line in EndBattleBark02.
        if (Script.quest.getQuestState("main3_11A") > 2)
        {
            ScriptShadows.add_player_popup("#11535", 3f, VoiceoverManager.Priority.High, null, true);
        }
        else
        {
            ScriptShadows.add_player_popup("#11537", 3f, VoiceoverManager.Priority.High, null, true);
        }
        ScriptShadows.wait(3.5f, "werewolf_graa", "EndBattleBark02");
    }

    public static void EndBattleBark02()
    {
        if (Script.quest.getQuestState("main3_11A") > 2)
        {
            ScriptShadows.add_player_popup("#11536", 3f, VoiceoverManager.Priority.High, null, true);
        }
        else
        {
            ScriptShadows.add_player_popup("#11538", 3f, VoiceoverManager.Priority.High, null, true);
        }
    }

    public override void OnInteract()
    {

    }

	public override void OnHit(float damage)
	{
		// If life crossed the threshold this hit, THEN resurrect
		if (this.lifePercentBefore > 0.25f && this.m_actor.lifePercent <= 0.25f && !this.resurrectedNo2) {
			(this.m_actor as AIController).owner.Resurrect();
			this.m_actor.minimumLifePercent = 0;
			this.resurrectedNo2 = true;
		}
		
		else if (this.lifePercentBefore > 0.5f && this.m_actor.lifePercent <= 0.5f && !this.resurrectedNo1) {
			(this.m_actor as AIController).owner.Resurrect();
			this.m_actor.minimumLifePercent = 0.24f;
			this.resurrectedNo1 = true;
		}
		
		// Read after any Resurrect call, so the next hit compares against the life left by this
		// hit's handling.
		this.lifePercentBefore = this.m_actor.lifePercent;
	}
}
