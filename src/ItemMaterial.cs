/*
 * Serializable data holder for an owner name, a default material and a list of
 * ItemEntitiesMaterials entries.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class ItemMaterial {
    public string ownerName;
    public Material defaultMaterial;
    public List<ItemEntitiesMaterials> materials = new List<ItemEntitiesMaterials>();
}
