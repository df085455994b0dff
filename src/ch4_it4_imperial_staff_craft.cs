/// <summary>
/// Anvil that crafts in two stages when used. The stave and rod together become the imperial staff,
/// which finishes main1_5B and grants 3000 experience. The staff and the paragon together become
/// the scepter, which sets main4_3B to 3 and disables further interaction. Both checks run in one
/// call, so a player who holds the stave, rod and paragon gets both crafts at once and ends with
/// the scepter.
/// </summary>
public class ch4_it4_imperial_staff_craft : ObjectScript
{
    #region ObjectScript implementation
    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {        
        bool show_original_line = true;
		if (ScriptShadows.has_item("special_imperialstave") && ScriptShadows.has_item("special_imperialrod")) 
        {
            Script.fx.spawnFXOnActor("fx_imperial_staff_crafting_spawner", "imperial_staff_anvil", false);
            ScriptShadows.remove_item("special_imperialstave", 1);
            ScriptShadows.remove_item("special_imperialrod", 1);    
			ScriptShadows.add_item ("special_imperialstaff");
            show_original_line = false;
            
			Script.showBark (Game.player, 10823, 2.0f, false, false, VoiceoverManager.Priority.High, null, true, true);
            if (QuestManager.activeQuest != null)
            {
				// This check runs before main1_5B is finished below. main2_13B is activated only
				// if main1_5B was still the active quest and main2_13B was at state 2.
				if (QuestManager.activeQuest.id == "main1_5B" && Script.quest.getQuestState ("main2_13B") == 2) {
					Script.quest.setQuestActive ("main2_13B", true);
				}

            }
            Script.quest.setQuestFinished("main1_5B", 12);
            ScriptShadows.add_exp(3000);
			ScriptShadows.autosave (false);
        }

        if (ScriptShadows.has_item("special_imperialstaff") && ScriptShadows.has_item("special_paragon"))
        {
            Script.fx.spawnFXOnActor("fx_imperial_staff_crafting_spawner", "imperial_staff_anvil", false);
			ScriptShadows.remove_item ("special_imperialstaff", 1);
			ScriptShadows.remove_item ("special_paragon", 1);
			ScriptShadows.add_item ("special_imperialscepter");
            Script.obj.makeInteractable(m_object, false);
            show_original_line = false;
            Script.quest.setQuestState("main4_3B", 3);
			ScriptShadows.autosave (false);
		}
        
        if (show_original_line)
        {
        }

    }
    #endregion
}
