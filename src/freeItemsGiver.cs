/*
 * Adds every item in the inspector list to the player's inventory, once, on the first Update after
 * Awake has fetched the player controller.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(PlayerController))]
public class FreeItemsGiver : MonoBehaviour
{
    private PlayerController m_player;
    private bool m_updateCalled = false;
    public List<Item> itemsToGive = new List<Item>();

    void Awake()
    {
        m_player = GetComponent<PlayerController>();       
    }

    void Update()
    {
        // The flag is set before the loop, so an empty list still finishes the work for good.
        if (!m_updateCalled)
        {
            m_updateCalled = true;

            for (int i = 0; i < itemsToGive.Count; i++ )
            {
                Item myItem = new Item();

                myItem = itemsToGive[i];
                m_player.AddInventoryBySlot(Item.Slot.Inventory, myItem);
            }
        }
    }
}
