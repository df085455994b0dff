/*
 * A pooled inventory slot that shows one character. Initialize stores the sprite and the unique
 * name, and that name is later used to fetch the PlayerController for the level-up marker and the
 * player's display name for the tooltip. Select, Deselect and the hover calls switch the highlight
 * objects on and off. SetDead greys the icon and background with a material and shows the death
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelectorInventory : APoolableObject
{
	public Image characterIcon;
	public GameObject notificator;
	public Image deathIcon;
	public Material guiInactiveMaterial;
	public Image background;
	[HideInInspector]
	public GuiCharacterSelectionInventory selectionPanel;
	public GameObject normalGraphics;
	public Vector2 toolTipOffset;
	public GameObject selectGraphisc;
	public GameObject chosenGraphics;

	private string m_uniqueName;
	private bool m_active = false;
	private bool m_isSelected = false;
	private bool m_isDead = false;

	/// <summary>
	/// Select turns on all three graphics, while Deselect keeps normalGraphics on and hides the
	/// other two. HideToolTip reads m_isSelected, so moving the pointer away does not remove a
	/// selection highlight.
	/// </summary>
	public void Select()
	{
		normalGraphics.SetActive(true);
		chosenGraphics.SetActive(true);
		selectGraphisc.SetActive(true);
		m_isSelected = true;

		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_SWITCH_PUPPET_VIEW);
	}

	public void Deselect()
	{
		normalGraphics.SetActive(true);
		selectGraphisc.SetActive(false);
		chosenGraphics.SetActive(false);
		m_isSelected = false;
	}

	public void SetUsableVisual(bool active)
	{
		m_active = active;
	}

	public void SetDead(bool dead)
	{
		// A null material makes the Image fall back to its default material, which undoes the
		// greyed look.
		characterIcon.material = (dead ? guiInactiveMaterial : null);
		background.material = (dead ? guiInactiveMaterial : null);

		deathIcon.gameObject.SetActive(dead);
		m_isDead = dead;
	}

	/// <summary>
	/// Call this before RefreshNotificator or ShowToolTip, because both look the character up by
	/// m_uniqueName.
	/// </summary>
	public void Initialize(Sprite _sprite, string _name)
	{
		characterIcon.sprite = _sprite;
		m_uniqueName = _name;

		RefreshNotificator();
	}

	public void ActivateCharacter()
	{
		// selectionPanel is hidden in the inspector, so code must assign it; without it,
		// activation does nothing.
		if (selectionPanel != null)
			selectionPanel.SelectCharacterByKM(this);
	}

	public void ShowToolTip()
	{
		if (GuiMain.Instance && GuiMain.Instance.tooltipWindow && selectionPanel)
			GuiMain.Instance.tooltipWindow.ShowTooltipPopup(background.gameObject, selectionPanel.GetPlayer(m_uniqueName).displayName._key, toolTipOffset, -1, false);
		// The hover highlight is shown even when no tooltip could be opened.
		chosenGraphics.SetActive(true);
			
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
	}

	public void HideToolTip()
	{
		if (GuiMain.Instance && GuiMain.Instance.tooltipWindow)
			GuiMain.Instance.tooltipWindow.HideTooltipPopup(-1);

		if(m_isSelected == false)
			chosenGraphics.SetActive(false);
	}

	public bool IsActive
	{
		get { return m_active; }
	}

	public bool IsSelected
	{
		get { return m_isSelected; }
	}

	public string UniqueName
	{
		get { return m_uniqueName; }
	}

	public bool IsDead
	{
		get { return m_isDead; }
	}

	public void RefreshNotificator()
	{
		if (notificator == null)
			return;

		// If the actor is missing or is not a PlayerController, the notificator keeps whatever
		// state it already had.
		PlayerController playerController = Game.Instance.GetActor(m_uniqueName) as PlayerController;
		if (playerController != null)
		{
			// The marker is shown if any of the first three level-up flags is set.
			if(playerController.lvlupNotificators[0] || playerController.lvlupNotificators[1] || playerController.lvlupNotificators[2])
				notificator.SetActive(true);
			else
				notificator.SetActive(false);
		}
	}
}
