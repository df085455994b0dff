/*
 * Draws the category heading of a rune scroller row. It takes the name from a RunesElement and
 * switches between default and selected background sprites and text colours as the scroller
 * selects or deselects the row.
 */
using Gui.Scroll;
using UnityEngine;
using UnityEngine.UI;

public class GuiRunesElement : AScrollerElement
{
	[Header("GuiRunesElement")]
	public Text categoryText;

	public Image categoryBackground;

	[Space]
	public GuiColor defaultCategoryTextColor;

	public GuiColor selectedCategoryTextColor;

	public Sprite defaultCategorySprite;

	public Sprite selectedCategorySprite;

	protected override void OnSet()
	{
		// Content that is not a RunesElement leaves the heading untouched. Otherwise the heading
		// starts in the unselected look.
		if (!(HolderContent is RunesElement))
		{
			return;
		}
		RunesElement runesElement = HolderContent as RunesElement;
		if (categoryBackground)
		{
			categoryBackground.sprite = defaultCategorySprite;
		}
		if (categoryText)
		{
			categoryText.text = runesElement.categoryName;
			categoryText.color = defaultCategoryTextColor;
		}
	}

	protected override void OnSelect()
	{
		if (categoryBackground)
		{
			categoryBackground.sprite = selectedCategorySprite;
		}
		if (categoryText)
		{
			categoryText.color = selectedCategoryTextColor;
		}
	}

	protected override void OnDeselect()
	{
		if (categoryBackground)
		{
			categoryBackground.sprite = defaultCategorySprite;
		}
		if (categoryText)
		{
			categoryText.color = defaultCategoryTextColor;
		}
	}
}
