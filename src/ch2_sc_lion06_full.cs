/*
 * Sets the statue's minimum life percent to 1 on start and ignores hits, interaction and death.
 */
using UnityEngine;

public class ch2_sc_lion06_full : ObjectScript 
{
	public override void Start()
	{	
		base.Start();
		m_object.minimumLifePercent = 1;
	}
	
	public override void OnHit (float damage) { }
	
	public override void OnInteract () { }
	
	public override void OnDeath() { }
}
