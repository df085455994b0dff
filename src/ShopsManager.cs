/*
 * Builds a list of shops from a "shops" JSON resource, tracks their stock, buyback items and
 * free-item charges, and saves and restores all of it. Each Shop keeps two views of stock:
 * items/buybackItems keyed by live IItem objects, and savedItems/savedBuybackItems keyed by item
 * name. The name-keyed views are what get saved, and LoadShop rebuilds the IItem-keyed ones from
 * them through Items.Instance. Buying and selling update both views together. Awake has to run
 * before LoadShop or Deserialize, because Deserialize merges into the shops loaded there by name.
 */
using UnityEngine;
using System.Collections.Generic;
using FullSerializer;

public class ShopsManager : MonoBehaviour, brireto.ISerializable {

	/// <summary>
	/// Holds the shop last passed to LoadShop, exposed as lastOpenedShop. It is null if no shop has
	/// been loaded or the name was unknown.
	/// </summary>
	Shop m_shop = null;
	private List<Shop> m_shops = new List<Shop> ();

	/// <summary>
	/// Awake sets this to the instance that woke most recently.
	/// </summary>
	public static ShopsManager Instance = null;

	void Awake () {
		ShopsManager.Instance = this;
		// A missing resource leaves m_shops empty; Deserialize can still add shops later.
		TextAsset appsFile = Resources.Load<TextAsset>("shops");
		if (appsFile != null) {
			ShopDataList appData = JsonUtility.FromJson<ShopDataList>(appsFile.text);
			foreach(var shopData in appData.shops) {
				Shop shop = new Shop(shopData.name, shopData.sellRatio, shopData.buyRatio);
				shop.buyArmorRatio = shopData.buyArmorRatio;
				shop.buyWeaponRatio = shopData.buyWeaponRatio;
				shop.buyJewelryRatio = shopData.buyJewelryRatio;
				shop.buyClothesRatio = shopData.buyClothesRatio;
				shop.buyEssenceRatio = shopData.buyEssenceRatio;
				shop.sellArmorRatio = shopData.sellArmorRatio;
				shop.sellWeaponRatio = shopData.sellWeaponRatio;
				shop.sellJewelryRatio = shopData.sellJewelryRatio;
				shop.sellClothesRatio = shopData.sellClothesRatio;
				shop.sellEssenceRatio = shopData. sellEssenceRatio;
				// savedItems is replaced here. A duplicate item name in the JSON list makes
				// Dictionary.Add throw.
				shop.savedItems = new Dictionary<string, int>();
				foreach (var item in shopData.items) {
						shop.savedItems.Add(item.item, item.count);
				}
				m_shops.Add(shop);
			}
		}
	}

	/// <summary>
	/// Re-adds saved stock to the IItem-keyed views. An unknown name leaves m_shop null and
	/// restores nothing.
	/// </summary>
	public void LoadShop(string name) {
		m_shop = GetShop(name);
		if (m_shop != null) {
			RestoreItemsToShop(m_shop);
		}
	}

	/// <summary>
	/// Adds count to both buyback views. When the IItem key already exists, the name-keyed entry is
	/// indexed without a check, so the two dictionaries must hold the same entries.
	/// </summary>
	public void AddItemToBuyback(Shop shop, IItem item, int count) {
		if (shop.buybackItems.ContainsKey (item)) {
			shop.buybackItems[item] += count;
			shop.savedBuybackItems[item.gameObject.name] += count;
		} else if (!shop.buybackItems.ContainsKey (item)) {
			shop.buybackItems.Add (item, count);
			shop.savedBuybackItems.Add (item.gameObject.name, count);
		}
	}

	/// <summary>
	/// Linear search by exact name that returns the first match, or null.
	/// </summary>
	public Shop GetShop(string name) {
		foreach (var shop in m_shops) {
			if (shop.name == name) {
				return shop;
			}
		}
		return null;

	}

	public Shop lastOpenedShop { get { return m_shop; } }

	public void BuyItemFromShop(Shop shop, IItem item, int count = 1) {
		// Which dictionary is charged depends on the global shop GUI buyback flag, not on a
		// parameter. An item that is not present is ignored.
		if (GuiMain.Instance.shopBuy.buyback) { // buy item from buyback
			if (shop.buybackItems.ContainsKey (item)) {
				shop.buybackItems[item] -= count;
				shop.savedBuybackItems[item.gameObject.name] -= count;
				if (shop.buybackItems[item] <= 0) {
					shop.buybackItems.Remove(item);
					shop.savedBuybackItems.Remove(item.gameObject.name);
				}
			}
		} else {
			if (shop.items.ContainsKey (item)) { // buy item from shop
				shop.items[item] -= count;
				shop.savedItems[item.gameObject.name] -= count;
				// An entry is removed once its count reaches 0 or below. For example, stock 2 with
				// a purchase of 3 gives -1, and both the IItem and name entries are removed.
				if (shop.items[item] <= 0) {
					shop.items.Remove(item);
					shop.savedItems.Remove(item.gameObject.name);
				}
			}
		}
	}

