/// <summary>
/// Interacting disables further interaction and sets the ch4_korethsarcophaf_active helper to 1. It
/// then starts the chronicle dialogue and plays "open" when an ObjectAnimator is attached.
/// </summary>
public class ch4_it4_korethsarcophaf : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.disable_interaction("ch4_it4_korethsarcophaf");
		Script.quest.setQuestHelperState("ch4_korethsarcophaf_active", 1);
		ScriptShadows.start_dialogue ("dialogue_it4_chronicle", true);

		var anim = GetComponent<ObjectAnimator>();
		if(anim) 
			anim.PlayAnimation("open",true);
	}
	public override void OnHit(float damage)
	{

	}
	public override void OnDeath()
	{

	}
}
