/// <summary>
/// Interacting loads ch2_underground at the secret flag; the drainage enables this interaction when
/// it breaks.
/// </summary>
public class ch2_bsp_drainage_travel : ObjectScript
{
	public override void Start()
	{
		base.Start();
	}
	
	public override void OnInteract()
	{
		ScriptShadows.load_level("ch2_underground","ch2_un_travelpoint_secret_flag",true);
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
}
