/*
 * Serializable data for one quest state: its text, marker transforms kept as a set without
 * duplicates, and map identifiers.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class QuestStateInfo
{
	public int state;
	public TranslatableText text;
	public HashSet<Transform> questMarker = new HashSet<Transform>();
	public List<GuiRaidMenu.CenotaphIdentification> mapId = new List<GuiRaidMenu.CenotaphIdentification>();

}
