/// <summary>
/// Handles the lightning elemental's death, tracked through ch2_ka_airelemental. Only a death
/// inside the sacrifice box with the flag below 3 counts as a sacrifice. It sets the flag to 3 and
/// steps kogog_side2_105 once, so three sacrifices starting from 10 give 11, 12, then 13. It then
/// spawns the air pillar effects, closes the light pillar and calls CheckAllSacrificeOpenDoor after
/// one second. A death outside the box sets the flag to 1 and reopens the light pillar, and once
/// the flag is 3 nothing happens.
/// </summary>
public class elemental_lightning_sacr : ActorScript
{
	public override void OnDeath()
	{
		if ( Script.actor.actorInsideCollider( "elemental_lightning_sacr", "ch2_ka_sacrificebox" ) && Script.quest.getQuestHelperState( "ch2_ka_airelemental" ) != 3 )
		{
			Script.quest.setQuestHelperState( "ch2_ka_airelemental", 3 );
			
			if (Script.quest.getQuestState("kogog_side2_105") < 11)
			{
				Script.quest.setQuestState("kogog_side2_105", 11);
			}
			else if (Script.quest.getQuestState("kogog_side2_105") == 11)
			{
				Script.quest.setQuestState("kogog_side2_105", 12);
			}
			else if (Script.quest.getQuestState("kogog_side2_105") == 12)
			{
				Script.quest.setQuestState("kogog_side2_105", 13);
			}
			
			Script.fx.spawnFX("fx_pillar_element_air_spawner", "fx_pillar_element_air_helper", false);
			Script.fx.spawnFX("sfx_pillar_element_air", "sfx_pillar_element_air", false);
			ScriptShadows.disable_interaction("ch2_ka_stojan_light_small");
			Script.CallWithDelay(1f, ch2_kogogaak_mapscript.CheckAllSacrificeOpenDoor);
		}
		else if ( Script.quest.getQuestHelperState( "ch2_ka_airelemental" ) != 3 )
		{
			Script.quest.setQuestHelperState( "ch2_ka_airelemental", 1 );
			ScriptShadows.start_particle("6562 PN_evanger_spawn_01");
			ScriptShadows.enable_interaction("ch2_ka_stojan_light_small");
			Script.cutscene.playObjectAnimation("ch2_ka_stojan_light_small", "up", false);
		}
	}
	
	public override void OnInteract()
	{
	}
	
	public override void OnHit(float damage)
	{
	}
}
