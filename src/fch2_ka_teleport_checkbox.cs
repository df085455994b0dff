/*
 * Declares empty enter and exit handlers, so this class does nothing on contact.
 */
using UnityEngine;

public class fch2_ka_teleport_checkbox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
	}

	public void OnTriggerExit(Collider col)
	{
	}
}
