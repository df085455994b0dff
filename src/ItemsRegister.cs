using System.Collections.Generic;
using UnityEngine;
using Lean;

public sealed class Items : MonoBehaviour {
    [System.Serializable]
    public class ItemInfo {
        public string name;
        public string resourceDirectory;
        public Item.ShopTypeMask shopTypeMask;
        public IItem.DropCategory dropCategory;
        public IItem.DropCategory dropCategory2;

        public string FullPrefabPath {
            get { return resourceDirectory + "/" + name; }
        }
    }

    [HideInInspector]
    public List<ItemInfo> allItems;

    [Tooltip("Path to the resource folder where items are located.\nOnly items from these folders can be used in the game.")]
    public string[] resourceDirectories = new string[]{ "Assets/Shadow/Resources/items" };

    private Dictionary<string, ItemInfo> _itemInfos = new Dictionary<string, ItemInfo>();
    private Dictionary<string, Item> _items = new Dictionary<string, Item>();
    private Dictionary<string, Gem> _gems = new Dictionary<string, Gem>();
    private Queue<DropItemParam> _spawnItemQueue = new Queue<DropItemParam>();
    private static Items _instance = null;

    [RuntimeInitializeOnLoadMethod (RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void AutoCreate () {
        GameObject itemRegister = Resources.Load<GameObject> ("ItemsRegister");
        if (itemRegister != null) {
            GameObject newRegister = Instantiate (itemRegister);
            DontDestroyOnLoad (newRegister);
            newRegister.name = "ItemsRegister";
        } else {
            #if SHADOW_DEBUG
            Debug.LogError("[Game] Items register is null!");
             #endif
        }
    }

    private void Awake () {
        if (_instance == null) {
            _instance = this;
            foreach (ItemInfo info in allItems) {
                if (info == null)
                    continue;

                ItemInfo newInfo = new ItemInfo();
                newInfo.name = info.name;
                newInfo.resourceDirectory = info.resourceDirectory;
                newInfo.dropCategory = info.dropCategory;
                newInfo.dropCategory2 = info.dropCategory2;

                if (!_itemInfos.ContainsKey(newInfo.name)) {
                    _itemInfos.Add(newInfo.name, newInfo);
                }
                #if SHADOW_DEBUG
                else
                    Debug.Log("[Game]" + newInfo.name + " already contains");
                 #endif
            }
        } else {
			#if SHADOW_DEBUG
            Debug.Log("You should have only 1 items register script in the scene!");
			#endif
        }
    }

    private bool _gcCollectScheduled = false;
	private int _gcCollectCounter = 0;

    private void Update () {
        SpawnQueuedItem();

		if (_gcCollectScheduled) {
				_gcCollectScheduled = false;

				System.GC.Collect();
		}
    }

    public static Items Instance {
        get {
            return _instance;
        }
    }

    public void Initialize () {
        Reset();
    }

	public void Destroy () {
		Reset ();
    }

	public IItem GetIItem (string itemName) {
		Item item;
		if (_items.TryGetValue (itemName, out item)) {
			return item;
		}

		Gem gem;
		if (_gems.TryGetValue (itemName, out gem)) {
			return gem;
		}

		ItemInfo itemInfo;
		if (_itemInfos.TryGetValue (itemName, out itemInfo)) {
			IItem ii = Resources.Load<IItem> (itemInfo.FullPrefabPath);
			if (ii != null) {
				if (ii is Item) {
					_items.Add (itemName, ii as Item);
				} else if (ii is Gem) {
					_gems.Add (itemName, ii as Gem);
				}
				return ii;
			}
		} else {
			#if SHADOW_DEBUG
			Debug.LogWarning(itemName + ":NOT Exist in game");
			#endif
		}
		return null;
	}

	public Gem GetEssence (string itemName) {
		Gem gem;
		if (!_gems.TryGetValue (itemName, out gem)) {
			ItemInfo itemInfo;
			if (_itemInfos.TryGetValue (itemName, out itemInfo)) {
				Gem gg = Resources.Load<Gem> (itemInfo.FullPrefabPath);
				if (gg != null) {
					_gems.Add (itemName, gg);
					return gg;
				}
			} else {
				#if SHADOW_DEBUG
				Debug.LogWarning(itemName + ":NOT Exist in game");
				#endif
			}
			return null;
		}
		return gem;
	}

    public Item GetItem (string itemName, bool preload = true) {
        Item item;
        if (!_items.TryGetValue(itemName, out item)) {
            ItemInfo itemInfo;
            if (_itemInfos.TryGetValue(itemName, out itemInfo)) {
                Item gg = Resources.Load<Item>(itemInfo.FullPrefabPath);
                if (gg != null) {
                    gg.RefreshRPGEffect();

                    // the item should be preloaded before/while being equipped,
                    // so we can get it instantly when it's needed
                    if (preload) {
                        gg.PreLoad();
                    }

                    _items.Add(itemName, gg);

						return gg;
                }
            } else {
                #if SHADOW_DEBUG
                Debug.LogWarning(itemName + ":NOT Exist in game");
                #endif
            }

            return null;
        }

        return item;
    }

    public List<string> GetItemNames (IItem.DropCategory dropCategory) {
        List<string> tempList = new List<string>();
        foreach (var d in _itemInfos) {
            ItemInfo info = d.Value;
            if (info.dropCategory == dropCategory || ((info.dropCategory2 == dropCategory) && info.dropCategory2 != IItem.DropCategory.NONE)) {
                tempList.Add(d.Key);
            }
        }

        return tempList;
    }

    public int loadedItemsCount {
        get { return _items != null ? _items.Count : 0; }
    }

    #region Spawn/Drop

    struct DropItemParam {
        public string name;
        public IItem item;
        public uint count;
        public Vector3 position;
        public string guid;
        public IItem.DropRarity rarity;
        public Vector3 direction;
        public int seed;

        public DropItemParam(string name, IItem item, uint count, Vector3 position, string guid, IItem.DropRarity rarity, Vector3 direction, int seed) {
            this.name = name;
            this.item = item;
            this.count = count;
            this.position = position;
            this.guid = guid;
            this.rarity = rarity;
            this.direction = direction;
            this.seed = seed;
        }
    }

    public void RegisterSpawnItem(string name, IItem item, uint count, Vector3 dropPoint, string guid, IItem.DropRarity rarity, Vector3 direction, int seed) {
        _spawnItemQueue.Enqueue(new DropItemParam(name, item, count, dropPoint, guid, rarity, direction, seed));
    }

    private void SpawnQueuedItem() {
        if (_spawnItemQueue.Count == 0)
            return;

        DropItemParam itemParam = _spawnItemQueue.Dequeue();

        Vector3 dropPos = ItemSnapper.Instance.CalculateDropPos(itemParam.position, itemParam.direction);

        var droppedItem = LeanPool.Spawn(itemParam.item, itemParam.position, Quaternion.identity).gameObject;
        droppedItem.name = itemParam.item.gameObject.name;
        // set count property
        var resourceScript = droppedItem.GetComponent<ItemResource>();
        if (resourceScript != null) {
            resourceScript.count = itemParam.count;
            resourceScript.resourceName = itemParam.name;
        }
        
        IItem newItem = droppedItem.GetComponent<IItem>();
        var itemScript = droppedItem.GetComponent<Item>();
        var gemScript = droppedItem.GetComponent<Gem>();

        if (itemScript) {
            itemScript.Dropped(itemParam.position, dropPos);
        }

        if (gemScript) {
            gemScript.Dropped(itemParam.position, dropPos);
        }

        string itemGuid = itemParam.guid;
        if (itemGuid == string.Empty) {
            itemGuid = Game.GetSpawnedItemGuid();
        }

        if (newItem) {
            newItem.guid = itemGuid;
            newItem.itemIsGamePlus = GameStats.isGamePlus;
            
            if (itemScript) // gems will do RefreshRPGEffect again
                itemScript.RefreshRPGEffect();

            newItem.dropRarity = itemParam.rarity;

            if (itemParam.seed < 0) {
                newItem.InitializeSeed();
            }
            else {
                newItem.InitializeSeed(itemParam.seed);
            }
            
            newItem.InitializeCategory();
            newItem.GenerateRandomAttribute(false);
        }
    }
    #endregion Spawn/Drop

	private void Reset () {
        _items.Clear();
        _spawnItemQueue.Clear();
		_gems.Clear ();
    }
}
