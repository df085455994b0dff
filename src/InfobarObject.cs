/*
 * Holds one owner's infobar references and a bitmask of which infobar parts are shown; callers
 * add, remove, test or zero the flags through the methods.
 */
using UnityEngine;

public class InfobarObject
{
	/// <summary>
	/// Each value is a distinct bit, so several parts combine in the visibleState mask.
	/// </summary>
	public enum InfobarState
	{
		None = 0x0,
		NameVisible = 0x1,
		HealtVisible = 0x2,
		BarkVisible = 0x4,
		ButtonVisible = 0x8,
		QuestMarkerVisible = 0x10,
		MarkerVisible = 0x20,
		TextVisible = 0x40
	}

	public GameObject owner;

	public Actor actor;

	public RectTransform recTrans;

	public GuiOverHeadBar owerHeadBar;

	public float offsetY;

	private int visibleState;

	public InfobarObject(GameObject owner)
	{
		this.owner = owner;
	}

	public bool IsSetVisibilityState(InfobarState type)
	{
		return UnityUtils.Unmask((int)type, visibleState);
	}

	public void AddVisibilityState(InfobarState type)
	{
		visibleState |= (int)type;
	}

	public void RemoveVisibilityState(InfobarState type)
	{
		visibleState &= ~(int)type;
	}

	/// <summary>
	/// Clears every flag at once, back to None.
	/// </summary>
	public void VisibilityState()
	{
		visibleState = 0;
	}
}
