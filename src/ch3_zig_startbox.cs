/*
 * On the first player entry, starts the opening dialogue and disables all three trial travel
 * points; m_entered makes later entries do nothing.
 */
using UnityEngine;

public class ch3_zig_startbox : Trigger
{
private bool m_entered;

public ch3_zig_startbox()
{}

public void OnTriggerEnter(Collider col)
{
	if (IsPlayerTag(col) == false)
	{
		return;
	}
	if (m_entered == false)
	{
		m_entered = true;
		ScriptShadows.start_dialogue("dialogue_shadesstart.lua", true);
		ScriptShadows.disable_actor("ch3_zig_travelpoint_anger");
		ScriptShadows.disable_actor("ch3_zig_travelpoint_doubt");
		ScriptShadows.disable_actor("ch3_zig_travelpoint_fear");
	}
}

}
