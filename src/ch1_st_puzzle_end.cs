/*
 * Handles the puzzle exit. The first player entry while main1_2 is 4 moves it to 3 and autosaves.
 * m_entered blocks later entries for this instance.
 */
using UnityEngine;
using System.Collections;

public class ch1_st_puzzle_end : Trigger 
{
    private bool m_entered = false;
	public virtual void OnTriggerEnter(Collider col)
    {
		if(IsPlayerTag (col) && !m_entered && Script.quest.getQuestState("main1_2") == 4)
		{
            m_entered = true;
            
			Script.quest.setQuestState("main1_2",3);
			
			ScriptShadows.autosave ();
		}
    }
    
    /// <summary>
    /// Locks controls and walks the player to the soulstone, which is hidden after 1.5 seconds.
    /// Then soulstone_01 is added for the usable devourer_meta player and souls are filled to the
    /// maximum. One second later controls return and the save tutorial shows.
    /// </summary>
    public IEnumerator TakeSoulstone()
    {
        ScriptShadows.disable_controls();
        
        Script.actor.movePlayerTo("ch1_st_soulstone",null,false,true);
        
        yield return new WaitForSeconds(1.5f);
        
        Script.enableHelper("ch1_st_soulstone",false);
        
		ScriptShadows.add_item("soulstone_01","",Game.Instance.GetUsablePlayer("devourer_meta"));
        GameStats.SetSouls(GameStats.maxSouls);

        yield return new WaitForSeconds(1.0f);

        ScriptShadows.enable_controls();

        TutorialManager.Show(TutorialMessageType.Realms_save);
    }

    /// <summary>
    /// Static wrapper that calls autosave with false.
    /// </summary>
    public static void Autosave()
    {
        ScriptShadows.autosave(false);
    }
}
