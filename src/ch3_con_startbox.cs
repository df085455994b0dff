/*
 * The first time the player enters this box, the ziggurat travel point loses interaction and its
 * portal particle stops.
 */
using UnityEngine;

public class ch3_con_startbox : Trigger
{
	private bool m_entered;
	

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !m_entered)
        {
            m_entered = true;

            ScriptShadows.disable_interaction("ch3_con_travelpoint_ziggurat");
            ScriptShadows.stop_particle("fx_ziggurat_portal");

        }
    }
	
	
	
}
