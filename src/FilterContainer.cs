/*
 * Holds one entry of a radial filter menu: its UI object and texts, plus the values GuiFilter
 * stores and reports when the entry is picked.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FilterContainer
{
	public GameObject filterItem;
	public FilterType filterType;
	public TranslatableText filterTopText;
	public Text filterItemInfo;
	public Item.Slot filterSlot = Item.Slot.Mainhand;
	public VisualLevel.BuildingCategory filterBuildingCategory = VisualLevel.BuildingCategory.Altar;
	public Item.ExperienceCategory filterExperienceCategory = Item.ExperienceCategory.None;
	public MerchantType filterMerchantType = MerchantType.BuyItems;
	
	/// <summary>
	/// GuiFilter maps most of these values to item types. All, Amulet and Soulstone have no mapping
	/// and pass no types.
	/// </summary>
	public enum FilterType
	{
		None,
		Belt,
		Boots,
		Ring,
		Accessories,
		Armor,
		Helm,
		Weapon,
		Shield,
		Others,
		Hands,
		Cloak,
		All,
		Amulet,
		Soulstone,
	
	}
	
	public enum MerchantType
	{
		Resources,
		BuyItems,
		SellItems,
		Runes,
	
	}
	
}
