using System;
using System.Collections.Generic;
using Gui.Scroll;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists collected runes grouped by category, three per row, with a text shown when nothing is
/// listed.
/// </summary>
public class GuiRunesScroller : AScroller
{
	public Text emptyText;

	private void Start()
	{
		if ((bool)emptyText)
		{
			emptyText.text = GFLanguageManager.GetText(202833);
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if ((bool)emptyText)
		{
			// Turned on here, then RefreshEmptyText hides it again if there are elements.
			emptyText.gameObject.SetActive(true);
		}
		RefreshEmptyText();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if ((bool)emptyText)
		{
			emptyText.gameObject.SetActive(false);
		}
	}

	public void SetRunes(Item item)
	{
		// Without a RuneManager nothing can be looked up, so the list is emptied rather than left
		// stale.
		if (!RuneManager.Instance)
		{
			ClearHolders();
			return;
		}
		// Categories already turned into a row, so each category yields one row however many of
		// its runes are owned.
		List<Gem.GemCategory> list = new List<Gem.GemCategory>();
		List<RunesElement> list2 = new List<RunesElement>();
		foreach (KeyValuePair<Gem.GemType, int> rune in GameStats.runes)
		{
			Gem.GemCategory runeCategory = RuneManager.Instance.GetRuneCategory(rune.Key);
			if (!list.Contains(runeCategory))
			{
				list.Add(runeCategory);
				// A null item marks no category as locked.
				bool itemContainsThisCategory = (bool)item && item.ContainsRuneCategory(runeCategory);
				Gem.GemType[] runeTypesInCategory = GetRuneTypesInCategory(runeCategory);
				Gem.AsElement asElement = new Gem.AsElement(RuneManager.Instance.GetRune(runeTypesInCategory[0]), 0, itemContainsThisCategory);
				Gem.AsElement asElement2 = new Gem.AsElement(RuneManager.Instance.GetRune(runeTypesInCategory[1]), 0, itemContainsThisCategory);
				Gem.AsElement asElement3 = new Gem.AsElement(RuneManager.Instance.GetRune(runeTypesInCategory[2]), 0, itemContainsThisCategory);
				RunesElement item2 = new RunesElement(RuneManager.Instance.GetRuneCategoryText(asElement.gem.runeType), asElement, asElement2, asElement3);
				list2.Add(item2);
			}
			// Writes the owned count into whichever slot of its row holds this rune type; slots
			// with no owned rune keep count 0.
			foreach (RunesElement item3 in list2)
			{
				if (item3.runeA.gem.runeType == rune.Key)
				{
					item3.runeA.count = rune.Value;
					break;
				}
				if (item3.runeB.gem.runeType == rune.Key)
				{
					item3.runeB.count = rune.Value;
					break;
				}
				if (item3.runeC.gem.runeType == rune.Key)
				{
					item3.runeC.count = rune.Value;
					break;
				}
			}
		}
		// Rows are ordered by their first rune type, which makes them follow category order.
		list2.Sort((RunesElement r1, RunesElement r2) => r1.runeA.gem.runeType.CompareTo(r2.runeA.gem.runeType));
		List<ElementHolder> list3 = new List<ElementHolder>();
		for (int i = 0; i < list2.Count; i++)
		{
			RunesElement runesElement = list2[i];
			// Slots with zero count or no element are excluded and drawn blank.
			List<RowElementHolder> list4 = new List<RowElementHolder>
			{
				new RowElementHolder(runesElement.runeA, runesElement.runeA == null || runesElement.runeA.count <= 0),
				new RowElementHolder(runesElement.runeB, runesElement.runeB == null || runesElement.runeB.count <= 0),
				new RowElementHolder(runesElement.runeC, runesElement.runeC == null || runesElement.runeC.count <= 0)
			};
			ElementHolder item4 = new ElementHolder(list2[i], false, HolderSpawnPriority.Default, list4);
			list3.Add(item4);
		}
		SetElementHolders(list3);
		RefreshEmptyText();
	}

	/// <summary>
	/// Assumes categories start at 1 and each holds three consecutive types from 1; category 2
	/// gives types 4, 5 and 6.
	/// </summary>
	private Gem.GemType[] GetRuneTypesInCategory(Gem.GemCategory category)
	{
		int num = 1;
		int num2 = 1;
		int num3 = 3;
		int num4 = num2 + num3 * ((int)(category - num));
		return new Gem.GemType[3]
		{
			(Gem.GemType)num4,
			(Gem.GemType)(num4 + 1),
			(Gem.GemType)(num4 + 2)
		};
	}

	private void RefreshEmptyText()
	{
		if ((bool)emptyText)
		{
			emptyText.gameObject.SetActive(ElementsCount == 0);
		}
	}
}
