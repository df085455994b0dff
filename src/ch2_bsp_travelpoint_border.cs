/*
 * Handles interaction with the border travel point. Until helper state ch2_bordercampentrance
 * reaches 2, it blocks the player with a dialogue or a guard bark, or, once Zaar is learned and
 * available, hands control to Zaar for the gate dialogue. At state 2 it loads the border camp
 * level; in closed-beta mode it first asks, then loads ch1_thole.
 */
using UnityEngine;

public class ch2_bsp_travelpoint_border : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("ch2_bordercampentrance") != 2)
		{
			if (!ScriptShadows.is_learned_player ("zaar_meta")) 
			{
				if (Script.quest.getQuestHelperState ("ch2noentrance") == 1)
				{
					// Only these three characters get the blocking dialogue and a stop; anyone
					// else just hears a guard bark.
					if (ScriptShadows.is_player ("kalig_meta") || ScriptShadows.is_player ("evia_meta") || ScriptShadows.is_player ("jasker_meta"))
					{
						ScriptShadows.start_dialogue ("dialogue_maingate_noentrance", true);
						Script.actor.stopPlayer ();
					} 
					else 
					{
						// A result of 1 or 2 picks one of two guard barks; any other value shows
						// nothing.
						int i = ScriptShadows.random (1, 3);
						if (i == 1) 
						{
							Script.showBark ("ch3_bc_gateguard", 5807, 2, VoiceoverManager.Priority.High);
						}
						if (i == 2) 
						{
							Script.showBark ("ch3_bc_gateguard", 5806, 2, VoiceoverManager.Priority.High);
						}
					}
				} 
				else 
				{
					int ii = ScriptShadows.random (1, 3);
					if (ii == 1) 
					{
						Script.showBark ("ch3_bc_gateguard", 5807, 2, VoiceoverManager.Priority.High);
					}
					if (ii == 2) 
					{
						Script.showBark ("ch3_bc_gateguard", 5806, 2, VoiceoverManager.Priority.High);
					}
				}
			} 
			else if (ScriptShadows.checkPlayerAvailability (true, new System.Collections.Generic.List<Utils.PlayableCharacters> () { Utils.PlayableCharacters.Zaar }))
			{
				// Reached only when Zaar is learned and the availability check passes; otherwise,
				// with Zaar learned, the interaction does nothing.
				ScriptShadows.switch_to_player("zaar_meta", false);
				ScriptShadows.start_dialogue ("dialogue_maingate_zaar", true);
				Script.actor.stopPlayer ();
			}
		}
		else
		{
			if (Game.demo_mode == Game.GAME_MODE.CLOSED_BETA)
			{			
				MessageBox.Show(200400, 200401, MessageBox.Style.YesNo, delegate(MessageBox.DialogResult result)
								{
									// Any exception from the level load is caught and discarded
									// inside the dialog callback.
									try
									{
										if (result)
										{
											ScriptShadows.load_level ("ch1_thole","ht_travelpoint_crypt",true);
										}
									}
									catch(System.Exception)
									{
									}
								});
			}
			else
			{
				// travel_border moves only from 1 to 2; travel_check is set to 4 in every case
				// before loading.
				if (Script.quest.getQuestHelperState("travel_border") == 1)
				{
					Script.quest.setQuestHelperState("travel_border",2);
				}
				Script.quest.setQuestHelperState("travel_check",4);
				ScriptShadows.load_level ("ch3_border_camp","ch3_bc_travelpoint_bsp_flag",true);
			}
		}
	}
}
