/*
 * While the assigned collisionObject is inside this trigger the navmesh obstacle is disabled, and
 * it is re-enabled when that object leaves. Other colliders change nothing.
 */
using UnityEngine;

public class ch1_st_puzzle_rotate_trigger : Trigger 
{
    public UnityEngine.AI.NavMeshObstacle obstacle;
    public GameObject collisionObject;

	public void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.Equals(collisionObject))
        {
            obstacle.enabled = false;
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if(col.gameObject.Equals(collisionObject))
        {
            obstacle.enabled = true;
        }
    }
    			
}
