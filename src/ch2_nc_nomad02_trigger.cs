/*
 * Spawns six nomads the first time the player enters outside the dream world, then directs them
 * and plays a bark. OnTriggerEnter spawns an archer and a warrior at each of three spawn points,
 * named nomad01_01 to nomad01_06. It schedules Move after 0.2 seconds and Bark after 2 seconds.
 * Move gives all six the same start position, sends them back to it and sets their chase radius.
 * Bark speaks for the first learned character in the order Kalig, eria, archer.
 */
using UnityEngine;
		
public class ch2_nc_nomad02_trigger : Trigger
{
	private bool m_entered = false;
	
    public void OnTriggerEnter(Collider col)
    {
		// m_entered is set only when the player enters outside the dream world, so a dream-world
		// entry leaves the trigger armed.
		if (IsPlayerTag(col) && !m_entered && !Game.isDreamworld)
		{
            m_entered = true;

            Script.actor.spawner.spawn("ch2_nc_nomad01_spawn_point_01","nomad_archer_spawner","nomad01_01",0,-1);
            Script.actor.spawner.spawn("ch2_nc_nomad01_spawn_point_01","nomad_warrior_spawner","nomad01_02",0,-1);
            Script.actor.spawner.spawn("ch2_nc_nomad01_spawn_point_02","nomad_archer_spawner","nomad01_03",0,-1);
            Script.actor.spawner.spawn("ch2_nc_nomad01_spawn_point_02","nomad_warrior_spawner","nomad01_04",0,-1);
            Script.actor.spawner.spawn("ch2_nc_nomad01_spawn_point_03","nomad_archer_spawner","nomad01_05",0,-1);
            Script.actor.spawner.spawn("ch2_nc_nomad01_spawn_point_03","nomad_warrior_spawner","nomad01_06",0,-1);

			// Move and the spawn calls refer to the actors by the same names, so those strings
			// must match.
			Script.CallWithDelay(0.2f, Move);
		
		    Script.CallWithDelay(2.0f, Bark);
        }
	}
	
	public static void Move()
	{
			// Changing the start position and then returning to it is how the nomads are sent to
			// the move point.
			Script.actor.setStartPosition("nomad01_01","ch2_nc_nomad01_move_point");
			Script.actor.setStartPosition("nomad01_02","ch2_nc_nomad01_move_point");
			Script.actor.setStartPosition("nomad01_03","ch2_nc_nomad01_move_point");
			Script.actor.setStartPosition("nomad01_04","ch2_nc_nomad01_move_point");
			Script.actor.setStartPosition("nomad01_05","ch2_nc_nomad01_move_point");
			Script.actor.setStartPosition("nomad01_06","ch2_nc_nomad01_move_point");
			
			Script.actor.returnToStartPosition("nomad01_01");
			Script.actor.returnToStartPosition("nomad01_02");
			Script.actor.returnToStartPosition("nomad01_03");
			Script.actor.returnToStartPosition("nomad01_04");
			Script.actor.returnToStartPosition("nomad01_05");
			Script.actor.returnToStartPosition("nomad01_06");
			
			// Every nomad gets the same pair of radius values, 20 and 30.
			Script.actor.setChaseRadius("nomad01_01",20.0f,30.0f);
			Script.actor.setChaseRadius("nomad01_02",20.0f,30.0f);
			Script.actor.setChaseRadius("nomad01_03",20.0f,30.0f);
			Script.actor.setChaseRadius("nomad01_04",20.0f,30.0f);
			Script.actor.setChaseRadius("nomad01_05",20.0f,30.0f);
			Script.actor.setChaseRadius("nomad01_06",20.0f,30.0f);
	}
	
	public static void Bark()
	{
		// Because this is an else-if chain, at most one branch runs; if Kalig is learned, the
		// archer popups are never shown.
		if (ScriptShadows.is_learned_player("Kalig"))
		{
            ScriptShadows.add_player_popup("#4315", 2.0f, VoiceoverManager.Priority.High);
		}
		else if (ScriptShadows.is_learned_player("eria"))
		{
            ScriptShadows.add_player_popup("#4316", 2.0f, VoiceoverManager.Priority.High);
		}
		else if (ScriptShadows.is_learned_player("archer"))
		{
            // These three popups are added in the same call, not spaced out with delays.
            ScriptShadows.add_player_popup("#4317", 2.0f, VoiceoverManager.Priority.High);
            ScriptShadows.add_player_popup("#4318", 2.0f, VoiceoverManager.Priority.High);
            ScriptShadows.add_player_popup("#4319", 2.0f, VoiceoverManager.Priority.High);    
        }
	}
}
