/// <summary>
/// One-shot trigger that plays lines for the player at the border, chosen by quest progress and
/// learned characters. OnTriggerEnter takes the first matching branch. The darius_meta branch
/// starts BastionCS, a camera cutscene that walks an actor to a patrol point, then sets main4_12X
/// to 3 and plays two barks.
/// </summary>
public class ch5_border_barkbox_01 : Trigger
{
	private bool m_entered = false;

	public void OnTriggerEnter( UnityEngine.Collider col )
	{
		if ( IsPlayerTag( col ) && m_entered == false )
		{
			// The flag is set before any branch is checked, so if none matches, the trigger still
			// never fires again for this instance.
			m_entered = true;
			if ( Script.quest.getQuestState( "main5_4Y" ) > 1 )
            {
                ScriptShadows.add_player_popup("#12900", 2.0f, VoiceoverManager.Priority.High); 
                ScriptShadows.add_player_popup("#12901", 2.0f, VoiceoverManager.Priority.High); 
                ScriptShadows.add_player_popup("#12902", 2.0f, VoiceoverManager.Priority.High); 
                ScriptShadows.add_player_popup("#12903", 2.0f, VoiceoverManager.Priority.High); 
                // The fifth line is added only when jasker_meta is learned.
                if (ScriptShadows.is_learned_player("jasker_meta"))
                {
                    ScriptShadows.add_player_popup("#12904", 2.0f, VoiceoverManager.Priority.High); 
                }
            }
			else if ( ScriptShadows.is_learned_player( "darius_meta" ) && Script.quest.getQuestState( "main4_12X" ) < 3 )
            {
                Game.DoCoroutine( BastionCS() );
            }
			else if ( ScriptShadows.is_learned_player( "falon_meta" ) && Script.quest.getQuestState( "main4_12Y" ) < 3 )
            {
                Script.showBark( Game.player, 12959, 2f, false, false, VoiceoverManager.Priority.High, null, true, true );
                Script.showBark( Game.player, 12960, 2f, false, false, VoiceoverManager.Priority.High, null, true, true );
            }
		}
	}


    public System.Collections.IEnumerator BastionCS()
    {
        ScriptShadows.disable_controls();

        yield return new UnityEngine.WaitForSeconds(0.5f);

        Script.camera.cameraTransition( "ch5_bastion_cam_helper", 1.5f, 4f, 1.5f, 0.1f, false, false, true, IsometricCamera.TransitionMode.FadedJump,IsometricCamera.TransitionFlags.HandyCamEffect );

        yield return new UnityEngine.WaitForSeconds(1.0f);

        Helper target_helper = Script.getHelper( "ch5_bastion_cs_patrol_point" );
        Actor sura_razor_moving = Script.actor.getActor( "sura_razor_cs_patrol" );

        // If either the helper or the actor is not found, the patrol is skipped and the cutscene
        // runs on unchanged.
        if( target_helper != null && sura_razor_moving != null )
        {
            Script.actor.patrolActorTo( sura_razor_moving, target_helper.transform );
        }

        yield return new UnityEngine.WaitForSeconds(0.5f);

        // Total time from start to restored controls is 8 s: 0.5 + 1 + 0.5 + 5.5 + 0.5.
        yield return CutsceneWait.WaitForSeconds( 5.5f );

        yield return new UnityEngine.WaitForSeconds(0.5f);

        ScriptShadows.enable_controls();

        // Setting 3 ends the main4_12X < 3 condition that selects this cutscene.
        Script.quest.setQuestState( "main4_12X", 3 );

        Script.showBark( Game.player, 12908, 2f, false, false, VoiceoverManager.Priority.High, null, true, true );
        Script.showBark( Game.player, 12909, 2f, false, false, VoiceoverManager.Priority.High, null, true, true );
    }
}
