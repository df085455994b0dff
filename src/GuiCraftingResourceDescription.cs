/*
 * Shows a single coloured text label attached to an overhead bar and puts it back under a given
 * parent when hidden. Show and Hide also keep the bar's visibleCraftingResourceDescriptionElement
 * flag in step with the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiCraftingResourceDescription : MonoBehaviour
{
	public Text description;
	public Color red;
	public Color white;
	public Color green;
	/// <summary>
	/// Set by Show and cleared by Hide, so Hide resets the flag only on the bar the label was last
	/// shown on.
	/// </summary>
	private GuiOverHeadBar m_overHeadBar;

	public enum CraftDescriptionColor
	{
		Red,
		White,
		Green
	}

	/// <summary>
	/// Reparenting uses worldPositionStays false, so the label takes its local layout from the new
	/// parent.
	/// </summary>
	public void Hide(Transform parent)
	{
		gameObject.SetActive(false);
		transform.SetParent(parent, false);
		if (m_overHeadBar)
		{
			m_overHeadBar.visibleCraftingResourceDescriptionElement = false;
			m_overHeadBar = null;
		}
	}

	public void Show(GuiOverHeadBar overheadBar, string _description, CraftDescriptionColor color = CraftDescriptionColor.White)
	{
		// The anchored position is zeroed after reparenting, which centres the label on the bar's
		// anchor.
		transform.SetParent(overheadBar.transform, false);
		gameObject.SetActive(true);
		GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f,0.0f);

		description.text = _description;

		switch (color)
		{
		case CraftDescriptionColor.Red:
			description.color = red;
			break;
		case CraftDescriptionColor.White:
			description.color = white;
			break;
		case CraftDescriptionColor.Green:
			description.color = green;
			break;
		}

		m_overHeadBar = overheadBar;
		m_overHeadBar.visibleCraftingResourceDescriptionElement = true;
	}
}
