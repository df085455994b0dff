/*
 * Keeps this object's LayoutElement minimum height equal to the reference rect's current height,
 * checking every frame and writing only when the value differs; Awake and OnEnable call Update
 * directly so it matches at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiLayoutFitter : MonoBehaviour
{
	#region public vars
	
	// Rect transform whose height we want check
	public RectTransform
		reference;

	#endregion
	#region private vars
	
	private LayoutElement
		m_layout;

	#endregion
	#region monobehaviour


	void Update()
	{
		if(reference && m_layout)
		{
			if(m_layout.minHeight != reference.rect.height)
			{
				m_layout.minHeight = reference.rect.height;
			}
		}
	}

	void Awake()
	{
		m_layout = GetComponent<LayoutElement>();

		Update();
	}

	void OnEnable()
	{
		Update();
	}

	
	#endregion
}
