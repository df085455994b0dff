/*
 * Draws one save slot row from a GuiLoadList.LoadSlotInfo: its name, its date and up to three
 * character portraits decoded from the slot's mask. OnSet clears the row through Reset before
 * filling it. Selection shows a highlight, and shows the delete button only for keyboard and
 * mouse, never on the save panel.
 */
using System.Collections.Generic;
using Gui.Scroll;
using UnityEngine;
using UnityEngine.UI;

public class GuiLoadSlotElement : AScrollerElement
{
	public GameObject selectorBg;

	public Text title;

	public Text date;

	public GameObject deleteButton;

	public Image puppet1;

	public Image puppet2;

	public Image puppet3;

	public Sprite empty;

	protected override void Awake()
	{
		base.Awake();
		if (selectorBg)
		{
			selectorBg.SetActive(false);
		}
		if (title)
		{
			title.gameObject.SetActive(true);
		}
		if (date)
		{
			date.gameObject.SetActive(true);
		}
		if (deleteButton)
		{
			deleteButton.SetActive(false);
		}
	}

	private void Reset()
	{
		if (selectorBg)
		{
			selectorBg.SetActive(false);
		}
		if (title)
		{
			title.text = string.Empty;
		}
		if (date)
		{
			date.text = string.Empty;
		}
		if (deleteButton)
		{
			deleteButton.SetActive(false);
		}
		if (puppet1)
		{
			puppet1.sprite = empty;
		}
		if (puppet2)
		{
			puppet2.sprite = empty;
		}
		if (puppet3)
		{
			puppet3.sprite = empty;
		}
	}

	/// <summary>
	/// Searches GuiResources actors by the name Utils.GetPlayerSpriteName gives. It returns null
	/// when none match, which leaves that portrait with no sprite.
	/// </summary>
	private Sprite GetSprite(string name)
	{
		string spriteName = Utils.GetPlayerSpriteName(name);
		Sprite[] actors = GuiResources.Instance.actors;
		foreach (Sprite sprite in actors)
		{
			if (sprite.name == spriteName)
			{
				return sprite;
			}
		}
		return null;
	}

	protected override void OnSet()
	{
		// Resetting first means any field not set below shows cleared values instead of earlier
		// ones.
		Reset();
		if (!(HolderContent is GuiLoadList.LoadSlotInfo))
		{
			return;
		}
		GuiLoadList.LoadSlotInfo loadSlotInfo = HolderContent as GuiLoadList.LoadSlotInfo;
		if (title && loadSlotInfo != null)
		{
			title.text = loadSlotInfo.name;
		}
		if (date)
		{
			date.text = loadSlotInfo.date;
		}
		// Portraits use entries 1 to 3, and entry 0 is not shown. With three entries, only puppet1
		// and puppet2 change and puppet3 keeps the empty sprite.
		List<string> playersMetaFromMask = Utils.GetPlayersMetaFromMask(loadSlotInfo.mask);
		if (playersMetaFromMask.Count > 1 && puppet1)
		{
			puppet1.sprite = GetSprite(playersMetaFromMask[1]);
		}
		if (playersMetaFromMask.Count > 2 && puppet2)
		{
			puppet2.sprite = GetSprite(playersMetaFromMask[2]);
		}
		if (playersMetaFromMask.Count > 3 && puppet3)
		{
			puppet3.sprite = GetSprite(playersMetaFromMask[3]);
		}
	}

	protected override void OnSelect()
	{
		selectorBg.SetActive(true);
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
		// On the save panel the delete button is not turned on here.
		if (GuiIngameMenu.Instance && GuiIngameMenu.Instance.currentPanel == "scr_save")
		{
			return;
		}
		if (deleteButton)
		{
			if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
			{
				deleteButton.SetActive(true);
			}
			else
			{
				deleteButton.SetActive(false);
			}
		}
	}

	protected override void OnDeselect()
	{
		selectorBg.SetActive(false);
		if (deleteButton)
		{
			deleteButton.SetActive(false);
		}
	}
}