	public void SellItemToShop(Shop shop, Item item, int count) {
		// For a known name only the counts grow. The IItem-keyed entry is matched by name because
		// the incoming Item may be a different object from the stored key. An unknown name gets a
		// new entry in both views.
		if (shop.savedItems.ContainsKey (item.name)) { // find if item exist
			Item itemIn = null;
			foreach (Item i in shop.items.Keys) { // find if shop has loaded item
				if (i.name == item.name) {
					itemIn = i;
					break;
				}
			}
			if (itemIn != null) {
				shop.items [itemIn] += count;
			}
			shop.savedItems [item.gameObject.name] += count;
		} else {
			AddItemToShop (shop, item, count);
		}

	}

	[System.Serializable]
	public class FreeShopItems {
		public string shopName;
		public uint count;
		public FreeShopItems(string shopName, uint count) {
			this.shopName = shopName;
			this.count = count;
		}
	} ;
  
	List<FreeShopItems> m_freeShopItems = new List<FreeShopItems>();

	/// <summary>
	/// Adds up charges per shop name; the first call for a name creates its entry.
	/// </summary>
	public void AddFreeItemCharge(string shopName, uint count) {
		bool exists = false;
		for (int i=0; i<m_freeShopItems.Count; ++i) {
			if (m_freeShopItems[i].shopName == shopName) {
				m_freeShopItems[i].count += count;
				exists = true;
				break;
			}
		}
		if (!exists) {
			m_freeShopItems.Add(new FreeShopItems(shopName, count));
		}
	}

	/// <summary>
	/// Returns 0 for a shop with no entry.
	/// </summary>
	public uint GetFreeShopCharges(string shopName) {
		uint charges = 0;
		for (int i=0; i<m_freeShopItems.Count; ++i) {
			if (m_freeShopItems[i].shopName == shopName) {
				charges = m_freeShopItems[i].count;
				break;
			}
		}
		return charges;
	}

	public void SpendFreeShopItemCharge(string shopName) {
		for (int i=0; i<m_freeShopItems.Count; ++i) {
			if (m_freeShopItems[i].shopName == shopName) {
				// The count is cast to int before subtracting, so a count of 0 clamps at 0 instead
				// of wrapping to uint.MaxValue.
				m_freeShopItems[i].count = (uint)Mathf.Max((int)m_freeShopItems[i].count-1, 0);
				break;
			}
		}
	}

	/// <summary>
	/// Previews the gold that SellJunkItems would pay. Each item's price is rounded up separately,
	/// so prices 1.2 and 2.5 give 2 + 3 = 5. With no shop loaded it returns 0.
	/// </summary>
	public int GetJunkItemsSellValue() {
		IItem[] items = Game.player.GetJunkItems();
		int totalGoldValue = 0;
		if (lastOpenedShop == null)
			return totalGoldValue;
		foreach(var item in items) {
			int goldValue = Mathf.CeilToInt(lastOpenedShop.GetSellPrice(item));
			totalGoldValue += goldValue;
		}
		return totalGoldValue;
	}

	/// <summary>
	/// Relies on LoadShop having set lastOpenedShop first. It destroys each junk item, credits the
	/// summed gold once, and adds that sum to the EarnedGold statistic.
	/// </summary>
	public void SellJunkItems() {
		IItem[] items = Game.player.GetJunkItems();
		int totalGoldValue = 0;
		if (items.Length > 0) {
			foreach(var item in items) {
				int goldValue = Mathf.CeilToInt(lastOpenedShop.GetSellPrice(item));
				totalGoldValue += goldValue;
				Game.player.DestroyItem(item as Item, Item.Slot.Inventory);
				GameAnalytics.OnItemSold(item, goldValue);
			}
			GameStats.AddMaterial((uint)totalGoldValue, 0,0,0,0);
			GameStats.SetStatistic(GameStats.StatisticType.EarnedGold, GameStats.GetStatistic( GameStats.StatisticType.EarnedGold) + totalGoldValue);
			GuiAudio.PlaySFX (GuiAudio.SFX.SFX_SHOP_SELL);
		}
	}

