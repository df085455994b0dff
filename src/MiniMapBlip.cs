/*
 * Draws one world target as a UI marker on the minimap. The controller passes map-space positions
 * to UpdatePosition, which keeps the raw value in unclampedPosition. When keepInBounds is set, it
 * clamps the shown position to the corner map, or to the safe area when the big map is open.
 * FixedUpdate turns the marker with the target's yaw when keepInRotate is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapBlip : MonoBehaviour
{
	public Transform target;

	public bool keepInBounds = true;

	public bool keepInRotate;

	public RectTransform myRecTransform;

	public Image blipImage;

	public Fadeable blipFade;

	[Header("ToolTip Options")]
	public Vector2 offset;

	[HideInInspector]
	public int toolTipTextKey;

	private MiniMap map;

	private Vector2 _unclampedPosition;

	private bool m_isShowingTooltip;

	public bool IsShowingTooltip
	{
		get
		{
			return m_isShowingTooltip;
		}
	}

	public Vector2 unclampedPosition
	{
		get
		{
			return _unclampedPosition;
		}
	}

	private void Awake()
	{
		blipImage = base.gameObject.GetComponent<Image>();
		blipFade = base.gameObject.GetComponent<Fadeable>();
		// Needs MiniMapConroller.Instance to be set already, so blips must wake after the
		// controller does.
		map = MiniMapConroller.Instance.map.gameObject.GetComponent<MiniMap>();
		myRecTransform = base.gameObject.GetComponent<RectTransform>();
	}

	private void FixedUpdate()
	{
		Vector3 eulerAngles = target.transform.eulerAngles;
		if (keepInRotate)
		{
			// For example, a yaw of 135 degrees gives no rotation, and a yaw of 225 turns the
			// marker 90 degrees about the negative z axis.
			myRecTransform.rotation = Quaternion.AngleAxis(eulerAngles.y - 135f, Vector3.back);
		}
	}

	public void UpdatePosition(Vector2 position, bool bigMap = false)
	{
		_unclampedPosition = position;
		Vector2 anchoredPosition = position;
		if (keepInBounds && !bigMap)
		{
			anchoredPosition = map.MoveInside(position);
		}
		myRecTransform.anchoredPosition = anchoredPosition;
		if (keepInBounds && bigMap && MiniMap.keepInBoundsBigMap)
		{
			myRecTransform.position = map.MoveInsideSafeArea(myRecTransform.position, myRecTransform.sizeDelta);
		}
	}

	public void ShowToolTip()
	{
		// The flag lets repeated show calls reach the tooltip window only once until HideToolTip
		// runs.
		if (GuiMain.Instance && GuiMain.Instance.tooltipWindow && !m_isShowingTooltip)
		{
			GuiMain.Instance.tooltipWindow.ShowTooltipPopup(base.gameObject, toolTipTextKey, offset);
			m_isShowingTooltip = true;
		}
	}

	public void HideToolTip()
	{
		if (GuiMain.Instance && GuiMain.Instance.tooltipWindow && m_isShowingTooltip)
		{
			GuiMain.Instance.tooltipWindow.HideTooltipPopup();
			m_isShowingTooltip = false;
		}
	}
}
