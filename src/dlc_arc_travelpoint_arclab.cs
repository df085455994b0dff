using UnityEngine;
using System;

//foot typename="dlc_arc_travelpoint_arclab" guid="b2727709-5504-4462-b627-a40fdb13d5af"
public class dlc_arc_travelpoint_arclab : ObjectScript
{
	//foot region="Foot" begin
	//foot region="Object Script" begin
	public override void OnInteract ()
	{
		// Without the DLC the travel point is hidden instead of loading a level the player cannot
		// enter.
		if (DLCManager.IsDLCAvailable("dlc_arcanum"))
		{
            ScriptShadows.load_level("dlc_arcanum", "dlc_arc_travelpoint_th_flag", true);
		}
		else //inactive object
		{
            // Disabling the object itself means the interaction is gone for the rest of the visit.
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
