using UnityEngine;

//foot typename="dlc_arc_travelpoint_thole" guid="70004777-4422-4e09-9e50-6febe8406bf5"
public class dlc_arc_travelpoint_thole : ObjectScript
{
	//foot region="Foot" begin
	//foot region="Object Script" begin
	public override void OnInteract ()
	{
        // Leads back to the level that the arcanum map script also sends players to when the DLC
        // is missing.
        ScriptShadows.load_level("ch1_thole", "ht_travelpoint_arcanum_lab_flag", true);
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
