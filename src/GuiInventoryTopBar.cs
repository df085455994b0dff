using System;
using UnityEngine;

/// <summary>
/// Tab bar over the inventory windows: marks the open window's tab, flashes the LT/RT hints when
/// the windows are cycled, and shows a notificator on the tabs that have something new (unseen
/// items, unspent skill or attribute points).
/// </summary>
public class GuiInventoryTopBar : MonoBehaviour
{
	public enum SelectedType
	{
		Inventory,
		Books,
		Journal,
		Runes,
		ShopBuy,
		ShopSell,
		SkillTree,
		StashGive,
		StashTake,
		Stats,
		Talents,
	}

	/// <summary>
	/// One tab: its highlight, the mark of the open window and its notificator. Each part may be
	/// left empty.
	/// </summary>
	[Serializable]
	public class Tab
	{
		public SelectedType type;
		public GameObject selector;
		public GameObject chosen;
		public GameObject notificator;
	}

	public GuiFlasher flasherLT;
	public GuiFlasher flasherRT;

	public Tab[] tabs = new Tab[0];

	private bool m_inventoryNotificatorsHidden;

	/// <summary>
	/// Marks the tab of the window just opened (highlight and mark) and clears the others.
	/// </summary>
	public void Selected(SelectedType type)
	{
		HideAllSelectors();
		HideAllChosen();
		foreach (Tab tab in tabs)
		{
			if (tab == null || tab.type != type)
				continue;
			SetActive(tab.selector, true);
			SetActive(tab.chosen, true);
		}
		RefreshNotificators();
	}

	public void HideAllSelectors()
	{
		foreach (Tab tab in tabs)
		{
			if (tab != null)
				SetActive(tab.selector, false);
		}
	}

	public void HideAllChosen()
	{
		foreach (Tab tab in tabs)
		{
			if (tab != null)
				SetActive(tab.chosen, false);
		}
	}

	/// <summary>
	/// Inventory shows its notificator while unseen items are counted (unless hidden by a shop or
	/// stash window), SkillTree while the player has skill points, Stats while it has attribute
	/// points.
	/// </summary>
	public void RefreshNotificators()
	{
		PlayerController player = Game.player;
		Utils.NotificatorItemCounter counter = GuiMain.Instance ? GuiMain.Instance.notificatorItemCounter : null;
		foreach (Tab tab in tabs)
		{
			if (tab == null)
				continue;
			switch (tab.type)
			{
				case SelectedType.Inventory:
					SetActive(tab.notificator, !m_inventoryNotificatorsHidden && counter != null && counter.total > 0);
					break;
				case SelectedType.SkillTree:
					SetActive(tab.notificator, player && player.skillPoints > 0);
					break;
				case SelectedType.Stats:
					SetActive(tab.notificator, player && player.attributePoints > 0);
					break;
			}
		}
	}

	/// <summary>
	/// Hides the inventory notificator while a shop or stash window shows the inventory, without
	/// touching the unseen-item count; false shows it again.
	/// </summary>
	public void FakeHideInventoryNotificators(bool hide)
	{
		m_inventoryNotificatorsHidden = hide;
		RefreshNotificators();
	}

	private static void SetActive(GameObject go, bool active)
	{
		if (go && go.activeSelf != active)
			go.SetActive(active);
	}
}
