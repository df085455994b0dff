/*
 * Renders one row of a dropdown menu as a pooled object. Set gives the row its label and index,
 * and EventTrigger entries added in Awake drive its hover look and click handling. A left click
 * raises OnElementClicked with the stored index, which DropdownMenu uses to answer its caller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Selectable))]
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(GraphicRaycaster))]
public class DropdownMenuElement : APoolableObject
{
	[SerializeField]
	private Text m_text;

	[SerializeField]
	private GameObject m_selectedGraphics;

	private Selectable m_selectable;

	public delegate void OnElemenetDelegate(int index);
	public OnElemenetDelegate OnElementClicked;

	/// <summary>
	/// Stays -1 until Set assigns it. DropdownMenu passes the row's position in the caller's full
	/// list, with empty strings counted, so gaps are possible.
	/// </summary>
	private int index = -1;

	private void Awake()
	{
		m_selectable = gameObject.GetComponent<Selectable>();
		AddEventTriggers();
	}

	private void OnEnable()
	{
		// Pooled rows are enabled again when reused, so this clears any hover highlight left over
		// from the last time the row was shown.
		OnPointerExit();
	}

	public void Set(string text, int index)
	{
		m_text.text = text;
		this.index = index;
	}

	//////////////////////////////////////////////////////////////////////////

	private void OnPointerEnter()
	{
		m_text.color = ColorsConfig.GuiColors.PRIMARY_ACCENT;

		if (m_selectedGraphics)
		{
			m_selectedGraphics.SetActive(true);
		}
	}

	private void OnPointerExit()
	{
		m_text.color = ColorsConfig.GuiColors.PRIMARY;

		if (m_selectedGraphics)
		{
			m_selectedGraphics.SetActive(false);
		}
	}

	private void OnClick(BaseEventData eventData)
	{
		// Only left-button pointer clicks report a choice. Other event data and other buttons are
		// ignored.
		if (!(eventData is PointerEventData))
		{
			return;
		}

		PointerEventData pointerEventData = eventData as PointerEventData;
		if (pointerEventData.button != PointerEventData.InputButton.Left)
		{
			return;
		}

		OnElementClicked(index);
	}

	//////////////////////////////////////////////////////////////////////////

	private void AddEventTriggers()
	{
		// An EventTrigger already on the object is reused, so the entries go on it rather than on
		// a second component.
		EventTrigger trigger = m_selectable.gameObject.GetComponent<EventTrigger>();
		if (!trigger)
		{
			trigger = m_selectable.gameObject.AddComponent<EventTrigger>();
		}

		UtilsGui.AddEntry(trigger, EventTriggerType.PointerEnter, (BaseEventData eventData) => { OnPointerEnter(); });
		UtilsGui.AddEntry(trigger, EventTriggerType.PointerExit, (BaseEventData eventData) => { OnPointerExit(); });
		UtilsGui.AddEntry(trigger, EventTriggerType.PointerClick, (BaseEventData eventData) => { OnClick(eventData); });
	}
}
