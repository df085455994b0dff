/// <summary>
/// Travel point that hides a volumetric light object and sets travel_check to 10. It then loads
/// ch6_fallen_eagle_pass_des when currentchapter is 6, and ch4_fallen_eagle_pass otherwise.
/// </summary>
public class ch4_it4_travelpoint_pass : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.hide_object ("788 volumetric_light_a");
		Script.quest.setQuestHelperState ("travel_check", 10);
		if (Script.quest.getQuestHelperState ("currentchapter") != 6) {
			ScriptShadows.load_level ("ch4_fallen_eagle_pass", "ch4_travelpoint_it4_flag", true);
		} else {
			ScriptShadows.load_level ("ch6_fallen_eagle_pass_des", "ch4_travelpoint_it4_flag", true);
		}
	}
}
