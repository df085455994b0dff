/*
 * Enables the assigned NavMesh obstacle when the player enters and disables it when the player
 * exits; colliders without the player tag change nothing.
 */
using UnityEngine;
using UnityEngine.AI;

public class ch4_sew_disable_bridge_navmesh_enemies : Trigger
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
