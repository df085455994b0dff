/*
 * On player entry, turns off the bastion no-click nav-mesh obstacle so it stops blocking
 * navigation.
 */
using UnityEngine;

public class ch5_border_noclick_box : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			Script.actor.setNavMeshObstacleEnabled("ch5_border_bastion_noclick_obstacle", false);
		}
	}
}
