/// <summary>
/// Each death of an actor using this script adds 1 to ch2_sebekancamp_counter; e.g. three deaths
/// starting from 0 leave it at 3.
/// </summary>
public class ch2_bsp_sebekan_camp : ActorScript
{
	public override void OnDeath()
	{
		int counter = Script.quest.getQuestHelperState("ch2_sebekancamp_counter");
		counter++;
		Script.quest.setQuestHelperState("ch2_sebekancamp_counter",counter);
	}
	
	public override void OnInteract()
	{
	}
	
	public override void OnHit(float damage)
	{
	}
}
