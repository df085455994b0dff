/*
 * Re-enables saving each time the player enters this trigger. It is the counterpart of the tile
 * puzzle damage box, which disables saving while the player stands inside it.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////
public class ch3_dur_tilepuzzle_check : Trigger
{
	////////////////////////////////////////////////////////////////////
	public void OnTriggerEnter( Collider col )
	{
		if ( IsPlayerTag( col ) )
		{
			ScriptShadows.enable_save();
		}
	}
}
