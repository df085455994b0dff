/*
 * Fills a rune scroller from GameStats.runes. Each category met gets one row of three rune cells,
 * and counts are copied into the matching cells. Rows are then ordered by category, and cells with
 * no runes are excluded. An empty-list text shows while the scroller is enabled and holds no
 * elements, and is hidden when the scroller is disabled.
 */
using System;
using System.Collections.Generic;
using Gui.Scroll;
using UnityEngine;
using UnityEngine.UI;

public class GuiRunesScroller : AScroller
{
	public Text emptyText;

	private void Start()
	{
		if (emptyText)
		{
			emptyText.text = GFLanguageManager.GetText(202833);
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (emptyText)
		{
			emptyText.gameObject.SetActive(true);
		}
		// Hides the text again when elements already exist.
		RefreshEmptyText();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (emptyText)
		{
			emptyText.gameObject.SetActive(false);
		}
	}

	public void SetRunes(Item item)
	{
		if (!RuneManager.Instance)
		{
			ClearHolders();
			return;
		}
		// Tracks categories that already have a row, so each category is added once however many
		// of its rune types are owned.
		List<Gem.GemCategory> listedCategories = new List<Gem.GemCategory>();
		List<RunesElement> rows = new List<RunesElement>();
		foreach (KeyValuePair<Gem.GemType, int> rune in GameStats.runes)
		{
			Gem.GemCategory runeCategory = RuneManager.Instance.GetRuneCategory(rune.Key);
			if (!listedCategories.Contains(runeCategory))
			{
				listedCategories.Add(runeCategory);
				// A null item counts as not containing the category. A true value makes every cell
				// in the row draw the locked sprite.
				bool itemContainsThisCategory = item && item.ContainsRuneCategory(runeCategory);
				Gem.GemType[] runeTypesInCategory = GetRuneTypesInCategory(runeCategory);
				Gem.AsElement runeA = new Gem.AsElement(RuneManager.Instance.GetRune(runeTypesInCategory[0]), 0, itemContainsThisCategory);
				Gem.AsElement runeB = new Gem.AsElement(RuneManager.Instance.GetRune(runeTypesInCategory[1]), 0, itemContainsThisCategory);
				Gem.AsElement runeC = new Gem.AsElement(RuneManager.Instance.GetRune(runeTypesInCategory[2]), 0, itemContainsThisCategory);
				RunesElement newRow = new RunesElement(RuneManager.Instance.GetRuneCategoryText(runeA.gem.runeType), runeA, runeB, runeC);
				rows.Add(newRow);
			}
			// Writes this rune's count into the cell of the matching type, and stops at the first
			// cell found.
			foreach (RunesElement row in rows)
			{
				if (row.runeA.gem.runeType == rune.Key)
				{
					row.runeA.count = rune.Value;
					break;
				}
				if (row.runeB.gem.runeType == rune.Key)
				{
					row.runeB.count = rune.Value;
					break;
				}
				if (row.runeC.gem.runeType == rune.Key)
				{
					row.runeC.count = rune.Value;
					break;
				}
			}
		}
		// Rows are ordered by their first rune type, which follows category order under the
		// numbering in GetRuneTypesInCategory.
		rows.Sort((RunesElement r1, RunesElement r2) => r1.runeA.gem.runeType.CompareTo(r2.runeA.gem.runeType));
		List<ElementHolder> holders = new List<ElementHolder>();
		for (int i = 0; i < rows.Count; i++)
		{
			RunesElement runesElement = rows[i];
			List<RowElementHolder> rowHolders = new List<RowElementHolder>
			{
				new RowElementHolder(runesElement.runeA, runesElement.runeA == null || runesElement.runeA.count <= 0),
				new RowElementHolder(runesElement.runeB, runesElement.runeB == null || runesElement.runeB.count <= 0),
				new RowElementHolder(runesElement.runeC, runesElement.runeC == null || runesElement.runeC.count <= 0)
			};
			ElementHolder holder = new ElementHolder(rows[i], false, HolderSpawnPriority.Default, rowHolders);
			holders.Add(holder);
		}
		SetElementHolders(holders);
		RefreshEmptyText();
	}

	private Gem.GemType[] GetRuneTypesInCategory(Gem.GemCategory category)
	{
		int firstCategory = 1;
		int firstRuneType = 1;
		int typesPerCategory = 3;
		// Categories start at 1 and take three consecutive rune types each: category 3 gives 1 + 3
		// * 2 = 7, so its types are 7, 8 and 9.
		int categoryFirstType = firstRuneType + typesPerCategory * ((int)(category - firstCategory));
		return new Gem.GemType[3]
		{
			(Gem.GemType)categoryFirstType,
			(Gem.GemType)(categoryFirstType + 1),
			(Gem.GemType)(categoryFirstType + 2)
		};
	}

	private void RefreshEmptyText()
	{
		if (emptyText)
		{
			emptyText.gameObject.SetActive(ElementsCount == 0);
		}
	}
}
