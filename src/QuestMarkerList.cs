/*
 * Attaches quest markers to objects in the current scene. InitializeMarkers calls LoadMarkers,
 * takes the entries keyed by the scene name, and finds each entry's object by name, first as an
 * actor and then as a helper. It adds the entry's quest and state to that object's QuestMarker,
 * creating the component if needed, and registers each changed marker once at the end.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class QuestMarkerList
{
	public const string NO_MARKER = "nomarker";
	public const string ALL_MAPS = "all_maps";

	/// <summary>
	/// Keyed by scene name; InitializeMarkers reads it straight after LoadMarkers without a null
	/// check.
	/// </summary>
	static Dictionary<string, List<QuestMarkerEntry>> markers = null; 

	public static void InitializeMarkers()
	{
		LoadMarkers();
		List<QuestMarkerEntry> values;
		if (markers.TryGetValue(Scenes.GetCurrentSceneName(), out values))
		{
			List<QuestMarker> modifiedMarkers = new List<QuestMarker>();
			for (int i = 0; i < values.Count; i++)
			{
				Helper foundMarker = Script.getHelper(values[i].helperObjectName);
				Actor foundActor = Script.actor.getActor(values[i].helperObjectName);
				QuestMarker marker = null;
				// An actor match wins when an actor and a helper share a name; an entry matching
				// neither is skipped.
				if (foundActor != null)
				{
					marker = foundActor.GetComponent<QuestMarker>();
					if (marker == null)
					{
						marker = foundActor.gameObject.AddComponent<QuestMarker>();
						if (foundActor is ObjectController)
						{
							(foundActor as ObjectController).RegisterQuestMarker();
						}
					}
				}
				else if (foundMarker != null)
				{
					marker = foundMarker.GetComponent<QuestMarker>();
					if (marker == null)
					{
						marker = foundMarker.gameObject.AddComponent<QuestMarker>();
					}
				}
				if (marker != null)
				{
					marker.quest.Add(new QuestMarkerContainer(values[i].questName, values[i].state));
					if (!modifiedMarkers.Contains(marker))
					{
						modifiedMarkers.Add(marker);
					}
				}
			}
			// Registration waits until all entries are added, so a marker shared by several
			// entries registers once, holding all its quests.
			for (int i = 0; i < modifiedMarkers.Count; i++)
			{
				modifiedMarkers[i].RegisterMarker();
			}
		}

	}
}
