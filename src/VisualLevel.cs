/*
 * Building visual that registers itself in GameStats under each level whose flag is set, and
 * slides between a start position and a lowered offset position. AddSelf registers the object and
 * captures both positions, and OnDestroy removes it under the same flags. Each frame UpdateMoveOut
 * slides it down when moveOut is set and deactivates it unless moveIn is also pending. It slides
 * back up when moveIn is set, once more than one unscaled second has passed since FadeIn. FastHide
 * and FastShow jump straight to either end.
 */
using UnityEngine;

public class VisualLevel : MonoBehaviour
{
	public enum BuildingCategory
	{
		Village,
		Smithy,
		Armorer,
		Skald,
		Altar,
		Merchant,
		Longship,
		Runesmither,
		None
	}

	/// <summary>
	/// AddSelf sets this to true.
	/// </summary>
	[HideInInspector]
	public bool currentlyEnabled;

	public BuildingCategory buildingCategory;

	/// <summary>
	/// Flags level0 to level7 map to level indices 0 to 7 in AddSelf and OnDestroy; keep them
	/// unchanged between the two calls so every removal matches an addition.
	/// </summary>
	public bool level0;

	public bool level1;

	public bool level2;

	public bool level3;

	public bool level4;

	public bool level5;

	public bool level6;

	public bool level7;

	public bool moveIn { get; set; }

	public bool moveOut { get; set; }

	private RectTransform m_rectTransform;

	/// <summary>
	/// Unscaled seconds since FadeIn or FastShow reset it; moveIn waits until it exceeds 1.
	/// </summary>
	private float m_timerToFadeIn;

	private Vector3 m_startPosition = default(Vector3);

	private Vector3 m_offsetPosition = default(Vector3);

	private void Update()
	{
		UpdateMoveOut();
	}

	private void OnDestroy()
	{
		if (level0)
		{
			GameStats.RemoveObjectVisualLevel(this, 0);
		}
		if (level1)
		{
			GameStats.RemoveObjectVisualLevel(this, 1);
		}
		if (level2)
		{
			GameStats.RemoveObjectVisualLevel(this, 2);
		}
		if (level3)
		{
			GameStats.RemoveObjectVisualLevel(this, 3);
		}
		if (level4)
		{
			GameStats.RemoveObjectVisualLevel(this, 4);
		}
		if (level5)
		{
			GameStats.RemoveObjectVisualLevel(this, 5);
		}
		if (level6)
		{
			GameStats.RemoveObjectVisualLevel(this, 6);
		}
		if (level7)
		{
			GameStats.RemoveObjectVisualLevel(this, 7);
		}
	}

	public void UpdateMoveOut()
	{
		// The timer grows every frame, whether or not the object is moving.
		m_timerToFadeIn += Time.unscaledDeltaTime;
		if (moveOut)
		{
			// Moves 2 units per second in scaled time and snaps exactly once y is within 0.2, so a
			// 5-unit drop takes about 2.5 seconds.
			float maxDistanceDelta = 2f * Time.deltaTime;
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, m_offsetPosition, maxDistanceDelta);
			if (UnityUtils.FastApproximately(base.transform.localPosition.y, m_offsetPosition.y, 0.2f))
			{
				base.transform.localPosition = new Vector3(m_offsetPosition.x, m_offsetPosition.y, m_offsetPosition.z);
				moveOut = false;
				// If moveIn is also set, the object stays active so the move back up can start on
				// the next frame.
				if (!moveIn)
				{
					base.gameObject.SetActive(false);
				}
			}
		}
		else if (moveIn && m_timerToFadeIn > 1.0)
		{
			// This branch runs only while moveOut is false, so a move up always waits for a move
			// down to finish.
			float maxDistanceDelta = 2f * Time.deltaTime;
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, m_startPosition, maxDistanceDelta);
			if (UnityUtils.FastApproximately(base.transform.localPosition.y, m_startPosition.y, 0.2f))
			{
				base.transform.localPosition = new Vector3(m_startPosition.x, m_startPosition.y, m_startPosition.z);
				moveIn = false;
			}
		}
	}

	/// <summary>
	/// Captures the start position at call time, so call it once the object is in its resting
	/// place. The offset is 5 units lower, or 15 for Longship and Skald; a start y of 2 gives an
	/// offset y of -3.
	/// </summary>
	public void AddSelf()
	{
		if (level0)
		{
			GameStats.AddObjectVisualLevel(this, 0);
		}
		if (level1)
		{
			GameStats.AddObjectVisualLevel(this, 1);
		}
		if (level2)
		{
			GameStats.AddObjectVisualLevel(this, 2);
		}
		if (level3)
		{
			GameStats.AddObjectVisualLevel(this, 3);
		}
		if (level4)
		{
			GameStats.AddObjectVisualLevel(this, 4);
		}
		if (level5)
		{
			GameStats.AddObjectVisualLevel(this, 5);
		}
		if (level6)
		{
			GameStats.AddObjectVisualLevel(this, 6);
		}
		if (level7)
		{
			GameStats.AddObjectVisualLevel(this, 7);
		}
		m_startPosition = base.transform.localPosition;
		float dropDistance = 5f;
		if (buildingCategory == BuildingCategory.Longship || buildingCategory == BuildingCategory.Skald)
		{
			dropDistance = 15f;
		}
		m_offsetPosition = new Vector3(m_startPosition.x, m_startPosition.y - dropDistance, m_startPosition.z);
		m_rectTransform = base.gameObject.GetComponent<RectTransform>();
		moveIn = false;
		moveOut = false;
		currentlyEnabled = true;
	}

	public void FadeIn()
	{
		m_timerToFadeIn = 0f;
	}

	public void FastHide()
	{
		base.transform.localPosition = new Vector3(m_offsetPosition.x, m_offsetPosition.y, m_offsetPosition.z);
		moveIn = false;
		moveOut = false;
		base.gameObject.SetActive(value: false);
		// A timer of 0.8 lets a later moveIn begin after about 0.2 more unscaled seconds.
		m_timerToFadeIn = 0.8f;
	}

	public void FastShow()
	{
		base.transform.localPosition = new Vector3(m_startPosition.x, m_startPosition.y, m_startPosition.z);
		moveIn = false;
		moveOut = false;
		base.gameObject.SetActive(value: true);
		// A timer of zero makes any later moveIn wait a full second.
		m_timerToFadeIn = 0f;
	}
}
