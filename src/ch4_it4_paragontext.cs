/// <summary>
/// Interacting starts the dialogue_it4_paragon dialogue; hits and death are ignored.
/// </summary>
public class ch4_it4_paragontext : ObjectScript
{
	public override void OnHit(float damage) {
	}
	public override void OnDeath() {
	}
	public override void OnInteract()
	{
		ScriptShadows.start_dialogue ("dialogue_it4_paragon", true);
	}
}
