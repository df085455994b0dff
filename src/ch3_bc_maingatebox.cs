/*
 * Reacts to the player entering the main gate area while helper state ch2entranceonce is 1. Zaar
 * gets the gate dialogue, and the three named characters get a blocking dialogue. Others switch to
 * Zaar or hear a character bark. When ch2noentrance is not 1, the guard barks and keeps barking
 * every five seconds.
 */
using UnityEngine;

public class ch3_bc_maingatebox : Trigger
{
	/// <summary>
	/// While this is 2, each Bark call schedules the next one; OnTriggerExit sets it to 1, which
	/// ends the repeat.
	/// </summary>
	public static int maingateboxcheck = 2;
	/// <summary>
	/// A value of 1 allows the bark branch, and 2 blocks it for five seconds until BarkReset. It is
	/// static, so it is shared by every instance, and Start sets it back to 1.
	/// </summary>
	private static int m_barked = 1;
	
	public override void Start()
	{
		base.Start();
		m_barked = 1;
	}
	
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col))
			return;
		
		if (Script.quest.getQuestHelperState("ch2entranceonce")==1)
		{
			if (ScriptShadows.is_player("Zaar"))
			{
				ScriptShadows.start_dialogue("dialogue_maingate_zaar",true);
				Script.actor.stopPlayer();	
			}
			else
			{
				if (Script.quest.getQuestHelperState("ch2noentrance")==1)
				{
					if ((ScriptShadows.is_player("kalig_meta"))||(ScriptShadows.is_player("evia_meta"))||(ScriptShadows.is_player("jasker_meta")))
					{
						ScriptShadows.start_dialogue("dialogue_maingate_noentrance",true);
						Script.actor.stopPlayer();	
					}
					else if (m_barked == 1)
					{

						if (ScriptShadows.is_learned_player("zaar_meta") && ScriptShadows.is_player_enabled_alive("zaar_meta"))
						{
							ScriptShadows.switch_to_player("zaar_meta",true);
							ScriptShadows.start_dialogue("dialogue_maingate_zaar",true);
						} else
						{
							if (ScriptShadows.is_learned_player ("kalig_meta"))
							{
								Script.showBark(Game.player,5240,3,false,false,VoiceoverManager.Priority.High, null, true, true);
							} 
							else if (ScriptShadows.is_learned_player ("evia_meta")) 
							{
								Script.showBark(Game.player,5071,3,false,false,VoiceoverManager.Priority.High, null, true, true);
							} 
							else 
							{
								Script.showBark(Game.player,5072,3,false,false,VoiceoverManager.Priority.High, null, true, true);
							}
						}

						m_barked = 2;
						Script.CallWithDelay(5.0f,BarkReset);
					}
				}
				else
				{
					// Values 1 to 3 pick a guard popup; any other result shows nothing but still
					// starts the Bark repeat.
					int i = ScriptShadows.random(1,4);
					if (i == 1)
					{
						ScriptShadows.add_actor_popup("ch3_bc_gateguard","#5805",2f);
					}
					if (i == 2)
					{
						ScriptShadows.add_actor_popup("ch3_bc_gateguard","#5806",2f);
					}
					if (i == 3)
					{
						ScriptShadows.add_actor_popup("ch3_bc_gateguard","#5807",2f);
					}
					Script.CallWithDelay(5.0f,Bark);
				}
			}
		}
	}
	
	public static void BarkReset()
	{
		m_barked = 1;
	}
	
	public static void Bark()
	{
		if (maingateboxcheck == 2)
		{
			int i = ScriptShadows.random(1,3);
			if (i == 1)
			{
				ScriptShadows.add_actor_popup("ch3_bc_gateguard","#5805",2f);
			}
			if (i == 2)
			{
				ScriptShadows.add_actor_popup("ch3_bc_gateguard","#5806",2f);
			}
			if (i == 3)
			{
				ScriptShadows.add_actor_popup("ch3_bc_gateguard","#5807",2f);
			}
			Script.CallWithDelay(5.0f,Bark);
		}
	}
	
	public void OnTriggerExit(Collider col)
	{
		maingateboxcheck = 1;
	}
}
