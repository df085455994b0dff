/*
 * Keeps the inspector-assigned NavMeshObstacle enabled while a player-tagged collider is inside,
 * and disables it when that collider leaves. The obstacle field must be set, or both handlers
 * throw.
 */
using UnityEngine;
using UnityEngine.AI;

public class ch2_ka_bridge_disabler : Trigger
{
    public NavMeshObstacle obstacle;

    void Start()
    {
        base.Start();
    }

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
