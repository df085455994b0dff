/*
 * Pairs an item with its remaining cooldown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemStatus {

    public Item instance;
    public float cooldownLeft = 0;
}
