/// <summary>
/// While the player stands in this trigger, the bastion gate is non-interactable and the no-click
/// obstacle is on. Leaving lifts only the obstacle; the gate stays non-interactable.
/// </summary>
public class ch5_border_gate_disable : Trigger
{
    public void OnTriggerEnter(UnityEngine.Collider col)
    {
        if (IsPlayerTag(col))
        {
            Script.obj.makeInteractable("ch5_border_bastion_gate", false);
            Script.actor.setNavMeshObstacleEnabled("ch5_border_bastion_noclick_obstacle", true);
        }
    }

    public void OnTriggerExit(UnityEngine.Collider col)
    {
        if (IsPlayerTag(col))
        {
            Script.actor.setNavMeshObstacleEnabled("ch5_border_bastion_noclick_obstacle", false);
        }
    }
}