	/// <summary>
	/// With no saved stock this returns early, which also skips restoring buyback and CheckRecipes.
	/// </summary>
	void RestoreItemsToShop(Shop shop) {
		if (shop == null || shop.savedItems.Count == 0)
			return;

		foreach (var item in shop.savedItems) {
			AddItemToShop (shop, item.Key, item.Value);
		}
		// Buyback is copied first because AddItemToBuyback writes back into savedBuybackItems.
		// Clearing both views and re-adding from the copy rebuilds the IItem-keyed side without
		// doubling the saved counts.
		Dictionary<string, int> savedBuyback = new Dictionary<string, int>(shop.savedBuybackItems);
		shop.buybackItems.Clear ();
		shop.savedBuybackItems.Clear ();
		foreach (var item in savedBuyback) {
			AddItemToBuyback (shop, item.Key, item.Value);
		}

		CheckRecipes (shop);
	}

	void CheckRecipes(Shop shop) {
	}

	/// <summary>
	/// Looks the name up through Items.Instance and skips unknown names. The item's count is set to
	/// the stock number, and an item already present keeps its existing stock value.
	/// </summary>
	void AddItemToShop(Shop shop, string itemName, int number) {

		IItem item = Items.Instance.GetIItem(itemName);

		if (item == null) {
			return;
		}

		item.count = (uint)number;

		if (!shop.items.ContainsKey(item)) {
			shop.items.Add (item, number);
		}
	}

	/// <summary>
	/// Both Add calls throw if the item or its name is already present. SellItemToShop calls this
	/// only for names not yet in savedItems.
	/// </summary>
	void AddItemToShop(Shop shop, Item item, int number) {
		shop.items.Add (item, number);
		// Add item name and value to dictionary
		shop.savedItems.Add (item.name, number);
	}

	void AddItemToBuyback(Shop shop, string itemName, int count) {
		IItem item = Items.Instance.GetIItem(itemName);
		if (item == null) {
			return;
		}
		item.count = (uint)count;
		AddItemToBuyback (shop, item, count);
	}

	/// <summary>
	/// Save-file form of a Shop, in which parallel name and count lists, matched by index, replace
	/// the dictionaries.
	/// </summary>
	[System.Serializable]
	[fsObject("v1")]
	class SerializableShop
	{
		public string shopName = string.Empty;
		public float sellRatio = 0.1f;
		public float buyRatio = 1.0f;

		public float sellArmorRatio = 1.0f;
		public float buyArmorRatio = 1.0f;
		public float sellWeaponRatio = 1.0f;
		public float buyWeaponRatio = 1.0f;
		public float buyJewelryRatio = 1.0f;
		public float sellJewelryRatio = 1.0f;
		public float buyClothesRatio = 1.0f;
		public float sellClothesRatio = 1.0f;
		public float buyEssenceRatio = 1.0f;
		public float sellEssenceRatio = 1.0f;

		public List<string> shopItemNames = new List<string> ();
		public List<int> shopItemCounts = new List<int> ();
		public List<string> buybackItemNames = new List<string> ();
		public List<int> buybackItemCounts = new List<int> ();
	}

/************ CLASSES FOR LOADING DATA FORM ASSETS **************/
	[System.Serializable]
	private class ShopDataList
	{
		/// <summary>
		/// Shape of the "shops" JSON resource that Awake reads with JsonUtility; field names have
		/// to match the JSON keys.
		/// </summary>
		public List<ShopData> shops;

		[System.Serializable]
		public class ShopData
		{
			public string name;
			public float buyRatio;
			public float sellRatio;

			public float buyArmorRatio;
			public float sellArmorRatio;
			public float buyWeaponRatio;
			public float sellWeaponRatio;
			public float buyJewelryRatio;
			public float sellJewelryRatio;
			public float buyClothesRatio;
			public float sellClothesRatio;
			public float buyEssenceRatio;
			public float sellEssenceRatio;

			public List<ShopItemData> items;

			[System.Serializable]
			public class ShopItemData
			{
				public string item;
				public int count;
				
				public ShopItemData(string _item, int _count)
				{
					item = _item;
					count = _count;
				}
			}
			
		}
	}

	/// <summary>
	/// Top-level save record holding every shop plus the free-item charge list.
	/// </summary>
	[System.Serializable]
	[fsObject("v1")]
	class SerializeStorage
	{
		public List<SerializableShop> shops = new List<SerializableShop>();
		public List<FreeShopItems> freeShopItems = new List<FreeShopItems>();
	}

