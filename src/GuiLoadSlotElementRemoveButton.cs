/*
 * Delete icon on a save slot row. Hovering swaps in the selected sprite and shows a tooltip, and
 * leaving restores both. A left click asks the load list of whichever menu exists to delete its
 * currently selected slot.
 */
using Gui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ManualMouseSelectorNoRay))]
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(GuiToolTipObject))]
public class GuiLoadSlotElementRemoveButton : MonoBehaviour
{
	[SerializeField]
	private Sprite m_defaultSprite;

	[SerializeField]
	private Sprite m_selectedSprite;

	private ManualMouseSelectorNoRay m_selector;

	private Image m_icon;

	private GuiToolTipObject m_tooltipObject;

	private void Awake()
	{
		m_selector = GetComponent<ManualMouseSelectorNoRay>();
		m_icon = GetComponent<Image>();
		m_tooltipObject = GetComponent<GuiToolTipObject>();
		if (m_selector)
		{
			// Removing each handler before adding it keeps it subscribed once.
			m_selector.OnClick -= Clicked;
			m_selector.OnClick += Clicked;
			m_selector.OnPointerEnter -= Select;
			m_selector.OnPointerEnter += Select;
			m_selector.OnPointerExit -= Deselect;
			m_selector.OnPointerExit += Deselect;
		}
		if (m_icon)
		{
			m_icon.sprite = m_defaultSprite;
		}
	}

	public void Select()
	{
		if (m_icon)
		{
			m_icon.sprite = m_selectedSprite;
		}
		if (m_tooltipObject)
		{
			m_tooltipObject.ShowTooltip();
		}
	}

	public void Deselect()
	{
		if (m_icon)
		{
			m_icon.sprite = m_defaultSprite;
		}
		if (m_tooltipObject)
		{
			m_tooltipObject.HideTootip();
		}
	}

	private void Clicked(PointerEventData.InputButton button)
	{
		// Only PointerEventData.InputButton.Left, value 0, deletes.
		if (button != 0)
		{
			return;
		}
		// The deletion acts on the list's selected slot, not on this button's row; if both menus
		// exist, both lists are asked.
		if (GuiIngameMenu.Instance && GuiIngameMenu.Instance.guiLoadList)
		{
			GuiIngameMenu.Instance.guiLoadList.DeleteSave();
		}
		if (GuiMainMenu.Instance && GuiMainMenu.Instance.guiLoadList)
		{
			GuiMainMenu.Instance.guiLoadList.DeleteSave();
		}
	}

	/// <summary>
	/// Keeps the selector's Interactable flag in step with the button's visibility.
	/// </summary>
	public void SetActive(bool active)
	{
		if (m_selector)
		{
			m_selector.Interactable = active;
		}
		base.gameObject.SetActive(active);
	}
}
