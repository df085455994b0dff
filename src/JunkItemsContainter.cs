/*
 * Lazily created singleton list of items marked as junk. Adding or removing an item flips its
 * Item.junked flag and fires the static junkItemsChangedEvent. RemoveAllItems clears every flag,
 * empties the list and returns the former contents, while Clear empties the list without touching
 * flags or firing the event. Each entry is cast to Item, so entries are expected to be Item
 * instances.
 */
using System.Collections.Generic;
using UnityEngine;

internal class JunkItemsContainter {
    public delegate void JunkItemsChanged();
    [HideInInspector] public static JunkItemsChanged junkItemsChangedEvent;

    List<IItem> _items = new List<IItem>();

    private static JunkItemsContainter _instance;

    private JunkItemsContainter() {
    }

    public static JunkItemsContainter Instance {
        get {
            if (_instance == null) {
                _instance = new JunkItemsContainter();
            }

            return _instance;
        }
    }

    public void AddItem(IItem item) {
        (item as Item).junked = true;
        _items.Add(item);

        if (junkItemsChangedEvent != null) {
            junkItemsChangedEvent();
        }
    }

    public bool RemoveItem(IItem item) {
        (item as Item).junked = false;
        bool result = _items.Remove(item);

        if (junkItemsChangedEvent != null) {
            junkItemsChangedEvent();
        }

        return result;
    }

    public IItem[] RemoveAllItems() {
        // The snapshot is taken before clearing so the caller still receives the removed items.
        IItem[] allItems = _items.ToArray();

        foreach (IItem item in allItems) {
            (item as Item).junked = false;
        }

        _items.Clear();

        if (junkItemsChangedEvent != null) {
            junkItemsChangedEvent();
        }

        return allItems;
    }

    public IItem[] GetItems() {
        return _items.ToArray();
    }

    public void Clear() {
        _items.Clear();
    }

	public void PrintToConsole () {
	}
}
