/*
 * Keeps the items of one holder as a list per equipment or inventory slot, alongside m_indexer,
 * which maps each item to its recorded position. Quest items and all others are counted separately
 * as items are added and removed. Clear creates the fixed set of slot lists, so any slot used with
 * the lookup methods must be one of them. The constructor turns the cap on and calls Clear.
 * isFullInventory and countItemInInventory measure the first usable player's inventory through
 * Game rather than these lists. onInventoryContainerAddItem is raised after AddItem runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InventoryContainer
{
    public delegate void OnInventoryContainerAddItem(Item item);
    /// <summary>
    /// Raised by AddItem with the item passed in.
    /// </summary>
    public OnInventoryContainerAddItem onInventoryContainerAddItem;

    protected const uint InventorySize = 250;
    protected const uint AmuletSize = 1;
    protected const uint BodySize = 1;
    protected const uint MainHandSize = 1;
    protected const uint OffHandSize = 1;
    protected const uint BootsSize = 1;
    protected const uint BeltSize = 1;
    protected const uint CloakSize = 1;
    protected const uint HandsSize = 1;
    protected const uint HelmSize = 1;
    protected const uint RingSize = 1;
    protected const uint SoulstoneSize = 1;
    protected const uint GemSize = 1;

    protected uint m_capExpansion;
    protected Dictionary<Item.Slot, List<Item>> m_container = new Dictionary<Item.Slot, List<Item>>();
    /// <summary>
    /// Maps an item to its zero-based position in its slot list, as set by AddItem, SetItem or
    /// SortArray.
    /// </summary>
    protected Dictionary<Item, uint> m_indexer = new Dictionary<Item, uint>();

    protected uint countQuestItem = 0;
    protected uint m_countItemInInventory = 0;

    /// <summary>
    /// The base number of non-quest inventory items allowed before isFullInventory reports full;
    /// inventoryCapExpansion is added on top.
    /// </summary>
    protected uint m_capInventorySize = 99;
    protected uint capQuestItemInventorySize = 50;
    
    

    public InventoryContainer()
    {
        enableInventoryCap = true;

        Clear();
    }

    /// <summary>
    /// Moves non-null entries to the front in their original order and nulls to the back. Each
    /// moved item already in m_indexer is given its new position. For example, [A, null, B] becomes
    /// [A, B, null], with A at 0 and B at 1.
    /// </summary>
    public void SortArray(Item[] items)
    {
        int length = items.Length;
        int lowIndex = 0;
        int highIndex = length - 1;


        // create a temp array
        var temp = new Item[length];
        uint[] tempIndexer = new uint[length];

        for (var i = 0; i < length; i++)
        {

            if (items[i] != null)
            {
                temp[lowIndex] = items[i];
                if (m_indexer.ContainsKey(items[i]))
                {
                    tempIndexer[lowIndex] = (uint)lowIndex;
                }
                lowIndex++;
            }
            else
            {
                temp[highIndex] = items[i];
                highIndex--;
            }
        }

        // fill the original array with sorted values
        for (var i = 0; i < length; i++)
        {
            items[i] = temp[i];
            // Unity's object test also treats destroyed items as absent here.
            if ((items[i]) && m_indexer.Count > 0)
            {
                if(m_indexer.ContainsKey(items[i]))
                    m_indexer[items[i]] = tempIndexer[i];
            }
        }
    }

    /// <summary>
    /// While the GUI fakes an empty inventory, callers get a new empty list unless they ask to
    /// ignore that. Otherwise the slot's live list is returned, so changes to it change the
    /// container.
    /// </summary>
    public List<Item> GetItems(Item.Slot slot, bool ignoreFakeInventory = false)
    {
        if( GuiMain.Instance && GuiMain.Instance.fakeEmptyInventory && ignoreFakeInventory == false )
        {
            return new List<Item>();
        }

        return m_container[slot];
    }

    /// <summary>
    /// An item not yet indexed is counted as quest or non-quest, appended, and given its list
    /// position. An item already indexed is not added again, and the call returns false.
    /// </summary>
    public bool AddItem(Item.Slot slot, Item item, int pos = -1)
    {
        bool retVal = false;

        List<Item> items = m_container[slot];

        if(m_indexer.ContainsKey(item) == false)
        {
            if (item.itemRarity == IItem.ItemRarity.QUEST)
            {
                countQuestItem++;
            } else {
                m_countItemInInventory++;
            }

            {
                items.Add(item);
                m_indexer[item] = (uint)items.Count - 1; // indexer starting at 0!
                retVal = true;
            }
            if (onInventoryContainerAddItem != null)
                onInventoryContainerAddItem(item);
            return retVal;
        }
        else { m_container[slot] = items; }

        // Reached only for items already present; the add callback fires for duplicates as well.
        if (onInventoryContainerAddItem != null)
            onInventoryContainerAddItem(item);

        return retVal;
    }
    /// <summary>
    /// Appends the item but records the given index instead of its list position, and counts it
    /// every time it is called.
    /// </summary>
    public void SetItem(Item.Slot slot, Item item, uint index)
    {

        if (item.itemRarity == IItem.ItemRarity.QUEST)
        {
            countQuestItem++;
        }
        else
        {
            m_countItemInInventory++;
        }
        m_container[slot].Add(item);
        m_indexer[item] = index;
    }

    /// <summary>
    /// A stackable item with a positive count loses one from its stack each call. For example, a
    /// stack of 3 drops to 2 and stays; a stack of 1 drops to 0 and is removed.
    /// </summary>
    public void RemoveItem(Item.Slot slot, Item item)
    {

        if (item == null) { Utils.Assert(false, string.Format("is null Item to removeItem")); return; }
        List<Item> items = m_container[slot];

        if (m_indexer.ContainsKey(item))
        {
            // A stackable item with a positive count loses one from its stack; it leaves the list
            // and the index when none is left, as any other item does.
            if (items[(int)m_indexer[item]].stackable && items[(int)m_indexer[item]].count > 0)
            {
                items[(int)m_indexer[item]].count--;
            }
            if (!item.stackable || item.count == 0)
            {
                items.Remove(item);
                m_indexer.Remove(item);
                if (item.itemRarity == IItem.ItemRarity.QUEST)
                {
                    countQuestItem--;
                }
                else
                {
                    m_countItemInInventory--;
                }
            }
        }
        // The array is a copy, so only m_indexer changes; because List.Remove closes the gap, the
        // new positions match the list.
        SortArray(items.ToArray());
        m_container[slot] = items;
    }

    public uint GetInventoryPos(Item item)
    {

        bool status = false;
        if (m_indexer.ContainsKey(item))
        {
            status = true;
        }
        // The assert reports a missing item before the dictionary lookup below is tried.
        if (status == false) { Utils.Assert(false, string.Format("This item is not in indexer for inventory: {0}", item.name)); }

        return m_indexer[item];

    }
    public int CountItem(Item.Slot slot)
    {
        int retVal = 0;
        List<Item> items = m_container[slot];

        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                retVal++;
            }
            
        }

        return retVal;
    }

    public Item.Slot GetItemsSlot(Item item)
    {
        Item.Slot slot = Item.Slot.Inventory;
        bool status = false;
        // Every slot is scanned, so if an item appears in more than one slot the last match wins.
        // With no match, the assert fires and Inventory is returned.
        foreach (Item.Slot containerType in m_container.Keys)
        {
            List<Item> items = m_container[containerType];

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] != null && items[i].Equals(item))
                {
                    slot = containerType;
                    status = true;

                }
            }
        }
        if (status == false) { Utils.Assert(false, string.Format("This item is not in inventary: {0}", item.name)); }

        return slot;
    }

    public Item GetItemName(Item.Slot slot, string name)
    {
        // Goes through GetItems, so this returns null while the fake empty inventory is shown.
        List<Item> items = GetItems(slot);

        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null && items[i].name == name)
            {
                return items[i];
            }
        }
        return null;
    }
    public bool HasItem(Item item)
    {
        foreach (Item.Slot slot in m_container.Keys)
        {
            List<Item> items = m_container[slot];

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] != null && items[i].Equals(item))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Matches by name, not by reference. The first stackable match returns its stack count at
    /// once; non-stackable matches are counted one per entry. For example, two separate
    /// non-stackable items named X give 2.
    /// </summary>
    public int GetItemCount(Item item)
    {
        int retVal = 0;

        foreach (Item.Slot slot in m_container.Keys)
        {
            List<Item> items = m_container[slot];

			for (int i = 0; i < items.Count; i++)
            {
				if ( items[i] != null && items[i].name == item.name ) {
					if ( items[i].stackable ) {
						return (int)items[i].count;
					}else {
						++retVal;
					}
				}
            }
        }
        return retVal;
    }

    public void CountItemsByRarity(out int common, out int magic, out int rare, out int unique, out int quest,out int none, out int artefact)
    {
        common = 0;
        magic = 0;
        rare = 0;
        unique = 0;
        quest = 0;
        none = 0;
        artefact = 0;
        foreach (Item.Slot slot in m_container.Keys)
        {
            List<Item> items = m_container[slot];

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] != null)
                {
                    switch (items[i].itemRarity)
                    {
                        case IItem.ItemRarity.ARTEFACT:
                            artefact++;
                        break;
                        case IItem.ItemRarity.COMMON:
                            common++;
                        break;
                        case IItem.ItemRarity.MAGIC:
                            magic++;
                        break;
                        case IItem.ItemRarity.NONE:
                            none++;
                        break;
                        case IItem.ItemRarity.QUEST:
                            quest++;
                        break;
                        case IItem.ItemRarity.RARE:
                            rare++;
                        break;
                        case IItem.ItemRarity.UNIQUE:
                            unique++;
                        break;
                    }
                }
                  

            }
        }
    }

    public bool IsFreeRingSlot()
    {
        // True when either the left or the right ring slot holds no item.
        return CountItem(Item.Slot.RingL) < 1 || CountItem(Item.Slot.RingR) < 1;
    }

    public bool isFullInventory
    {
        get
        {
            uint countItems = 0;
            PlayerController player = Game.Instance.GetUsablePlayer(Game.usableActors[0]);


            // Quest items are subtracted from the total below. For example, 105 items with 3 quest
            // items count as 102, which is at or above a cap of 99 with no expansion, so the
            // inventory is full. When enableInventoryCap is false this always returns false.
            Item[] items = player.GetInventoryBySlot(Item.Slot.Inventory);
            countItems = (uint)items.Length;

            for (int i = 0; i < items.Length; i++)
            {
                if(items[i].itemRarity == IItem.ItemRarity.QUEST )
                {
                    countItems--;
                }
            }

            return enableInventoryCap && countItems >= m_capInventorySize + inventoryCapExpansion ;
        }
    }
    public bool enableInventoryCap
    {
        get;
        set;
    }
    public uint countCapInventory
    {
        get
        {
            return m_capInventorySize;
        }
    }
    public uint inventoryCapExpansion
    {
        get
        {
            // The setter stores only the base expansion; the dream player's bonus is added on each
            // read. For example, setting 10 with a bonus of 5 reads back as 15.
            return m_capExpansion + ((Game.dreamPlayer != null)?(uint)Game.dreamPlayer.inventoryCapBonus:0);
        }
        set
        {
            m_capExpansion = value;
        }
    }

    public uint countItemInInventory
    {
        get
        {
            // Takes the first usable player's inventory length minus this container's quest
            // counter.
            return  (uint)Game.Instance.GetUsablePlayer(Game.usableActors[0]).GetInventoryBySlot(Item.Slot.Inventory).Length - countQuestItem;
        }
    }

    /// <summary>
    /// Rebuilds all fifteen slot lists and zeroes both counters. Indexes recorded before are lost.
    /// </summary>
    public void Clear()
    {
        m_container.Clear();
        m_indexer.Clear();

        m_container.Add(Item.Slot.Inventory, new List<Item>());
        m_container.Add(Item.Slot.Amulet, new List<Item>());
        m_container.Add(Item.Slot.Body, new List<Item>());
        m_container.Add(Item.Slot.Mainhand, new List<Item>());
        m_container.Add(Item.Slot.Offhand, new List<Item>());
        m_container.Add(Item.Slot.Boots, new List<Item>());
        m_container.Add(Item.Slot.Belt, new List<Item>());
        m_container.Add(Item.Slot.Cloak, new List<Item>());
        m_container.Add(Item.Slot.Hands, new List<Item>());
        m_container.Add(Item.Slot.Helm, new List<Item>());
        m_container.Add(Item.Slot.RingL, new List<Item>());
        m_container.Add(Item.Slot.Collar, new List<Item>());
        m_container.Add(Item.Slot.RingR, new List<Item>());
        m_container.Add(Item.Slot.Soulstone, new List<Item>());
        m_container.Add(Item.Slot.Gem, new List<Item>());

        countQuestItem = 0;
        m_countItemInInventory = 0;
    }
    
}
