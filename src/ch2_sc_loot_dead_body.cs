/*
 * Drops the body's loot on interaction, then sets the drop chance to -1 and stops further
 * interaction.
 */
using UnityEngine;

public class ch2_sc_loot_dead_body : ObjectScript 
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{	
	}

	public override void OnInteract () 
	{
			m_object.DropLoot();
			m_object.SetDropLootChance(-1);
			m_object.isInteractable = false;
	}
}
