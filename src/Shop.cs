/*
 * Computes shop prices for items. Both sell and buy prices start from the item's priceGold and are
 * scaled by the shop's base ratio, then by a category ratio, then by a rarity multiplier. Only the
 * sell price has a floor of 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop
{
  public string name = string.Empty;

  public float sellRatio = 0.1f;		// * weapon price = sellPrice
  public float buyRatio = 1.0f;			// weapon price * buyRatio = buyPrice

  public float sellArmorRatio = 1.0f;
  public float buyArmorRatio = 1.0f;
  public float sellWeaponRatio = 1.0f;
  public float buyWeaponRatio = 1.0f;
  public float sellClothesRatio = 1.0f;
  public float buyClothesRatio = 1.0f;
  public float sellJewelryRatio = 1.0f;
  public float buyJewelryRatio = 1.0f;
  public float sellEssenceRatio = 1.0f;
  public float buyEssenceRatio = 1.0f;

  public Dictionary<IItem, int> items = new Dictionary<IItem, int>();
  public Dictionary<string, int> savedItems = new Dictionary<string, int>();

  public Dictionary<IItem, int> buybackItems = new Dictionary<IItem, int>();
  public Dictionary<string, int> savedBuybackItems = new Dictionary<string, int>();

  /// <summary>
  /// Rarity multipliers shared by selling and buying, from 1.0 for common up to 3.0 for artefacts.
  /// </summary>
  private float m_commonItemPriceMult = 1.0f;
  private float m_magicItemPriceMult = 1.5f;
  private float m_rareItemPriceMult = 2.0f;
  private float m_uniqueItemPriceMult = 2.5f;
  private float m_artefactItemPriceMult = 3.0f;

  public Shop(string name, float sellRatio = 0.1f, float buyRatio = 1.0f)
  {
    this.name = name;
    this.sellRatio = sellRatio;
    this.buyRatio = buyRatio;
  }

  /// <summary>
  /// Example: priceGold 200 with sellRatio 0.1, for a rare weapon with sellWeaponRatio 1, gives 200
  /// × 0.1 × 1 × 2.0 = 40. A common item at priceGold 5 gives 0.5, which the floor raises to 1.
  /// Items that are neither Item nor Gem get only the base and rarity factors.
  /// </summary>
  public float GetSellPrice(IItem iitem)
  {

    // price
    float price = iitem.priceGold;

    // shop multiplayer
    float shopMultiplayer = sellRatio;

    // iteem types
    if (iitem is Item)
    {
      Item item = iitem as Item;

      // Flags are tested in the order jewel, cloth, weapon, armor, so an item with several flags
      // takes only the first matching ratio. An Item with none of them keeps the base ratio.
      if (item.isJewel)
      {
        shopMultiplayer *= sellJewelryRatio;
      }
      else if (item.isCloth)
      {
        shopMultiplayer *= sellClothesRatio;
      }
      else if (item.isWeapon)
      {
        shopMultiplayer *= sellWeaponRatio;
      }
      else if (item.isArmor)
      {
        shopMultiplayer *= sellArmorRatio;
      }
    }
    else if (iitem is Gem)
    {
      shopMultiplayer *= sellEssenceRatio;
    }

    // item magic types
    switch (iitem.itemRarity)
    {
      // A rarity outside these cases leaves the multiplier unchanged.
      case IItem.ItemRarity.COMMON:
        shopMultiplayer *= m_commonItemPriceMult;
        break;
      case IItem.ItemRarity.MAGIC:
        shopMultiplayer *= m_magicItemPriceMult;
        break;
      case IItem.ItemRarity.RARE:
        shopMultiplayer *= m_rareItemPriceMult;
        break;
      case IItem.ItemRarity.UNIQUE:
        shopMultiplayer *= m_uniqueItemPriceMult;
        break;
      case IItem.ItemRarity.ARTEFACT:
        shopMultiplayer *= m_artefactItemPriceMult;
        break;
    }

    // compute
    price *= shopMultiplayer;

    // us min limit
    if (price < 1.0f) price = 1.0f;

    return price;
  }

  /// <summary>
  /// Same steps as GetSellPrice with the buy ratios, but without the floor, so a cheap item or a
  /// zero ratio can give a price below 1. Example: priceGold 10 with buyRatio 1 and a magic item
  /// gives 10 × 1 × 1.5 = 15.
  /// </summary>
  public float GetBuyPrice(IItem iitem)
  {
    // price
    float price = iitem.priceGold;

    // shop multiplayer
    float shopMultiplayer = buyRatio;

    // item types
    if (iitem is Item)
    {
      Item item = iitem as Item;

      if (item.isJewel)
      {
        shopMultiplayer *= buyJewelryRatio;
      }
      else if (item.isCloth)
      {
        shopMultiplayer *= buyClothesRatio;
      }
      else if (item.isWeapon)
      {
        shopMultiplayer *= buyWeaponRatio;
      }
      else if (item.isArmor)
      {
        shopMultiplayer *= buyArmorRatio;
      }
    }
    else if (iitem is Gem)
    {
      shopMultiplayer *= buyEssenceRatio;
    }

    // item magic types
    switch (iitem.itemRarity)
    {
      case IItem.ItemRarity.COMMON:
        shopMultiplayer *= m_commonItemPriceMult;
        break;
      case IItem.ItemRarity.MAGIC:
        shopMultiplayer *= m_magicItemPriceMult;
        break;
      case IItem.ItemRarity.RARE:
        shopMultiplayer *= m_rareItemPriceMult;
        break;
      case IItem.ItemRarity.UNIQUE:
        shopMultiplayer *= m_uniqueItemPriceMult;
        break;
      case IItem.ItemRarity.ARTEFACT:
        shopMultiplayer *= m_artefactItemPriceMult;
        break;
    }

    // compute
    price *= shopMultiplayer;

    return price;
  }
}
