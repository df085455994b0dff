/*
 * Disables the assigned NavMesh obstacle when the player enters; with no exit handler, leaving
 * does not turn it back on.
 */
using UnityEngine;
using UnityEngine.AI;

public class ch4_sew_enable_bridge_navmesh : Trigger
{
	public NavMeshObstacle obstacle;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			obstacle.enabled = false;
		}
	}
}
