/*
 * Keeps, for each drop category, a pool of item names that may drop, and turns a level into a
 * rolled drop category and rarity. A single instance is created before the first scene loads and
 * kept across scenes, and callers reach it through Instance. The level-based PoolItem rolls a
 * treasure value and looks it up in parallel threshold and result tables to get a category and
 * rarity. It then adds to that category's pool names that are not yet pooled anywhere.
 * DropIndexItem and DropRandomItem pick a name from a pool and pass it to the spawner, while the
 * static rune methods roll their own tables without touching the pools.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DropLootManager : MonoBehaviour
{
    public const int MinItemsPerCategory = 3;
    /// <summary>
    /// Upper bound on a pool's size, checked by the level-based PoolItem before each addition; the
    /// string overload does not check it.
    /// </summary>
    public const int MaxItemsPerCategory = 20;

    /// <summary>
    /// Base treasure per level step. The level-based PoolItem indexes it 0 to 18 and the rune
    /// methods 0 to 15, and each adds a random 0 to 999 on top.
    /// </summary>
    private static int[] baseTreasureValue =
        new int[]
        {
            0, 0, 200, 400,
            2000, 2200, 2400,
            4000, 4200, 4400,
            6000, 6200, 6400,
            8000, 8200, 8400,
            10000, 10200, 10400
        };


    /// <summary>
    /// Ascending thresholds where index i pairs with selBracket[i] and selRarity[i], so all three
    /// arrays must keep the same length and order. The lookup takes the highest index whose
    /// threshold the roll reaches and never looks below index 3.
    /// </summary>
    private static int[] lowerValue = new int[] {
        0,
        1, 501, 751, 801, 961, 981, 1001, 1031, 1061, 1081, 1121, 1151, 1171, 1201, 1301, 1381,
        2000, 2201, 2401, 2501, 2751, 2801, 2961, 2981, 3001, 3031, 3061, 3081, 3121, 3151, 3171, 3201, 3301, 3381,
        4000, 4201, 4401, 4501, 4751, 4801, 4961, 4981, 5001, 5031, 5061, 5081, 5121, 5151, 5171, 5201, 5301, 5381,
        6000, 6201, 6401, 6501, 6751, 6801, 6961, 6981, 7001, 7031, 7061, 7081, 7121, 7151, 7171, 7201, 7301, 7381,
        8000, 8201, 8401, 8501, 8751, 8801, 8961, 8981, 9001, 9031, 9061, 9081, 9121, 9151, 9171, 9201, 9301, 9381,
        10000, 10201, 10401, 10501, 10751, 10801, 10961, 10981, 11001, 11031, 11061, 11081, 11121, 11151, 11171, 11201, 11301, 11381
    };

    /// <summary>
    /// Ascending thresholds for rune rolls, paired index by index with selBracketRune, so both
    /// arrays must keep the same length.
    /// </summary>
    private static int[] lowerValueRune = new int[] {
        0,
        1, 751, 981, 1001, 1081, 1171, 1201, 1381,
        2000, 2401, 2751, 2981, 3001, 3031, 3081, 3171, 3201, 3301, 3381,
        4000, 4401, 4751, 4981, 5001, 5031, 5081, 5171, 5201, 5301, 5381,
        6000, 6401, 6751, 6981, 7001, 7031, 7081, 7171, 7201, 7301, 7381,
        8000, 8401, 8751, 9001, 9031, 9081, 9201, 9301
    };

    /// <summary>
    /// Category picked for the matching lowerValue index.
    /// </summary>
    private static IItem.DropCategory[] selBracket =
    {
        IItem.DropCategory.A, IItem.DropCategory.A, IItem.DropCategory.A, IItem.DropCategory.B, IItem.DropCategory.B, IItem.DropCategory.B,
        IItem.DropCategory.C, IItem.DropCategory.A, IItem.DropCategory.A, IItem.DropCategory.A, IItem.DropCategory.B, IItem.DropCategory.B,
        IItem.DropCategory.B, IItem.DropCategory.C, IItem.DropCategory.C, IItem.DropCategory.C, IItem.DropCategory.D,

        IItem.DropCategory.C, IItem.DropCategory.C, IItem.DropCategory.D, IItem.DropCategory.D, IItem.DropCategory.E, IItem.DropCategory.E, IItem.DropCategory.E,
        IItem.DropCategory.F, IItem.DropCategory.D, IItem.DropCategory.D, IItem.DropCategory.D, IItem.DropCategory.E, IItem.DropCategory.E, IItem.DropCategory.E,
        IItem.DropCategory.F, IItem.DropCategory.F, IItem.DropCategory.F, IItem.DropCategory.G,

        IItem.DropCategory.F, IItem.DropCategory.F, IItem.DropCategory.G, IItem.DropCategory.G, IItem.DropCategory.H, IItem.DropCategory.H, IItem.DropCategory.H,
        IItem.DropCategory.I, IItem.DropCategory.G, IItem.DropCategory.G, IItem.DropCategory.G, IItem.DropCategory.H, IItem.DropCategory.H, IItem.DropCategory.H,
        IItem.DropCategory.I, IItem.DropCategory.I, IItem.DropCategory.I, IItem.DropCategory.J,

        IItem.DropCategory.I, IItem.DropCategory.I, IItem.DropCategory.J, IItem.DropCategory.J, IItem.DropCategory.K, IItem.DropCategory.K, IItem.DropCategory.K,
        IItem.DropCategory.L, IItem.DropCategory.J, IItem.DropCategory.J, IItem.DropCategory.J, IItem.DropCategory.K, IItem.DropCategory.K, IItem.DropCategory.K,
        IItem.DropCategory.L, IItem.DropCategory.L, IItem.DropCategory.L, IItem.DropCategory.M,

        IItem.DropCategory.L, IItem.DropCategory.L, IItem.DropCategory.M, IItem.DropCategory.M, IItem.DropCategory.N, IItem.DropCategory.N, IItem.DropCategory.N,
        IItem.DropCategory.O, IItem.DropCategory.M, IItem.DropCategory.M, IItem.DropCategory.M, IItem.DropCategory.N, IItem.DropCategory.N, IItem.DropCategory.N,
        IItem.DropCategory.O, IItem.DropCategory.O, IItem.DropCategory.O, IItem.DropCategory.P,

        IItem.DropCategory.O, IItem.DropCategory.O, IItem.DropCategory.P, IItem.DropCategory.P, IItem.DropCategory.R, IItem.DropCategory.R, IItem.DropCategory.R,
        IItem.DropCategory.S, IItem.DropCategory.P, IItem.DropCategory.P, IItem.DropCategory.P, IItem.DropCategory.R, IItem.DropCategory.R, IItem.DropCategory.R,
        IItem.DropCategory.S, IItem.DropCategory.S, IItem.DropCategory.S, IItem.DropCategory.S
    };

    private static IItem.DropCategory[] selBracketRune =
    {
        IItem.DropCategory.A, IItem.DropCategory.A, IItem.DropCategory.B, IItem.DropCategory.C, IItem.DropCategory.A, IItem.DropCategory.B,
        IItem.DropCategory.C, IItem.DropCategory.B, IItem.DropCategory.C, IItem.DropCategory.B, IItem.DropCategory.C, IItem.DropCategory.D,
        IItem.DropCategory.E, IItem.DropCategory.B, IItem.DropCategory.C, IItem.DropCategory.D, IItem.DropCategory.E, IItem.DropCategory.C,

        IItem.DropCategory.D, IItem.DropCategory.E, IItem.DropCategory.D, IItem.DropCategory.E, IItem.DropCategory.F, IItem.DropCategory.G, IItem.DropCategory.D,
        IItem.DropCategory.E, IItem.DropCategory.F, IItem.DropCategory.G, IItem.DropCategory.E, IItem.DropCategory.F, IItem.DropCategory.G, IItem.DropCategory.F,
        IItem.DropCategory.G, IItem.DropCategory.H, IItem.DropCategory.I, IItem.DropCategory.F, IItem.DropCategory.G, IItem.DropCategory.H,

        IItem.DropCategory.I, IItem.DropCategory.G, IItem.DropCategory.H, IItem.DropCategory.I, IItem.DropCategory.H, IItem.DropCategory.I, IItem.DropCategory.J,
        IItem.DropCategory.H, IItem.DropCategory.I, IItem.DropCategory.J, IItem.DropCategory.I, IItem.DropCategory.J
    };

    /// <summary>
    /// Rarity picked for the matching lowerValue index.
    /// </summary>
    private static IItem.DropRarity[] selRarity =
    {
        IItem.DropRarity.COMMON, IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE,
        IItem.DropRarity.COMMON, IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE,
        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.MAGIC, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE,

        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.COMMON,
        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE,
        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.MAGIC, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE,

        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.COMMON,
        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE,
        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.MAGIC, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE,

        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.COMMON,
        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE,
        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.MAGIC, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE,

        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.COMMON,
        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE,
        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.MAGIC, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE,

        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.COMMON,
        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE,
        IItem.DropRarity.COMMON, IItem.DropRarity.MAGIC, IItem.DropRarity.RARE, IItem.DropRarity.MAGIC
    };


    /// <summary>
    /// Set by AutoCreate and read through Instance.
    /// </summary>
    private static DropLootManager m_instance = null;


    /// <summary>
    /// Item names per drop category, with each list created on first use. The level-based PoolItem
    /// only adds names that are absent from every list.
    /// </summary>
    private Dictionary<IItem.DropCategory, List<string>> m_droppableItems = new Dictionary<IItem.DropCategory, List<string>>();


    private DropLootManager()
    {
    }


    /// <summary>
    /// Runs before the first scene loads, so Instance is set before scene scripts read it.
    /// DontDestroyOnLoad keeps the object and its pools alive across scene changes, and the null
    /// check makes a repeated call do nothing.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void AutoCreate()
    {
        if (m_instance == null)
        {
            var go = new GameObject();
            m_instance = go.AddComponent<DropLootManager>();
            DontDestroyOnLoad(go);
        }
    }


    /// <summary>
    /// Null if read before AutoCreate has run.
    /// </summary>
    public static DropLootManager Instance
    {
        get
        {
            return m_instance;
        }
    }


    /// <summary>
    /// Returns the live dictionary, not a copy, so changes made by callers change the pools.
    /// </summary>
    public Dictionary<IItem.DropCategory, List<string>> droppable
    {
        get
        {
            return m_droppableItems;
        }
    }


    /// <summary>
    /// Removes every category entry, so the next pooling call for a category starts a new empty
    /// list.
    /// </summary>
    public void Clear()
    {
        m_droppableItems.Clear();
    }


    /// <summary>
    /// Adds one named item to a category's pool and creates the list if needed. A name already in
    /// that category is ignored, but other categories are not checked and MaxItemsPerCategory is
    /// not applied. Items.Instance.GetItem(item, true) is called before the name is added, as the
    /// level-based overload does for each name it pools.
    /// </summary>
    public void PoolItem(string item, IItem.DropCategory catergory)
    {
        var itemExists = false;
        if (!m_droppableItems.ContainsKey(catergory))
        {
            m_droppableItems[catergory] = new List<string>();
        }
        var droppableList = m_droppableItems[catergory];
        if (droppableList.Contains(item))
        {
            itemExists = true;
        }
        if (itemExists)
        {
            return;
        }

        Items.Instance.GetItem(item, true);

        m_droppableItems[catergory].Add(item);
    }


    /// <summary>
    /// Rolls a category and rarity for a level and grows that category's pool by one name, or by
    /// three when it holds exactly one. The level is divided by 1.66, floored and clamped to 0..18,
    /// so every level from 30 up shares the top step.
    /// </summary>
    public void PoolItem(int level, int _seed, out IItem.DropRarity _rarity, out IItem.DropCategory _category)
    {
        var lvlContext = Mathf.FloorToInt(level / 1.66f);
        lvlContext = Mathf.Clamp(lvlContext, 0, 18);
        // Example: level 10 gives 10 / 1.66 = 6.02, which is step 6 with base 2400. The integer
        // Random.Range excludes its upper bound, so treasure lands in 2400..3399.
        var treasure = baseTreasureValue[lvlContext] + UnityEngine.Random.Range(0, 1000);

        var rarity = IItem.DropRarity.COMMON;
        var bracket = IItem.DropCategory.A;

        // Scans from the top and stops at the first threshold the treasure reaches, which is the
        // largest threshold not above it. Example: treasure 2900 stops at index 22 (threshold
        // 2801) and gives category E with rarity MAGIC. Treasure below lowerValue[3] finds no
        // match, so the COMMON and A defaults stand.
        for (int i = lowerValue.Length - 1; i > 2; i--)
        {
            if (treasure >= lowerValue[i])
            {
                bracket = selBracket[i];
                rarity = selRarity[i];
                break;
            }
        }
        var gen = new global::RandomGenerator(_seed);
        var itemSeed = gen.Range(1, 21);

        //invalid category
        if (bracket == IItem.DropCategory.NONE)
        {
            bracket = IItem.DropCategory.A;
        }
        // When the category has no item names nothing is pooled, but the rolled rarity and
        // category are still returned.
        var allItemNames = Items.Instance.GetItemNames(bracket);
        if (allItemNames.Count > 0)
        {
            //number of items to try to add
            var addRetryCount = 1;

            //pool category doesn't exist.
            if (!m_droppableItems.ContainsKey(bracket))
            {
                m_droppableItems[bracket] = new List<string>();
            }
            var pooled = m_droppableItems[bracket];

            //pool category holds a single item, so add a full load
            if (pooled.Count == 1)
            {
                addRetryCount = 3;
            }

            // Each pass adds at most one name. A pass adds nothing once the pool reaches
            // MaxItemsPerCategory or once every name of the category is already pooled somewhere.
            for (int i = 0; i < addRetryCount; i++)
            {
                //If pool for this category is already at the max, pool no more
                if (pooled.Count < MaxItemsPerCategory)
                {
                    // Shuffles a fresh array on each pass, so the pick is random and the names
                    // collection itself is not reordered.
                    var allItemNamesArray = allItemNames.ToArray();
                    UnityUtils.Shuffle(allItemNamesArray);
                    for (int j = 0; j < allItemNamesArray.Length; j++)
                    {
                        var itemName = allItemNamesArray[j];
                        //verify it doesn't exist in another pool already
                        var existsInAnotherPool = false;
                        // Checks every category's list, this one included, so a name pooled here
                        // sits in only one pool.
                        foreach (var key in m_droppableItems.Keys)
                        {
                            var list = m_droppableItems[key];
                            if (list.Contains(itemName))
                            {
                                existsInAnotherPool = true;
                                break;
                            }
                        }
                        if (existsInAnotherPool)
                        {
                            continue;
                        }

                        Items.Instance.GetItem(itemName, true);

                        pooled.Add(itemName);
                        // Stops at the first free name so that one pass adds one item.
                        break;
                    }
                }
            }
        }

        // Both outputs are set on every path, including when nothing was pooled.
        _rarity = rarity;
        _category = bracket;
    }


    /// <summary>
    /// Spawns the pooled name at a caller-held index, wraps the index by the pool size and writes
    /// the wrapped value back through ref. Example: index 7 with three pooled names becomes 1 and
    /// spawns the second name. The category must already have a pool, or the dictionary indexer
    /// throws KeyNotFoundException, and index must not be negative. An empty pool returns null.
    /// </summary>
    public Item DropIndexItem(IItem.DropCategory bracket, IItem.DropRarity rarity, Vector3 position, Vector3 direction, ref int index, int itemSeed)
    {
        var items = m_droppableItems[bracket];

        if (items.Count > 0)
        {
            var tempIdx = index;
            if (index >= items.Count)
            {
                tempIdx = index % items.Count;
            }
            index = tempIdx;
            return Script.spawn.spawnItem(items[tempIdx], 1, position, true, string.Empty, rarity, direction, itemSeed);
        }
        return null;
    }


    /// <summary>
    /// Spawns a name from the category's pool chosen by the given RandomGenerator, so the choice
    /// follows that generator's sequence. The pool must exist, and an empty pool returns null.
    /// </summary>
    public Item DropRandomItem(IItem.DropCategory bracket, IItem.DropRarity rarity, Vector3 position, Vector3 direction, RandomGenerator gen, int itemSeed)
    {
        var items = m_droppableItems[bracket];

        if (items.Count > 0)
        {
            var index = gen.Range(0, items.Count - 1);

            return Script.spawn.spawnItem(items[index], 1, position, true, string.Empty, rarity, direction, itemSeed);
        }
        return null;
    }

    /// <summary>
    /// Rolls a rune category for a level without touching the pools. The level is halved with
    /// integer division and clamped to 0..15. Example: level 8 gives step 4 with base 2000, so
    /// treasure falls in 2000..2999. A roll of 2500 stops at threshold 2401 (index 10) and returns
    /// C, and rolls below lowerValueRune[3] keep the default A.
    /// </summary>
    public static IItem.DropCategory GetRandomRuneBracket(int level)
    {
#pragma warning disable 162
        var lvlContext = level / 2;
        lvlContext = Mathf.Clamp(lvlContext, 0, 15);
        var treasure = baseTreasureValue[lvlContext] + UnityEngine.Random.Range(0, 1000);

        var bracket = IItem.DropCategory.A;

        for (int i = lowerValueRune.Length - 1; i > 2; i--)
        {
            if (treasure >= lowerValueRune[i])
            {
                bracket = selBracketRune[i];
                break;
            }
        }
        return bracket;
    }

    /// <summary>
    /// Repeats the roll of GetRandomRuneBracket step for step, so a change to one must be copied to
    /// the other. The result goes straight to the rune spawner at the given position.
    /// </summary>
    public static void SpawnRandomRune(int level, Vector3 position)
    {
#pragma warning disable 162
        var lvlContext = level / 2;
        lvlContext = Mathf.Clamp(lvlContext, 0, 15);
        var treasure = baseTreasureValue[lvlContext] + UnityEngine.Random.Range(0, 1000);

        var bracket = IItem.DropCategory.A;

        for (int i = lowerValueRune.Length - 1; i > 2; i--)
        {
            if (treasure >= lowerValueRune[i])
            {
                bracket = selBracketRune[i];
                break;
            }
        }
        Script.spawn.spawnRune(bracket, position, true, string.Empty);
    }

    /// <summary>
    /// Moves each pair A/B, D/E, G/H, J/K, M/N and P/R to the category after it. Any other value,
    /// including C, F, I, L, O and S, comes back unchanged.
    /// </summary>
    public static IItem.DropCategory ConvertCategoryForUnique(IItem.DropCategory oldCategory)
    {
        switch (oldCategory)
        {
            case IItem.DropCategory.A:
            case IItem.DropCategory.B:
                return IItem.DropCategory.C;
            case IItem.DropCategory.D:
            case IItem.DropCategory.E:
                return IItem.DropCategory.F;
            case IItem.DropCategory.G:
            case IItem.DropCategory.H:
                return IItem.DropCategory.I;
            case IItem.DropCategory.J:
            case IItem.DropCategory.K:
                return IItem.DropCategory.L;
            case IItem.DropCategory.M:
            case IItem.DropCategory.N:
                return IItem.DropCategory.O;
            case IItem.DropCategory.P:
            case IItem.DropCategory.R:
                return IItem.DropCategory.S;
            default:
                return oldCategory;
        }
    }
}
