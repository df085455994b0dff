/*
 * Editable node data for a gift tree: localized texts, colour, skills, ability values and slot
 * placement. The constructor sets id and rect. When a previous node is given, it also copies that
 * node's other settings except skills and animationSpeed.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftWindowNode : ScriptableObject
{
	public int id;

	public string name = "default name";

	public Rect nodeRect;

	public TranslatableText displayName = new TranslatableText();

	public TranslatableText displayDescription = new TranslatableText();

	public TranslatableText displayGoldDescritption = new TranslatableText();

	public Color colorNode = Color.white;

	public List<RPGSkill> skills = new List<RPGSkill>();

	public float animationSpeed = 1f;

	public int abilityStr;

	public int abilityAgi;

	public int abilityWil;

	public int abilityEnd;

	public RPGSkillHelper.SlotPosition slotPosition;

	public int skillId;

	public GuiGift.characterSlot character;

	public GuiGift.TreePosition treePosition;

	public GiftWindowNode(int id, Rect thisRect, GiftWindowNode prevWindow = null)
	{
		this.id = id;
		nodeRect = thisRect;
		// The UnityEngine.Object truth test treats a destroyed node like null, so nothing is
		// copied from it.
		if (prevWindow)
		{
			name = prevWindow.name;
			displayName = prevWindow.displayName;
			displayDescription = prevWindow.displayDescription;
			displayGoldDescritption = prevWindow.displayGoldDescritption;
			colorNode = prevWindow.colorNode;
			slotPosition = prevWindow.slotPosition;
			character = prevWindow.character;
			treePosition = prevWindow.treePosition;
			abilityStr = prevWindow.abilityStr;
			abilityAgi = prevWindow.abilityAgi;
			abilityWil = prevWindow.abilityWil;
			abilityEnd = prevWindow.abilityEnd;
			skillId = prevWindow.skillId;
		}
	}
}
