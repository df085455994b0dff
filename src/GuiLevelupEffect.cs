/*
 * Blinks an image back and forth between two colors, and optionally two scales, using unscaled
 * time so it keeps running while the game is paused. A shared static delegate links the enabled
 * instances: enabling any one resets them all, keeping their blinks in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiLevelupEffect : MonoBehaviour
{
	#region public vars

	[Range(0,30)] 
	public float 
		blinkDuration = 1;

	/// <summary>
	/// Per-channel color distance at which a blink leg counts as finished and the direction flips.
	/// </summary>
	[Range(0.01f, 1)] 
	public float 
		tolerance = 5e-2f;

	public Image 
		image;
	
	public Color
		originalColor = new Color(1,1,1,1),
		targetColor = new Color(1,1,1,1);

	public bool 
		modifyScale;
	
	[ShowWhen("modifyScale" ,ShowWhenAttribute.Condition.Equals, true)]
	public Vector3
		originalScaleIndex = Vector3.one,
		targetScaleIndex = Vector3.one;

	#endregion
	#region private vars

	private bool 
		m_value;
	
	private float 
		m_time;

	#endregion
	#region delegates
	
	public delegate void OnEnableNotificatorDelegate();

	public static OnEnableNotificatorDelegate
		onEnableNotificator;
	
	#endregion
	#region monobehaviours

	void Update()
	{
		if(image)
		{
			UpdateImage(m_value ? originalColor : targetColor,
				m_value ? originalScaleIndex : targetScaleIndex);
		}
	}

	void OnEnable()
	{
		// Removing before adding keeps at most one subscription per instance; the call then resets
		// every subscribed instance, this one included.
		onEnableNotificator -= OnEnableNotificator;
		onEnableNotificator += OnEnableNotificator;

		if(onEnableNotificator != null)
		{
			onEnableNotificator();
		}
	}

	void OnDisable()
	{
		onEnableNotificator -= OnEnableNotificator;
	}


	#endregion
	#region methods

	private void OnEnableNotificator()
	{
		Reset();
	}

	public void Reset()
	{
		if(image)
		{
			image.color = originalColor;
			image.transform.localScale = originalScaleIndex;
			m_time = 0f;
			m_value = false;
		}
	}
	
	private void UpdateImage(Color expectedColor, Vector3 expectedScaleIndex)
	{
		// Update time if it's not complete...
		if(m_time < 1f)
		{
			// With blinkDuration 1, m_time grows by the frame time and reaches 1 after about one
			// second; lerping from the current color with a growing t eases out and lands exactly
			// on the target once t reaches 1.
			m_time += Time.unscaledDeltaTime / blinkDuration;
			image.color = Color.Lerp(image.color, expectedColor, m_time);
			
			if(modifyScale)
			{
				image.transform.localScale = Vector3.Lerp(image.transform.localScale, expectedScaleIndex, m_time);
			}
		}

		// If colors is equals, then send the opposite condition and reset the lerp time
		if(Mathf.Abs(expectedColor.r - image.color.r) < tolerance)
		{
			// The flip depends on color alone, so the scale can still be short of its target when
			// the direction reverses.
			if(Mathf.Abs(expectedColor.g - image.color.g) < tolerance)
			{
				if(Mathf.Abs(expectedColor.b - image.color.b) < tolerance)
				{
					if(Mathf.Abs(expectedColor.a - image.color.a) < tolerance)
					{
						// Lerp is invertible now...
						m_value = !m_value;
						m_time = 0f;
					}
				}
			}
		}
	}


	#endregion
}
