/// <summary>
/// Interacting loads ch4_kyallisar with the ch4_kya_travelpoint_inn_flag flag; hits and death are
/// ignored.
/// </summary>
public class ch4_inn_travelpoint_kyallisar : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.load_level ("ch4_kyallisar", "ch4_kya_travelpoint_inn_flag", true);
	}
}
