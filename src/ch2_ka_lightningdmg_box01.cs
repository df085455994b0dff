/*
 * Calls disable_RPG for "ch2_ka_lightningdmg_box01" whenever any collider leaves, because the tag
 * is not checked.
 */
using UnityEngine;

public class ch2_ka_lightningdmg_box01 : Trigger
{
	public void OnTriggerExit(Collider col)
	{
		ScriptShadows.disable_RPG("ch2_ka_lightningdmg_box01");
	}
}
