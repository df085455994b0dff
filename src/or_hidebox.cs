/*
 * Hides the rope object on any collider entering while the "travelplane_A3" helper is 1. There is
 * no player tag check.
 */
using UnityEngine;

public class or_hidebox : Trigger
{
	public or_hidebox()
	{

	}

	public void OnTriggerEnter(Collider col)
	{
		if (Script.quest.getQuestHelperState("travelplane_A3") == 1)
		{
			ScriptShadows.hide_object("2413 th_rope");
		}
	}
}
