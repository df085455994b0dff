/*
 * Enables the assigned NavMesh obstacle while the player is inside this trigger and disables it
 * when the player leaves; other colliders are ignored.
 */
using UnityEngine;
using UnityEngine.AI;

public class ch4_sew_disable_bridge_navmesh : Trigger
{
	public NavMeshObstacle obstacle;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			obstacle.enabled = true;
		}
	}

	public void OnTriggerExit(Collider col)
	{
		if (IsPlayerTag(col))
		{
			obstacle.enabled = false;
		}
	}
}
