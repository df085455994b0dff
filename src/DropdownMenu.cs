using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Single on-screen pop-up menu; callers go through the static Show and Close, which do nothing
/// while no instance exists.
/// </summary>
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(GraphicRaycaster))]
public class DropdownMenu : MonoBehaviour, IPointerClickHandler
{
	//////////////////////////////////////////////////////////////////////////

	public static bool IsVisible
	{
		get
		{
			return m_instance && m_instance.m_isVisible;
		}
	}

	//////////////////////////////////////////////////////////////////////////

	[SerializeField]
	private DropdownMenuElement m_dropdownMenuElementPrefab;

	[SerializeField]
	private Image m_background;

	private Action<int> m_action;

	private static DropdownMenu m_instance;

	private CanvasScaler m_scaler;

	private ObjectPool<DropdownMenuElement> m_elementPool;

	private bool m_isVisible;

	//////////////////////////////////////////////////////////////////////////

	private void Awake()
	{
		// Last instance to wake becomes the one the static calls use.
		m_instance = this;
		m_elementPool = new ObjectPool<DropdownMenuElement>(m_dropdownMenuElementPrefab, gameObject.transform);
		m_scaler = GetComponentInParent<CanvasScaler>();
		// Starts hidden; with no pending action yet, this only deactivates the object.
		Close();
	}

	private void OnDestroy()
	{
		m_instance = null;
		m_elementPool.Clear();
	}

	public static bool Show(List<string> elements, Vector2 position, Action<int> action)
	{
		if (!m_instance)
		{
			return false;
		}

		// Closing first reports -1 to any previous caller before its action is replaced.
		Close();

		//First, remove any empty strings in case one was passed in.
		if (elements == null || elements.Count <= 0)
		{
			return false;
		}

		List<string> visibleElements = MakeVisibleElements(elements);
		//See if we have any elements left after we remove the invisible ones. Else, don't show the box.
		if (visibleElements.Count <= 0)
		{
			return false;
		}

		// Passes the full list so reported indices match the caller's list, not the filtered one.
		m_instance.ShowLocal(elements, visibleElements, position, action);
		return true;
	}

	public static void Close()
	{
		if (!m_instance)
		{
			return;
		}

		m_instance.CloseLocal();
		m_instance.ActionNothing();
	}

	private void ShowLocal(List<string> elements, List<string> visibleElements, Vector2 position, Action<int> action)
	{
		gameObject.SetActive(true);
		m_action = action;

		RectTransform elementRectTransform = m_dropdownMenuElementPrefab.transform as RectTransform;
		Rect fullscreenRect = (transform as RectTransform).rect;
		// Ratio of real screen pixels to the scaler's reference resolution; at 1920x1080 against
		// 960x540 this is (2, 2).
		Vector2 relativeScale = new Vector2(Screen.width / m_scaler.referenceResolution.x, Screen.height / m_scaler.referenceResolution.y);

		Vector2 elementRectSize = Vector2.Scale(elementRectTransform.sizeDelta, relativeScale); //Get actual size of element based on resolution.
		Rect screenRect = new Rect(new Vector2(0, 0), Vector2.Scale(fullscreenRect.size, relativeScale)); //Get actual size of screen.

		Vector2 pivot = new Vector2(0, 1);
		// Right edge the menu would reach if it opened rightward from the position.
		float x = position.x + elementRectSize.x;
		// Bottom edge if it opened downward; with 4 entries 30 px tall from y 100 this is -20,
		// which is off screen.
		float y = position.y - (visibleElements.Count * elementRectSize.y);

		//Allow the menu to be displayed in the opposite direction if it overflows off the side of the screen.
		if (!screenRect.Contains(new Vector2(x, 0)))
		{
			// Pivot at the right edge makes each entry extend leftward from the position.
			pivot.x = 1;
		}

		//Allow the menu to be displayed above the 'position' if we overflow off the bottom of the screen.
		if (!screenRect.Contains(new Vector2(0, y)))
		{
			// A pivot y of 1 - count lifts each entry by count - 1 heights, so the stack ends at
			// the position instead of starting there; with 4 entries it is -3.
			pivot.y = (-visibleElements.Count) + 1;
		}

		//Create and configure the menu elements.
		int indexOffset = 0;
		for (int index = 0; index < elements.Count; index++)
		{
			string element = elements[index];
			// Empty entries are skipped but still use up an index, keeping the callback index
			// aligned with the caller's list.
			if (String.IsNullOrEmpty(element))
			{
				continue;
			}

			DropdownMenuElement dropdownElement = m_elementPool.Get(true);
			RectTransform dropdownElementRectTransform = dropdownElement.transform as RectTransform;

			//Set the element to the correct relative position.
			dropdownElementRectTransform.position = new Vector2(position.x, position.y - (elementRectSize.y * indexOffset));
			dropdownElementRectTransform.pivot = pivot;

			dropdownElement.Set(element, index);

			//Remove and re-add onclick handler.
			dropdownElement.OnElementClicked -= OnElementClicked;
			// Pooled elements keep their subscribers, so removing first avoids calling the handler
			// twice on reuse.
			dropdownElement.OnElementClicked += OnElementClicked;

			indexOffset++;
		}

		//Setup the size of the backdrop panel.
		if (m_background)
		{
			RectTransform backgroundRectTransform = m_background.rectTransform;
			// Uses the unscaled prefab size because sizeDelta is in canvas units, unlike the
			// scaled sizes used for the screen test.
			backgroundRectTransform.sizeDelta = new Vector2(elementRectTransform.sizeDelta.x, elementRectTransform.sizeDelta.y * visibleElements.Count);
			backgroundRectTransform.position = new Vector2(position.x, position.y);
		}

		m_isVisible = true;
	}

	private void CloseLocal()
	{
		if (m_instance.gameObject.activeSelf)
		{
			m_instance.gameObject.SetActive(false);
			m_elementPool.DisableAll();
		}

		m_isVisible = false;
	}

	private void ActionNothing()
	{
		if (m_action != null)
		{
			// -1 tells the caller the menu closed without a choice; clearing before the call means it
			// is reported only once.
			Action<int> action = m_action;
			m_action = null;
			action(-1);
		}
	}

	private static List<string> MakeVisibleElements(List<string> elements)
	{
		List<string> visibleElements = new List<string>();
		elements.ForEach(element =>
		{
			if (!String.IsNullOrEmpty(element))
			{
				visibleElements.Add(element);
			}
		});

		return visibleElements;
	}

	//////////////////////////////////////////////////////////////////////////

	private void OnElementClicked(int index)
	{
		// Closes without ActionNothing so the caller gets only the picked index, not -1 as well.
		CloseLocal();
		Action<int> action = m_action;
		m_action = null;
		if (action != null)
		{
			action(index);
		}
	}

	//////////////////////////////////////////////////////////////////////////

	#region IPointerClickHandler

	public void OnPointerClick(PointerEventData eventData)
	{
		// Clicks on the full-screen backdrop rather than an entry dismiss the menu as "nothing
		// chosen".
		CloseLocal();
		ActionNothing();
	}

	#endregion
}
