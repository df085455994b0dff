/*
 * Holds the criteria for filtering items: slot, type and rarity lists, plus flags for consumables,
 * merchant selling and stash transfers. A shared static filter limits items to the inventory slot.
 */
using System.Collections.Generic;

public class FilterOptions
{
    /// <summary>
    /// This one instance is shared by every caller, and its slot list is a single mutable list, so
    /// changing it changes the filter everywhere it is used.
    /// </summary>
    public static FilterOptions inventoryFilter = new FilterOptions(new List<Item.Slot> { Item.Slot.Inventory });

    public List<Item.Slot> slots;
    public bool consumableOnly;
    public bool excludeConsumable;
    public List<Item.ItemType> types;
    public List<IItem.ItemRarity> rarity;
    public bool merchantSell;
    public bool stash_take;
    public bool stash_give;

    public FilterOptions()
    {
        slots = new List<Item.Slot>();
        types = new List<Item.ItemType>();
        rarity = new List<IItem.ItemRarity>();
    }

    public FilterOptions(List<Item.Slot> slots)
    {
        // Keeps the caller's list reference instead of copying it, so later edits to that list
        // change this filter; types and rarity start empty.
        this.slots = slots;
        this.types = new List<Item.ItemType>();
        this.rarity = new List<IItem.ItemRarity>();
    }

    public FilterOptions(List<Item.Slot> slots, List<Item.ItemType> types)
    {
        this.slots = slots;
        this.types = types;
        this.rarity = new List<IItem.ItemRarity>();
    }
}