	/// <summary>
	/// Writes every shop's ratios, stock and buyback counts.
	/// </summary>
	public virtual bool Serialize(ref SaveList data) {
		var save = new SerializeStorage ();

		for (int i = 0; i < m_shops.Count; ++i) {
			SerializableShop storedShop = new SerializableShop ();
			storedShop.shopName = m_shops [i].name;
			storedShop.buyRatio = m_shops [i].buyRatio;
			storedShop.sellRatio = m_shops [i].sellRatio;
			storedShop.buyArmorRatio = m_shops[i].buyArmorRatio;
			storedShop.sellArmorRatio = m_shops[i].sellArmorRatio;
			storedShop.buyWeaponRatio = m_shops[i].buyWeaponRatio;
			storedShop.sellWeaponRatio = m_shops[i].sellWeaponRatio;
			storedShop.buyJewelryRatio = m_shops[i].buyJewelryRatio;
			storedShop.sellJewelryRatio = m_shops[i].sellJewelryRatio;
			storedShop.buyClothesRatio = m_shops[i].buyClothesRatio;
			storedShop.sellClothesRatio = m_shops[i].sellClothesRatio;
			storedShop.buyEssenceRatio = m_shops[i].buyEssenceRatio;
			storedShop.sellEssenceRatio = m_shops[i].sellEssenceRatio;

			// Names and counts go into parallel lists in the same order, which Deserialize pairs
			// by index.
			foreach (var recipe in m_shops[i].savedItems) {
				storedShop.shopItemNames.Add (recipe.Key);
				storedShop.shopItemCounts.Add (recipe.Value);
			}

			// Buyback is saved from names as well, so it is kept even if the shop was never opened.
			foreach (var bback in m_shops[i].savedBuybackItems) {
				storedShop.buybackItemNames.Add (bback.Key);
				storedShop.buybackItemCounts.Add (bback.Value);
			}

			save.shops.Add (storedShop);
		}
		// This copies the list, but the FreeShopItems objects inside are shared.
		save.freeShopItems = new List<FreeShopItems>(m_freeShopItems);
		
		return Serialization.Serialize(save, ref data);
	}
	
	/// <summary>
	/// Merges saved data into the shops loaded in Awake, matched by name, and creates any saved
	/// shop not among them.
	/// </summary>
	public virtual bool Deserialize(ref SaveList data) {
		var save = Serialization.Deserialize<SerializeStorage>(ref data);
		
		if (save != null) {

			foreach (var sshop in save.shops) {
				Shop shop = null;
				foreach (var shsh in m_shops) {
					if (shsh.name == sshop.shopName) {
						shop = shsh;
						// Only the name-keyed views are cleared here; LoadShop rebuilds the
						// IItem-keyed stock later.
						shop.savedItems.Clear ();
						shop.savedBuybackItems.Clear ();
					}
				}
				if (shop == null) {
					// A new shop takes its base ratios from the save. A matched shop keeps the
					// base buy and sell ratios set in Awake, and only its category ratios are
					// overwritten below.
					shop = new Shop(sshop.shopName, sshop.sellRatio, sshop.buyRatio);
					m_shops.Add(shop);
				}

				shop.buyArmorRatio = sshop.buyArmorRatio;
				shop.sellArmorRatio = sshop.sellArmorRatio;
				shop.buyWeaponRatio = sshop.buyWeaponRatio;
				shop.sellWeaponRatio = sshop.sellWeaponRatio;
				shop.buyJewelryRatio = sshop.buyJewelryRatio;
				shop.sellJewelryRatio = sshop.sellJewelryRatio;
				shop.buyClothesRatio = sshop.buyClothesRatio;
				shop.sellClothesRatio = sshop.sellClothesRatio;
				shop.buyEssenceRatio = sshop.buyEssenceRatio;
				shop.sellEssenceRatio = sshop.sellEssenceRatio;

				// Counts are read at the same index, so the name and count lists have to be the
				// same length.
				for (int i=0; i < sshop.shopItemNames.Count; ++i) {
					shop.savedItems.Add (sshop.shopItemNames[i], sshop.shopItemCounts[i]);
				}

				for (int i=0; i < sshop.buybackItemNames.Count; ++i) {
					shop.savedBuybackItems.Add (sshop.buybackItemNames[i], sshop.buybackItemCounts[i]);
				}

			}

			// The saved free-item charges replace the current ones rather than merging with them.
			m_freeShopItems = new List<FreeShopItems>(save.freeShopItems);
			return true;
		}
		return false;
	}
}
