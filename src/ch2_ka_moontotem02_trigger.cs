/// <summary>
/// Makes the totem interactable only while a player-tagged collider is inside this trigger, and
/// non-interactable again on exit.
/// </summary>
public class ch2_ka_moontotem02_trigger : Trigger
{
    public void OnTriggerEnter(UnityEngine.Collider col)
	{
		if( IsPlayerTag(col) ) {
			Script.obj.makeInteractable("ch2_ka_moontotem02", true);
		}
	}
    
	public void OnTriggerExit(UnityEngine.Collider col)
	{
		if( IsPlayerTag(col) ) {
			Script.obj.makeInteractable("ch2_ka_moontotem02", false);
		}
	}
}
