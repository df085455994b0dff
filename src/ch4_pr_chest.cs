/*
 * While main4_11 is below state 4, interacting turns off the fake empty inventory, refreshes the
 * soulstone panel and item models, and shows a bark for falon_meta or darius_meta. It then
 * advances main4_11 to 4 and makes ch4_pr_grille interactable and attackable. Once main4_11 is at
 * 4 or above, interacting does nothing.
 */
using System;
using Random = UnityEngine.Random;

public class ch4_pr_chest : ObjectScript
{
    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
    override public void OnInteract()
    {       
        if (Script.quest.getQuestState("main4_11") < 4)
        {
			GuiMain.Instance.fakeEmptyInventory = false;
            Item[] souls = Game.dreamPlayer.GetInventoryBySlot( Item.Slot.Soulstone );
			// Only the first soulstone entry is shown; a null or empty result skips the refresh.
			if( souls != null && souls.Length > 0 )
			{
				GuiMainPanel.Instance.RefreshSouls( souls[ 0 ] );
			}
			ScriptShadows.refresh_item_models("devourer_meta");

			// If falon_meta has been learned, its models are refreshed and bark 12741 plays;
			// otherwise darius_meta is refreshed and bark 12740 plays.
			if( ScriptShadows.is_learned_player( "falon_meta" ) )
			{
                ScriptShadows.refresh_item_models("falon_meta");
                Script.showBark(Game.player, 12741, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
			}
			else
			{
                ScriptShadows.refresh_item_models("darius_meta");
                Script.showBark(Game.player, 12740, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
			}

            Script.quest.setQuestState("main4_11", 4);

            Script.obj.makeInteractable("ch4_pr_grille", true);
            Script.obj.makeAttackable("ch4_pr_grille", true);
        }
    }
}
