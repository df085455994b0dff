using UnityEngine;
//foot typename="dlc_necro_travelpoint_necro" guid="0635c3f3-6016-48cf-a3fc-c7008cfab025"
public class dlc_necro_travelpoint_necro : ObjectScript
{
	//foot region="Foot" begin
	//foot region="Object Script" begin
	public override void OnInteract ()
	{
        // Without the DLC the travel point hides itself instead of loading the DLC level.
        if (DLCManager.IsDLCAvailable("dlc_necropolis"))
        {
            ScriptShadows.load_level("dlc_necropolis", "dlc_necro_travelpoint_kya_flag", true);
        }
        else //inactive object
        {
            Script.actor.enableActor(false, m_object);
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
