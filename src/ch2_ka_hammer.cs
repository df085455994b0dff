/// <summary>
/// Interaction gives the "heavy_blunt_leg_02" item and hides the hammer object; hits and death do
/// nothing.
/// </summary>
public class ch2_ka_hammer : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.add_item("heavy_blunt_leg_02");
		ScriptShadows.hide_object("ch2_ka_hammer");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
