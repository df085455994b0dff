using UnityEngine;
//foot typename="dlc_necro_travelpoint_kya" guid="c9c9b6b3-4db9-475f-834d-251f803adb80"
public class dlc_necro_travelpoint_kya : ObjectScript
{
	//foot region="Foot" begin
	//foot region="Object Script" begin
	public override void OnInteract ()
	{
        // Chapter 6 leads to the desolated version of the map; every other chapter leads to the
        // normal one.
        if (Script.quest.getQuestHelperState("currentchapter") != 6)
        {
            ScriptShadows.load_level("ch4_kyallisar", "ch4_kya_travelpoint_necro_flag", true);
        }
        else
        {
            ScriptShadows.load_level("ch6_kyallisar_des", "ch6_kya_travelpoint_necro_flag", true);
        }
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
	//foot region="Object Script end"
	//foot region="Foot end"
}
