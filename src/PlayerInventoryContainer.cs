/*
 * Lazily created singleton holding the player's inventory container. Destroy drops the add-item
 * listener, clears the container and indexer, and nulls the instance, so the next Instance access
 * builds a fresh one. Serialize and Deserialize both return false.
 */
using UnityEngine;
using brireto;

public class PlayerInventoryContainer : InventoryContainer, ISerializable {
    private static PlayerInventoryContainer _instance;

    public static PlayerInventoryContainer Instance {
        get {
            if (_instance == null) {
                _instance = new PlayerInventoryContainer();
            }

            return _instance;
        }
    }

    public static void Destroy () {
        if (_instance != null) {
            _instance.onInventoryContainerAddItem = null;
            _instance.m_container.Clear ();
            _instance.m_indexer.Clear ();
            _instance = null;
        }
    }

    # region ISerialization implementation

    public bool Serialize(ref SaveList data) {
        return false;
    }

    public bool Deserialize(ref SaveList data) {
        return false;
    }

    # endregion
}
