/*
 * Reveals a Text's string one character per step on unscaled time, so it still runs while game
 * time is paused, showing revealed characters in textColor and the newest in characterColor. Reset
 * strips tags from the current text and derives the per-character delay; BeginAnimation clears the
 * text and starts Update's reveal, which ends by restoring the plain string and colour.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

[RequireComponent(typeof(Text))]
public class GuiAnimatedText : MonoBehaviour
{
	[Tooltip("Time to render whole string in seconds")]
	public float timeToRender = 0.1f;
	public Color characterColor = new Color(1, 1, 1, 1);
	public GuiColor textColor;
	
	private bool m_active;
	private float m_timeToRenderChar;
	private int m_charLength;
	private int m_currentChar;

	Text m_targetText;
	string m_targetString = string.Empty;

	void Awake()
	{
		m_targetText = GetComponent<Text>();
		Reset();
		
		if (m_targetText)
		{
			m_targetText.text = m_targetString;
			m_targetText.color = textColor;
		}
	}

	void Update()
	{
		if (m_active)
		{
			if (m_currentChar < m_charLength)
			{
				m_timeToRenderChar -= Time.unscaledDeltaTime;

				if (m_timeToRenderChar <= 0)
				{
					m_targetText.text = Utils.Color(m_targetString.Substring(0, m_currentChar), (Color)textColor) +
						Utils.Color(m_targetString.Substring(m_currentChar, 1), characterColor);

					// Delay is timeToRender over length, e.g. 0.1 s over 20 characters gives 0.005
					// s; since each Update reveals at most one character, the reveal lasts at
					// least one frame per character.
					m_timeToRenderChar = timeToRender / m_charLength;
					m_currentChar += 1;
				}
			}
			else
			{
				m_targetText.text = m_targetString;// with color
				m_targetText.color = textColor;

				m_active = false;
			}
		}
	}

	void Reset()
	{
		if (m_targetText)
		{
			m_active = false;
			m_currentChar = 0;
			m_targetString = Regex.Replace(m_targetText.text, "<.*?>", string.Empty); // clean up from previous color tags if any
			m_charLength = m_targetString.Length;
			// For an empty string this float division gives infinity rather than an error, and
			// Update goes straight to the finishing branch.
			m_timeToRenderChar = timeToRender / m_charLength;
		}
	}

	public void BeginAnimation()
	{
		if (!m_targetText)
		{
			return;
		}

		// While running, the text holds the coloured partial string, so the plain one is put back
		// first for Reset to read.
		if (m_active) m_targetText.text = m_targetString;
		Reset();
		m_targetText.text = string.Empty;
		m_active = true;
	}

	public void BeginAnimation(string text)
	{
		if (!m_targetText)
		{
			return;
		}

		/* Just in case, set it again */
		m_targetText.text = text;
		Reset();
		m_targetText.text = string.Empty;
		m_active = true;
	}
}
