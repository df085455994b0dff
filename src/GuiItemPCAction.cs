/*
 * Makes an icon act as a hover-and-click button: pointer events from the required
 * ManualMouseSelectorNoRay swap the Image between the default and selected sprites, show or hide a
 * tooltip entry, and run the callbacks that owners set through OnClick, OnPointerEnter and
 * OnPointerExit. Each setter keeps a single callback and replaces any earlier one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Gui;

[RequireComponent(typeof(ManualMouseSelectorNoRay))]
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(GuiToolTipObject))]
public class GuiItemPCAction : MonoBehaviour
{
	[SerializeField] private Sprite m_defaultSprite;
	[SerializeField] private Sprite m_selectedSprite;

	private ManualMouseSelectorNoRay m_selector;
	private Image m_icon;
	private GuiToolTipObject m_tooltipObject;
	/// <summary>
	/// Stays -1 until SetTooltipIndex is called, and is passed to the tooltip object both when
	/// showing and when hiding.
	/// </summary>
	private int m_tooltipIndex = -1;
	private Action m_clickAction;
	private Action m_pointerEnterAction;
	private Action m_pointerExitAction;

	private void Awake()
	{
		m_selector = GetComponent<ManualMouseSelectorNoRay>();
		m_icon = GetComponent<Image>();
		m_tooltipObject = GetComponent<GuiToolTipObject>();

		if (m_selector)
		{
			// Removing each handler before adding it keeps it attached only once.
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
		if (m_icon) m_icon.sprite = m_selectedSprite;
		if (m_tooltipObject) m_tooltipObject.ShowTooltip(m_tooltipIndex);
		if (m_pointerEnterAction != null) m_pointerEnterAction();
	}

	public void Deselect()
	{
		if (m_icon) m_icon.sprite = m_defaultSprite;
		if (m_tooltipObject) m_tooltipObject.HideTootip(m_tooltipIndex);
		if (m_pointerExitAction != null) m_pointerExitAction();
	}

	public void OnClick(Action action)
	{
		m_clickAction = action;
	}

	public void OnPointerEnter(Action action)
	{
		m_pointerEnterAction = action;
	}

	public void OnPointerExit(Action action)
	{
		m_pointerExitAction = action;
	}

	/// <summary>
	/// Only the left button runs the click callback; other buttons are ignored.
	/// </summary>
	void Clicked(PointerEventData.InputButton button)
	{
		if(button == PointerEventData.InputButton.Left)
		{
			if (m_clickAction != null) m_clickAction();
		}
	}
	 
	public void SetTooltipIndex(int index = -1)
	{
		m_tooltipIndex = index;
	}

	public void SetCustomTooltipKey(int key)
	{
		if (m_tooltipObject) m_tooltipObject.key = key;
	}

	/// <summary>
	/// Turns off the selector's interactability together with the object.
	/// </summary>
	public void SetActive(bool active)
	{
		if (m_selector) m_selector.Interactable = active;
		gameObject.SetActive(active);
	}
}
