/*
 * Serializable data linking a helper's id, group and state to per-map raid markers, each with its
 * own state.
 */
using System.Collections.Generic;

[System.Serializable]
public class QuestHelper
{

	public int state;
	public string id;
	public string group;
	public List<QuestHelperRaidMarker> mapId = new List<QuestHelperRaidMarker>();
}

[System.Serializable]
public class QuestHelperRaidMarker
{

	public GuiRaidMenu.MapIdentification mapIdentificator;
	public int state;
}
