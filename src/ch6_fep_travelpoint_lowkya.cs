/// <summary>
/// Interacting loads ch6_lower_kyallisar_des at ch4_travelpoint_pass_flag, and hits and death do
/// nothing.
/// </summary>
public class ch6_fep_travelpoint_lowkya : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.load_level("ch6_lower_kyallisar_des", "ch4_travelpoint_pass_flag");
	}
}
