/*
 * A trigger volume that adds zaar_meta to the map while the player is inside it. On leaving, it
 * switches control to spirit if zaar_meta is in control and then removes zaar_meta.
 */
using System;
using Random = UnityEngine.Random;

public class ch4_allow_zaar : Trigger
{
    public void OnTriggerEnter(UnityEngine.Collider col)
    {
        if (IsPlayerTag(col))
        {			
			ScriptShadows.enable_map_player ("zaar_meta");
        }
    }

    public void OnTriggerExit(UnityEngine.Collider col)
    {
        if (!IsPlayerTag(col))
        {
            return;
        }
		
		if( Game.player.uniqueName == "zaar_meta" )
		{
			ScriptShadows.switch_to_player( "spirit", false );
		}
		
		ScriptShadows.disable_map_player ("zaar_meta");
    }
}
