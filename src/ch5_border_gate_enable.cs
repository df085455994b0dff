/// <summary>
/// Makes the bastion gate interactable again when the player enters.
/// </summary>
public class ch5_border_gate_enable : Trigger
{
    public void OnTriggerEnter(UnityEngine.Collider col)
    {
        if (IsPlayerTag(col))
        {
            Script.obj.makeInteractable("ch5_border_bastion_gate", true);
        }
    }
}
