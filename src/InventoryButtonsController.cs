/*
 * Static front end to one scene instance that shows a set of button actions on a fixed pool of
 * GuiButtons. Static register, unregister and change calls edit a dictionary of active actions
 * when an instance exists. Every change re-renders: the actions are ordered by gamepad button
 * type, given pool slots in that order, and wired to their click handlers. Back and Close are also
 * passed to GuiEscEvent, even with no instance. The object shows itself on register and hides when
 * nothing is left. Layout is rebuilt at once and again on the next Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InventoryButtonsController : MonoBehaviour
{
	/// <summary>
	/// Per-action click handler and lock flag; the register and change paths store a null handler
	/// whenever locked is true.
	/// </summary>
	private class ButtonValue
	{
		public UnityAction action;

		public bool locked;

		public ButtonValue(UnityAction action, bool locked = false)
		{
			this.action = action;
			this.locked = locked;
		}
	}

	/// <summary>
	/// Pool of button widgets; its count caps how many actions registration accepts, and list order
	/// is the slot order RenderButton fills.
	/// </summary>
	public List<GuiButton> buttonsHeap = new List<GuiButton>();

	public RectTransform buttonsParentLayout;

	/// <summary>
	/// Set by Awake and cleared in OnDestroy; while it is null the static calls skip the button
	/// row.
	/// </summary>
	private static InventoryButtonsController m_instance = null;

	/// <summary>
	/// One-shot extra offset from the last RegisterButton call; RefreshLayouts applies it and then
	/// resets it to zero.
	/// </summary>
	private Vector2 m_offset = default(Vector2);

	/// <summary>
	/// Anchored position of the layout captured in Awake; every reposition is relative to it, not
	/// cumulative.
	/// </summary>
	private Vector2 m_startupOffset = default(Vector2);

	private Dictionary<GuiButton.ButtonAction, ButtonValue> m_activeButtons = new Dictionary<GuiButton.ButtonAction, ButtonValue>();

	/// <summary>
	/// Set after each render so Update rebuilds the parent layout again on the next frame, on top
	/// of the immediate rebuild.
	/// </summary>
	private bool m_refreshLayoutOnUpdate;

	private void Awake()
	{
		m_instance = this;
		m_instance.m_startupOffset = buttonsParentLayout.anchoredPosition;
	}

	private void OnDestroy()
	{
		m_instance = null;
	}

	private void Update()
	{
		if (m_refreshLayoutOnUpdate)
		{
			m_refreshLayoutOnUpdate = false;
			LayoutRebuilder.ForceRebuildLayoutImmediate(buttonsParentLayout);
		}
	}

	/// <summary>
	/// The offset is stored before registering so the render it triggers applies it; if no render
	/// follows (duplicate action or full pool), it stays stored until the next render.
	/// </summary>
	public static void RegisterButton(GuiButton.ButtonAction action, UnityAction unityAction = null, bool locked = false, Vector2 offset = default(Vector2))
	{
		if (m_instance)
		{
			m_instance.m_offset = offset;
			m_instance.RegisterButtonLocal(action, unityAction, locked);
		}
		if (action == GuiButton.ButtonAction.Back || action == GuiButton.ButtonAction.Close)
		{
			GuiEscEvent.RegisterEvent(unityAction);
		}
	}

	/// <summary>
	/// For Back or Close, passing null to GuiEscEvent replaces the handler set by RegisterButton.
	/// </summary>
	public static void UnregisterButton(GuiButton.ButtonAction action)
	{
		if (m_instance)
		{
			m_instance.UnregisterButtonLocal(action);
		}
		if (action == GuiButton.ButtonAction.Back || action == GuiButton.ButtonAction.Close)
		{
			GuiEscEvent.RegisterEvent(null);
		}
	}

	public static void UnregisterAllButon()
	{
		if (m_instance)
		{
			m_instance.UnregisterAllButtonLocal();
		}
		GuiEscEvent.RegisterEvent(null);
	}

	public static void ChangeButton(GuiButton.ButtonAction actionsThis, GuiButton.ButtonAction actionsFor, UnityAction unityAction = null, bool locked = false, Vector2 offset = default(Vector2))
	{
		if (m_instance)
		{
			m_instance.ChangeButtonLocal(actionsThis, actionsFor, unityAction, locked);
		}
	}

	/// <summary>
	/// A duplicate action keeps its first handler, and actions beyond the pool size are dropped
	/// unrendered; the row is still activated in both cases.
	/// </summary>
	private void RegisterButtonLocal(GuiButton.ButtonAction action, UnityAction unityAction, bool locked = false)
	{
		if (!m_activeButtons.ContainsKey(action) && m_activeButtons.Count < buttonsHeap.Count)
		{
			m_activeButtons.Add(action, new ButtonValue((!locked) ? unityAction : null, locked));
			RenderButton();
		}
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Rebuilds every slot from m_activeButtons. Each outer pass picks the actions of one button
	/// type, in the order A, X, Y, LSp, RSp, LSr, RSr, LEFT, RIGHT, B. An action whose type is none
	/// of these is never shown. Example: active {Close on B, Confirm on A} gives slot 0 to the A
	/// action and slot 1 to the B action.
	/// </summary>
	private void RenderButton()
	{
		Dictionary<GuiButton.ButtonAction, ButtonValue> sortedButtons = new Dictionary<GuiButton.ButtonAction, ButtonValue>();
		for (int i = 0; i < 10; i++)
		{
			foreach (KeyValuePair<GuiButton.ButtonAction, ButtonValue> activeButton in m_activeButtons)
			{
				switch (i)
				{
				case 0:
					if (GuiButton.GetButtonType(activeButton.Key) == GamepadButton.ButtonType.A)
					{
						sortedButtons.Add(activeButton.Key, activeButton.Value);
					}
					break;
				case 1:
					if (GuiButton.GetButtonType(activeButton.Key) == GamepadButton.ButtonType.X)
					{
						sortedButtons.Add(activeButton.Key, activeButton.Value);
					}
					break;
				case 2:
					if (GuiButton.GetButtonType(activeButton.Key) == GamepadButton.ButtonType.Y)
					{
						sortedButtons.Add(activeButton.Key, activeButton.Value);
					}
					break;
				case 3:
					if (GuiButton.GetButtonType(activeButton.Key) == GamepadButton.ButtonType.LSp)
					{
						sortedButtons.Add(activeButton.Key, activeButton.Value);
					}
					break;
				case 4:
					if (GuiButton.GetButtonType(activeButton.Key) == GamepadButton.ButtonType.RSp)
					{
						sortedButtons.Add(activeButton.Key, activeButton.Value);
					}
					break;
				case 5:
					if (GuiButton.GetButtonType(activeButton.Key) == GamepadButton.ButtonType.LSr)
					{
						sortedButtons.Add(activeButton.Key, activeButton.Value);
					}
					break;
				case 6:
					if (GuiButton.GetButtonType(activeButton.Key) == GamepadButton.ButtonType.RSr)
					{
						sortedButtons.Add(activeButton.Key, activeButton.Value);
					}
					break;
				case 7:
					if (GuiButton.GetButtonType(activeButton.Key) == GamepadButton.ButtonType.LEFT)
					{
						sortedButtons.Add(activeButton.Key, activeButton.Value);
					}
					break;
				case 8:
					if (GuiButton.GetButtonType(activeButton.Key) == GamepadButton.ButtonType.RIGHT)
					{
						sortedButtons.Add(activeButton.Key, activeButton.Value);
					}
					break;
				case 9:
					if (GuiButton.GetButtonType(activeButton.Key) == GamepadButton.ButtonType.B)
					{
						sortedButtons.Add(activeButton.Key, activeButton.Value);
					}
					break;
				}
			}
		}
		// Every slot is blanked first, so slots past the last sorted entry stay empty with no
		// listeners.
		foreach (GuiButton buttons in buttonsHeap)
		{
			buttons.ChangeAction(GuiButton.ButtonAction.None);
			buttons.gamepadButton.button.onClick.RemoveAllListeners();
		}
		// Registration caps the active count at the pool size and a change swaps one entry for
		// one, so slot stays inside buttonsHeap.
		int slot = 0;
		foreach (KeyValuePair<GuiButton.ButtonAction, ButtonValue> sortedButton in sortedButtons)
		{
			buttonsHeap[slot].ChangeAction(sortedButton.Key, sortedButton.Value.locked);
			buttonsHeap[slot].gamepadButton.button.onClick.RemoveAllListeners();
			// Locked entries carry a null handler, so their button gets no click listener.
			if (sortedButton.Value.action != null)
			{
				buttonsHeap[slot].gamepadButton.button.onClick.AddListener(sortedButton.Value.action);
			}
			slot++;
		}
		RefreshLayouts();
		m_refreshLayoutOnUpdate = true;
	}

	/// <summary>
	/// The row is hidden whenever no actions remain, even if this action was not registered.
	/// </summary>
	private void UnregisterButtonLocal(GuiButton.ButtonAction action)
	{
		if (m_activeButtons.ContainsKey(action))
		{
			m_activeButtons.Remove(action);
			RenderButton();
		}
		if (m_activeButtons.Count == 0)
		{
			base.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Rendering the empty set blanks every slot before the row is hidden.
	/// </summary>
	private void UnregisterAllButtonLocal()
	{
		m_activeButtons.Clear();
		RenderButton();
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Replaces one active action with another and keeps the old handler when none is given. A
	/// locked replacement drops the handler. Does nothing if actionsThis is not active. The render
	/// re-sorts, since the new action may map to a different button type.
	/// </summary>
	private void ChangeButtonLocal(GuiButton.ButtonAction actionsThis, GuiButton.ButtonAction actionsFor, UnityAction unityAction, bool locked = false)
	{
		if (m_activeButtons.ContainsKey(actionsThis))
		{
			if (unityAction == null)
			{
				foreach (KeyValuePair<GuiButton.ButtonAction, ButtonValue> activeButton in m_activeButtons)
				{
					if (activeButton.Key == actionsThis)
					{
						unityAction = activeButton.Value.action;
					}
				}
			}
			m_activeButtons.Remove(actionsThis);
			m_activeButtons.Add(actionsFor, new ButtonValue((!locked) ? unityAction : null, locked));
			RenderButton();
		}
	}

	/// <summary>
	/// Rebuilds each active button, then the parent, then places the row. Example: startup (0,40)
	/// with a pending offset (0,-20) gives (0,20); the next refresh with no offset returns to
	/// (0,40).
	/// </summary>
	private void RefreshLayouts()
	{
		foreach (GuiButton buttons in buttonsHeap)
		{
			if (buttons.gameObject.activeSelf)
			{
				RectTransform rectTransform = buttons.gameObject.transform as RectTransform;
				if (rectTransform)
				{
					LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
				}
			}
		}
		LayoutRebuilder.ForceRebuildLayoutImmediate(buttonsParentLayout);
		if (m_offset != default(Vector2))
		{
			buttonsParentLayout.anchoredPosition = m_startupOffset + m_offset;
			m_offset = default(Vector2);
		}
		else
		{
			buttonsParentLayout.anchoredPosition = m_startupOffset;
		}
	}
}
