/*
 * Drives the keyboard-and-mouse shortcut bar: it shows or hides the bar by shifting a group of HUD
 * rects by a fixed offset, highlights shortcut buttons on hover, and forwards clicks to GuiMain to
 * open panels. m_visible records whether the offset is applied, so showing and hiding each take
 * effect once. The quick-quest tracker is repositioned relative to mapBg whenever mapBg moves.
 * Highlighting and shortcut actions are ignored while a tutorial message is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiKbShortcuts : MonoBehaviour
{
	#region public vars

	[Header("Shortcut selectors")]
	public Image
		inventoryImage,
		skillsImage,
		talentsImage,
		statsImage,
		journalImage,
		mainMenuImage;

	/// <summary>
	/// Swapped onto the shortcut images: selected on hover through Select, empty through Deselect.
	/// </summary>
	public Sprite
		empty,
		selected;

	[Header("Offset objects")]
	public RectTransform
		mapBg,
		mapBack,
		ShortcutsRect,
		miniMapBig,
		location,
		timer;

	[Header("Others")]
	public GuiToolTipObject
		menuTooltip,
		mapTooltip;

	#endregion
	#region private vars

	private bool
		m_visible;

	/// <summary>
	/// m_offset lifts the HUD group by 50 units while shortcuts show; m_questOffset places the
	/// tracker relative to mapBg, for example mapBg at (0,-100) after showing puts the tracker at
	/// (-25,-375).
	/// </summary>
	private readonly Vector2
		m_offset = new Vector2(0f, 50f),
		m_questOffset = new Vector2(-25f, -325f);

	#endregion
	#region monobehaviours

	/// <summary>
	/// Places the tracker first, then shows the bar only for keyboard-and-mouse input; otherwise
	/// the object disables itself, which runs OnDisable.
	/// </summary>
	void OnEnable()
	{
		if(GuiMain.Instance && GuiMain.Instance.quickQuest)
		{
			GuiMain.Instance.quickQuest.GetComponent<RectTransform>().anchoredPosition = mapBg.anchoredPosition + m_questOffset;
		}

		if(VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
		{
			ShowShortCuts();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Clears highlights and removes the offset; HideShortCuts does nothing if the bar was not
	/// shown.
	/// </summary>
	void OnDisable()
	{
		Deselect();
		HideShortCuts();
	}


	#endregion
	#region methods

	/// <summary>
	/// The m_visible guard stops repeated calls from stacking the 50-unit shift. The tracker is
	/// placed after mapBg moves so it follows mapBg's new position.
	/// </summary>
	public void ShowShortCuts ()
	{
		if(m_visible == false)
		{
			if(mapBg)
			{
				mapBg.anchoredPosition += m_offset;
			}
			if(mapBack)
			{
				mapBack.anchoredPosition += m_offset;
			}
			if(ShortcutsRect)
			{
				ShortcutsRect.anchoredPosition += m_offset;
			}
			if(location)
			{
				location.anchoredPosition += m_offset;
			}

			if(GuiMain.Instance && GuiMain.Instance.quickQuest)
			{
				GuiMain.Instance.quickQuest.GetComponent<RectTransform>().anchoredPosition = mapBg.anchoredPosition + m_questOffset;
			}

			if(timer)
			{
				timer.anchoredPosition += m_offset;
			}
			m_visible = true;
		}
	}
	public void HideShortCuts ()
	{
		if(m_visible)
		{
			if(mapBg)
			{
				mapBg.anchoredPosition -= m_offset;
			}
			if(mapBack)
			{
				mapBack.anchoredPosition -= m_offset;
			}
			if(ShortcutsRect)
			{
				ShortcutsRect.anchoredPosition -= m_offset;
			}
			if(location)
			{
				location.anchoredPosition -= m_offset;
			}

			if(GuiMain.Instance && GuiMain.Instance.quickQuest)
			{
				GuiMain.Instance.quickQuest.GetComponent<RectTransform>().anchoredPosition = mapBg.anchoredPosition + m_questOffset;
			}

			if(timer)
			{
				timer.anchoredPosition -= m_offset;
			}
			m_visible = false;
		}
	}
	/// <summary>
	/// Each panel shortcut clears highlights before asking GuiMain to open its panel.
	/// </summary>
	public void ShowInventory()
	{
		if(TutorialMessage.visible) return;
		Deselect ();
		if(GuiMain.Instance)
		{
			GuiMain.Instance.ActivateInventory();
		}
	}
	
	public void ShowSkills()
	{
		if(TutorialMessage.visible) return;
		Deselect ();
		if(GuiMain.Instance)
		{
			GuiMain.Instance.ActivateSkills();
		}
	}
	
	public void ShowTalents()
	{
		if(TutorialMessage.visible) return;
		Deselect ();
		if(GuiMain.Instance)
		{
			GuiMain.Instance.ActivateTalents();
		}
	}

	public void ShowStats()
	{
		if(TutorialMessage.visible) return;
		Deselect ();
		if(GuiMain.Instance)
		{
			GuiMain.Instance.ActivateStats();
		}
	}

	public void ShowJournal()
	{
		if(TutorialMessage.visible) return;
		Deselect ();
		if(GuiMain.Instance)
		{
			GuiMain.Instance.ActivateJournal();
		}
	}
	
	public void ShowMainMenu()
	{
		if(TutorialMessage.visible) return;
		if(GuiMain.Instance)
		{
			Deselect ();
			if(menuTooltip)
			{
				menuTooltip.HideTootip();
			}
			GuiMain.Instance.OpenCloseMenu();
		}
	}

	public void ShowBigMap()
	{
		if(TutorialMessage.visible) return;
		if(GuiMain.Instance)
		{
			GuiMain.Instance.ActivateMap();
		}
		if(mapTooltip)
		{
			mapTooltip.HideTootip();
		}
	}

	/// <summary>
	/// Returns early while a tutorial message is visible, so highlights set before it appeared stay
	/// on.
	/// </summary>
	public void Deselect ()
	{
		if(TutorialMessage.visible) return;
		inventoryImage.sprite = empty;
		skillsImage.sprite = empty;
		talentsImage.sprite = empty;
		statsImage.sprite = empty;
		journalImage.sprite = empty;
		mainMenuImage.sprite = empty;
	}
	
	/// <summary>
	/// Index 0 to 5 maps to inventory, skills, talents, stats, journal and main menu; any other
	/// index highlights nothing but still plays the hover sound.
	/// </summary>
	public void Select (int index)
	{
		if(TutorialMessage.visible) return;
		switch(index)
		{
			case 0: inventoryImage.sprite = selected; break;
			case 1: skillsImage.sprite = selected; break;
			case 2: talentsImage.sprite = selected; break;
			case 3: statsImage.sprite = selected; break;
			case 4: journalImage.sprite = selected; break;
			case 5: mainMenuImage.sprite = selected; break;
			default: break;
		}

		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INGAME_GUI_HOVER);
	}


	#endregion
}
