/*
 * Holds game-wide player state in static fields: experience and level thresholds, per-category
 * weapon experience, souls, gold, candy, runes, books, legendary pickups, the shared stash and
 * difficulty multipliers. Most mutators change a static value and then fire playerAttributeChanged
 * so listeners refresh. Level changes are also pushed to every playable actor and can raise
 * network events. Serialize copies this state into a SerializeStorage for the save system and
 * Deserialize writes it back into the same statics, so a field added to one must be added to the
 * other. Reset returns the statics to a new-game state and drops all delegate subscribers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;
using FullSerializer;
using System.Linq;

// Global game statistics & state
public class GameStats : MonoBehaviour {
	/// <summary>
	/// Raised after gold, candy, souls, skill points or experience change; Reset sets it to null,
	/// so subscribers must register again after every reset.
	/// </summary>
	public delegate void PlayerAttributeChanged();
	/// <summary>
	/// Invoked once per AddExperience call that raises the level, after every playable actor has
	/// received LevelUp.
	/// </summary>
	public delegate void AddLevelDelegate();

	[HideInInspector]
	public static PlayerAttributeChanged playerAttributeChanged;
	[HideInInspector]
	public static AddLevelDelegate addLevel;

	/// <summary>
	/// Each member's ordinal indexes m_statistics through SetStatistic and GetStatistic. Inserting,
	/// removing or reordering members shifts every later ordinal, so a stored index would then
	/// point at a different statistic.
	/// </summary>
	public enum StatisticType {
		[UnityUtils.HiddenField]
		DEPRECATED_,
		
		[UnityUtils.HiddenField]
		DEPRECATED_0,
		
		[UnityUtils.HiddenField]
		DEPRECATED_1,
		
		[UnityUtils.HiddenField]
		DEPRECATED_2,
		
		[UnityUtils.HiddenField]
		DEPRECATED_3,
		
		[UnityUtils.HiddenField]
		DEPRECATED_4,
		
		[UnityUtils.HiddenField]
		DEPRECATED_5,
		
		[UnityUtils.HiddenField]
		CollectedGold,
		
		[UnityUtils.HiddenField]
		DEPRECATED_6,
		
		[UnityUtils.HiddenField]
		DEPRECATED_7,
		
		[UnityUtils.HiddenField]
		DEPRECATED_8,
		
		[UnityUtils.HiddenField]
		DEPRECATED_9,

		[UnityUtils.HiddenField]
		TotalTimeInGameForSave,

		[UnityUtils.HiddenField]
		TotalDamageGranted,

		[UnityUtils.HiddenField]
		KillEnemies,
		/// <summary>
		/// None is the only member without the HiddenField attribute.
		/// </summary>
		None,
		
		[UnityUtils.HiddenField]
		PlayerDeath,
		
		[UnityUtils.HiddenField]
		EarnedGold,
		
		[UnityUtils.HiddenField]
		DEPRECATED_18,
		
		[UnityUtils.HiddenField]
		DEPRECATED_19,
		
		[UnityUtils.HiddenField]
		DEPRECATED_20,
		
		[UnityUtils.HiddenField]
		DEPRECATED_21,
		
		[UnityUtils.HiddenField]
		DEPRECATED_22,
		
		[UnityUtils.HiddenField]
		DEPRECATED_23,
		
		[UnityUtils.HiddenField]
		DEPRECATED_24,
		
		[UnityUtils.HiddenField]
		DEPRECATED_25,
		
		[UnityUtils.HiddenField]
		DEPRECATED_26,
		
		[UnityUtils.HiddenField]
		DEPRECATED_27
	}

	public static Sprite playerPortrait;
	public static float sceneBeginTime = 0f;
	/// <summary>
	/// Has one flag per TutorialMessageType name. Deserialize replaces the whole array with the
	/// saved one, so its length then follows the save rather than the current enum.
	/// </summary>
	public static bool[] availableTutorials = new bool[Enum.GetNames(typeof(TutorialMessageType)).Length];

	/// <summary>
	/// Shared scratch buffer that activeSoulstone overwrites on every read; its contents are valid
	/// only until the next read.
	/// </summary>
	protected static Item[] m_tempItems;

	protected static GameSettings.GameDifficulty m_difficulty = GameSettings.GameDifficulty.Normal;
	protected static bool m_difficultyChanged = false;
	
	protected static bool m_stayedHardOrExtreme = false;
	
	/// <summary>
	/// Equals the length of m_rpgActorExperience. Level lookups stop at this index and return it
	/// once experience reaches the last threshold.
	/// </summary>
	protected const int m_maxActorLevel = 30;
	/// <summary>
	/// ComputeWeaponLevel scans only this many entries of m_rpgWeaponExperience, so 19 is the
	/// highest weapon level it returns.
	/// </summary>
	protected const int m_maxWeaponLevel = 19;
	
	protected const int m_skillPointsPerLevel = 1;
	protected const int m_attributePointsPerLevel = 5;
	
	protected const int m_MinigResourceObjectResetDuration = 300;
	protected static int m_finishedGameCount = 0;
	protected static bool m_visibleAll = false;
	
	protected static uint m_silver = 0;
	protected static uint m_candy = 0;
	protected static float m_souls = 0;
	protected static uint m_soulCount = 0;	
	protected static ulong m_experience = 0;
	
	public static uint goldReceived {
		get; private set;
	}

	/// <summary>
	/// Souls per charge. For example, 50 souls give soulsCharges 2 and a soulsProgress of 2/24.
	/// </summary>
	public static int countSoulsForCharg = 24;
	/// <summary>
	/// With no soulstone equipped, maxSoulCharges falls back to this value, so maxSouls is 0 and
	/// AddSoul and AddOnlySouls clamp m_souls to 0.
	/// </summary>
	protected static uint m_maxDefaultSoulCharges = 0;
	protected static int m_defaultSoulstoneHeal = 500;
	protected static int m_defaultSoulstoneMana = 200;

	/// <summary>
	/// Rune types in the order they were picked up through AddRune(Gem), with duplicates kept. It
	/// is saved as uint ordinals.
	/// </summary>
	private static List<Gem.GemType> m_runeTaken = new List<Gem.GemType>();
	/// <summary>
	/// Rune type to owned count. DecreaseRuneCount removes a key when its count reaches 0, so
	/// stored entries normally hold positive counts.
	/// </summary>
	protected static Dictionary<Gem.GemType, int> m_runes = new Dictionary<Gem.GemType, int>();

	/// <summary>
	/// Gold added since the last HARMONY_IN_PARSIMONY event was sent; AddGold resets it to 0 after
	/// each send.
	/// </summary>
	protected static uint m_harmonyInParsimonyThrottle = 0;
	
	protected static int[] m_statistics = new int[Enum.GetValues(typeof(StatisticType)).Length];
	
	#region Actor stuff
	
	/// <summary>
	/// Entry k is the minimum experience for level k+1, so the level is the first index whose entry
	/// exceeds the experience. For example, 2000 experience gives level 2 because entry 2 is 3000.
	/// Experience at or above the last entry gives level 30.
	/// </summary>
	private static ulong[] m_rpgActorExperience = new ulong[] 
	{ 
		0, 500, 3000, 10000, 23000, 43000, 70000, 110000, 180000, 300000,
		500000, 800000, 1300000, 2100000, 3400000, 5400000, 8800000, 14000000, 23000000, 37000000,
		60000000, 98000000, 160000000, 260000000, 420000000, 680000000, 1100000000, 1800000000, 3000000000, 5000000000
	};
	
	#endregion
	
	#region Weapon stuff
	
	/// <summary>
	/// Weapon thresholds read the same way as the actor table: 12000 experience stops at entry 4
	/// (20000), giving level 4. ComputeWeaponLevel never reaches the last two entries.
	/// </summary>
	private static ulong[] m_rpgWeaponExperience = new ulong[] 
	{ 
		0, 2500, 5000, 10000, 20000, 40000, 80000, 160000, 320000, 640000, 1200000, 2400000, 5000000, 10000000, 20000000, 40000000, 80000000, 160000000, 320000000, 640000000, 0
	};
	
	/// <summary>
	/// Both weapon arrays are sized by the number of Item.ExperienceCategory names and indexed by
	/// category ordinal.
	/// </summary>
	protected static int m_numWeaponExperienceCategory = Enum.GetNames(typeof(Item.ExperienceCategory)).Length;
	protected static ulong[] m_weaponExperience = new ulong[m_numWeaponExperienceCategory];
	protected static int[] m_weaponLevel = new int[m_numWeaponExperienceCategory];
	
	#endregion Weapon stuff
	
	#region Combat
	static bool m_inCombat = false;
	/// <summary>
	/// Damage dealt since the last SetCombatStatus(true). If it is still 0 when combat ends, the
	/// player plays a bark.
	/// </summary>
	static float m_inCombatDamage = 0f;
	static float m_inCombatHealing = 0f;
	#endregion Combat
	
	/// <summary>
	/// Time.timeSinceLevelLoad at the last Serialize. Play time between saves is measured from this
	/// point.
	/// </summary>
	private static float m_lastTimeSave = 0;

	#region Stash
	private static SharedStorage m_stash = new SharedStorage();
	
	[Serializable]
	[fsObject("v1")]
	public class SharedStorage{
		
		[NonSerialized]
		public List<Item> sharedStorage = new List<Item>();
		public const int maxSize = 99;
		
		/// <summary>
		/// Once maxSize (99) items are held, further items are dropped with no signal to the
		/// caller.
		/// </summary>
		public void AddItem(Item item){
			if(sharedStorage.Count < maxSize){
				sharedStorage.Add(item);
			}
		}
		public void RemoveItem(Item item){
			sharedStorage.Remove(item);
		}
		
		public bool sharedStorageBoxIsFull(){
			return sharedStorage.Count >= maxSize;
		}
		
		public int getMaxSize{
			get{
				return maxSize;
			}
		}
		
		/// <summary>
		/// The output array always has one slot per stashed item. The slots are filled only when
		/// Game.player exists; otherwise every slot stays null.
		/// </summary>
		public void SerializeSharedStore(out RPGActor.SerializableItem[] items_shared_store){
			Item[] items = sharedStorage.ToArray();
			items_shared_store = new RPGActor.SerializableItem[items.Length];
			if(Game.player){
				Game.player.StoreItems(ref items, ref items_shared_store);
			}
		}
		
		/// <summary>
		/// Clears the list first, so loading replaces the stash rather than merging into it.
		/// </summary>
		public void DeserializeSharedStore(ref RPGActor.SerializableItem[] items, PlayerController player){
			sharedStorage.Clear();
			RestoreSharedStoreItems(ref items, player);
		}
		
		/// <summary>
		/// Entries that are null, have an empty name, name no known item, or name "secret_skull"
		/// are skipped. An exception while building one item is swallowed, so the remaining entries
		/// still load. Restored items are deactivated, owned by the given player, and go through
		/// the 99-item cap.
		/// </summary>
		void RestoreSharedStoreItems(ref RPGActor.SerializableItem[] items, PlayerController player){
			if(items != null){
				foreach(RPGActor.SerializableItem sItem in items){
					if(sItem != null && !string.IsNullOrEmpty(sItem.name)){
						Item itemOriginal = Items.Instance.GetItem(sItem.name);
						if(itemOriginal != null && itemOriginal.name.Equals("secret_skull") == false){
							try{
								Item item = RPGActor.ConstructItem(itemOriginal, sItem);
								if(item)
								{
									item.gameObject.SetActive(false);
									item.owner = player;
									AddItem(item);
								}
							}catch(Exception){}
						}
					}
				}
			}
		}
	}
	#endregion Stash
	
	// Legendary items
	private static readonly string[] m_legendItemList = {"bow_leg_h", "staff_leg_2h_02", "axe_leg_2h", "hammer_leg_1h", "shield_leg_heavy"};
	private static List<string> m_legendItems = new List<string>();

	#region MP PlayerInfo
	[Serializable]
	[fsObject("v1")]
	public class PlayerInfo
	{
		public string uniqueName = string.Empty;
		public float lifePercent;
	}
	
	/// <summary>
	/// One entry per uniqueName, kept by UpdatePlayerInfo. Serialize and Deserialize assign this
	/// list by reference rather than copying it.
	/// </summary>
	private static List<PlayerInfo> m_playerInfo = new List<PlayerInfo>();
	#endregion MP PlayerInfo

	#region Library (Books)
	[Serializable]
	[fsObject("v1")]
	public class BookInfo
	{
		public enum BookType
		{
			Book,
			Note,
		}
		public BookInfo(string id, int nameKey, int descriptionKey, BookType type, bool isSeen = false)
		{
			this.id = id;
			this.nameKey = nameKey;
			this.descriptionKey = descriptionKey;
			this.isSeen = isSeen;
			this.type = type;
		}
		public string id = string.Empty;
		public int nameKey = -1;
		public int descriptionKey = -1;
		public bool isSeen = false;
		public BookType type = BookType.Book;
	}
	
	static List<BookInfo> m_books = new List<BookInfo>();

	[Serializable]
	[fsObject("v1")]
	public class SerializableRune
	{
		public SerializableRune(Gem.GemType runeType, int count)
		{
			this.rune = runeType;
			this.count = count;
		}
		
		public Gem.GemType rune;
		public int count;
	}

	#endregion Library (Books)

	/// <summary>
	/// True once at least one playthrough has been finished and the count kept, that is after a
	/// Reset(true) following onGameFinished.
	/// </summary>
	public static bool isGamePlus
	{
		get { return m_finishedGameCount > 0; }
	}

	#region Serialization
	[Serializable]
	[fsObject("v1")]
	public class SerializeStorage
	{
		public float soulsStor = 0.0f;
		public uint soulCountStor = 0;
		public uint goldStor = 0;
		public uint candyStor = 0;
		public bool difficultyChangedStor = false;

		public ulong experience = 0;
		public bool isOnHardOrExtremeStor = true;
		public ulong[] weaponExperience = new ulong[m_numWeaponExperienceCategory];
		public int[] level = new int[GameStats.m_numWeaponExperienceCategory];

		public uint[] takeRunes = null;
		public SerializableRune[] runes_inventory = null;

		public float inCombatDamage;
		public float inCombatHealing;

		public NetworkManager.Storage eventStorage;

		public GameSettings.GameDifficulty difficultyStor = GameSettings.GameDifficulty.Normal;

		public int hardcoreModStor = 0;
		/// <summary>
		/// Marked with OptionalField(VersionAdded = 1) for .NET versioned serialization.
		/// </summary>
		[OptionalField(VersionAdded = 1)]
		public bool oldschoolModeStor = false;

		public List<string> legendItems = new List<string>();

		public int finishedGameCount;

		public uint capExpansion;

		public List<BookInfo> books = new List<BookInfo>();

		public bool[] availableTutorials = new bool[Enum.GetNames(typeof(TutorialMessageType)).Length];
		
		public RPGActor.SerializableItem[] itemSharedStore;
		public List<PlayerInfo> playerInfo = new List<PlayerInfo>();

		public bool visibleAll;

		/// <summary>
		/// Clears the static oldschoolMode before the fields are filled. Deserialize then sets it
		/// from oldschoolModeStor.
		/// </summary>
		[OnDeserializing]
		void OnDeserialize(StreamingContext sc)
		{
			GameStats.oldschoolMode = false;
		}
	}

	/// <summary>
	/// The caller must size serializedRunes to exactly m_runes.Count. Entries follow the
	/// dictionary's enumeration order.
	/// </summary>
	static void StoreRune(ref SerializableRune[] serializedRunes)
	{
		int index = 0;
		foreach (var rune in m_runes) {
			serializedRunes[index] = new SerializableRune (rune.Key, rune.Value);
			++index;
		}
	}

	/// <summary>
	/// Goes through the AddRune(GemType) overload, which skips non-positive counts and does not
	/// append to m_runeTaken. Loading therefore leaves the taken-rune history as restored from
	/// takeRunes.
	/// </summary>
	static void RestoreRunes(ref SerializableRune[] runes)
	{
		if (runes != null)
		{			
			foreach (var rune in runes)
			{
				if (rune != null)
				{
					AddRune(rune.rune, rune.count);
				}
			}
		}
	}

	/// <summary>
	/// Records play time first: if the level has run 125.3 s and the last save was at 60 s,
	/// ceil(65.3) = 66 seconds are added to TotalTimeInGameForSave and the save point moves to
	/// 125.3. Returns the result of Serialization.Serialize.
	/// </summary>
	public static Boolean Serialize(ref SaveList data)
	{
		SerializeStorage storage = new SerializeStorage();
		SetStatistic(StatisticType.TotalTimeInGameForSave, GetStatistic(StatisticType.TotalTimeInGameForSave) + (int)Math.Ceiling(Time.timeSinceLevelLoad - m_lastTimeSave));
		m_lastTimeSave = Time.timeSinceLevelLoad;
		
		//PURE VALUES
		storage.experience = m_experience;
		storage.soulsStor = souls;
		storage.soulCountStor = soulCount;
		storage.goldStor = gold;
		storage.difficultyStor = m_difficulty;
		storage.oldschoolModeStor = GameStats.oldschoolMode;
		
		storage.finishedGameCount = m_finishedGameCount;
		// Arrays and lists assigned directly (tutorials, legend items, player info) are shared
		// references. Weapon arrays and books are copied.
		storage.availableTutorials = availableTutorials;

		storage.candyStor = m_candy;
		storage.difficultyChangedStor = m_difficultyChanged;		
		storage.isOnHardOrExtremeStor = m_stayedHardOrExtreme;		
		System.Array.Copy(m_weaponExperience, storage.weaponExperience, m_weaponExperience.Length);
		System.Array.Copy(m_weaponLevel, storage.level, m_weaponLevel.Length);
		storage.legendItems = m_legendItems;

		
		// Runes are stored as uint ordinals; Deserialize casts them back to Gem.GemType.
		storage.takeRunes = Array.ConvertAll(m_runeTaken.ToArray(), value => (uint)value);
		
		storage.runes_inventory = new SerializableRune[m_runes.Count];
		GameStats.StoreRune (ref storage.runes_inventory);

		foreach (BookInfo info in m_books)
		{
			storage.books.Add(new BookInfo(info.id, info.nameKey, info.descriptionKey, info.type, info.isSeen));
		}
		
		storage.playerInfo = m_playerInfo;

		ShadowNetwork.Store(out storage.eventStorage);
		
		m_stash.SerializeSharedStore(out storage.itemSharedStore);

		// Without a backpack GUI instance the flag is saved as true.
		if (GuiBackpack.Instance)
		{
			storage.visibleAll = GuiBackpack.Instance.visibleAll;
		}
		else
		{
			storage.visibleAll = true;
		}
		
		return Serialization.Serialize(storage, ref data);
	}

	/// <summary>
	/// Returns false and leaves the other statics unchanged when nothing can be read, but m_runes
	/// has already been cleared by then.
	/// </summary>
	public static Boolean Deserialize(ref SaveList data)
	{
		m_runes.Clear();
		
		SerializeStorage storage;
		if ((storage = Serialization.Deserialize<SerializeStorage>(ref data)) != null)
		{
			//PURE VALUES
			m_experience = storage.experience;
			m_souls = storage.soulsStor;
			m_soulCount = storage.soulCountStor;
			m_silver = storage.goldStor;
			m_candy = storage.candyStor;
			m_difficultyChanged = storage.difficultyChangedStor;
			m_stayedHardOrExtreme = storage.isOnHardOrExtremeStor;
			
			m_difficulty = storage.difficultyStor;
			GameStats.oldschoolMode = storage.oldschoolModeStor;
			m_finishedGameCount = storage.finishedGameCount;
			availableTutorials = storage.availableTutorials;
			m_visibleAll = storage.visibleAll;
			
			//events
			ShadowNetwork.Restore(storage.eventStorage);

			// The weapon arrays are rebuilt at the current category count and filled with the
			// overlapping part of the save. For example, a save holding 28 entries loaded with 30
			// categories leaves the last two at 0, and a longer save is truncated.
			int weaponExperienceCategoryCount = System.Enum.GetNames(typeof(Item.ExperienceCategory)).Length; 
			m_weaponExperience = new ulong[weaponExperienceCategoryCount];
			m_weaponLevel = new int[weaponExperienceCategoryCount];
			System.Array.Copy(storage.weaponExperience, m_weaponExperience, Mathf.Min(storage.weaponExperience.Length, m_weaponExperience.Length));
			System.Array.Copy(storage.level, m_weaponLevel, Mathf.Min(storage.level.Length, m_weaponLevel.Length));

			m_legendItems = storage.legendItems;

			//COMBAT
			m_inCombatDamage = storage.inCombatDamage;
			m_inCombatHealing = storage.inCombatHealing;

			// Each saved book is appended as a new BookInfo object. m_books is not cleared here.
			foreach(BookInfo info in storage.books)
			{
				m_books.Add(new BookInfo(info.id, info.nameKey, info.descriptionKey, info.type, info.isSeen));
			}

			m_playerInfo = storage.playerInfo;

			//TAKE RUNES
			if (storage.takeRunes != null)
			{
				m_runeTaken = (storage.takeRunes.ToList().Select(x => (Gem.GemType)x)).ToList();
			}
			else
			{
				m_runeTaken.Clear();
			}

			GameStats.RestoreRunes (ref storage.runes_inventory);

			// Runs last, with Game.player as the owner, so stash items are bound to whichever
			// player exists at load time.
			m_stash.DeserializeSharedStore(ref storage.itemSharedStore, Game.player);
			return true;
		}
		
		return false;
	}
	#endregion

	/// <summary>
	/// Skill and attribute points are not touched here. Soul count, stash, legendary items and
	/// player info are also left as they are. With isNewGamePlus true, m_finishedGameCount is kept,
	/// so isGamePlus stays true.
	/// </summary>
	public static void Reset(bool isNewGamePlus = false)
	{
		playerAttributeChanged = null;
		addLevel = null;
		
		m_difficultyChanged = false;
		m_stayedHardOrExtreme = false;
		
		//Reset custom stats
		m_souls = 0;
		m_silver = 0;
		m_candy = 0;
		m_experience = 0;
		
		// Clears every statistic, including the accumulated TotalTimeInGameForSave.
		Utils.Populate(m_statistics, 0);
		goldReceived = 0;
		
		//Reset weapon levels
		for (int i = 0; i < m_weaponLevel.Length; i++) {
			m_weaponLevel [i] = 0;
		}
		
		m_inCombat = false;
		m_inCombatDamage = 0;
		m_inCombatHealing = 0;
		
		// Zeroes every experience category except the last. The level recomputation below then
		// reads these values.
		for(int i = 0; i < m_numWeaponExperienceCategory - 1; ++i)
		{
			m_weaponExperience[i] = 0;
		}
		// Each category's level is written to a fixed slot number rather than to its ordinal.
		// These numbers must stay matched to Item.ExperienceCategory and to the length of
		// m_weaponLevel.
		m_weaponLevel[6] = ComputeWeaponLevel(Item.ExperienceCategory.None);

		// Initialize all weapons
		m_weaponLevel[1] = ComputeWeaponLevel(Item.ExperienceCategory.Axe);			
		m_weaponLevel[4] = ComputeWeaponLevel(Item.ExperienceCategory.Bow);
		m_weaponLevel[2] = ComputeWeaponLevel(Item.ExperienceCategory.Hammer);
		m_weaponLevel[3] = ComputeWeaponLevel(Item.ExperienceCategory.Spear);
		m_weaponLevel[5] = ComputeWeaponLevel(Item.ExperienceCategory.Staff);
		m_weaponLevel[0] = ComputeWeaponLevel(Item.ExperienceCategory.Sword);

		m_weaponLevel[9] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanHel);
		m_weaponLevel[10] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanLoki);
		m_weaponLevel[8] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanOdin);
		m_weaponLevel[11] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanSkathi);
		m_weaponLevel[7] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanThor);
		m_weaponLevel[12] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanTyr);
		m_weaponLevel[19] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanBaldur);

		m_weaponLevel[20] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanBragi);
		m_weaponLevel[21] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanFreya);
		m_weaponLevel[22] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanFreyr);
		m_weaponLevel[23] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanFrigg);
		m_weaponLevel[24] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanHeimdali);
		m_weaponLevel[25] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanNjord);
		m_weaponLevel[26] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanSol);
		m_weaponLevel[27] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanVidarr);
		m_weaponLevel[28] = ComputeWeaponLevel(Item.ExperienceCategory.TalismanHodr);

		m_runeTaken.Clear();
		m_lastTimeSave = 0;

		m_runes.Clear();

		m_books.Clear();

		if (!isNewGamePlus)
		{
			onNormalNewGameStart();
		}
	}

	#region Difficulty	
	public static GameSettings.GameDifficulty difficulty
	{
		get { return m_difficulty; }
		set { m_difficulty = value; }
	}

	/// <summary>
	/// Enemy health multiplier. Easy is 0.5 and Normal is 1 for every category. Hard and Insane
	/// scale down from Minion to Boss: Hard gives Minion 3 and Boss 2. Any difficulty not listed
	/// gets 1.
	/// </summary>
	public static float getDifficultyHPModifier(RPGActor.RPGCategory rpgCategory)
	{
		switch (difficulty)
		{
			case GameSettings.GameDifficulty.Easy:
			{
				switch (rpgCategory)
				{
					case RPGActor.RPGCategory.Minion   :
					case RPGActor.RPGCategory.Normal   :
					case RPGActor.RPGCategory.Veteran  :
					case RPGActor.RPGCategory.MiniBoss :
					case RPGActor.RPGCategory.Boss     :
					default: return 0.5f;
				}
			}
			case GameSettings.GameDifficulty.Normal:
			{
				switch (rpgCategory)
				{
					case RPGActor.RPGCategory.Minion   :
					case RPGActor.RPGCategory.Normal   :
					case RPGActor.RPGCategory.Veteran  :
					case RPGActor.RPGCategory.MiniBoss :
					case RPGActor.RPGCategory.Boss     :
					default: return 1f;
				}
			}
			case GameSettings.GameDifficulty.Hard:
			{
				switch (rpgCategory)
				{
					case RPGActor.RPGCategory.Minion   : return 3f;
					case RPGActor.RPGCategory.Normal   : return 2.5f;
					case RPGActor.RPGCategory.Veteran  : return 2.4f;
					case RPGActor.RPGCategory.MiniBoss : return 2.3f;
					case RPGActor.RPGCategory.Boss     : return 2f;
					default: return 2f;
				}
			}
			case GameSettings.GameDifficulty.Insane:
			{
				switch (rpgCategory)
				{
					case RPGActor.RPGCategory.Minion   : return 3.5f;
					case RPGActor.RPGCategory.Normal   : return 3f;
					case RPGActor.RPGCategory.Veteran  : return 3f;
					case RPGActor.RPGCategory.MiniBoss : return 2.8f;
					case RPGActor.RPGCategory.Boss     : return 2.5f;
					default: return 2.5f;
				}
			}
		}
		
		return 1f;
	}
	
	/// <summary>
	/// Damage multiplier by difficulty; any difficulty not listed gets 1.
	/// </summary>
	public static float getDifficultyDamageModifier()
	{
		switch (difficulty)
		{
			case GameSettings.GameDifficulty.Easy   : return 0.5f;
			case GameSettings.GameDifficulty.Normal : return 1f;
			case GameSettings.GameDifficulty.Hard   : return 1.8f;
			case GameSettings.GameDifficulty.Insane : return 2.2f;
		}
		
		return 1f;
	}
	
	/// <summary>
	/// Only Insane shortens the interval, to 0.7 of normal; the other difficulties return 1.
	/// </summary>
	public static float getDifficultyAttackIntervalModifier()
	{
		switch (difficulty)
		{
			case GameSettings.GameDifficulty.Easy   : return 1f;
			case GameSettings.GameDifficulty.Normal : return 1f;
			case GameSettings.GameDifficulty.Hard   : return 1f;
			case GameSettings.GameDifficulty.Insane : return 0.7f;
		}
		
		return 1f;
	}
	#endregion Difficulty
	
	// Actor stuff	
	public static void SetExperience(ulong value)
	{
		if (value < 1)
		{
			value = 1;
		}
		if(value > m_rpgActorExperience[m_rpgActorExperience.Length-1])
		{
			value = m_rpgActorExperience[m_rpgActorExperience.Length-1];
		}
		m_experience = value;
		
		if(m_experience > GetActorLevelExperience(Game.player.level))
		{
			int lvl = GetLevelFromExperience(m_experience);
			for(int i = 0; i < Game.playableActors.Length; ++i)
			{
				Game.playableActors[i].level = lvl;
			}
		}
		
		if (playerAttributeChanged != null)
		{
			playerAttributeChanged();
		}
		
		Gui.ExperienceBar.ExperienceChanged();
	}
	
	/// <summary>
	/// The amount is clamped to at least 1 and then scaled as a float by the game experience
	/// modifier and, when there is a dream player, by its multiplier. For example, 1000 scaled by
	/// 1.5 and then 2 adds 3000. The fractional part is truncated when converting back.
	/// </summary>
	public static void AddExperience(ulong value, bool shouldHeal = false)
	{
		// Experience can never be less than 1
		if (value < 1)
		{
			value = 1;
		}
		ulong safeValue = value;
		float tmpValue = (float)safeValue;
		tmpValue *= Game.Instance.experienceModifier;

		if (Game.dreamPlayer)
		{
			tmpValue *= Game.dreamPlayer.experienceMultiplier;
		}
		safeValue = (ulong) tmpValue;
		// Experience can never be higher than the max amount
		if (safeValue > m_rpgActorExperience[m_rpgActorExperience.Length - 1]) 
		{
			safeValue = m_rpgActorExperience[m_rpgActorExperience.Length-1];
		}
		m_experience += safeValue;

		// Any total above the level-29 threshold is pinned to that threshold plus 1, which
		// GetLevelFromExperience maps to level 30.
		if(m_experience > GetActorLevelExperience(maxActorLevel-1))
		{
			m_experience = m_rpgActorExperience[maxActorLevel-1]+1;
		}
				
		// A level-up needs experience strictly above the player's current threshold; experience
		// exactly on the threshold waits for the next gain.
		if(m_experience > GetActorLevelExperience(Game.player.level) && Game.player.level != maxActorLevel)
		{
			int lvl = GetLevelFromExperience(m_experience);
			
			// The else-if chain sends at most one milestone per call, the highest one crossed. A
			// jump from level 1 to 12 sends NOVICE but not FIRST_DAY.
			if(lvl >= m_maxActorLevel && Game.player.level < m_maxActorLevel)
			{
				ShadowNetwork.SendEvent(ShadowNetwork.EventType.MASTERED, NetworkManager.EventValueOp.Add);
			}
			else if(lvl >= 20 && Game.player.level < 20)
			{
				ShadowNetwork.SendEvent(ShadowNetwork.EventType.SKILLED, NetworkManager.EventValueOp.Add);
			}
			else if(lvl >= 10 && Game.player.level < 10)
			{
				ShadowNetwork.SendEvent(ShadowNetwork.EventType.NOVICE, NetworkManager.EventValueOp.Add);
			}
			else if(lvl >= 2 && Game.player.level < 2)
			{
				ShadowNetwork.SendEvent(ShadowNetwork.EventType.FIRST_DAY, NetworkManager.EventValueOp.Add);
			}

			// Every playable actor is levelled to the same level. Dead actors are not healed even
			// when shouldHeal is set.
			for(int i = 0; i < Game.playableActors.Length; ++i)
			{
				Game.playableActors[i].LevelUp(lvl);
				
				if (shouldHeal && !Game.playableActors[i].isDead)
				{
					Game.playableActors[i].Heal();
				}
			}
			
			if(addLevel != null)
			{
				addLevel();
			}
			if(playerAttributeChanged != null)
			{
				playerAttributeChanged();
			}
			// Level up sound
			if (!Game.player.IsIgnoreInput() && !Game.Instance.isometricCamera.isCutsceneMode)
			{
				Game.player.Bark(22);
			}
			
			GuiScreenCaption.Instance.DisplayMessage(GuiScreenCaption.DisplayType.TwoLines, GFLanguageManager.GetTextValue(18835), GFLanguageManager.GetTextValue(18852) + " " + Game.player.level, 4f, GuiScreenCaption.AnimationType.SideFade, 0, Game.Instance.ShowLevelFX);
			GameAnalytics.OnPlayerLevelUp(lvl);
		}
		// Listeners are notified even when no level was gained, so after a level-up they receive
		// this event twice.
		if(playerAttributeChanged != null)
		{
			playerAttributeChanged();
		}	
		
		Gui.ExperienceBar.ExperienceChanged();
	}
	
	/// <summary>
	/// The float value is truncated to uint for experience, and healing is never requested. Each
	/// call adds exactly one soul regardless of value, clamped to maxSouls. Every existing playable
	/// actor then regains maximumMana × soulManaRegenBonus mana.
	/// </summary>
	public static void AddSoul(float value, bool shouldHeal = false)
	{
		AddExperience((uint)value, false);
		m_soulCount++;
		m_souls++;
		if (m_souls > maxSouls)
		{
			m_souls = maxSouls;
		}
		
		for(int i = 0; i < Game.playableActors.Length; ++i)
		{
			if ((bool) Game.playableActors[i])
			{
				Game.playableActors[i].AddMana(Game.playableActors[i].maximumMana * Game.playableActors[i].soulManaRegenBonus);
			}
		}
		
		if (playerAttributeChanged != null)
		{
			playerAttributeChanged();
		}
	}
	
	/// <summary>
	/// Adds souls without experience, mana or a listener notification. The soul count can grow past
	/// maxSouls; m_souls is clamped.
	/// </summary>
	public static void AddOnlySouls(int value)
	{
		m_soulCount += (uint) value;
		m_souls += value;
		
		if (m_souls > maxSouls)
		{
			m_souls = maxSouls;
		}
	}
	
	/// <summary>
	/// Clamps only when a soulstone is equipped. Without one, m_souls may remain above maxSouls,
	/// which is then 0.
	/// </summary>
	public static void RefreshSouls()
	{
		// Souls can not be above the active soulstone allowed charges
		if (activeSoulstone != null && m_souls > maxSouls)
		{
			m_souls = maxSouls;
		}
	}
	
	public static void SpendSkillPoint(int value)
	{
		if(Game.player)
		{
			Game.player.skillPoints -= value;
			
			if (playerAttributeChanged != null)
			{
				playerAttributeChanged();
			}
		}
	}

	public static void SetSouls(float value)
	{
		m_souls = value;
		RefreshSouls();
	}

	/// <summary>
	/// Removes at most the souls held, so asking for more than m_souls leaves 0. Always returns
	/// true.
	/// </summary>
	public static bool SpendSouls(float value)
	{
		if (value > m_souls)
		{
			value = m_souls;
		}
		
		m_souls -= value;
		if (playerAttributeChanged != null)
		{
			playerAttributeChanged();
		}
		
		return true;
	}
	
	public static int skillPointsPerLevel
	{
		get {
			return m_skillPointsPerLevel;
		}
	}

	public static int attributePointsPerLevel
	{
		get {
			return m_attributePointsPerLevel;
		}
	}
	public static int minigResourceObjectResetDuration
	{
		get {
			return m_MinigResourceObjectResetDuration;
		}
	}

	public static ulong experience {
		get {
			return m_experience;
		}
	}

	public static bool difficultyChanged
	{
		get { return m_difficultyChanged; }
		set { m_difficultyChanged = value; }
	}

	public static bool stayedHardOrExtreme
	{
		get { return m_stayedHardOrExtreme; }
		set { m_stayedHardOrExtreme = value; }
	}

	public static float souls
	{
		get { return m_souls; }
	}

	/// <summary>
	/// Whole charges only: 47 souls give 1.
	/// </summary>
	public static int soulsCharges
	{
		get { return Mathf.FloorToInt(m_souls / countSoulsForCharg); }
	}

	public static uint maxSoulCharges
	{
		get
		{
			// Falls back to m_maxDefaultSoulCharges when no soulstone is equipped.
			return (activeSoulstone != null) ? activeSoulstone.maxCharges : m_maxDefaultSoulCharges;
		}
	}

	public static int SoulStoneRequiredLevel
	{
		get
		{
			return (activeSoulstone != null) ? activeSoulstone.requiredLvl : 1;
		}
	}

	public static float soulsProgress
	{
		get { return (m_souls % countSoulsForCharg) / countSoulsForCharg; }
	}

	public static uint soulCount
	{
		get { return m_soulCount; }
	}

	/// <summary>
	/// Reads the first item in the dream player's soulstone slot on every access and overwrites
	/// m_tempItems. Returns null when there is no dream player or the slot is empty.
	/// </summary>
	public static Item activeSoulstone
	{
		get
		{
			if (Game.dreamPlayer)
			{
				m_tempItems = Game.dreamPlayer.GetInventoryBySlot(Item.Slot.Soulstone, false);
				if (m_tempItems != null && (m_tempItems.Length > 0) && (m_tempItems[0] != null))
				{
					return m_tempItems[0];
				}
			}
			
			return null;
		}
	}

	public static int soulstoneHealValue
	{
		get
		{
			return (activeSoulstone != null) ? activeSoulstone.healValue : m_defaultSoulstoneHeal;
		}
	}

	public static int soulstoneManaValue
	{
		get
		{
			return (activeSoulstone != null) ? activeSoulstone.manaValue : m_defaultSoulstoneMana;
		}
	}

	public static float maxSouls
	{
		get { return maxSoulCharges * countSoulsForCharg; }
	}

	public static uint gold
	{
		get { return m_silver; }
	}

	public static uint candy
	{
		get { return m_candy; }
	}

	public static bool visibleAll
	{
		get { return m_visibleAll; }
	}

	public static void SetStatistic(StatisticType type, int value)
	{
		m_statistics[(int)type] = value;
	}
	
	public static int GetStatistic(StatisticType type)
	{
		return m_statistics[(int)type];
	}

	public static void AddGold(uint value)
	{
		// Uses unchecked uint arithmetic, so a sum past uint.MaxValue wraps around.
		m_silver += value;
		if(playerAttributeChanged != null)
		{
			playerAttributeChanged();
		}
		
		// goldReceived counts all gold added since Reset and is unaffected by spending.
		goldReceived += value;
		
		m_harmonyInParsimonyThrottle += value;
		// When the accumulated gold reaches 100 or more, the event is sent with the current total
		// and the accumulator resets to 0, dropping any excess. Adding 60 and then 50 sends once,
		// at 110.
		if(m_harmonyInParsimonyThrottle >= 100)
		{
			ShadowNetwork.SendEvent(ShadowNetwork.EventType.HARMONY_IN_PARSIMONY, NetworkManager.EventValueOp.Replace, (int)m_silver);
			m_harmonyInParsimonyThrottle = 0;
		}
	}
	
	/// <summary>
	/// Spending fails with no change when the player cannot afford the full amount. A successful
	/// spend notifies listeners.
	/// </summary>
	public static bool SpendGold(uint value)
	{
		if (value > m_silver)
		{
			return false;
		}
		
		m_silver -= value;			
		if(playerAttributeChanged != null)
		{
			playerAttributeChanged();
		}
		
		return true;
	}
	
	public static void AddCandy(uint value)
	{
		m_candy += value;			
		if(playerAttributeChanged != null)
		{
			playerAttributeChanged();
		}
	}
	
	public static bool SpendCandy(uint value)
	{
		if (value > m_candy)
		{
			return false;
		}
		
		m_candy -= value;			
		if(playerAttributeChanged != null)
		{
			playerAttributeChanged();
		}
		
		return true;
	}

	/// <summary>
	/// Unlike the GemType overload, this one accepts any count, including zero or negative, and
	/// always appends the rune to the taken list.
	/// </summary>
	public static void AddRune(Gem rune, int count)
	{
		if (m_runes.ContainsKey(rune.runeType))
		{
			m_runes[rune.runeType] += count;
		}
		else
		{
			m_runes.Add(rune.runeType, count);
		}
		
		AddTakeRune(rune.runeType);
	}
	
	public static void AddRune(Gem.GemType runeType, int count)
	{
		if (count <= 0)
		{
			return;
		}
		
		if (m_runes.ContainsKey(runeType))
		{
			m_runes[runeType] += count;
		}
		else
		{
			m_runes.Add(runeType, count);
		}
	}

	public static int GetRuneCount(Gem.GemType runeType)
	{
		if (m_runes.ContainsKey(runeType))
		{
			return m_runes[runeType];
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Total of all owned runes, excluding Gem.GemType.None.
	/// </summary>
	public static int GetRunesCount()
	{
		int rc = 0;
		
		foreach (Gem.GemType r in Enum.GetValues(typeof(Gem.GemType)))
		{
			if (r == Gem.GemType.None)
			{
				continue;
			}
			
			rc += GetRuneCount(r);
		}
		
		return rc;
	}
	
	/// <summary>
	/// Removes one rune and drops the key when it reaches 0. An absent rune type is ignored.
	/// </summary>
	public static void DecreaseRuneCount(Gem.GemType runeType)
	{
		if (m_runes.ContainsKey(runeType))
		{
			m_runes[runeType] = m_runes[runeType] - 1;
			if (m_runes[runeType] <= 0)
			{
				m_runes.Remove(runeType);
			}
		}
	}
	
	/// <summary>
	/// Returns true only when every GemType value, None included, has a count of at least 1.
	/// </summary>
	private static bool CheckAllRunes() 
	{
		foreach (Gem.GemType r in Enum.GetValues(typeof(Gem.GemType)))
		{
			if (m_runes.ContainsKey(r))
			{
				if (m_runes[r] < 1)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Returns the live list, so changes made by callers change saved state.
	/// </summary>
	public static List<Gem.GemType> runesTaken
	{
		get
		{
			return m_runeTaken;
		}
	}
	
	public static Dictionary<Gem.GemType, int> runes
	{
		get
		{
			return m_runes;
		}
	}

	public static void AddTakeRune(Gem.GemType runeInfo)
	{
		m_runeTaken.Add(runeInfo);
	}
	
	public static void ClearTakeRune()	
	{
		m_runeTaken.Clear();
	}

	/// <summary>
	/// Updates the entry with a matching uniqueName, or appends a new one.
	/// </summary>
	public static void UpdatePlayerInfo(PlayerController pc)
	{
		foreach(PlayerInfo info in m_playerInfo)
		{
			if(info.uniqueName == pc.uniqueName)
			{
				info.lifePercent = pc.lifePercent;
				return;
			}
		}
		
		PlayerInfo new_info = new PlayerInfo();
		new_info.lifePercent = pc.lifePercent;
		new_info.uniqueName = pc.uniqueName;
		m_playerInfo.Add(new_info);
	}

	public static PlayerInfo	GetPlayerInfo(string uniqueName)
	{
		foreach(PlayerInfo info in m_playerInfo)
		{
			if(info.uniqueName == uniqueName)
			{
				return info;
			}
		}
		
		return null;
	}

	public static float GetSoulstonePower(PlayerController player)
	{
		return GetSoulstoneCost(player) * maxSoulCharges;
	}

	/// <summary>
	/// Cost is 7.5 × level^1.5; a level-4 player gives 8 × 7.5 = 60. A null player gives 0.
	/// </summary>
	public static float GetSoulstoneCost(PlayerController player)
	{
		if (player == null)
		{
			return 0f;
		}
		
		int costMultiplier = 5;
		float levelFactor = Mathf.Pow(player.level, 1.5f);
		return levelFactor * costMultiplier * 1.5f;
	}


	/// <summary>
	/// Both magnitudes are normalised by the same constant and clamped to 0..1, then cubed. The
	/// cruelty/greed term is negated before cubing, so it stays negative. The result lies between
	/// −1 and 1: positive when mercy and charity dominate, negative when cruelty and greed do.
	/// </summary>
	public static float ComputeKarma()
	{
		const float maxMercy = 7.071068f;
		const float maxCharity = 7.071068f;

		int sinCruelty = Script.karma.getCruelty();
		int sinMercy = Script.karma.getMercy();
		int sinGreed = Script.karma.getGreed();
		int sinCharity = Script.karma.getCharity();

		float red = Mathf.Clamp01(Utils.Magnitude(sinMercy, sinCharity) / maxMercy);
		red = red * red * red;
		float opposite = -Mathf.Clamp01(Utils.Magnitude(sinCruelty, sinGreed) / maxCharity);
		opposite = opposite * opposite * opposite;
		
		return (red + opposite);
	}

	/// <summary>
	/// Each name must match an item in the player's inventory; a name that doesn't match gives a
	/// null reference. Check with EnoughItemParts before calling. Always returns true.
	/// </summary>
	public static bool SpendItemParts(List<string> itemParts) {
		foreach (string item in itemParts) {
			Game.player.GetInventoryItemName (item).Delete ();
			Game.player.RemoveInventoryBySlot(Item.Slot.Inventory, Game.player.GetInventoryItemName (item));
		}
		return true;
	}
	
	#region RPG stuff ;D
	public static void SetExperience(Item.ExperienceCategory cat, ulong value)
	{
		int safeIndex = Utils.GetSafeIndex(m_weaponExperience, (int)cat);
		
		m_weaponExperience[safeIndex] = value;
	}

	public static ulong GetExperience(Item.ExperienceCategory cat)
	{
		int safeIndex = Utils.GetSafeIndex(m_weaponExperience, (int)cat);
		
		return m_weaponExperience[safeIndex];
	}
	
	public static int GetLevel(RPGActor.SkillSet cat)
	{
		int safeIndex = Utils.GetSafeIndex(m_weaponLevel, (int)cat);

		return m_weaponLevel[safeIndex];
	}

	public static int maxActorLevel
	{
		get {
			return m_maxActorLevel;
		}
	}
	public static int maxWeaponLevel
	{
		get {
			return m_maxWeaponLevel;
		}
	}

	/// <summary>
	/// Same lookup as GetLevelFromExperience: 2000 gives 2, 0 gives 1, and 5,000,000,000 or more
	/// gives 30.
	/// </summary>
	public static int ComputeActorLevel(ulong experience)
	{
		for(int i = 0; i < maxActorLevel; ++i)
		{
			if(m_rpgActorExperience[i] > experience)
			{
				return i;
			}
		}
		return maxActorLevel;
	}

	/// <summary>
	/// Subtracts successive thresholds from the experience, starting at startIndex, and counts how
	/// many fit strictly. Starting at 1 with 4000: 500 leaves 3500, then 3000 leaves 500, then
	/// 10000 does not fit, so the result is 2. If every remaining threshold fits, it returns 30
	/// rather than the count.
	/// </summary>
	public static int ComputeCountLevel(ulong experience, int startIndex)
	{
		int res = 0;

		for(int i = startIndex; i < maxActorLevel; ++i)
		{
			if(experience > m_rpgActorExperience[i])
			{
				experience -= m_rpgActorExperience[i];
				res++;
			}
			else
			{	
				return res;
			}
		}
		return maxActorLevel;
	}

	/// <summary>
	/// Same walk as ComputeCountLevel, but returns the sum of the thresholds consumed, 3500 in the
	/// same example. If every remaining threshold fits, it returns 0.
	/// </summary>
	public static ulong ComputeBloodCountLevel(ulong experience, int startIndex)
	{
		ulong count = 0;
		for(int i = startIndex; i < maxActorLevel; ++i)
		{
			if(experience > m_rpgActorExperience[i])
			{
				experience -= m_rpgActorExperience[i];
				count += m_rpgActorExperience[i];
			}
			else
			{
				return count;
			}
		}
		return 0;
	}

	/// <summary>
	/// Threshold that experience must exceed to leave the given level. For level 30 or higher it
	/// returns the final entry. A negative level goes out of range.
	/// </summary>
	public static ulong GetActorLevelExperience(int level)
	{
		if(level < maxActorLevel)
		{
			return m_rpgActorExperience[level];
		}
		else
		{
			int lastIndex = m_rpgActorExperience.Length;
			return lastIndex > 0 ? (m_rpgActorExperience[(lastIndex - 1)]) : 0;
		}
	}

	public static int GetLevelFromExperience(ulong experience)
	{
		for(int i = 0; i < maxActorLevel; ++i)
		{
			if(m_rpgActorExperience[i] > experience)
			{
				return i;
			}
		}
		return maxActorLevel;
	}

	/// <summary>
	/// Raw table entry for the level. An index at or past the table length returns 0.
	/// </summary>
	public static ulong GetExperienceFromLevel(int level){
		if( level < m_rpgActorExperience.Length){
			return m_rpgActorExperience[level];
		}else{
			return 0;
		}
	}

	/// <summary>
	/// Returns the first index whose weapon threshold exceeds this category's experience, or 19 if
	/// none of the first 19 do.
	/// </summary>
	public static int ComputeWeaponLevel(Item.ExperienceCategory cat)
	{
		int safeIndex = Utils.GetSafeIndex(m_weaponExperience, (int)cat);

		for(int i = 0; i < maxWeaponLevel; ++i)
		{
			if(m_rpgWeaponExperience[i] > m_weaponExperience[safeIndex])
			{
				return i;
			}
		}
		return maxWeaponLevel;
	}

	public static ulong GetExperience(int level)
	{
		int safeIndex = Utils.GetSafeIndex(m_rpgWeaponExperience, level);

		return m_rpgWeaponExperience[safeIndex];
	}
	#endregion RPG stuff

	public static void AddObjectVisualLevel(VisualLevel what, int level)
	{
	}
	public static void RemoveObjectVisualLevel(VisualLevel what, int level)
	{
	}

	/// <summary>
	/// Only gold, souls and item parts are charged. Gold is refused silently if unaffordable while
	/// souls are still taken, and the boolean results are discarded.
	/// </summary>
	public static void SpendMaterial(uint priceGold = 0, 
	                                 uint priceBlood = 0, 
	                                 uint priceIron = 0, 
	                                 uint priceSteel = 0, 
	                                 uint priceJotunjarn = 0,
	                                 List<string> itemParts = null
	                                 )
	{
		SpendGold (priceGold);
		SpendSouls (priceBlood);
		if (itemParts != null) {
			SpendItemParts(itemParts);
		}
	}
	/// <summary>
	/// Only the gold amount is added.
	/// </summary>
	public static void AddMaterial(uint priceGold = 0, 
	                               uint priceBlood = 0, 
	                               uint priceIron = 0, 
	                               uint priceSteel = 0, 
	                               uint priceJotunjarn = 0)
	{
		AddGold (priceGold);
	}
	public static bool EnoughMaterial(uint priceGold)
	{
		if (gold >= priceGold) {
			return true;
		}
		return false;
	}
	public static bool EnoughItemParts(List<string> itemParts) {		
		foreach (string item in itemParts) {
			if(Game.player.GetInventoryItemName (item) == null){
				return false;
			}
		}
		return true;
	}

	public static float combatDamage //In combatDamage property should only be used inside combat. Its damage granted in current combat.
	{
		get{
			return m_inCombatDamage;
		}
		set{
			m_inCombatDamage = value;
		}
	}

	public static float combatHealing
	{
		get{
			return m_inCombatHealing;
		}
		set{
			m_inCombatHealing = value;
		}
	}

	/// <summary>
	/// Entering combat plays bark 0 and zeroes the combat damage and healing counters. Leaving
	/// combat with no damage dealt plays bark 9. Leaving keeps the counters so they can still be
	/// read afterwards.
	/// </summary>
	public static void SetCombatStatus(bool inCombat)
	{
		if(m_inCombat && !inCombat)
		{
			if(m_inCombatDamage <= 0){
				
				Game.player.Bark(9);
			}
		}else
		if(!m_inCombat && inCombat)
		{
			Game.player.Bark(0);
		}

		m_inCombat = inCombat;
		if(inCombat)
		{
			m_inCombatDamage = 0;
			m_inCombatHealing = 0;
		}
	}

	public static bool IsInCombat()
	{
		return m_inCombat;
	}

	// Legend item stuff
	public static void LegendaryItemPicked(string id)
	{
		bool found = false;
		for(int i = 0; i < m_legendItemList.Length; i++)
		{
			if(m_legendItemList[i] == id)
			{
				found = true;
				break;
			}
		}

		if(found && !m_legendItems.Contains(id))
		{
			m_legendItems.Add(id);
		}
	}

	#region Stash
	public static void AddStashItem(Item item){
		if(m_stash != null){
			if(item){
				m_stash.AddItem(item);
			}
		}
	}
	
	/// <summary>
	/// Ignores items that are not in the stash.
	/// </summary>
	public static void RemoveStashItem(Item item){
		if(m_stash != null){
			if(item){
				if(m_stash.sharedStorage.Contains(item))
				{
					m_stash.RemoveItem(item);
				}
			}
		}
	}

	public static void DestroyStashItem(Item item)
	{
		if(m_stash != null)
		{
			if(item)
			{
				if(m_stash.sharedStorage.Contains(item))
				{
					m_stash.RemoveItem(item);
				}				
			}
		}
	}
	
	/// <summary>
	/// Returns the live list.
	/// </summary>
	public static List<Item> GetStashItems(){
		if(m_stash != null){
			return m_stash.sharedStorage;
		}
		return null;
	}
	
	public static bool IsStashFull(){
		return m_stash.sharedStorageBoxIsFull();
	}
	
	/// <summary>
	/// Returns −1 when there is no stash instance; GetStashCapacity uses the same value.
	/// </summary>
	public static int GetStashItemCount(){
		if(m_stash != null){
			return m_stash.sharedStorage.Count;
		}
		return -1;
	}
	
	public static int GetStashCapacity(){
		if(m_stash != null){
			return m_stash.getMaxSize;
		}
		return -1;
	}
	#endregion Stash

	#region Library Academic

	public static List<BookInfo> books
	{
		get { return m_books; }
	}

	/// <summary>
	/// Returns null for an empty id or a negative key. If a book with that id exists, it is
	/// returned unchanged and the new type and seen flag are ignored.
	/// </summary>
	public static BookInfo AddBook(string id, int nameKey, int descriptionKey, BookInfo.BookType type, bool isSeen = false)
	{
		if (string.IsNullOrEmpty(id))
		{
			return null;
		}
		if (nameKey < 0)
		{
			return null;
		}
		if (descriptionKey < 0)
		{
			return null;
		}

		foreach(BookInfo info in m_books)
		{
			if(info.id == id)
			{
				return info;
			}
		}

		m_books.Add(new BookInfo(id, nameKey, descriptionKey, type, isSeen));
		return m_books[m_books.Count-1];
	}

	/// <summary>
	/// Removes the first book with a matching id. Returns false for an empty id or no match.
	/// </summary>
	public static bool RemoveBook(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return false;
		}

		BookInfo bookInfo = null;
		foreach(BookInfo info in m_books)
		{
			if(info.id == id)
			{
				bookInfo = info;
				break;
			}
		}
		if (bookInfo != null && m_books.Contains(bookInfo))
		{
			m_books.Remove(bookInfo);
			return true;
		}
		return false;
	}

	public static void SetBookIsSeen(string id, bool isSeen)
	{
		if (string.IsNullOrEmpty(id))
		{
			return;
		}

		foreach(BookInfo info in m_books)
		{
			if(info.id == id)
			{
				info.isSeen = isSeen;
				break;
			}
		}
	}

	/// <summary>
	/// Returns true when the list is empty.
	/// </summary>
	public static bool CheckAllBooksSeen()
	{
		foreach(BookInfo info in m_books)
		{
			if (!info.isSeen)
			{
				return false;
			}
		}
		return true;
	}

	#endregion Library Academic

	#region Game State	
	public static bool oldschoolMode { get; set; }
	
	public static void onNormalNewGameStart()
	{
		m_finishedGameCount = 0;
	}
	
	/// <summary>
	/// The count is incremented before the save so slot 0 records the finished playthrough.
	/// </summary>
	public static void onGameFinished()
	{
		m_finishedGameCount++;

		VikingSerialization.SaveGame(0, VikingSerialization.SerializeMode.SerializeEverything);
	}
	
	/// <summary>
	/// True only when exactly one playthrough has been finished.
	/// </summary>
	public static bool isGameFinishOne()
	{
		return m_finishedGameCount > 0 && m_finishedGameCount < 2;
	}
	#endregion Game State

	#region utility

	/// <summary>
	/// Same formula as the play-time step in Serialize, but it only reads and does not move the
	/// save point.
	/// </summary>
	public static float currentGameTime
	{
		get {
			return GetStatistic(StatisticType.TotalTimeInGameForSave) + Mathf.CeilToInt(Time.timeSinceLevelLoad - m_lastTimeSave);
		}
	}

	public static void SaveControls()
	{
		VikingSerialization.currentProfile.settings.pcControls = VInput.SaveBindings();
	}

	/// <summary>
	/// Bindings are loaded only when save data is present and a non-empty binding string is stored.
	/// </summary>
	public static void LoadControls()
	{		
		if (VikingSerialization.IsSaveDataLoaded())
		{
			if (!string.IsNullOrEmpty(VikingSerialization.currentProfile.settings.pcControls))
			{
				VInput.LoadBindings(VikingSerialization.currentProfile.settings.pcControls);
			}
		}
	}

	#region Portrait
	/// <summary>
	/// Prefers the alpha-split texture over the main texture. The texture must be readable for
	/// EncodeToPNG.
	/// </summary>
	public static byte[] GetBytePortrait()
	{
		if(playerPortrait != null) 
		{
			if(playerPortrait.associatedAlphaSplitTexture != null)
			{
				return playerPortrait.associatedAlphaSplitTexture.EncodeToPNG();
			}
			else
			if(playerPortrait.texture != null)
			{
				return playerPortrait.texture.EncodeToPNG();
			}
		}

		return null;
	}

	public static void SetBytePortrait(byte[] data)
	{
		// ignore empty portraits. Player will have default one.
		if (data == null)
		{
			return;
		}
		
		// LoadImage resizes the texture to the decoded image, so 104×104 is only the size before
		// loading. The sprite covers the whole texture with a centred pivot and is assigned only
		// when a player exists.
		Texture2D texture = new Texture2D(104, 104, TextureFormat.RGBA32, false);
		texture.LoadImage(data);
		if (Game.player != null)
		{
			Game.player.portret = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
	}
	#endregion Portrait	
	#endregion utility
}
