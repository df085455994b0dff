/*
 * Item component for stackable resources that stores a resource name and optional merchant
 * settings, and saves and restores itself through the Serialization helper. Serialize writes the
 * resource name, object name, count and world pose into a private storage record.
 * DeserializeInstanced reads that record back, loads the prefab whose Resources path equals the
 * saved resource name, and spawns it at the saved position and rotation. It then reapplies name,
 * scale, count and resource name, so the resource name must match a prefab path for restoring to
 * work.
 */
using UnityEngine;
using brireto;

[AddComponentMenu("LorvoZa/Game/Item (Resource)")]
public sealed class ItemResource : Item, ISerializable {

    public enum MerchantResourceType { BuyResources, SellResources };

    /// <summary>
    /// Stays "invalid" until a spawner or loader sets it, and it doubles as the Resources load path
    /// when the item is restored.
    /// </summary>
    private string m_resourceName = "invalid";

    public bool isMerchantResour = false;
    [ShowWhen("isMerchantResour")]
    public MerchantResourceType merchantResourceType;
    [ShowWhen("isMerchantResour")]
    public int countforMerchant;

    public string resourceName {
        get { return m_resourceName; }
        set { m_resourceName = value; }
    }

    #region ISerializable implementation

    public bool Serialize(ref SaveList data) {
        return Serialization.Serialize(new ItemResourceSerializeStorage {
            resourceName = resourceName,
            name = gameObject.name,
            count = count,
            position = transform.position,
            rotation = transform.rotation,
            scale = transform.localScale
        }, ref data);
    }

    public bool Deserialize(ref SaveList data) {
        ItemResourceSerializeStorage t;
        if ((t = Serialization.Deserialize<ItemResourceSerializeStorage>(ref data)) != null) {
            return true;
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Static because no object exists yet: it builds the instance from the record instead of
    /// filling an existing one, and returns false when no record could be read.
    /// </summary>
    public static bool DeserializeInstanced(ref SaveList data) {
        ItemResourceSerializeStorage s;
        if ((s = Serialization.Deserialize<ItemResourceSerializeStorage>(ref data)) != null) {
            var prefab = Resources.Load(s.resourceName, typeof(Item)) as Item;
            var newItem = (GameObject)Instantiate(prefab.gameObject, s.position, s.rotation);
            newItem.name = s.name;
            // Scale is applied separately because Instantiate takes only position and rotation.
            newItem.transform.localScale = s.scale;
            var resourceScript = newItem.GetComponent<ItemResource>();
            // Count and resource name are restored only when the prefab carries an ItemResource
            // component.
            if (resourceScript != null) {
                resourceScript.count = s.count;
                resourceScript.resourceName = s.resourceName;
            }
            return true;
        }
        return false;
    }

    #region Private class

    /// <summary>
    /// Plain serializable record; Unity vectors and quaternions are stored through serializable
    /// wrapper types.
    /// </summary>
    [System.Serializable]
    private class ItemResourceSerializeStorage {
        public string resourceName;
        public string name;
        public uint count;
        public SerializableVector3 position;
        public SerializableVector3 scale;
        public SerializableQuaternion rotation;
    }

    #endregion
}
