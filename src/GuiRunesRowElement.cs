/*
 * Draws one rune cell from a Gem.AsElement. An included cell shows the owned count and the rune
 * icon. An excluded cell shows a blank background with no text or icon. Selection swaps the
 * background sprite and material.
 */
using Gui.Scroll;
using UnityEngine;
using UnityEngine.UI;

public class GuiRunesRowElement : AScrollerRowElement
{
	[Header("GuiRunesRowElement")]
	public Image backgroundImage;

	public Image foregroundImage;

	public Text countText;

	[Space]
	public Sprite emptySprite;

	public Sprite lockedRuneSprite;

	public Sprite blankRuneBackground;

	public Sprite defaultRuneBackground;

	public Sprite selectedRuneBackground;

	protected override void OnSet()
	{
		if (!(HolderContent is Gem.AsElement))
		{
			return;
		}
		Gem.AsElement asElement = HolderContent as Gem.AsElement;
		// GuiRunesScroller excludes a cell when its count is zero or less.
		if (!Holder.Excluded)
		{
			if (backgroundImage)
			{
				backgroundImage.sprite = defaultRuneBackground;
				// Clears the selection material so a freshly set cell looks unselected.
				backgroundImage.material = null;
			}
			if (countText)
			{
				countText.text = asElement.count.ToString();
			}
			if (RuneManager.Instance && foregroundImage)
			{
				// When itemContainsThisCategory is set, the locked sprite replaces the rune icon.
				foregroundImage.sprite = ((!asElement.itemContainsThisCategory) ? RuneManager.Instance.GetRuneSprite(asElement.gem.runeType) : lockedRuneSprite);
			}
			return;
		}
		if (backgroundImage)
		{
			backgroundImage.sprite = blankRuneBackground;
		}
		if (countText)
		{
			countText.text = string.Empty;
		}
		if (foregroundImage)
		{
			foregroundImage.sprite = emptySprite;
		}
	}

	protected override void OnSelect()
	{
		if (HolderContent is Gem.AsElement)
		{
			if (backgroundImage)
			{
				backgroundImage.sprite = selectedRuneBackground;
				// Needs GuiResources.Instance to be set.
				backgroundImage.material = GuiResources.Instance.material_AlphaPremultiply;
			}
		}
	}

	protected override void OnDeselect()
	{
		if (HolderContent is Gem.AsElement)
		{
			if (backgroundImage)
			{
				backgroundImage.sprite = defaultRuneBackground;
				backgroundImage.material = null;
			}
		}
	}
}
