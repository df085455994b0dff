/*
 * Holds one scroller row: a category name for its heading and the three rune cells of that
 * category, filled in type order by GuiRunesScroller.
 */
using UnityEngine;
using UnityEngine.UI;

public class RunesElement
{
	public Gem.AsElement runeA;

	public Gem.AsElement runeB;

	public Gem.AsElement runeC;

	public string categoryName = string.Empty;

	public RunesElement(string categoryName, Gem.AsElement runeA, Gem.AsElement runeB, Gem.AsElement runeC)
	{
		this.categoryName = categoryName;
		this.runeA = runeA;
		this.runeB = runeB;
		this.runeC = runeC;
	}
}
