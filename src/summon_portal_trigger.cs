/*
 * Tells the SummonPortal on the parent object to start spawning when an object tagged player
 * enters, and to stop when it leaves. playerInTrigger stays true while the player is inside.
 */
using UnityEngine;

public class summon_portal_trigger : Trigger
{
	private SummonPortal			m_parentPortal;
	[HideInInspector] public bool 	playerInTrigger;

	public override void Awake()
	{
		base.Awake();

		// This needs a parent transform; the portal lookup may still find nothing, which the
		// handlers allow for.
		m_parentPortal = transform.parent.GetComponent<SummonPortal>();
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if(col.tag == "player")
		{
			// start spawning monsters
			if(m_parentPortal)
				m_parentPortal.StartSpawning();

			playerInTrigger = true;
		}
	}

	public virtual void OnTriggerExit(Collider col)
	{
		if(col.tag == "player")
		{
			// end spawning monsters
			if(m_parentPortal)
				m_parentPortal.EndSpawning();

			playerInTrigger = false;
		}
	}

	public virtual void OnTriggerStay(Collider col)
	{
		// Sets the flag again on each stay callback, so it is still true after the player has been
		// inside since before this object started.
		if(col.tag == "player")
			playerInTrigger = true;
	}
}
