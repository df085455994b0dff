/*
 * Scrolls the credits text upward while the screen is enabled and moves it back to the start when
 * it is disabled.
 */
using UnityEngine;

public class GuiCreditsScreen : MonoBehaviour
{
    public RectTransform textObject;

	private bool m_creditsStarted;
	public float scrollSpeed = 80.0f;

	private Vector2 m_anchPos = new Vector2();

	void Update()
	{
		if (m_creditsStarted == true)
		{
			m_anchPos = textObject.anchoredPosition;

			// Moves up by scrollSpeed units per second, independent of frame rate.
			m_anchPos.y += (scrollSpeed * Time.deltaTime);
			
			textObject.anchoredPosition = m_anchPos;

			// Wraps once the text is past the screen height plus its own height plus 50. For
			// example, a height of 1080 and text 2000 tall wrap at y > 3130.
			if (m_anchPos.y > Screen.currentResolution.height + textObject.sizeDelta.y + 50)
			{
				textObject.anchoredPosition = Vector2.zero;
			}
		}
	}

	public void OnEnable()
	{
		PlayCredits();
	}

	public void OnDisable()
	{
		ResetCredits();
	}

	private void PlayCredits()
	{
		m_creditsStarted = true;
	}

	private void ResetCredits()
	{
		textObject.anchoredPosition = Vector2.zero;
		m_creditsStarted = false;
	}
}
