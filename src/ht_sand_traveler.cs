using UnityEngine;

public class ht_sand_traveler : ObjectScript
{
	public override void OnInteract()
	{
		// Shows bark 203594 over this object; the actor is this object's controller, base.m_object.
		InfobarController.Instance.ShowBarkBar(base.m_object, 203594, 1f, false, null, true, true);
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
}
