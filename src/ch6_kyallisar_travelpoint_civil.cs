/// <summary>
/// Interacting loads ch6_civil_mage_villa_des at ch4_cmv_travelpoint_kyallisar_flag, and hits and
/// death do nothing.
/// </summary>
public class ch6_kyallisar_travelpoint_civil : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.load_level("ch6_civil_mage_villa_des", "ch4_cmv_travelpoint_kyallisar_flag");
	}
}
