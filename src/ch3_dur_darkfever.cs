using UnityEngine;
using Shadows.Actors;
using Shadows.Inventory;
using Shadows.Quests;
using Shadows.Items;
using Shadows.Items.Effects;

////////////////////////////////////////////////////////////////////
// Darkfever
////////////////////////////////////////////////////////////////////
public class ch3_dur_darkfever : ActorScript
{
	/// <summary>
	/// Interacting only starts the dialogue; hit and death are left empty, so this actor reacts to
	/// nothing else.
	/// </summary>
	public override void OnInteract()
	{
		ScriptShadows.start_dialogue("dialogue_darkfever", true);		
	}

	////////////////////////////////////////////////////////////////////
	public override void OnHit(float damage)
	{
	}

	////////////////////////////////////////////////////////////////////
	public override void OnDeath()
	{
	}
}
