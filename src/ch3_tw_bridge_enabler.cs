/*
 * While the player stays inside, each physics step sets toEnable's active state to enable.
 */
using UnityEngine;

public class ch3_tw_bridge_enabler : Trigger
{
	public GameObject toEnable;
	public bool enable;
	
	public virtual void OnTriggerStay(UnityEngine.Collider col)
	{
		if (!IsPlayerTag(col)) { return; }
		
		toEnable.SetActive(enable);
	}
}
