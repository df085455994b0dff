/*
 * Shows randomized character remarks for gameplay events from one MonoBehaviour that callers reach
 * through the static Instance. ShowBark takes an event number or a PlayerController.BarkType. It
 * skips the event while that event's barkTimers slot is still counting down, and otherwise calls a
 * handler that rolls against the event's chance field. Five events pick integer ids from static
 * per-character dictionaries through PickBark, which favours the least-used id, and pass them to
 * Script.showBark. The other events refill a string list for the current player when it is empty,
 * then draw and remove a random entry and pass it to ScriptShadows.add_player_popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Barks play comments, exclamations, and sign-posting for the player
/// </summary>
public class BarkManager : MonoBehaviour {
	// Static
	public static BarkManager Instance = null;

	// Percentage chance to play Barks (0-100%)
	[Header("Percentage chance to play Barks (0-100%)")]
	[Range(0, 100)]
	public int combatInitChance = 5;
	/// <summary>
	/// Each chance field is read by exactly one handler, which compares ScriptShadows.random(0,
	/// 100) against it with &lt;=, so a larger value lets that handler through more often. A failed
	/// roll writes no timer, so the next ShowBark call for the same event rolls again at once
	/// instead of waiting out a cooldown.
	/// </summary>
	[Range(0,100)]
	public int damageHighChance = 30;
	[Range(0,100)]
	public int damageLowChance = 10;
	[Range(0,100)]
	public int endFightLowHpChance = 20;
	[Range(0,100)]
	public int endFightNoHitChance = 30;
	[Range(0,100)]
	public int healingChance = 33;
	[Range(0,100)]
	public int idleChance = 33;
	[Range(0,100)]
	public int itemPickupChance = 3;
	/// <summary>
	/// LevelUp, like several handlers further down, still skips the popup when no list was filled
	/// for the current player, whatever this value is.
	/// </summary>
	[Range(0,100)]
	public int levelUpChance = 100;
	/// <summary>
	/// Read only by LocationAgainDelayed. The LocationAgain path that ShowBark takes rolls no
	/// chance at all, so this value has no effect on barks requested through ShowBark.
	/// </summary>
	[Range(0,100)]
	public int locationAgainChance = 50;
	/// <summary>
	/// Read only by LocationNewDelayed; ShowBark calls LocationNew directly, and that method
	/// performs no chance roll.
	/// </summary>
	[Range(0,100)]
	public int locationNewChance = 100;
	[Range(0,100)]
	public int lockedChance = 100;
	[Range(0, 100)]
	public int lowHpChance = 30;
	[Range(0,100)]
	public int lowSoulsChance = 30;
	/// <summary>
	/// PuppetDead draws its branch number before this roll, so this one value gates both the
	/// dead-character set and the current-player set.
	/// </summary>
	[Range(0,100)]
	public int puppetDeadChance = 100;
	/// <summary>
	/// Read by PuppetDeadAll, which picks between two popup sets with its own separate roll.
	/// </summary>
	[Range(0,100)]
	public int puppetAllDeadChance = 100;
	[Range(0,100)]
	public int puppetSwapChance = 30;
	[Range(0,100)]
	public int questCompletedChance = 100;
	[Range(0,100)]
	public int skillNewChance = 100;
	[Range(0,100)]
	public int skillUseChance = 5;
	[Range(0,100)]
	public int skillUseUltimateChance = 5;
	[Range(0,100)]
	public int subbossChance = 100;
	[Range(0,100)]
	public int trapChance = 100;
	[Range(0,100)]
	public int urnChance = 5;
	[Range(0,100)]
	public int bridgeChance = 100;
	[Range(0,100)]
	public int weakEnemiesSurroundedChance = 100;
	[Range(0,100)]
	public int runningAwayChance = 5;
	/// <summary>
	/// Gates NewMonster, which follows the same refill, draw and remove pattern as most popup
	/// handlers.
	/// </summary>
	[Range(0,100)]
	public int newMonsterChance = 30;

	//Counters in seconds to avoid annoying barks
	[Header("Counters in seconds to avoid annoying barks")]
	[Range(0, 20)]
	public int combatInitCounter = 10;
	/// <summary>
	/// Counters are whole seconds that a handler copies into barkTimers only after a bark has
	/// actually been shown. For example, damageHighCounter 10 makes ShowBark ignore that event
	/// until Update has subtracted 10 seconds of Time.deltaTime. A value of 0 leaves the slot at 0,
	/// so the event is then limited only by its chance roll. No counter exists for the two location
	/// events, whose handlers write no timer.
	/// </summary>
	[Range(0, 20)]
	public int damageHighCounter = 10;
	[Range(0, 20)]
	public int damageLowCounter = 10;
	[Range(0, 20)]
	public int endFightLowHpCounter = 10;
	[Range(0, 20)]
	public int endFightNoHitCounter = 10;
	[Range(0, 20)]
	public int healingCounter = 10;
	[Range(0, 20)]
	public int idleCounter = 10;
	[Range(0, 20)]
	public int itemPickupCounter = 10;
	[Range(0, 20)]
	public int levelUpCounter = 10;
	[Range(0, 20)]
	public int lockedCounter = 10;
	[Range(0, 20)]
	public int lowHpCounter = 10;
	[Range(0, 20)]
	public int lowSoulsCounter = 10;
	[Range(0, 20)]
	public int puppetDeadCounter = 10;
	[Range(0, 20)]
	public int puppetAllDeadCounter = 10;
	[Range(0, 20)]
	public int puppetSwapCounter = 10;
	[Range(0, 20)]
	public int questCompletedCounter = 10;
	[Range(0, 20)]
	public int skillNewCounter = 10;
	[Range(0, 20)]
	public int skillUseCounter = 10;
	[Range(0, 20)]
	public int skillUseUltimateCounter = 10;
	[Range(0, 20)]
	public int subbossCounter = 10;
	[Range(0, 20)]
	public int trapCounter = 10;
	[Range(0, 20)]
	public int urnCounter = 10;
	[Range(0, 20)]
	public int bridgeCounter = 10;
	[Range(0, 20)]
	public int weakEnemiesSurroundedCounter = 10;
	[Range(0, 20)]
	public int runningAwayCounter = 10;
	[Range(0, 20)]
	public int newMonsterCounter = 10;

	//Barks popups
	List<string> endFightNoHitPopups = new List<string>();

	/// <summary>
	/// Filled by the *OthersNoHit helpers and drawn by EndFightNoHit's companion branch. It is kept
	/// apart from endFightNoHitPopups, so a draw takes either companion remarks or the current
	/// player's own remarks, never a mix of the two.
	/// </summary>
	List<string> endFightPuppetNoHitPopups = new List<string>();

	/// <summary>
	/// Holds the current player's own end-of-fight low-HP entries. It is refilled only when empty,
	/// so a leftover entry from another player stays until drawn or until OnActorChanged clears it.
	/// </summary>
	List<string> endFightLowHpPopups = new List<string>();

	/// <summary>
	/// Companion counterpart of endFightLowHpPopups. It is filled by the *OthersLowHp helpers,
	/// which add their three entries only when the list is empty, so whichever helper runs first
	/// after it empties decides the set.
	/// </summary>
	List<string> endFightPuppetLowHpPopups = new List<string>();

	/// <summary>
	/// Scratch roll used by the EndFight methods. Each of them assigns it from ScriptShadows.random
	/// before comparing it, so the value set in Awake is replaced before any comparison shown here.
	/// </summary>
	int puppet = 1;

	/// <summary>
	/// Like the other per-event lists, it holds the entries not yet shown for the current player.
	/// RemoveAt after each draw keeps a line from repeating until the list runs dry and is
	/// refilled.
	/// </summary>
	List<string> healingPopups = new List<string>();

	List<string> idlePopups = new List<string>();

	List<string> itemPickupPopups = new List<string>();

	List<string> levelUpPopups = new List<string>();

	/// <summary>
	/// Must be static because the static LocationAgain reads it. Being static it belongs to no
	/// single BarkManager, yet Start and OnActorChanged still clear it from the instance side.
	/// </summary>
	static List<string> locationAgainPopups = new List<string>();

	/// <summary>
	/// Static for the same reason as locationAgainPopups: the static LocationNew is the only method
	/// that fills and draws from it.
	/// </summary>
	static List<string> locationNewPopups = new List<string>();

	List<string> lockedPopups = new List<string>();

	List<string> lowHpPopups = new List<string>();

	List<string> lowSoulsPopups = new List<string>();

	List<string> puppetDeadPopups = new List<string>();

	List<string> puppetDeadAllPopups = new List<string>();

	/// <summary>
	/// Used by QuestCompleted, which has no "spirit" branch, so for that player the list is never
	/// refilled.
	/// </summary>
	List<string> questCompletedPopups = new List<string>();

	List<string> skillNewPopups = new List<string>();

	List<string> skillUseUltimatePopups = new List<string>();

	List<string> subbossDeadPopups = new List<string>();

	List<string> trapPopups = new List<string>();

	List<string> urnPopups = new List<string>();

	List<string> bridgePopups = new List<string>();

	List<string> weakEnemiesSurrPopups = new List<string>();

	List<string> runningAwayPopups = new List<string>();

	List<string> newMonsterPopups = new List<string>();


	/// <summary>
	/// One cooldown slot per PlayerController.BarkType value, in seconds. A slot above 0 blocks its
	/// event in ShowBark. Handlers write the slot using fixed literal indices, so those indices
	/// must stay below the enum's value count or the write throws.
	/// </summary>
	float[] barkTimers = new float[(System.Enum.GetValues(typeof(PlayerController.BarkType)).Length)];

	/// <summary>
	/// Counts how often each integer bark id has been returned by PickBark, keyed by the id itself.
	/// The ids in the five static pools do not overlap, so the counts do not collide.
	/// OnActorChanged leaves it untouched, so the counts carry across player changes.
	/// </summary>
	private Dictionary<int, uint> m_barkUsagePool = new Dictionary<int, uint>();

	/// <summary>
	/// Publishes this component as the shared instance. Any later Awake of another BarkManager
	/// replaces it.
	/// </summary>
	void Awake()
	{
		Instance = this;
		// Seeds the scratch field. Both EndFight methods assign it again before reading it.
		puppet = ScriptShadows.random(1, 7);
	}

	/// <summary>
	/// Drops the static reference so code going through Instance after destruction gets null rather
	/// than a destroyed component.
	/// </summary>
	void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// Subscribes to player changes and empties every popup list, including the two static ones,
	/// which may still hold entries from a previous BarkManager.
	/// </summary>
	void Start()
	{
		// From here on, each player change runs OnActorChanged. This matters because the lists
		// refill only when empty, so without the clear a new player would keep drawing the
		// previous player's leftover entries.
		Game.playerChangedNoParam += this.OnActorChanged;
		endFightNoHitPopups.Clear();
		endFightPuppetNoHitPopups.Clear();
		endFightLowHpPopups.Clear();
		endFightPuppetLowHpPopups.Clear();
		healingPopups.Clear();
		idlePopups.Clear();
		itemPickupPopups.Clear();
		levelUpPopups.Clear();
		locationAgainPopups.Clear();
		locationNewPopups.Clear();
		lockedPopups.Clear();
		lowHpPopups.Clear();
		lowSoulsPopups.Clear();
		puppetDeadPopups.Clear();
		puppetDeadAllPopups.Clear();
		questCompletedPopups.Clear();
		skillNewPopups.Clear();
		skillUseUltimatePopups.Clear();
		subbossDeadPopups.Clear();
		trapPopups.Clear();
		urnPopups.Clear();
		bridgePopups.Clear();
		weakEnemiesSurrPopups.Clear();
		runningAwayPopups.Clear();
		newMonsterPopups.Clear();
	}

	/// <summary>
	/// Winds every positive cooldown down by the frame time. A slot set to 10 reaches 0 after
	/// roughly 10 seconds of accumulated Time.deltaTime, at which point ShowBark lets the event
	/// through again.
	/// </summary>
	void Update()
	{
		// Caches the array length in i; the array is created once at field initialization, so its
		// length never changes.
		for (int i = barkTimers.Length, j = 0; j < i; j++)
		{
			if (barkTimers[j] > 0f)
			{
				// Clamped at 0 so a slot never goes negative. A negative slot would still satisfy
				// ShowBark's <= 0 test, but it could not take a later counter value cleanly.
				barkTimers[j] = Mathf.Max(0f, barkTimers[j] - Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Calls Shuffle on each character's list in a static pool. With preload set, it also passes
	/// every id to VoiceoverManager.PreloadVoiceover, but only for characters whose key, run
	/// through ScriptShadows.getPlayerObjectName, appears in PlayerManager.GetUsablePlayers().
	/// </summary>
	private void ShuffleBarks(Dictionary<string, List<int>> pool, bool preload = false)
	{
		// The loop variable is a dictionary key string. It is distinct from the int field of the
		// same name, which this method does not touch.
		foreach (var puppet in pool.Keys)
		{
			List<int> barks = pool[puppet];
			// The lists are the shared static ones, so this changes the order that PickBark later
			// walks, and PickBark breaks ties by taking the earliest entry.
			barks.Shuffle();

			// The usable-player check runs once per key, and all of that key's ids are preloaded,
			// or none of them.
			if(preload && PlayerManager.GetUsablePlayers().Contains(ScriptShadows.getPlayerObjectName(puppet))) {
				foreach(int barkId in barks) {
					VoiceoverManager.PreloadVoiceover(barkId);
				}
			}
		}
	}

	/// <summary>
	/// Keys are looked up with ScriptShadows.player_name() using the dictionary's default
	/// case-sensitive string comparer, so a key must match that string exactly, capitals included.
	/// A player whose name has no key gets -1 from PickBark and no swap bark. Lists may differ in
	/// length; here "spirit" has five ids and "darius" three.
	/// </summary>
	private static Dictionary<string, List<int>> SwapBarks = new Dictionary<string, List<int>>()
	{
		{ "spirit", new List<int>() { 19500, 19501, 19502, 19503, 19504 } },
		{ "Kalig", new List<int>() { 16608, 16609, 16610, 16611 } },
		{ "eria", new List<int>() { 16612, 16613, 16614, 16615 } },
		{ "archer", new List<int>() { 16616, 16617, 16618, 16619 } },
		{ "Zaar", new List<int>() { 16600, 16601, 16602, 16603 } },
		{ "carissa", new List<int>() { 16604, 16605, 16606, 16607 } },
		{ "darius", new List<int>() { 16620, 16621, 16622 } },
		{ "falon", new List<int>() { 16623, 16624, 16625, 16626 } },
	};

	/// <summary>
	/// Pool for SkillUse. It has the same key set as the other pools, so the same players can
	/// receive these barks.
	/// </summary>
	private static Dictionary<string, List<int>> SkillUseBarks = new Dictionary<string, List<int>>()
	{
		{ "spirit", new List<int>() { 15606, 15607, 15608 } },
		{ "Kalig", new List<int>() { 15609, 15610, 15611 } },
		{ "eria", new List<int>() { 15612, 15613, 15614 } },
		{ "archer", new List<int>() { 15615, 15616, 15617 } },
		{ "Zaar", new List<int>() { 15600, 15601, 15602 } },
		{ "carissa", new List<int>() { 15603, 15604, 15605 } },
		{ "darius", new List<int>() { 15618, 15619, 15620 } },
		{ "falon", new List<int>() { 15621, 15622, 15623 } },
	};

	/// <summary>
	/// Pool for CombatBark. Initialize shuffles it and may preload its ids before first use.
	/// </summary>
	private static Dictionary<string, List<int>> CombatBarks = new Dictionary<string, List<int>>()
	{
		{ "spirit", new List<int>() { 15500, 15501, 15502 } },
		{ "Kalig", new List<int>() { 15503, 15504, 15505 } },
		{ "eria", new List<int>() { 15506, 15507, 15508 } },
		{ "archer", new List<int>() { 15509, 15510, 15511 } },
		{ "Zaar", new List<int>() { 15512, 15513, 15514 } },
		{ "carissa", new List<int>() { 15515, 15516, 15517 } },
		{ "darius", new List<int>() { 15518, 15519, 15520 } },
		{ "falon", new List<int>() { 15521, 15522, 15523 } },
	};

	/// <summary>
	/// Pool for DamageHigh; reordered by Shuffle in both ShuffleBarks and PickBark.
	/// </summary>
	private static Dictionary<string, List<int>> DamageHighBarks = new Dictionary<string, List<int>>()
	{
		{ "spirit", new List<int>() { 15806, 15807, 15808 } },
		{ "Kalig", new List<int>() { 15810, 15811, 15812 } },
		{ "eria", new List<int>() { 15813, 15814, 15815 } },
		{ "archer", new List<int>() { 15816, 15817, 15818 } },
		{ "Zaar", new List<int>() { 15800, 15801, 15802 } },
		{ "carissa", new List<int>() { 15803, 15804, 15805 } },
		{ "darius", new List<int>() { 15819, 15820, 15821 } },
		{ "falon", new List<int>() { 15822, 15823, 15824 } },
	};

	/// <summary>
	/// Pool for DamageLow. The "spirit" list holds five ids, so its ids cycle more slowly under
	/// PickBark's least-used rule.
	/// </summary>
	private static Dictionary<string, List<int>> DamageLowBarks = new Dictionary<string, List<int>>()
	{
		{ "spirit", new List<int>() { 15706, 15707, 15708, 15709, 15710 } },
		{ "Kalig", new List<int>() { 15711, 15712, 15713 } },
		{ "eria", new List<int>() { 15714, 15715, 15716 } },
		{ "archer", new List<int>() { 15717, 15718, 15719 } },
		{ "Zaar", new List<int>() { 15700, 15701, 15702 } },
		{ "carissa", new List<int>() { 15703, 15704, 15705 } },
		{ "darius", new List<int>() { 15720, 15721, 15722 } },
		{ "falon", new List<int>() { 15723, 15724, 15725 } },
	};

    /// <summary>
    /// Integer entry point. It dispatches a raw event number to a handler, but only when that
    /// number's cooldown slot has run out. A number with no case, such as a negative one, matches
    /// nothing, so no array access or handler call happens. The case numbers are the same indices
    /// the handlers write into barkTimers.
    /// </summary>
    public void ShowBark(int barkType)
	{
		switch (barkType)
		{
			case 0:
				// Each case tests the same index that its handler later writes, except 16 and 17,
				// whose handlers write no timer, and 28, which calls Healing and so writes index
				// 7.
				if (barkTimers[barkType] <= 0f)
				{
					this.CombatBark();
				}
				break;
			case 4:
				if (barkTimers[barkType] <= 0f)
				{
					this.DamageHigh();
				}
				break;
			case 3:
				if (barkTimers[barkType] <= 0f)
				{
					this.DamageLow();
				}
				break;
			case 9:
				if (barkTimers[barkType] <= 0f)
				{
					this.EndFightNoHit();
				}
				break;
			case 10:
				if (barkTimers[barkType] <= 0f)
				{
					this.EndFightLowHp();
				}
				break;
			case 7:
				if (barkTimers[barkType] <= 0f)
				{
					this.Healing();
				}
				break;
			case 26:
				if (barkTimers[barkType] <= 0f)
				{
					this.Idle();
				}
				break;
			case 20:
				if (barkTimers[barkType] <= 0f)
				{
					this.ItemPickup();
				}
				break;
			case 22:
				if (barkTimers[barkType] <= 0f)
				{
					this.LevelUp();
				}
				break;
			case 17:
				if (barkTimers[barkType] <= 0f)
				{
					// LocationAgain is static and sets no cooldown, so this case is limited only
					// by the popup list running out between refills.
					LocationAgain();
				}
				break;
			case 16:
				if (barkTimers[barkType] <= 0f)
				{
					// Same as case 17: LocationNew writes no barkTimers slot, so this check never
					// becomes blocking because of its own earlier call.
					LocationNew();
				}
				break;
			case 19:
				if (barkTimers[barkType] <= 0f)
				{
					this.Locked();
				}
				break;
			case 5:
				if (barkTimers[barkType] <= 0f)
				{
					this.LowHp();
				}
				break;
			case 6:
				if (barkTimers[barkType] <= 0f)
				{
					this.LowSouls();
				}
				break;
			case 12:
				if (barkTimers[barkType] <= 0f)
				{
					this.PuppetDead();
				}
				break;
			case 27:
				if (barkTimers[barkType] <= 0f)
				{
					this.PuppetDeadAll();
				}
				break;
			case 11:
				if (barkTimers[barkType] <= 0f)
				{
					this.PuppetSwap();
				}
				break;
			case 21:
				if (barkTimers[barkType] <= 0f)
				{
					this.QuestCompleted();
				}
				break;
			case 25:
				if (barkTimers[barkType] <= 0f)
				{
					this.SkillNew();
				}
				break;
			case 1:
				if (barkTimers[barkType] <= 0f)
				{
					this.SkillUse();
				}
				break;
			case 2:
				if (barkTimers[barkType] <= 0f)
				{
					this.SkillUseUltimate();
				}
				break;
			case 13:
				if (barkTimers[barkType] <= 0f)
				{
					this.SubbossDead();
				}
				break;
			case 23:
				if (barkTimers[barkType] <= 0f)
				{
					this.Trap();
				}
				break;
			case 24:
				if (barkTimers[barkType] <= 0f)
				{
					this.Urn();
				}
				break;
			case 18:
				if (barkTimers[barkType] <= 0f)
				{
					this.Bridge();
				}
				break;
			case 14:
				if (barkTimers[barkType] <= 0f)
				{
					this.WeakEnemiesSurrounded();
				}
				break;
			case 8:
				if (barkTimers[barkType] <= 0f)
				{
					this.FleeAway();
				}
				break;
			case 15:
				if (barkTimers[barkType] <= 0f)
				{
					this.NewMonster();
				}
				break;
			// Shares Healing with case 7. Healing writes its cooldown into barkTimers[7], so this
			// case's own slot 28 is not set by that call.
			case 28:
				if (barkTimers[barkType] <= 0f)
				{
					this.Healing();
				}
				break;
		}
	}

	/// <summary>
	/// Enum overload that mirrors the integer one case for case. The cast value is used directly as
	/// the barkTimers index. Because the handlers write fixed indices (CombatBark writes 0, LowHp
	/// writes 5, and so on), the cooldown check and the cooldown write use the same slot only where
	/// the enum member's numeric value equals that fixed index.
	/// </summary>
	public void ShowBark(PlayerController.BarkType barkType)
	{
		// Computed once so every case indexes barkTimers with the enum's underlying integer.
		int rBarkType = (int)barkType;
		switch (barkType)
		{
			case PlayerController.BarkType.BARK_COMBAT_INIT:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.CombatBark();
				}
				break;
			case PlayerController.BarkType.BARK_DAMAGE_HIGH:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.DamageHigh();
				}
				break;
			case PlayerController.BarkType.BARK_DAMAGE_LOW:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.DamageLow();
				}
				break;
			case PlayerController.BarkType.BARK_END_FIGHT:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.EndFightNoHit();
				}
				break;
			case PlayerController.BarkType.BARK_END_FIGHT_LOWHP:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.EndFightLowHp();
				}
				break;
			case PlayerController.BarkType.BARK_HEALING:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.Healing();
				}
				break;
			case PlayerController.BarkType.BARK_IDLE:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.Idle();
				}
				break;
			case PlayerController.BarkType.BARK_ITEM_PICKUP:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.ItemPickup();
				}
				break;
			case PlayerController.BarkType.BARK_LEVEL_UP:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.LevelUp();
				}
				break;
			case PlayerController.BarkType.BARK_LOCATION_AGAIN:
				if (barkTimers[rBarkType] <= 0f)
				{
					LocationAgain();
				}
				break;
			case PlayerController.BarkType.BARK_LOCATION_NEW:
				if (barkTimers[rBarkType] <= 0f)
				{
					LocationNew();
				}
				break;
			case PlayerController.BarkType.BARK_LOCKED:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.Locked();
				}
				break;
			case PlayerController.BarkType.BARK_LOW_HP:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.LowHp();
				}
				break;
			case PlayerController.BarkType.BARK_LOW_SOULS:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.LowSouls();
				}
				break;
			case PlayerController.BarkType.BARK_PUPPET_DEAD:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.PuppetDead();
				}
				break;
			case PlayerController.BarkType.BARK_PUPPET_DEAD_ALL:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.PuppetDeadAll();
				}
				break;
			case PlayerController.BarkType.BARK_PUPPET_SWAP:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.PuppetSwap();
				}
				break;
			case PlayerController.BarkType.BARK_QUEST_COMPLETED:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.QuestCompleted();
				}
				break;
			case PlayerController.BarkType.BARK_SKILL_NEW:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.SkillNew();
				}
				break;
			case PlayerController.BarkType.BARK_SKILL_USE:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.SkillUse();
				}
				break;
			case PlayerController.BarkType.BARK_SKILL_USE_ULT:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.SkillUseUltimate();
				}
				break;
			case PlayerController.BarkType.BARK_SUBBOSS_DEAD:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.SubbossDead();
				}
				break;
			case PlayerController.BarkType.BARK_TRAP:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.Trap();
				}
				break;
			case PlayerController.BarkType.BARK_URN:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.Urn();
				}
				break;
			case PlayerController.BarkType.BARK_BRIDGE:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.Bridge();
				}
				break;
			case PlayerController.BarkType.BARK_WEAK_ENEMIES:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.WeakEnemiesSurrounded();
				}
				break;
			case PlayerController.BarkType.BARK_FLEE_AWAY:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.FleeAway();
				}
				break;
			case PlayerController.BarkType.BARK_MONSTER_NEW:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.NewMonster();
				}
				break;
			// Reaches Healing like BARK_HEALING does. Healing's cooldown lands in slot 7, whatever
			// slot this member's value reads.
			case PlayerController.BarkType.BARK_HEAL_ITEM:
				if (barkTimers[rBarkType] <= 0f)
				{
					this.Healing();
				}
				break;
		}
	}

	/// <summary>
	/// Empties every popup list when the player changes, static ones included. The handlers refill
	/// a list only when its Count is 0, so any leftover entries would otherwise keep the previous
	/// player's remarks in play. barkTimers and m_barkUsagePool are left as they are.
	/// </summary>
	private void OnActorChanged()
	{
		endFightNoHitPopups.Clear();
		endFightPuppetNoHitPopups.Clear();
		endFightLowHpPopups.Clear();
		endFightPuppetLowHpPopups.Clear();
		healingPopups.Clear();
		idlePopups.Clear();
		itemPickupPopups.Clear();
		levelUpPopups.Clear();
		locationAgainPopups.Clear();
		locationNewPopups.Clear();
		lockedPopups.Clear();
		lowHpPopups.Clear();
		lowSoulsPopups.Clear();
		puppetDeadPopups.Clear();
		puppetDeadAllPopups.Clear();
		questCompletedPopups.Clear();
		skillNewPopups.Clear();
		skillUseUltimatePopups.Clear();
		subbossDeadPopups.Clear();
		trapPopups.Clear();
		urnPopups.Clear();
		bridgePopups.Clear();
		weakEnemiesSurrPopups.Clear();
		runningAwayPopups.Clear();
		newMonsterPopups.Clear();
	}

	/// <summary>
	/// Returns an id from the current player's list in the given pool, or -1. It picks the id with
	/// the lowest count in m_barkUsagePool, taking the first such id in list order, then increments
	/// that count. If all counts were equal before the pick, it shuffles the list afterwards.
	/// Example: counts 2, 1, 2 select the middle id and make it 2. On the next call all three are
	/// 2, so the first id in list order is taken and the list is shuffled for later calls.
	/// </summary>
	private int PickBark(Dictionary<string, List<int>> pool)
	{
		string player_name = ScriptShadows.player_name();
		// A player with no key gets -1 at once, before any count is created or changed.
		if (!pool.ContainsKey(player_name))
		{
			return -1;
		}
		List<int> barks = pool[player_name];

		// Find the one we found the least often or shuffle to make a selection
		int selected = -1;
		// MaxValue as the starting minimum means any real count, even 0, wins the first
		// comparison, so a non-empty list always produces a selection.
		uint minPlayed = uint.MaxValue;
		uint maxPlayed = 0;
		// Every id is visited even after a zero count is found, because maxPlayed must cover the
		// whole list for the equal-count test below.
		foreach (int bark in barks)
		{
			// Ensure we have the bark set in our dictionary
			if(!m_barkUsagePool.ContainsKey(bark)) m_barkUsagePool[bark] = 0;

			// Check the lowest played time
			if (m_barkUsagePool[bark] < minPlayed)
			{
				minPlayed = m_barkUsagePool[bark];
				selected = bark;
			}

			// Check the highest played time (for shuffling)
			if (maxPlayed < m_barkUsagePool[bark])
			{
				maxPlayed = m_barkUsagePool[bark];
			}
		}

		// Check if we have the same playcount for everything. (shuffle action)
		if(minPlayed == maxPlayed)
		{
			// Runs after the choice is made, so it changes the order used by later calls, not this
			// one. For an empty list, minPlayed stays MaxValue and maxPlayed stays 0, so no
			// shuffle happens.
			barks.Shuffle();
		}

		// No bark :(
		if (selected < 0)
		{
			// Reached only when the player's list is empty; nothing is counted in that case.
			return -1;
		}

		// Remember we've played this bark
		m_barkUsagePool[selected]++;

		// The count for this id has already been incremented, so a second call with unchanged
		// state favours a different id.
		return selected;
	}

	/// <summary>
	/// Shows a combat-start bark through the counted pool. barkTimers[0] is set only when an id was
	/// found, so a player without a list never starts the cooldown.
	/// </summary>
	private void CombatBark()
	{
		// Rolled before PickBark, so a failed roll leaves usage counts and list order untouched.
		if (ScriptShadows.random(0, 100) <= this.combatInitChance)
		{
			int barkId = PickBark(CombatBarks);
			// A -1 from PickBark returns before the cooldown write, leaving slot 0 at 0.
			if (barkId < 0) return;
			// Uses the integer id directly with Game.player. The popup handlers further down
			// instead go through ScriptShadows.add_player_popup with string entries.
			Script.showBark(Game.player, barkId, 2f, false, false, VoiceoverManager.Priority.Low, null, false, true);
			// The int counter converts to float here. Update then counts it down in seconds.
			barkTimers[0] = this.combatInitCounter;
		}
	}

	/// <summary>
	/// Same flow as CombatBark with the DamageHigh pool, writing cooldown slot 4.
	/// </summary>
	private void DamageHigh()
	{
		if (ScriptShadows.random(0, 100) <= this.damageHighChance)
		{
			int barkId = PickBark(DamageHighBarks);
			if (barkId < 0) return;
			Script.showBark(Game.player, barkId, 2f, false, false, VoiceoverManager.Priority.Low, null, false, true);
			barkTimers[4] = this.damageHighCounter;
		}
	}

	/// <summary>
	/// Same flow as CombatBark with the DamageLow pool, writing cooldown slot 3.
	/// </summary>
	private void DamageLow()
	{
		if (ScriptShadows.random(0, 100) <= this.damageLowChance)
		{
			int barkId = PickBark(DamageLowBarks);
			if (barkId < 0) return;
			Script.showBark(Game.player, barkId, 2f, false, false, VoiceoverManager.Priority.Low, null, false, true);
			barkTimers[3] = this.damageLowCounter;
		}
	}

	/// <summary>
	/// After passing the chance roll, it shows either a companion's low-HP remark or the current
	/// player's own remark. If none of the seven named non-"spirit" characters is enabled, only the
	/// own-remark path is possible. Otherwise a second roll of 1 selects the companion path, and
	/// any other result falls to the own-remark path. Either path writes barkTimers[10] only when
	/// an entry was actually drawn.
	/// </summary>
	private void EndFightLowHp()
	{
		if (ScriptShadows.random(0, 100) <= this.endFightLowHpChance)
		{
			// Short-circuits on the first enabled name. An enabled "spirit" alone does not satisfy
			// it, so the else at the bottom handles that case.
			if (ScriptShadows.is_enabled_player("Kalig") || ScriptShadows.is_enabled_player("eria") || ScriptShadows.is_enabled_player("archer") || ScriptShadows.is_enabled_player("Zaar") || ScriptShadows.is_enabled_player("carissa") || ScriptShadows.is_enabled_player("darius") || ScriptShadows.is_enabled_player("falon"))
			{
				// Branch split between companion remarks and own remarks.
				if (ScriptShadows.random(1, 3) == 1)
				{
					//spirit's comments 16506-16508
					if (ScriptShadows.is_player("spirit"))
					{
						// The "spirit" branch handles puppet values 1 to 7. Each value fills the
						// companion list only if that character is enabled, so a roll naming a
						// disabled character adds nothing.
						puppet = ScriptShadows.random(1, 8);
						if (puppet == 1)
						{
							if (ScriptShadows.is_enabled_player("Kalig"))
							{
								KaligOthersLowHp();
							}
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("eria"))
							{
								EviaOthersLowHp();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("archer"))
							{
								JaskerOthersLowHp();
							}
						}
						else if (puppet == 4)
						{
							if (ScriptShadows.is_enabled_player("Zaar"))
							{
								ZaarOthersLowHp();
							}
						}
						else if (puppet == 5)
						{
							if (ScriptShadows.is_enabled_player("carissa"))
							{
								CarissaOthersLowHp();
							}
						}
						else if (puppet == 6)
						{
							if (ScriptShadows.is_enabled_player("darius"))
							{
								DariusOthersLowHp();
							}
						}
						else if (puppet == 7)
						{
							if (ScriptShadows.is_enabled_player("falon"))
							{
								FalonOthersLowHp();
							}
						}
					}
					else if (ScriptShadows.is_player("Kalig"))
					{
						// The "Kalig", "eria" and "archer" branches roll into a five-way table
						// that never names those three characters. Value 1 picks
						// DevourerOthersLowHp without any enabled check, unlike the other values.
						puppet = ScriptShadows.random(1, 6);
						if (puppet == 1)
						{
							DevourerOthersLowHp();
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("Zaar"))
							{
								ZaarOthersLowHp();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("carissa"))
							{
								CarissaOthersLowHp();
							}
						}
						else if (puppet == 4)
						{
							if (ScriptShadows.is_enabled_player("darius"))
							{
								DariusOthersLowHp();
							}
						}
						else if (puppet == 5)
						{
							if (ScriptShadows.is_enabled_player("falon"))
							{
								FalonOthersLowHp();
							}
						}
					}
					else if (ScriptShadows.is_player("eria"))
					{
						puppet = ScriptShadows.random(1, 6);
						if (puppet == 1)
						{
							DevourerOthersLowHp();
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("Zaar"))
							{
								ZaarOthersLowHp();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("carissa"))
							{
								CarissaOthersLowHp();
							}
						}
						else if (puppet == 4)
						{
							if (ScriptShadows.is_enabled_player("darius"))
							{
								DariusOthersLowHp();
							}
						}
						else if (puppet == 5)
						{
							if (ScriptShadows.is_enabled_player("falon"))
							{
								FalonOthersLowHp();
							}
						}
					}
					else if (ScriptShadows.is_player("archer"))
					{
						puppet = ScriptShadows.random(1, 6);
						if (puppet == 1)
						{
							DevourerOthersLowHp();
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("Zaar"))
							{
								ZaarOthersLowHp();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("carissa"))
							{
								CarissaOthersLowHp();
							}
						}
						else if (puppet == 4)
						{
							if (ScriptShadows.is_enabled_player("darius"))
							{
								DariusOthersLowHp();
							}
						}
						else if (puppet == 5)
						{
							if (ScriptShadows.is_enabled_player("falon"))
							{
								FalonOthersLowHp();
							}
						}
					}
					else if (ScriptShadows.is_player("Zaar"))
					{
						// For "Zaar" the Devourer helper sits at value 4 and for "carissa" at 5.
						// In both, it is the only value without an is_enabled_player test.
						puppet = ScriptShadows.random(1, 8);
						if (puppet == 1)
						{
							if (ScriptShadows.is_enabled_player("Kalig"))
							{
								KaligOthersLowHp();
							}
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("eria"))
							{
								EviaOthersLowHp();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("archer"))
							{
								JaskerOthersLowHp();
							}
						}
						else if (puppet == 4)
						{
							DevourerOthersLowHp();
						}
						else if (puppet == 5)
						{
							if (ScriptShadows.is_enabled_player("carissa"))
							{
								CarissaOthersLowHp();
							}
						}
						else if (puppet == 6)
						{
							if (ScriptShadows.is_enabled_player("darius"))
							{
								DariusOthersLowHp();
							}
						}
						else if (puppet == 7)
						{
							if (ScriptShadows.is_enabled_player("falon"))
							{
								FalonOthersLowHp();
							}
						}
					}
					else if (ScriptShadows.is_player("carissa"))
					{
						puppet = ScriptShadows.random(1, 8);
						if (puppet == 1)
						{
							if (ScriptShadows.is_enabled_player("Kalig"))
							{
								KaligOthersLowHp();
							}
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("eria"))
							{
								EviaOthersLowHp();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("archer"))
							{
								JaskerOthersLowHp();
							}
						}
						else if (puppet == 4)
						{
							if (ScriptShadows.is_enabled_player("Zaar"))
							{
								ZaarOthersLowHp();
							}
						}
						else if (puppet == 5)
						{
							DevourerOthersLowHp();
						}
						else if (puppet == 6)
						{
							if (ScriptShadows.is_enabled_player("darius"))
							{
								DariusOthersLowHp();
							}
						}
						else if (puppet == 7)
						{
							if (ScriptShadows.is_enabled_player("falon"))
							{
								FalonOthersLowHp();
							}
						}
					}

					//darius comments 16518-16520
					if (ScriptShadows.is_player("darius"))
					{
						// Starts a separate if rather than another else if. That is harmless
						// because is_player can match only one name, and it rolls a six-way table
						// with the Devourer helper at value 6.
						puppet = ScriptShadows.random(1, 7);
						if (puppet == 1)
						{
							if (ScriptShadows.is_enabled_player("Kalig"))
							{
								KaligOthersLowHp();
							}
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("eria"))
							{
								EviaOthersLowHp();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("archer"))
							{
								JaskerOthersLowHp();
							}
						}
						else if (puppet == 4)
						{
							if (ScriptShadows.is_enabled_player("Zaar"))
							{
								ZaarOthersLowHp();
							}
						}
						else if (puppet == 5)
						{
							if (ScriptShadows.is_enabled_player("carissa"))
							{
								CarissaOthersLowHp();
							}
						}
						else if (puppet == 6)
						{
							DevourerOthersLowHp();
						}
					}

					//falon comments 16521-16523
					if (ScriptShadows.is_player("falon"))
					{
						puppet = ScriptShadows.random(1, 7);
						if (puppet == 1)
						{
							if (ScriptShadows.is_enabled_player("Kalig"))
							{
								KaligOthersLowHp();
							}
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("eria"))
							{
								EviaOthersLowHp();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("archer"))
							{
								JaskerOthersLowHp();
							}
						}
						else if (puppet == 4)
						{
							if (ScriptShadows.is_enabled_player("Zaar"))
							{
								ZaarOthersLowHp();
							}
						}
						else if (puppet == 5)
						{
							if (ScriptShadows.is_enabled_player("carissa"))
							{
								CarissaOthersLowHp();
							}
						}
						else if (puppet == 6)
						{
							DevourerOthersLowHp();
						}
					}
					// If every roll above added nothing and the list was already empty, no popup
					// is shown and the cooldown stays unset. A list still holding entries from an
					// earlier fill is drawn from even when this call's roll added nothing.
					if (endFightPuppetLowHpPopups.Count != 0)
					{
						// The upper bound is the list's Count, so the index always lands inside
						// the list after any earlier RemoveAt calls have shortened it.
						int rand = ScriptShadows.random(0, endFightPuppetLowHpPopups.Count);
						ScriptShadows.add_player_popup(endFightPuppetLowHpPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
						// Removing the drawn entry means each remark in a fill appears once before
						// the helper can refill the list.
						endFightPuppetLowHpPopups.RemoveAt(rand);
						// Shares slot 10 with the own-remark path, so either kind of remark blocks
						// both for endFightLowHpCounter seconds.
						barkTimers[10] = this.endFightLowHpCounter;
					}
				}
				else
				{
					//spirit
					if (ScriptShadows.is_player("spirit") && this.endFightLowHpPopups.Count == 0)
					{
						// The Count == 0 test in each condition stops a later block from appending
						// a second set. It also means leftover entries from a previous player stay
						// in use unless OnActorChanged has cleared the list.
						endFightLowHpPopups.Add("#16406");
						endFightLowHpPopups.Add("#16407");
						endFightLowHpPopups.Add("#16408");
					}

					//Kalig
					if (ScriptShadows.is_player("Kalig") && this.endFightLowHpPopups.Count == 0)
					{
						endFightLowHpPopups.Add("#16409");
						endFightLowHpPopups.Add("#16410");
						endFightLowHpPopups.Add("#16411");
					}

					//Eria
					if (ScriptShadows.is_player("eria") && this.endFightLowHpPopups.Count == 0)
					{
						endFightLowHpPopups.Add("#16412");
						endFightLowHpPopups.Add("#16413");
						endFightLowHpPopups.Add("#16414");
					}

					//Jasker
					if (ScriptShadows.is_player("archer") && this.endFightLowHpPopups.Count == 0)
					{
						endFightLowHpPopups.Add("#16415");
						endFightLowHpPopups.Add("#16416");
						endFightLowHpPopups.Add("#16417");
					}

					//Zaar
					if (ScriptShadows.is_player("Zaar") && this.endFightLowHpPopups.Count == 0)
					{
						endFightLowHpPopups.Add("#16400");
						endFightLowHpPopups.Add("#16401");
						endFightLowHpPopups.Add("#16402");
					}

					//carissa
					if (ScriptShadows.is_player("carissa") && this.endFightLowHpPopups.Count == 0)
					{
						endFightLowHpPopups.Add("#16403");
						endFightLowHpPopups.Add("#16404");
						endFightLowHpPopups.Add("#16405");
					}

					//darius
					if (ScriptShadows.is_player("darius") && this.endFightLowHpPopups.Count == 0)
					{
						endFightLowHpPopups.Add("#16418");
						endFightLowHpPopups.Add("#16419");
						endFightLowHpPopups.Add("#16420");
					}

					//falon
					if (ScriptShadows.is_player("falon") && this.endFightLowHpPopups.Count == 0)
					{
						endFightLowHpPopups.Add("#16421");
						endFightLowHpPopups.Add("#16422");
						endFightLowHpPopups.Add("#16423");
					}

					// Same draw-remove-cooldown step as the companion path, but applied to the
					// own-remark list.
					if (endFightLowHpPopups.Count != 0)
					{
						int rand = ScriptShadows.random(0, endFightLowHpPopups.Count);
						ScriptShadows.add_player_popup(endFightLowHpPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
						endFightLowHpPopups.RemoveAt(rand);
						barkTimers[10] = this.endFightLowHpCounter;
					}
				}
			}
			else
			{
				//spirit
				if (ScriptShadows.is_player("spirit") && this.endFightLowHpPopups.Count == 0)
				{
					// Reached when no named companion is enabled. It uses the same per-player
					// own-remark sets as the inner else branch, one set per name.
					endFightLowHpPopups.Add("#16406");
					endFightLowHpPopups.Add("#16407");
					endFightLowHpPopups.Add("#16408");
				}

				//Kalig
				if (ScriptShadows.is_player("Kalig") && this.endFightLowHpPopups.Count == 0)
				{
					endFightLowHpPopups.Add("#16409");
					endFightLowHpPopups.Add("#16410");
					endFightLowHpPopups.Add("#16411");
				}

				//Eria
				if (ScriptShadows.is_player("eria") && this.endFightLowHpPopups.Count == 0)
				{
					endFightLowHpPopups.Add("#16412");
					endFightLowHpPopups.Add("#16413");
					endFightLowHpPopups.Add("#16414");
				}

				//Jasker
				if (ScriptShadows.is_player("archer") && this.endFightLowHpPopups.Count == 0)
				{
					endFightLowHpPopups.Add("#16415");
					endFightLowHpPopups.Add("#16416");
					endFightLowHpPopups.Add("#16417");
				}

				//Zaar
				if (ScriptShadows.is_player("Zaar") && this.endFightLowHpPopups.Count == 0)
				{
					endFightLowHpPopups.Add("#16400");
					endFightLowHpPopups.Add("#16401");
					endFightLowHpPopups.Add("#16402");
				}

				//carissa
				if (ScriptShadows.is_player("carissa") && this.endFightLowHpPopups.Count == 0)
				{
					endFightLowHpPopups.Add("#16403");
					endFightLowHpPopups.Add("#16404");
					endFightLowHpPopups.Add("#16405");
				}

				//darius
				if (ScriptShadows.is_player("darius") && this.endFightLowHpPopups.Count == 0)
				{
					endFightLowHpPopups.Add("#16418");
					endFightLowHpPopups.Add("#16419");
					endFightLowHpPopups.Add("#16420");
				}

				//falon
				if (ScriptShadows.is_player("falon") && this.endFightLowHpPopups.Count == 0)
				{
					endFightLowHpPopups.Add("#16421");
					endFightLowHpPopups.Add("#16422");
					endFightLowHpPopups.Add("#16423");
				}

				// Skipped only when the current name matched none of the blocks above and the list
				// was empty.
				if (endFightLowHpPopups.Count != 0)
				{
					int rand = ScriptShadows.random(0, endFightLowHpPopups.Count);
					ScriptShadows.add_player_popup(endFightLowHpPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
					endFightLowHpPopups.RemoveAt(rand);
					barkTimers[10] = this.endFightLowHpCounter;
				}
			}
		}
	}

	/// <summary>
	/// Mirrors EndFightLowHp with the no-hit lists and the *OthersNoHit helpers. It uses the same
	/// enabled-companion test, the same second roll and the same per-player roll tables, and writes
	/// cooldown slot 9 instead of 10.
	/// </summary>
	private void EndFightNoHit()
	{
		if (ScriptShadows.random(0, 100) <= this.endFightNoHitChance)
		{
			// Identical gate to EndFightLowHp. With no named companion enabled, only the
			// own-remark path further down is taken.
			if (ScriptShadows.is_enabled_player("Kalig") || ScriptShadows.is_enabled_player("eria") || ScriptShadows.is_enabled_player("archer") || ScriptShadows.is_enabled_player("Zaar") || ScriptShadows.is_enabled_player("carissa") || ScriptShadows.is_enabled_player("darius") || ScriptShadows.is_enabled_player("falon"))
			{
				// Roll that selects the companion path here; any other result uses the player's
				// own no-hit remarks.
				if (ScriptShadows.random(1, 3) == 1)
				{
					//spirit's comments 16306-16308
					if (ScriptShadows.is_player("spirit"))
					{
						// Values 1 to 7 each name one companion, and each is checked with
						// is_enabled_player before its helper runs.
						puppet = ScriptShadows.random(1, 8);
						if (puppet == 1)
						{
							if (ScriptShadows.is_enabled_player("Kalig"))
							{
								KaligOthersNoHit();
							}
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("eria"))
							{
								EviaOthersNoHit();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("archer"))
							{
								JaskerOthersNoHit();
							}
						}
						else if (puppet == 4)
						{
							if (ScriptShadows.is_enabled_player("Zaar"))
							{
								ZaarOthersNoHit();
							}
						}
						else if (puppet == 5)
						{
							if (ScriptShadows.is_enabled_player("carissa"))
							{
								CarissaOthersNoHit();
							}
						}
						else if (puppet == 6)
						{
							if (ScriptShadows.is_enabled_player("darius"))
							{
								DariusOthersNoHit();
							}
						}
						else if (puppet == 7)
						{
							if (ScriptShadows.is_enabled_player("falon"))
							{
								FalonOthersNoHit();
							}
						}
					}
					else if (ScriptShadows.is_player("Kalig"))
					{
						// Five-way table without "Kalig", "eria" or "archer". Value 1 fills the
						// Devourer set unconditionally.
						puppet = ScriptShadows.random(1, 6);
						if (puppet == 1)
						{
							DevourerOthersNoHit();
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("Zaar"))
							{
								ZaarOthersNoHit();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("carissa"))
							{
								CarissaOthersNoHit();
							}
						}
						else if (puppet == 4)
						{
							if (ScriptShadows.is_enabled_player("darius"))
							{
								DariusOthersNoHit();
							}
						}
						else if (puppet == 5)
						{
							if (ScriptShadows.is_enabled_player("falon"))
							{
								FalonOthersNoHit();
							}
						}
					}
					else if (ScriptShadows.is_player("eria"))
					{
						puppet = ScriptShadows.random(1, 6);
						if (puppet == 1)
						{
							DevourerOthersNoHit();
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("Zaar"))
							{
								ZaarOthersNoHit();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("carissa"))
							{
								CarissaOthersNoHit();
							}
						}
						else if (puppet == 4)
						{
							if (ScriptShadows.is_enabled_player("darius"))
							{
								DariusOthersNoHit();
							}
						}
						else if (puppet == 5)
						{
							if (ScriptShadows.is_enabled_player("falon"))
							{
								FalonOthersNoHit();
							}
						}
					}
					else if (ScriptShadows.is_player("archer"))
					{
						puppet = ScriptShadows.random(1, 6);
						if (puppet == 1)
						{
							DevourerOthersNoHit();
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("Zaar"))
							{
								ZaarOthersNoHit();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("carissa"))
							{
								CarissaOthersNoHit();
							}
						}
						else if (puppet == 4)
						{
							if (ScriptShadows.is_enabled_player("darius"))
							{
								DariusOthersNoHit();
							}
						}
						else if (puppet == 5)
						{
							if (ScriptShadows.is_enabled_player("falon"))
							{
								FalonOthersNoHit();
							}
						}
					}
					else if (ScriptShadows.is_player("Zaar"))
					{
						puppet = ScriptShadows.random(1, 8);
						if (puppet == 1)
						{
							if (ScriptShadows.is_enabled_player("Kalig"))
							{
								KaligOthersNoHit();
							}
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("eria"))
							{
								EviaOthersNoHit();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("archer"))
							{
								JaskerOthersNoHit();
							}
						}
						else if (puppet == 4)
						{
							DevourerOthersNoHit();
						}
						else if (puppet == 5)
						{
							if (ScriptShadows.is_enabled_player("carissa"))
							{
								CarissaOthersNoHit();
							}
						}
						else if (puppet == 6)
						{
							if (ScriptShadows.is_enabled_player("darius"))
							{
								DariusOthersNoHit();
							}
						}
						else if (puppet == 7)
						{
							if (ScriptShadows.is_enabled_player("falon"))
							{
								FalonOthersNoHit();
							}
						}
					}
					else if (ScriptShadows.is_player("carissa"))
					{
						puppet = ScriptShadows.random(1, 8);
						if (puppet == 1)
						{
							if (ScriptShadows.is_enabled_player("Kalig"))
							{
								KaligOthersNoHit();
							}
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("eria"))
							{
								EviaOthersNoHit();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("archer"))
							{
								JaskerOthersNoHit();
							}
						}
						else if (puppet == 4)
						{
							if (ScriptShadows.is_enabled_player("Zaar"))
							{
								ZaarOthersNoHit();
							}
						}
						else if (puppet == 5)
						{
							DevourerOthersNoHit();
						}
						else if (puppet == 6)
						{
							if (ScriptShadows.is_enabled_player("darius"))
							{
								DariusOthersNoHit();
							}
						}
						else if (puppet == 7)
						{
							if (ScriptShadows.is_enabled_player("falon"))
							{
								FalonOthersNoHit();
							}
						}
					}

					//darius comments 16318-16320
					if (ScriptShadows.is_player("darius"))
					{
						puppet = ScriptShadows.random(1, 7);
						if (puppet == 1)
						{
							if (ScriptShadows.is_enabled_player("Kalig"))
							{
								KaligOthersNoHit();
							}
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("eria"))
							{
								EviaOthersNoHit();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("archer"))
							{
								JaskerOthersNoHit();
							}
						}
						else if (puppet == 4)
						{
							if (ScriptShadows.is_enabled_player("Zaar"))
							{
								ZaarOthersNoHit();
							}
						}
						else if (puppet == 5)
						{
							if (ScriptShadows.is_enabled_player("carissa"))
							{
								CarissaOthersNoHit();
							}
						}
						else if (puppet == 6)
						{
							DevourerOthersNoHit();
						}
					}

					//falon comments 16321-16323
					if (ScriptShadows.is_player("falon"))
					{
						puppet = ScriptShadows.random(1, 7);
						if (puppet == 1)
						{
							if (ScriptShadows.is_enabled_player("Kalig"))
							{
								KaligOthersNoHit();
							}
						}
						else if (puppet == 2)
						{
							if (ScriptShadows.is_enabled_player("eria"))
							{
								EviaOthersNoHit();
							}
						}
						else if (puppet == 3)
						{
							if (ScriptShadows.is_enabled_player("archer"))
							{
								JaskerOthersNoHit();
							}
						}
						else if (puppet == 4)
						{
							if (ScriptShadows.is_enabled_player("Zaar"))
							{
								ZaarOthersNoHit();
							}
						}
						else if (puppet == 5)
						{
							if (ScriptShadows.is_enabled_player("carissa"))
							{
								CarissaOthersNoHit();
							}
						}
						else if (puppet == 6)
						{
							DevourerOthersNoHit();
						}
					}
					// Draws from whatever the companion list holds, including entries left from an
					// earlier call if this call's roll added none.
					if (endFightPuppetNoHitPopups.Count != 0)
					{
						int rand = ScriptShadows.random(0, endFightPuppetNoHitPopups.Count);
						ScriptShadows.add_player_popup(endFightPuppetNoHitPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
						endFightPuppetNoHitPopups.RemoveAt(rand);
						// Slot 9 is shared by both no-hit paths.
						barkTimers[9] = this.endFightNoHitCounter;
					}
				}
				else
				{
					//spirit
					if (ScriptShadows.is_player("spirit") && this.endFightNoHitPopups.Count == 0)
					{
						endFightNoHitPopups.Add("#16206");
						endFightNoHitPopups.Add("#16207");
						endFightNoHitPopups.Add("#16208");
					}

					//Kalig
					if (ScriptShadows.is_player("Kalig") && this.endFightNoHitPopups.Count == 0)
					{
						endFightNoHitPopups.Add("#16209");
						endFightNoHitPopups.Add("#16210");
						endFightNoHitPopups.Add("#16211");
					}

					//Eria
					if (ScriptShadows.is_player("eria") && this.endFightNoHitPopups.Count == 0)
					{
						endFightNoHitPopups.Add("#16212");
						endFightNoHitPopups.Add("#16213");
						endFightNoHitPopups.Add("#16214");
					}

					//Jasker
					if (ScriptShadows.is_player("archer") && this.endFightNoHitPopups.Count == 0)
					{
						endFightNoHitPopups.Add("#16215");
						endFightNoHitPopups.Add("#16216");
						endFightNoHitPopups.Add("#16217");
					}

					//Zaar
					if (ScriptShadows.is_player("Zaar") && this.endFightNoHitPopups.Count == 0)
					{
						endFightNoHitPopups.Add("#16200");
						endFightNoHitPopups.Add("#16201");
						endFightNoHitPopups.Add("#16202");
					}

					//carissa
					if (ScriptShadows.is_player("carissa") && this.endFightNoHitPopups.Count == 0)
					{
						endFightNoHitPopups.Add("#16203");
						endFightNoHitPopups.Add("#16204");
						endFightNoHitPopups.Add("#16205");
					}

					//darius
					if (ScriptShadows.is_player("darius") && this.endFightNoHitPopups.Count == 0)
					{
						endFightNoHitPopups.Add("#16218");
						endFightNoHitPopups.Add("#16219");
						endFightNoHitPopups.Add("#16220");
					}

					//falon
					if (ScriptShadows.is_player("falon") && this.endFightNoHitPopups.Count == 0)
					{
						endFightNoHitPopups.Add("#16221");
						endFightNoHitPopups.Add("#16222");
						endFightNoHitPopups.Add("#16223");
					}

					// Own-remark draw inside the companion-capable branch.
					if (endFightNoHitPopups.Count != 0)
					{
						int rand = ScriptShadows.random(0, endFightNoHitPopups.Count);
						ScriptShadows.add_player_popup(endFightNoHitPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
						endFightNoHitPopups.RemoveAt(rand);
						barkTimers[9] = this.endFightNoHitCounter;
					}
				}
			}
			else
			{
				//spirit
				if (ScriptShadows.is_player("spirit") && this.endFightNoHitPopups.Count == 0)
				{
					endFightNoHitPopups.Add("#16206");
					endFightNoHitPopups.Add("#16207");
					endFightNoHitPopups.Add("#16208");
				}

				//Kalig
				if (ScriptShadows.is_player("Kalig") && this.endFightNoHitPopups.Count == 0)
				{
					endFightNoHitPopups.Add("#16209");
					endFightNoHitPopups.Add("#16210");
					endFightNoHitPopups.Add("#16211");
				}

				//Eria
				if (ScriptShadows.is_player("eria") && this.endFightNoHitPopups.Count == 0)
				{
					endFightNoHitPopups.Add("#16212");
					endFightNoHitPopups.Add("#16213");
					endFightNoHitPopups.Add("#16214");
				}

				//Jasker
				if (ScriptShadows.is_player("archer") && this.endFightNoHitPopups.Count == 0)
				{
					endFightNoHitPopups.Add("#16215");
					endFightNoHitPopups.Add("#16216");
					endFightNoHitPopups.Add("#16217");
				}

				//Zaar
				if (ScriptShadows.is_player("Zaar") && this.endFightNoHitPopups.Count == 0)
				{
					endFightNoHitPopups.Add("#16200");
					endFightNoHitPopups.Add("#16201");
					endFightNoHitPopups.Add("#16202");
				}

				//carissa
				if (ScriptShadows.is_player("carissa") && this.endFightNoHitPopups.Count == 0)
				{
					endFightNoHitPopups.Add("#16203");
					endFightNoHitPopups.Add("#16204");
					endFightNoHitPopups.Add("#16205");
				}

				//darius
				if (ScriptShadows.is_player("darius") && this.endFightNoHitPopups.Count == 0)
				{
					endFightNoHitPopups.Add("#16218");
					endFightNoHitPopups.Add("#16219");
					endFightNoHitPopups.Add("#16220");
				}

				//falon
				if (ScriptShadows.is_player("falon") && this.endFightNoHitPopups.Count == 0)
				{
					endFightNoHitPopups.Add("#16221");
					endFightNoHitPopups.Add("#16222");
					endFightNoHitPopups.Add("#16223");
				}

				// Own-remark draw for the case where no named companion is enabled.
				if (endFightNoHitPopups.Count != 0)
				{
					int rand = ScriptShadows.random(0, endFightNoHitPopups.Count);
					ScriptShadows.add_player_popup(endFightNoHitPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
					endFightNoHitPopups.RemoveAt(rand);
					barkTimers[9] = this.endFightNoHitCounter;
				}
			}
		}
	}

	/// <summary>
	/// Each of these helpers adds its three fixed entries only when endFightPuppetLowHpPopups is
	/// empty. So, after the list empties, only the first helper reached decides the next set, and
	/// calling a second helper before the draw adds nothing.
	/// </summary>
	void DevourerOthersLowHp()
	{
		if (endFightPuppetLowHpPopups.Count == 0)
		{
			endFightPuppetLowHpPopups.Add("#16506");
			endFightPuppetLowHpPopups.Add("#16507");
			endFightPuppetLowHpPopups.Add("#16508");
		}
	}

	/// <summary>
	/// Reached only after is_enabled_player("Kalig") has passed in its caller.
	/// </summary>
	void KaligOthersLowHp()
	{
		if (endFightPuppetLowHpPopups.Count == 0)
		{
			endFightPuppetLowHpPopups.Add("#16509");
			endFightPuppetLowHpPopups.Add("#16510");
			endFightPuppetLowHpPopups.Add("#16511");
		}
	}

	void EviaOthersLowHp()
	{
		if (endFightPuppetLowHpPopups.Count == 0)
		{
			endFightPuppetLowHpPopups.Add("#16512");
			endFightPuppetLowHpPopups.Add("#16513");
			endFightPuppetLowHpPopups.Add("#16514");
		}
	}

	void JaskerOthersLowHp()
	{
		if (endFightPuppetLowHpPopups.Count == 0)
		{
			endFightPuppetLowHpPopups.Add("#16515");
			endFightPuppetLowHpPopups.Add("#16516");
			endFightPuppetLowHpPopups.Add("#16517");
		}
	}

	/// <summary>
	/// Same empty-list guard as the other helpers. Only one set can occupy the list at a time.
	/// </summary>
	void ZaarOthersLowHp()
	{
		if (endFightPuppetLowHpPopups.Count == 0)
		{
			endFightPuppetLowHpPopups.Add("#16500");
			endFightPuppetLowHpPopups.Add("#16501");
			endFightPuppetLowHpPopups.Add("#16502");
		}
	}

	void CarissaOthersLowHp()
	{
		if (endFightPuppetLowHpPopups.Count == 0)
		{
			endFightPuppetLowHpPopups.Add("#16503");
			endFightPuppetLowHpPopups.Add("#16504");
			endFightPuppetLowHpPopups.Add("#16505");
		}
	}

	void DariusOthersLowHp()
	{
		if (endFightPuppetLowHpPopups.Count == 0)
		{
			endFightPuppetLowHpPopups.Add("#16518");
			endFightPuppetLowHpPopups.Add("#16519");
			endFightPuppetLowHpPopups.Add("#16520");
		}
	}

	void FalonOthersLowHp()
	{
		if (endFightPuppetLowHpPopups.Count == 0)
		{
			endFightPuppetLowHpPopups.Add("#16521");
			endFightPuppetLowHpPopups.Add("#16522");
			endFightPuppetLowHpPopups.Add("#16523");
		}
	}

	/// <summary>
	/// No-hit counterpart of DevourerOthersLowHp. Its callers invoke it without any
	/// is_enabled_player check.
	/// </summary>
	void DevourerOthersNoHit()
	{
		if (endFightPuppetNoHitPopups.Count == 0)
		{
			endFightPuppetNoHitPopups.Add("#16306");
			endFightPuppetNoHitPopups.Add("#16307");
			endFightPuppetNoHitPopups.Add("#16308");
		}
	}

	/// <summary>
	/// Fills the shared companion no-hit list with this set only when the list is empty, leaving
	/// any remaining entries from another set in place.
	/// </summary>
	void KaligOthersNoHit()
	{
		if (endFightPuppetNoHitPopups.Count == 0)
		{
			endFightPuppetNoHitPopups.Add("#16309");
			endFightPuppetNoHitPopups.Add("#16310");
			endFightPuppetNoHitPopups.Add("#16311");
		}
	}

	void EviaOthersNoHit()
	{
		if (endFightPuppetNoHitPopups.Count == 0)
		{
			endFightPuppetNoHitPopups.Add("#16312");
			endFightPuppetNoHitPopups.Add("#16313");
			endFightPuppetNoHitPopups.Add("#16314");
		}
	}

	void JaskerOthersNoHit()
	{
		if (endFightPuppetNoHitPopups.Count == 0)
		{
			endFightPuppetNoHitPopups.Add("#16315");
			endFightPuppetNoHitPopups.Add("#16316");
			endFightPuppetNoHitPopups.Add("#16317");
		}
	}

	void ZaarOthersNoHit()
	{
		if (endFightPuppetNoHitPopups.Count == 0)
		{
			endFightPuppetNoHitPopups.Add("#16300");
			endFightPuppetNoHitPopups.Add("#16301");
			endFightPuppetNoHitPopups.Add("#16302");
		}
	}

	void CarissaOthersNoHit()
	{
		if (endFightPuppetNoHitPopups.Count == 0)
		{
			endFightPuppetNoHitPopups.Add("#16303");
			endFightPuppetNoHitPopups.Add("#16304");
			endFightPuppetNoHitPopups.Add("#16305");
		}
	}

	void DariusOthersNoHit()
	{
		if (endFightPuppetNoHitPopups.Count == 0)
		{
			endFightPuppetNoHitPopups.Add("#16318");
			endFightPuppetNoHitPopups.Add("#16319");
			endFightPuppetNoHitPopups.Add("#16320");
		}
	}

	void FalonOthersNoHit()
	{
		if (endFightPuppetNoHitPopups.Count == 0)
		{
			endFightPuppetNoHitPopups.Add("#16321");
			endFightPuppetNoHitPopups.Add("#16322");
			endFightPuppetNoHitPopups.Add("#16323");
		}
	}

	/// <summary>
	/// Healing popup for the current player. It has branches for the seven named non-"spirit"
	/// characters, so with "spirit" the list is never refilled and the draw below finds it empty
	/// unless entries remain. ShowBark reaches it for event 7 and event 28 alike.
	/// </summary>
	private void Healing()
	{
		if (ScriptShadows.random(0, 100) <= this.healingChance)
		{
			// The else-if chain matches at most one name, so at most one set is added per call.
			if (ScriptShadows.is_player("Kalig"))
			{
				if (healingPopups.Count == 0)
				{
					healingPopups.Add("#16006");
					healingPopups.Add("#16007");
					healingPopups.Add("#16008");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (healingPopups.Count == 0)
				{
					healingPopups.Add("#16009");
					healingPopups.Add("#16010");
					healingPopups.Add("#16011");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (healingPopups.Count == 0)
				{
					healingPopups.Add("#16012");
					healingPopups.Add("#16013");
					healingPopups.Add("#16014");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (healingPopups.Count == 0)
				{
					healingPopups.Add("#16000");
					healingPopups.Add("#16001");
					healingPopups.Add("#16002");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (healingPopups.Count == 0)
				{
					healingPopups.Add("#16003");
					healingPopups.Add("#16004");
					healingPopups.Add("#16005");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (healingPopups.Count == 0)
				{
					healingPopups.Add("#16015");
					healingPopups.Add("#16016");
					healingPopups.Add("#16017");
				}
			}
			else if (ScriptShadows.is_player("falon") && healingPopups.Count == 0)
			{
				healingPopups.Add("#16018");
				healingPopups.Add("#16019");
				healingPopups.Add("#16020");
			}

			// The Count test makes the non-matching case, or an empty list, a silent no-op that
			// writes no cooldown.
			if (healingPopups.Count != 0)
			{
				// The range ends at the current Count, so after two draws from a three-entry set
				// only one index remains.
				int rand = ScriptShadows.random(0, healingPopups.Count);
				ScriptShadows.add_player_popup(healingPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				// Removal drives the refill cycle: once all three entries are used, the next call
				// sees Count 0 and re-adds them.
				healingPopups.RemoveAt(rand);
				// Written only after a popup is shown, so a failed roll or empty list never blocks
				// the next request.
				barkTimers[7] = this.healingCounter;
			}
		}
	}

	/// <summary>
	/// Idle remark. It covers all eight names, including "spirit", and writes cooldown slot 26.
	/// </summary>
	private void Idle()
	{
		if (ScriptShadows.random(0, 100) <= this.idleChance)
		{
			if (ScriptShadows.is_player("spirit"))
			{
				if (idlePopups.Count == 0)
				{
					idlePopups.Add("#18406");
					idlePopups.Add("#18407");
					idlePopups.Add("#18408");
				}
			}
			else if (ScriptShadows.is_player("Kalig"))
			{
				if (idlePopups.Count == 0)
				{
					idlePopups.Add("#18409");
					idlePopups.Add("#18410");
					idlePopups.Add("#18411");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (idlePopups.Count == 0)
				{
					idlePopups.Add("#18412");
					idlePopups.Add("#18413");
					idlePopups.Add("#18414");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (idlePopups.Count == 0)
				{
					idlePopups.Add("#18415");
					idlePopups.Add("#18416");
					idlePopups.Add("#18417");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (idlePopups.Count == 0)
				{
					idlePopups.Add("#18400");
					idlePopups.Add("#18401");
					idlePopups.Add("#18402");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (idlePopups.Count == 0)
				{
					idlePopups.Add("#18403");
					idlePopups.Add("#18404");
					idlePopups.Add("#18405");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (idlePopups.Count == 0)
				{
					idlePopups.Add("#18418");
					idlePopups.Add("#18419");
					idlePopups.Add("#18420");
				}
			}
			else if (ScriptShadows.is_player("falon") && idlePopups.Count == 0)
			{
				idlePopups.Add("#18421");
				idlePopups.Add("#18422");
				idlePopups.Add("#18423");
			}
			// Shared draw step. Nothing is shown unless one of the branches above filled the list
			// or entries remain from before.
			if (idlePopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, idlePopups.Count);
				ScriptShadows.add_player_popup(idlePopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				idlePopups.RemoveAt(rand);
				// Idle uses its own slot 26, independent of the combat-related slots.
				barkTimers[26] = this.idleCounter;
			}
		}
	}

	/// <summary>
	/// Item pickup remark for the seven named non-"spirit" characters. It shares the
	/// refill-when-empty, draw and remove pattern and writes cooldown slot 20.
	/// </summary>
	private void ItemPickup()
	{
		if (ScriptShadows.random(0, 100) <= this.itemPickupChance)
		{
			if (ScriptShadows.is_player("Kalig"))
			{
				if (itemPickupPopups.Count == 0)
				{
					itemPickupPopups.Add("#17706");
					itemPickupPopups.Add("#17707");
					itemPickupPopups.Add("#17708");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (itemPickupPopups.Count == 0)
				{
					itemPickupPopups.Add("#17709");
					itemPickupPopups.Add("#17710");
					itemPickupPopups.Add("#17711");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (itemPickupPopups.Count == 0)
				{
					itemPickupPopups.Add("#17712");
					itemPickupPopups.Add("#17713");
					itemPickupPopups.Add("#17714");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (itemPickupPopups.Count == 0)
				{
					itemPickupPopups.Add("#17700");
					itemPickupPopups.Add("#17701");
					itemPickupPopups.Add("#17702");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (itemPickupPopups.Count == 0)
				{
					itemPickupPopups.Add("#17703");
					itemPickupPopups.Add("#17704");
					itemPickupPopups.Add("#17705");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (itemPickupPopups.Count == 0)
				{
					itemPickupPopups.Add("#17715");
					itemPickupPopups.Add("#17716");
					itemPickupPopups.Add("#17717");
				}
			}
			else if (ScriptShadows.is_player("falon") && itemPickupPopups.Count == 0)
			{
				itemPickupPopups.Add("#17718");
				itemPickupPopups.Add("#17719");
				itemPickupPopups.Add("#17720");
			}
			if (itemPickupPopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, itemPickupPopups.Count);
				ScriptShadows.add_player_popup(itemPickupPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				itemPickupPopups.RemoveAt(rand);
				barkTimers[20] = this.itemPickupCounter;
			}
		}
	}

	/// <summary>
	/// Level-up remark for all eight names; it writes slot 22 after a popup is shown.
	/// </summary>
	private void LevelUp()
	{
		if (ScriptShadows.random(0, 100) <= this.levelUpChance)
		{
			if (ScriptShadows.is_player("spirit"))
			{
				if (levelUpPopups.Count == 0)
				{
					levelUpPopups.Add("#18006");
					levelUpPopups.Add("#18007");
					levelUpPopups.Add("#18008");
				}
			}
			else if (ScriptShadows.is_player("Kalig"))
			{
				if (levelUpPopups.Count == 0)
				{
					levelUpPopups.Add("#18009");
					levelUpPopups.Add("#18010");
					levelUpPopups.Add("#18011");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (levelUpPopups.Count == 0)
				{
					levelUpPopups.Add("#18012");
					levelUpPopups.Add("#18013");
					levelUpPopups.Add("#18014");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (levelUpPopups.Count == 0)
				{
					levelUpPopups.Add("#18015");
					levelUpPopups.Add("#18016");
					levelUpPopups.Add("#18017");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (levelUpPopups.Count == 0)
				{
					levelUpPopups.Add("#18000");
					levelUpPopups.Add("#18001");
					levelUpPopups.Add("#18002");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (levelUpPopups.Count == 0)
				{
					levelUpPopups.Add("#18003");
					levelUpPopups.Add("#18004");
					levelUpPopups.Add("#18005");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (levelUpPopups.Count == 0)
				{
					levelUpPopups.Add("#18018");
					levelUpPopups.Add("#18019");
					levelUpPopups.Add("#18020");
				}
			}
			else if (ScriptShadows.is_player("falon") && levelUpPopups.Count == 0)
			{
				levelUpPopups.Add("#18021");
				levelUpPopups.Add("#18022");
				levelUpPopups.Add("#18023");
			}
			if (levelUpPopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, levelUpPopups.Count);
				ScriptShadows.add_player_popup(levelUpPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				levelUpPopups.RemoveAt(rand);
				barkTimers[22] = this.levelUpCounter;
			}
		}
	}

	/// <summary>
	/// Chance-gated route to LocationAgain. It hands 2f, this class's name and the method name as
	/// strings to ScriptShadows.wait. Since the target is named by a string, renaming LocationAgain
	/// is not caught by the compiler.
	/// </summary>
	private void LocationAgainDelayed()
	{
        if (ScriptShadows.random(0, 100) <= this.locationAgainChance)
        {
            // Everything that happens after this call is up to ScriptShadows.wait; this method
            // itself never calls LocationAgain.
            ScriptShadows.wait(2f, "BarkManager", "LocationAgain");
        }
	}

	/// <summary>
	/// Static, so it can be named to ScriptShadows.wait without an instance and reads only the
	/// static list. It rolls no chance and writes no barkTimers slot, so when called through
	/// ShowBark the only limit is the refill cycle of its list.
	/// </summary>
	public static void LocationAgain()
	{
		if (ScriptShadows.is_player("spirit"))
		{
			if (locationAgainPopups.Count == 0)
			{
				locationAgainPopups.Add("#17406");
				locationAgainPopups.Add("#17407");
				locationAgainPopups.Add("#17408");
			}
		}
		else if (ScriptShadows.is_player("Kalig"))
		{
			if (locationAgainPopups.Count == 0)
			{
				locationAgainPopups.Add("#17409");
				locationAgainPopups.Add("#17410");
				locationAgainPopups.Add("#17411");
			}
		}
		else if (ScriptShadows.is_player("eria"))
		{
			if (locationAgainPopups.Count == 0)
			{
				locationAgainPopups.Add("#17412");
				locationAgainPopups.Add("#17413");
				locationAgainPopups.Add("#17414");
			}
		}
		else if (ScriptShadows.is_player("archer"))
		{
			if (locationAgainPopups.Count == 0)
			{
				locationAgainPopups.Add("#17415");
				locationAgainPopups.Add("#17416");
				locationAgainPopups.Add("#17417");
			}
		}
		else if (ScriptShadows.is_player("Zaar"))
		{
			if (locationAgainPopups.Count == 0)
			{
				locationAgainPopups.Add("#17400");
				locationAgainPopups.Add("#17401");
				locationAgainPopups.Add("#17402");
			}
		}
		else if (ScriptShadows.is_player("carissa"))
		{
			if (locationAgainPopups.Count == 0)
			{
				locationAgainPopups.Add("#17403");
				locationAgainPopups.Add("#17404");
				locationAgainPopups.Add("#17405");
			}
		}
		else if (ScriptShadows.is_player("darius"))
		{
			if (locationAgainPopups.Count == 0)
			{
				locationAgainPopups.Add("#17418");
				locationAgainPopups.Add("#17419");
				locationAgainPopups.Add("#17420");
			}
		}
		else if (ScriptShadows.is_player("falon") && locationAgainPopups.Count == 0)
		{
			locationAgainPopups.Add("#17421");
			locationAgainPopups.Add("#17422");
			locationAgainPopups.Add("#17423");
		}
		// Draw and remove only; there is no cooldown write here because a static method cannot
		// reach the instance barkTimers array.
		if (locationAgainPopups.Count != 0)
		{
			int rand = ScriptShadows.random(0, locationAgainPopups.Count);
			ScriptShadows.add_player_popup(locationAgainPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
			locationAgainPopups.RemoveAt(rand);
		}
	}

	/// <summary>
	/// Same pattern as LocationAgainDelayed, pointing ScriptShadows.wait at LocationNew by name
	/// after the locationNewChance roll.
	/// </summary>
	private void LocationNewDelayed()
	{
        if (ScriptShadows.random(0, 100) <= this.locationNewChance)
        {
            ScriptShadows.wait(2f, "BarkManager", "LocationNew");
        }
	}

	/// <summary>
	/// Static twin of LocationAgain using locationNewPopups. It likewise does no chance roll and
	/// sets no cooldown.
	/// </summary>
	public static void LocationNew()
	{
		if (ScriptShadows.is_player("spirit"))
		{
			if (locationNewPopups.Count == 0)
			{
				locationNewPopups.Add("#17306");
				locationNewPopups.Add("#17307");
				locationNewPopups.Add("#17308");
			}
		}
		else if (ScriptShadows.is_player("Kalig"))
		{
			if (locationNewPopups.Count == 0)
			{
				locationNewPopups.Add("#17309");
				locationNewPopups.Add("#17310");
				locationNewPopups.Add("#17311");
			}
		}
		else if (ScriptShadows.is_player("eria"))
		{
			if (locationNewPopups.Count == 0)
			{
				locationNewPopups.Add("#17312");
				locationNewPopups.Add("#17313");
				locationNewPopups.Add("#17314");
			}
		}
		else if (ScriptShadows.is_player("archer"))
		{
			if (locationNewPopups.Count == 0)
			{
				locationNewPopups.Add("#17315");
				locationNewPopups.Add("#17316");
				locationNewPopups.Add("#17317");
			}
		}
		else if (ScriptShadows.is_player("Zaar"))
		{
			if (locationNewPopups.Count == 0)
			{
				locationNewPopups.Add("#17300");
				locationNewPopups.Add("#17301");
				locationNewPopups.Add("#17302");
			}
		}
		else if (ScriptShadows.is_player("carissa"))
		{
			if (locationNewPopups.Count == 0)
			{
				locationNewPopups.Add("#17303");
				locationNewPopups.Add("#17304");
				locationNewPopups.Add("#17305");
			}
		}
		else if (ScriptShadows.is_player("darius"))
		{
			if (locationNewPopups.Count == 0)
			{
				locationNewPopups.Add("#17318");
				locationNewPopups.Add("#17319");
				locationNewPopups.Add("#17320");
			}
		}
		else if (ScriptShadows.is_player("falon") && locationNewPopups.Count == 0)
		{
			locationNewPopups.Add("#17321");
			locationNewPopups.Add("#17322");
			locationNewPopups.Add("#17323");
		}
		if (locationNewPopups.Count != 0)
		{
			int rand = ScriptShadows.random(0, locationNewPopups.Count);
			ScriptShadows.add_player_popup(locationNewPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
			locationNewPopups.RemoveAt(rand);
		}
	}

	/// <summary>
	/// Locked-door or locked-object remark for all eight names, writing slot 19.
	/// </summary>
	private void Locked()
	{
		if (ScriptShadows.random(0, 100) <= this.lockedChance)
		{
			if (ScriptShadows.is_player("spirit"))
			{
				if (lockedPopups.Count == 0)
				{
					lockedPopups.Add("#17606");
					lockedPopups.Add("#17607");
					lockedPopups.Add("#17608");
				}
			}
			else if (ScriptShadows.is_player("Kalig"))
			{
				if (lockedPopups.Count == 0)
				{
					lockedPopups.Add("#17609");
					lockedPopups.Add("#17610");
					lockedPopups.Add("#17611");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (lockedPopups.Count == 0)
				{
					lockedPopups.Add("#17612");
					lockedPopups.Add("#17613");
					lockedPopups.Add("#17614");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (lockedPopups.Count == 0)
				{
					lockedPopups.Add("#17615");
					lockedPopups.Add("#17616");
					lockedPopups.Add("#17617");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (lockedPopups.Count == 0)
				{
					lockedPopups.Add("#17600");
					lockedPopups.Add("#17601");
					lockedPopups.Add("#17602");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (lockedPopups.Count == 0)
				{
					lockedPopups.Add("#17603");
					lockedPopups.Add("#17604");
					lockedPopups.Add("#17605");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (lockedPopups.Count == 0)
				{
					lockedPopups.Add("#17618");
					lockedPopups.Add("#17619");
					lockedPopups.Add("#17620");
				}
			}
			else if (ScriptShadows.is_player("falon") && lockedPopups.Count == 0)
			{
				lockedPopups.Add("#17621");
				lockedPopups.Add("#17622");
				lockedPopups.Add("#17623");
			}
			if (lockedPopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, lockedPopups.Count);
				ScriptShadows.add_player_popup(lockedPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				lockedPopups.RemoveAt(rand);
				barkTimers[19] = this.lockedCounter;
			}
		}
	}

	/// <summary>
	/// Low-HP remark. Every name has five entries rather than three, so a full cycle shows five
	/// lines before the list refills.
	/// </summary>
	private void LowHp()
	{
		if (ScriptShadows.random(0, 100) <= this.lowHpChance)
		{
			if (ScriptShadows.is_player("spirit"))
			{
				if (this.lowHpPopups.Count == 0)
				{
					lowHpPopups.Add("#15910");
					lowHpPopups.Add("#15911");
					lowHpPopups.Add("#15912");
					lowHpPopups.Add("#15913");
					lowHpPopups.Add("#15914");
				}
			}
			else if (ScriptShadows.is_player("Kalig"))
			{
				if (lowHpPopups.Count == 0)
				{
					lowHpPopups.Add("#15915");
					lowHpPopups.Add("#15916");
					lowHpPopups.Add("#15917");
					lowHpPopups.Add("#15918");
					lowHpPopups.Add("#15919");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (lowHpPopups.Count == 0)
				{
					lowHpPopups.Add("#15920");
					lowHpPopups.Add("#15921");
					lowHpPopups.Add("#15922");
					lowHpPopups.Add("#15923");
					lowHpPopups.Add("#15924");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (lowHpPopups.Count == 0)
				{
					lowHpPopups.Add("#15925");
					lowHpPopups.Add("#15926");
					lowHpPopups.Add("#15927");
					lowHpPopups.Add("#15928");
					lowHpPopups.Add("#15929");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (lowHpPopups.Count == 0)
				{
					lowHpPopups.Add("#15900");
					lowHpPopups.Add("#15901");
					lowHpPopups.Add("#15902");
					lowHpPopups.Add("#15903");
					lowHpPopups.Add("#15904");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (lowHpPopups.Count == 0)
				{
					lowHpPopups.Add("#15905");
					lowHpPopups.Add("#15906");
					lowHpPopups.Add("#15907");
					lowHpPopups.Add("#15908");
					lowHpPopups.Add("#15909");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (lowHpPopups.Count == 0)
				{
					lowHpPopups.Add("#15930");
					lowHpPopups.Add("#15931");
					lowHpPopups.Add("#15932");
					lowHpPopups.Add("#15933");
					lowHpPopups.Add("#15934");
				}
			}
			else if (ScriptShadows.is_player("falon") && lowHpPopups.Count == 0)
			{
				lowHpPopups.Add("#15935");
				lowHpPopups.Add("#15936");
				lowHpPopups.Add("#15937");
				lowHpPopups.Add("#15938");
				lowHpPopups.Add("#15939");
			}

			// Writes slot 5 only after showing a popup; the chance roll alone does not start the
			// cooldown.
			if (lowHpPopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, lowHpPopups.Count);
				ScriptShadows.add_player_popup(lowHpPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				lowHpPopups.RemoveAt(rand);
				barkTimers[5] = this.lowHpCounter;
			}
		}
	}

	/// <summary>
	/// Same five entries for every player, so no name check is needed and the refill always
	/// succeeds.
	/// </summary>
	private void LowSouls()
	{
		if (ScriptShadows.random(0, 100) <= this.lowSoulsChance)
		{
			if (this.lowSoulsPopups.Count == 0)
			{
				lowSoulsPopups.Add("#19400");
				lowSoulsPopups.Add("#19401");
				lowSoulsPopups.Add("#19402");
				lowSoulsPopups.Add("#19403");
				lowSoulsPopups.Add("#19404");
			}
			// The refill above guarantees entries, so this test always passes here; it keeps the
			// shape shared with the other handlers.
			if (lowSoulsPopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, lowSoulsPopups.Count);
				ScriptShadows.add_player_popup(lowSoulsPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				lowSoulsPopups.RemoveAt(rand);
				barkTimers[6] = this.lowSoulsCounter;
			}
		}
	}

	/// <summary>
	/// Chooses between two kinds of death remark. With rand 1, the entries depend on which
	/// character ScriptShadows.is_last_dead_player names. Otherwise they depend on the current
	/// player, and for some players also on who died last. Both kinds share puppetDeadPopups, so
	/// leftovers from one kind are drawn before the other kind can refill it.
	/// </summary>
	private void PuppetDead()
	{
		// Rolled before the chance test, so the branch is fixed even when the chance roll then
		// fails.
		int rand = ScriptShadows.random(1, 3);
		// Both branches write slot 12, so the cooldown does not distinguish which kind of remark
		// was shown.
		if (ScriptShadows.random(0, 100) <= this.puppetDeadChance)
		{
			if (rand == 1)
			{
				//main char comment (spirit, Kalig, eria, archer, Zaar, carissa, darius, falon)
				if (ScriptShadows.is_last_dead_player("spirit"))
				{
					if (puppetDeadPopups.Count == 0)
					{
						puppetDeadPopups.Add("#16808");
						puppetDeadPopups.Add("#16809");
						puppetDeadPopups.Add("#16810");
						puppetDeadPopups.Add("#16811");
						puppetDeadPopups.Add("#16812");
					}
				}
				else if (ScriptShadows.is_last_dead_player("Kalig"))
				{
					if (puppetDeadPopups.Count == 0)
					{
						puppetDeadPopups.Add("#16813");
						puppetDeadPopups.Add("#16814");
						puppetDeadPopups.Add("#16815");
						puppetDeadPopups.Add("#16816");
					}
				}
				else if (ScriptShadows.is_last_dead_player("eria"))
				{
					if (puppetDeadPopups.Count == 0)
					{
						puppetDeadPopups.Add("#16817");
						puppetDeadPopups.Add("#16818");
						puppetDeadPopups.Add("#16819");
						puppetDeadPopups.Add("#16820");
					}
				}
				else if (ScriptShadows.is_last_dead_player("archer"))
				{
					if (puppetDeadPopups.Count == 0)
					{
						puppetDeadPopups.Add("#16821");
						puppetDeadPopups.Add("#16822");
						puppetDeadPopups.Add("#16823");
						puppetDeadPopups.Add("#16824");
					}
				}
				else if (ScriptShadows.is_last_dead_player("Zaar"))
				{
					if (puppetDeadPopups.Count == 0)
					{
						puppetDeadPopups.Add("#16800");
						puppetDeadPopups.Add("#16801");
						puppetDeadPopups.Add("#16802");
						puppetDeadPopups.Add("#16803");
					}
				}
				else if (ScriptShadows.is_last_dead_player("carissa"))
				{
					if (puppetDeadPopups.Count == 0)
					{
						puppetDeadPopups.Add("#16804");
						puppetDeadPopups.Add("#16805");
						puppetDeadPopups.Add("#16806");
						puppetDeadPopups.Add("#16807");
					}
				}
				//darius
				else if (ScriptShadows.is_last_dead_player("darius"))
				{
					if (puppetDeadPopups.Count == 0)
					{
						puppetDeadPopups.Add("#16825");
						puppetDeadPopups.Add("#16826");
						puppetDeadPopups.Add("#16827");
						puppetDeadPopups.Add("#16828");
					}
				}
				//falon
				else if (ScriptShadows.is_last_dead_player("falon") && puppetDeadPopups.Count == 0)
				{
					puppetDeadPopups.Add("#16829");
					puppetDeadPopups.Add("#16830");
					puppetDeadPopups.Add("#16831");
					puppetDeadPopups.Add("#16832");
				}
				// If no last-dead name matched and the list was empty, nothing is shown and slot
				// 12 stays as it was.
				if (puppetDeadPopups.Count != 0)
				{
					int rand2 = ScriptShadows.random(0, puppetDeadPopups.Count);
					ScriptShadows.add_player_popup(puppetDeadPopups[rand2], 2f, VoiceoverManager.Priority.Low, null, false);
					puppetDeadPopups.RemoveAt(rand2);
					barkTimers[12] = this.puppetDeadCounter;
				}
			}
			else
			{
				//other puppet comments (Kalig, eria, archer, Zaar, carissa, darius, falon) puppet dead number 16700-16745
				if (ScriptShadows.is_player("Kalig"))
				{
					if (puppetDeadPopups.Count == 0)
					{
						puppetDeadPopups.Add("#16714");
						puppetDeadPopups.Add("#16715");
						puppetDeadPopups.Add("#16716");
						puppetDeadPopups.Add("#16717");
					}
				}
				else if (ScriptShadows.is_player("eria"))
				{
					if (puppetDeadPopups.Count == 0)
					{
						puppetDeadPopups.Add("#16718");
						puppetDeadPopups.Add("#16719");
						puppetDeadPopups.Add("#16720");
						puppetDeadPopups.Add("#16721");
					}
				}
				else if (ScriptShadows.is_player("archer"))
				{
					if (puppetDeadPopups.Count == 0)
					{
						if (ScriptShadows.is_last_dead_player("Zaar"))
						{
							// The same entry is added three times, so each of the next three draws
							// from this fill returns that one entry.
							puppetDeadPopups.Add("#16711");
							puppetDeadPopups.Add("#16711");
							puppetDeadPopups.Add("#16711");
						}
						//darius
						else if (ScriptShadows.is_last_dead_player("darius"))
						{
							puppetDeadPopups.Add("#16729");
							puppetDeadPopups.Add("#16730");
							puppetDeadPopups.Add("#16731");
						}
						//falon
						else if (ScriptShadows.is_last_dead_player("falon"))
						{
							puppetDeadPopups.Add("#16735");
							puppetDeadPopups.Add("#16736");
							puppetDeadPopups.Add("#16737");
						}
						else
						{
							puppetDeadPopups.Add("#16722");
							puppetDeadPopups.Add("#16723");
							puppetDeadPopups.Add("#16724");
							puppetDeadPopups.Add("#16725");
						}
					}
				}
				else if (ScriptShadows.is_player("Zaar"))
				{
					if (puppetDeadPopups.Count == 0)
					{
						// For "Zaar", the set depends on whether "archer" was the last to die; any
						// other death uses the four-entry set.
						if (ScriptShadows.is_last_dead_player("archer"))
						{
							puppetDeadPopups.Add("#16700");
							puppetDeadPopups.Add("#16701");
							puppetDeadPopups.Add("#16702");
						}
						else
						{
							puppetDeadPopups.Add("#16703");
							puppetDeadPopups.Add("#16704");
							puppetDeadPopups.Add("#16705");
							puppetDeadPopups.Add("#16706");
						}
					}
				}
				else if (ScriptShadows.is_player("carissa"))
				{
					if (puppetDeadPopups.Count == 0)
					{
						puppetDeadPopups.Add("#16707");
						puppetDeadPopups.Add("#16708");
						puppetDeadPopups.Add("#16709");
						puppetDeadPopups.Add("#16710");
					}
				}
				//darius
				else if (ScriptShadows.is_player("darius"))
				{
					if (puppetDeadPopups.Count == 0)
					{
						if (ScriptShadows.is_last_dead_player("archer"))
						{
							puppetDeadPopups.Add("#16726");
							puppetDeadPopups.Add("#16727");
							puppetDeadPopups.Add("#16728");
						}
						else
						{
							puppetDeadPopups.Add("#16738");
							puppetDeadPopups.Add("#16739");
							puppetDeadPopups.Add("#16740");
							puppetDeadPopups.Add("#16741");
						}
					}
				}
				//falon
				else if (ScriptShadows.is_player("falon") && puppetDeadPopups.Count == 0)
				{
					if (ScriptShadows.is_last_dead_player("archer"))
					{
						puppetDeadPopups.Add("#16732");
						puppetDeadPopups.Add("#16733");
						puppetDeadPopups.Add("#16734");
					}
					else
					{
						puppetDeadPopups.Add("#16742");
						puppetDeadPopups.Add("#16743");
						puppetDeadPopups.Add("#16744");
						puppetDeadPopups.Add("#16745");
					}
				}
				// Current-player branch draw. There is no "spirit" block above, so with that
				// player only leftover entries can be shown here.
				if (puppetDeadPopups.Count != 0)
				{
					int rand3 = ScriptShadows.random(0, puppetDeadPopups.Count);
					ScriptShadows.add_player_popup(puppetDeadPopups[rand3], 2f, VoiceoverManager.Priority.Low, null, false);
					puppetDeadPopups.RemoveAt(rand3);
					barkTimers[12] = this.puppetDeadCounter;
				}
			}
		}
	}

	/// <summary>
	/// Party-wiped remark. Two five-entry sets share one list, and the list refills only when
	/// empty, so rand selects the set only at the moment of a refill. Until the list empties,
	/// remaining entries from the earlier set are drawn whichever branch is taken.
	/// </summary>
	private void PuppetDeadAll()
	{
		// Drawn before the chance roll; it decides only which set a refill uses.
		int rand = ScriptShadows.random(1, 3);
		if (ScriptShadows.random(0, 100) <= this.puppetAllDeadChance)
		{
			if (rand == 1)
			{
				// Refill with the first set happens only if the list is empty. Otherwise this
				// branch draws from whatever set is already there.
				if (this.puppetDeadAllPopups.Count == 0)
				{
					puppetDeadAllPopups.Add("#19600");
					puppetDeadAllPopups.Add("#19601");
					puppetDeadAllPopups.Add("#19602");
					puppetDeadAllPopups.Add("#19603");
					puppetDeadAllPopups.Add("#19604");				
				}
				if (puppetDeadAllPopups.Count != 0)
				{
					int rand2 = ScriptShadows.random(0, puppetDeadAllPopups.Count);
					ScriptShadows.add_player_popup(puppetDeadAllPopups[rand2], 2f, VoiceoverManager.Priority.Low, null, false);
					puppetDeadAllPopups.RemoveAt(rand2);
					barkTimers[27] = this.puppetAllDeadCounter;
				}
			}
			else
			{
				// Same guard with the second set; both branches then perform an identical draw and
				// write slot 27.
				if (this.puppetDeadAllPopups.Count == 0)
				{
					puppetDeadAllPopups.Add("#19800");
					puppetDeadAllPopups.Add("#19801");
					puppetDeadAllPopups.Add("#19802");
					puppetDeadAllPopups.Add("#19803");
					puppetDeadAllPopups.Add("#19804");
				}
				if (puppetDeadAllPopups.Count != 0)
				{
					int rand2 = ScriptShadows.random(0, puppetDeadAllPopups.Count);
					ScriptShadows.add_player_popup(puppetDeadAllPopups[rand2], 2f, VoiceoverManager.Priority.Low, null, false);
					puppetDeadAllPopups.RemoveAt(rand2);
					barkTimers[27] = this.puppetAllDeadCounter;
				}
			}
		}
	}

	/// <summary>
	/// Swap remark through the counted pool, using the same flow as CombatBark. Slot 11 is written
	/// only when PickBark found an id.
	/// </summary>
	private void PuppetSwap()
	{
		if (ScriptShadows.random(0, 100) <= this.puppetSwapChance)
		{
			int barkId = PickBark(SwapBarks);
			if (barkId < 0) return;
			Script.showBark(Game.player, barkId, 2f, false, false, VoiceoverManager.Priority.Low, null, false, true);
			barkTimers[11] = this.puppetSwapCounter;
        }
	}

	/// <summary>
	/// Quest-completion remark for the seven named non-"spirit" characters, writing slot 21.
	/// </summary>
	private void QuestCompleted()
	{
		if (ScriptShadows.random(0, 100) <= this.questCompletedChance)
		{
			if (ScriptShadows.is_player("Kalig"))
			{
				if (questCompletedPopups.Count == 0)
				{
					questCompletedPopups.Add("#17806");
					questCompletedPopups.Add("#17807");
					questCompletedPopups.Add("#17808");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (questCompletedPopups.Count == 0)
				{
					questCompletedPopups.Add("#17809");
					questCompletedPopups.Add("#17810");
					questCompletedPopups.Add("#17811");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (questCompletedPopups.Count == 0)
				{
					questCompletedPopups.Add("#17812");
					questCompletedPopups.Add("#17813");
					questCompletedPopups.Add("#17814");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (questCompletedPopups.Count == 0)
				{
					questCompletedPopups.Add("#17800");
					questCompletedPopups.Add("#17801");
					questCompletedPopups.Add("#17802");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (questCompletedPopups.Count == 0)
				{
					questCompletedPopups.Add("#17803");
					questCompletedPopups.Add("#17804");
					questCompletedPopups.Add("#17805");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (questCompletedPopups.Count == 0)
				{
					questCompletedPopups.Add("#17815");
					questCompletedPopups.Add("#17816");
					questCompletedPopups.Add("#17817");
				}
			}
			else if (ScriptShadows.is_player("falon") && questCompletedPopups.Count == 0)
			{
				questCompletedPopups.Add("#17818");
				questCompletedPopups.Add("#17819");
				questCompletedPopups.Add("#17820");
			}
			if (questCompletedPopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, questCompletedPopups.Count);
				ScriptShadows.add_player_popup(questCompletedPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				questCompletedPopups.RemoveAt(rand);
				barkTimers[21] = this.questCompletedCounter;
			}
		}
	}

	/// <summary>
	/// New-skill remark for all eight names, writing slot 25.
	/// </summary>
	private void SkillNew()
	{
		if (ScriptShadows.random(0, 100) <= this.skillNewChance)
		{
			if (ScriptShadows.is_player("spirit"))
			{
				if (skillNewPopups.Count == 0)
				{
					skillNewPopups.Add("#18306");
					skillNewPopups.Add("#18307");
					skillNewPopups.Add("#18308");
				}
			}
			else if (ScriptShadows.is_player("Kalig"))
			{
				if (skillNewPopups.Count == 0)
				{
					skillNewPopups.Add("#18309");
					skillNewPopups.Add("#18310");
					skillNewPopups.Add("#18311");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (skillNewPopups.Count == 0)
				{
					skillNewPopups.Add("#18312");
					skillNewPopups.Add("#18313");
					skillNewPopups.Add("#18314");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (skillNewPopups.Count == 0)
				{
					skillNewPopups.Add("#18315");
					skillNewPopups.Add("#18316");
					skillNewPopups.Add("#18317");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (skillNewPopups.Count == 0)
				{
					skillNewPopups.Add("#18300");
					skillNewPopups.Add("#18301");
					skillNewPopups.Add("#18302");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (skillNewPopups.Count == 0)
				{
					skillNewPopups.Add("#18303");
					skillNewPopups.Add("#18304");
					skillNewPopups.Add("#18305");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (skillNewPopups.Count == 0)
				{
					skillNewPopups.Add("#18318");
					skillNewPopups.Add("#18319");
					skillNewPopups.Add("#18320");
				}
			}
			else if (ScriptShadows.is_player("falon") && skillNewPopups.Count == 0)
			{
				skillNewPopups.Add("#18321");
				skillNewPopups.Add("#18322");
				skillNewPopups.Add("#18323");
			}
			if (skillNewPopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, skillNewPopups.Count);
				ScriptShadows.add_player_popup(skillNewPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				skillNewPopups.RemoveAt(rand);
				barkTimers[25] = this.skillNewCounter;
			}
		}
	}

	/// <summary>
	/// Skill-use remark through the counted SkillUseBarks pool, writing slot 1 only after an id is
	/// shown.
	/// </summary>
	private void SkillUse()
	{
		if (ScriptShadows.random(0, 100) <= this.skillUseChance)
		{
			int barkId = PickBark(SkillUseBarks);
			if (barkId < 0) return;
			Script.showBark(Game.player, barkId, 2f, false, false, VoiceoverManager.Priority.Low, null, false, true);
			barkTimers[1] = this.skillUseCounter;
		}
	}

	/// <summary>
	/// Ultimate-skill remark. It uses string popups rather than the counted pool, covers all eight
	/// names and writes slot 2.
	/// </summary>
	private void SkillUseUltimate()
	{
		if (ScriptShadows.random(0, 100) <= this.skillUseUltimateChance)
		{
			if (ScriptShadows.is_player("spirit"))
			{
				if (skillUseUltimatePopups.Count == 0)
				{
					skillUseUltimatePopups.Add("#17106");
					skillUseUltimatePopups.Add("#17107");
					skillUseUltimatePopups.Add("#17108");
				}
			}
			else if (ScriptShadows.is_player("Kalig"))
			{
				if (skillUseUltimatePopups.Count == 0)
				{
					skillUseUltimatePopups.Add("#17109");
					skillUseUltimatePopups.Add("#17110");
					skillUseUltimatePopups.Add("#17111");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (skillUseUltimatePopups.Count == 0)
				{
					skillUseUltimatePopups.Add("#17115");
					skillUseUltimatePopups.Add("#17116");
					skillUseUltimatePopups.Add("#17117");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (skillUseUltimatePopups.Count == 0)
				{
					skillUseUltimatePopups.Add("#17112");
					skillUseUltimatePopups.Add("#17113");
					skillUseUltimatePopups.Add("#17114");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (skillUseUltimatePopups.Count == 0)
				{
					skillUseUltimatePopups.Add("#17100");
					skillUseUltimatePopups.Add("#17101");
					skillUseUltimatePopups.Add("#17102");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (skillUseUltimatePopups.Count == 0)
				{
					skillUseUltimatePopups.Add("#17103");
					skillUseUltimatePopups.Add("#17104");
					skillUseUltimatePopups.Add("#17105");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (skillUseUltimatePopups.Count == 0)
				{
					skillUseUltimatePopups.Add("#17118");
					skillUseUltimatePopups.Add("#17119");
					skillUseUltimatePopups.Add("#17120");
				}
			}
			else if (ScriptShadows.is_player("falon") && skillUseUltimatePopups.Count == 0)
			{
				skillUseUltimatePopups.Add("#17121");
				skillUseUltimatePopups.Add("#17122");
				skillUseUltimatePopups.Add("#17123");
			}
			if (skillUseUltimatePopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, skillUseUltimatePopups.Count);
				ScriptShadows.add_player_popup(skillUseUltimatePopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				skillUseUltimatePopups.RemoveAt(rand);
				barkTimers[2] = this.skillUseUltimateCounter;
			}
		}
	}

	/// <summary>
	/// Sub-boss death remark for all eight names, gated by subbossChance and writing slot 13.
	/// </summary>
	private void SubbossDead()
	{
		if (ScriptShadows.random(0, 100) <= this.subbossChance)
		{
			if (ScriptShadows.is_player("spirit"))
			{
				if (subbossDeadPopups.Count == 0)
				{
					subbossDeadPopups.Add("#16906");
					subbossDeadPopups.Add("#16907");
					subbossDeadPopups.Add("#16908");
				}
			}
			else if (ScriptShadows.is_player("Kalig"))
			{
				if (subbossDeadPopups.Count == 0)
				{
					subbossDeadPopups.Add("#16909");
					subbossDeadPopups.Add("#16910");
					subbossDeadPopups.Add("#16911");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (subbossDeadPopups.Count == 0)
				{
					subbossDeadPopups.Add("#16912");
					subbossDeadPopups.Add("#16913");
					subbossDeadPopups.Add("#16914");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (subbossDeadPopups.Count == 0)
				{
					subbossDeadPopups.Add("#16915");
					subbossDeadPopups.Add("#16916");
					subbossDeadPopups.Add("#16917");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (subbossDeadPopups.Count == 0)
				{
					subbossDeadPopups.Add("#16900");
					subbossDeadPopups.Add("#16901");
					subbossDeadPopups.Add("#16902");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (subbossDeadPopups.Count == 0)
				{
					subbossDeadPopups.Add("#16903");
					subbossDeadPopups.Add("#16904");
					subbossDeadPopups.Add("#16905");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (subbossDeadPopups.Count == 0)
				{
					subbossDeadPopups.Add("#16918");
					subbossDeadPopups.Add("#16919");
					subbossDeadPopups.Add("#16920");
				}
			}
			else if (ScriptShadows.is_player("falon") && subbossDeadPopups.Count == 0)
			{
				subbossDeadPopups.Add("#16921");
				subbossDeadPopups.Add("#16922");
				subbossDeadPopups.Add("#16923");
			}
			if (subbossDeadPopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, subbossDeadPopups.Count);
				ScriptShadows.add_player_popup(subbossDeadPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				subbossDeadPopups.RemoveAt(rand);
				barkTimers[13] = this.subbossCounter;
			}
		}
	}

	/// <summary>
	/// Trap remark for all eight names, writing slot 23.
	/// </summary>
	private void Trap()
	{
		if (ScriptShadows.random(0, 100) <= this.trapChance)
		{
			if (ScriptShadows.is_player("spirit"))
			{
				if (trapPopups.Count == 0)
				{
					trapPopups.Add("#18106");
					trapPopups.Add("#18107");
					trapPopups.Add("#18108");
				}
			}
			else if (ScriptShadows.is_player("Kalig"))
			{
				if (trapPopups.Count == 0)
				{
					trapPopups.Add("#18109");
					trapPopups.Add("#18110");
					trapPopups.Add("#18111");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (trapPopups.Count == 0)
				{
					trapPopups.Add("#18112");
					trapPopups.Add("#18113");
					trapPopups.Add("#18114");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (trapPopups.Count == 0)
				{
					trapPopups.Add("#18115");
					trapPopups.Add("#18116");
					trapPopups.Add("#18117");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (trapPopups.Count == 0)
				{
					trapPopups.Add("#18100");
					trapPopups.Add("#18101");
					trapPopups.Add("#18102");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (trapPopups.Count == 0)
				{
					trapPopups.Add("#18103");
					trapPopups.Add("#18104");
					trapPopups.Add("#18105");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (trapPopups.Count == 0)
				{
					trapPopups.Add("#18118");
					trapPopups.Add("#18119");
					trapPopups.Add("#18120");
				}
			}
			else if (ScriptShadows.is_player("falon") && trapPopups.Count == 0)
			{
				trapPopups.Add("#18121");
				trapPopups.Add("#18122");
				trapPopups.Add("#18123");
			}
			if (trapPopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, trapPopups.Count);
				ScriptShadows.add_player_popup(trapPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				trapPopups.RemoveAt(rand);
				barkTimers[23] = this.trapCounter;
			}
		}
	}

	/// <summary>
	/// Urn remark for the seven named non-"spirit" characters, writing slot 24 after a popup.
	/// </summary>
	private void Urn()
	{
		if (ScriptShadows.random(0, 100) <= this.urnChance)
		{
			if (ScriptShadows.is_player("Kalig"))
			{
				if (urnPopups.Count == 0)
				{
					urnPopups.Add("#18206");
					urnPopups.Add("#18207");
					urnPopups.Add("#18208");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (urnPopups.Count == 0)
				{
					urnPopups.Add("#18209");
					urnPopups.Add("#18210");
					urnPopups.Add("#18211");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (urnPopups.Count == 0)
				{
					urnPopups.Add("#18212");
					urnPopups.Add("#18213");
					urnPopups.Add("#18214");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (urnPopups.Count == 0)
				{
					urnPopups.Add("#18200");
					urnPopups.Add("#18201");
					urnPopups.Add("#18202");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (urnPopups.Count == 0)
				{
					urnPopups.Add("#18203");
					urnPopups.Add("#18204");
					urnPopups.Add("#18205");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (urnPopups.Count == 0)
				{
					urnPopups.Add("#18215");
					urnPopups.Add("#18216");
					urnPopups.Add("#18217");
				}
			}
			else if (ScriptShadows.is_player("falon") && urnPopups.Count == 0)
			{
				urnPopups.Add("#18218");
				urnPopups.Add("#18219");
				urnPopups.Add("#18220");
			}
			if (urnPopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, urnPopups.Count);
				ScriptShadows.add_player_popup(urnPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				urnPopups.RemoveAt(rand);
				barkTimers[24] = this.urnCounter;
			}
		}
	}

	/// <summary>
	/// Bridge remark for all eight names, writing slot 18.
	/// </summary>
	private void Bridge()
	{
		if (ScriptShadows.random(0, 100) <= this.bridgeChance)
		{
			if (ScriptShadows.is_player("spirit"))
			{
				if (bridgePopups.Count == 0)
				{
					bridgePopups.Add("#17506");
					bridgePopups.Add("#17507");
					bridgePopups.Add("#17508");
				}
			}
			else if (ScriptShadows.is_player("Kalig"))
			{
				if (bridgePopups.Count == 0)
				{
					bridgePopups.Add("#17509");
					bridgePopups.Add("#17510");
					bridgePopups.Add("#17511");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (bridgePopups.Count == 0)
				{
					bridgePopups.Add("#17512");
					bridgePopups.Add("#17513");
					bridgePopups.Add("#17514");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (bridgePopups.Count == 0)
				{
					bridgePopups.Add("#17515");
					bridgePopups.Add("#17516");
					bridgePopups.Add("#17517");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (bridgePopups.Count == 0)
				{
					bridgePopups.Add("#17500");
					bridgePopups.Add("#17501");
					bridgePopups.Add("#17502");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (bridgePopups.Count == 0)
				{
					bridgePopups.Add("#17503");
					bridgePopups.Add("#17504");
					bridgePopups.Add("#17505");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (bridgePopups.Count == 0)
				{
					bridgePopups.Add("#17518");
					bridgePopups.Add("#17519");
					bridgePopups.Add("#17520");
				}
			}
			else if (ScriptShadows.is_player("falon") && bridgePopups.Count == 0)
			{
				bridgePopups.Add("#17521");
				bridgePopups.Add("#17522");
				bridgePopups.Add("#17523");
			}
			if (bridgePopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, bridgePopups.Count);
				ScriptShadows.add_player_popup(bridgePopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				bridgePopups.RemoveAt(rand);
				barkTimers[18] = this.bridgeCounter;
			}
		}
	}

	/// <summary>
	/// Remark for being surrounded by weak enemies, covering all eight names and writing slot 14.
	/// </summary>
	private void WeakEnemiesSurrounded()
	{
		if (ScriptShadows.random(0, 100) <= this.weakEnemiesSurroundedChance)
		{
			if (ScriptShadows.is_player("spirit"))
			{
				if (weakEnemiesSurrPopups.Count == 0)
				{
					weakEnemiesSurrPopups.Add("#17006");
					weakEnemiesSurrPopups.Add("#17007");
					weakEnemiesSurrPopups.Add("#17008");
				}
			}
			else if (ScriptShadows.is_player("Kalig"))
			{
				if (weakEnemiesSurrPopups.Count == 0)
				{
					weakEnemiesSurrPopups.Add("#17009");
					weakEnemiesSurrPopups.Add("#17010");
					weakEnemiesSurrPopups.Add("#17011");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (weakEnemiesSurrPopups.Count == 0)
				{
					weakEnemiesSurrPopups.Add("#17012");
					weakEnemiesSurrPopups.Add("#17013");
					weakEnemiesSurrPopups.Add("#17014");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (weakEnemiesSurrPopups.Count == 0)
				{
					weakEnemiesSurrPopups.Add("#17015");
					weakEnemiesSurrPopups.Add("#17016");
					weakEnemiesSurrPopups.Add("#17017");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (weakEnemiesSurrPopups.Count == 0)
				{
					weakEnemiesSurrPopups.Add("#17000");
					weakEnemiesSurrPopups.Add("#17001");
					weakEnemiesSurrPopups.Add("#17002");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (weakEnemiesSurrPopups.Count == 0)
				{
					weakEnemiesSurrPopups.Add("#17003");
					weakEnemiesSurrPopups.Add("#17004");
					weakEnemiesSurrPopups.Add("#17005");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (weakEnemiesSurrPopups.Count == 0)
				{
					weakEnemiesSurrPopups.Add("#17018");
					weakEnemiesSurrPopups.Add("#17019");
					weakEnemiesSurrPopups.Add("#17020");
				}
			}
			else if (ScriptShadows.is_player("falon") && weakEnemiesSurrPopups.Count == 0)
			{
				weakEnemiesSurrPopups.Add("#17021");
				weakEnemiesSurrPopups.Add("#17022");
				weakEnemiesSurrPopups.Add("#17023");
			}
			if (weakEnemiesSurrPopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, weakEnemiesSurrPopups.Count);
				ScriptShadows.add_player_popup(weakEnemiesSurrPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				weakEnemiesSurrPopups.RemoveAt(rand);
				barkTimers[14] = this.weakEnemiesSurroundedCounter;
			}
		}
	}

	/// <summary>
	/// Flee remark gated by runningAwayChance. It covers the seven named non-"spirit" characters
	/// and writes slot 8.
	/// </summary>
	private void FleeAway()
	{
		if (ScriptShadows.random(0, 100) <= this.runningAwayChance)
		{
			if (ScriptShadows.is_player("Kalig"))
			{
				if (runningAwayPopups.Count == 0)
				{
					runningAwayPopups.Add("#16106");
					runningAwayPopups.Add("#16107");
					runningAwayPopups.Add("#16108");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (runningAwayPopups.Count == 0)
				{
					runningAwayPopups.Add("#16109");
					runningAwayPopups.Add("#16110");
					runningAwayPopups.Add("#16111");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (runningAwayPopups.Count == 0)
				{
					runningAwayPopups.Add("#16112");
					runningAwayPopups.Add("#16113");
					runningAwayPopups.Add("#16114");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (runningAwayPopups.Count == 0)
				{
					runningAwayPopups.Add("#16100");
					runningAwayPopups.Add("#16101");
					runningAwayPopups.Add("#16102");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (runningAwayPopups.Count == 0)
				{
					runningAwayPopups.Add("#16103");
					runningAwayPopups.Add("#16104");
					runningAwayPopups.Add("#16105");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (runningAwayPopups.Count == 0)
				{
					runningAwayPopups.Add("#16115");
					runningAwayPopups.Add("#16116");
					runningAwayPopups.Add("#16117");
				}
			}
			else if (ScriptShadows.is_player("falon") && runningAwayPopups.Count == 0)
			{
				runningAwayPopups.Add("#16118");
				runningAwayPopups.Add("#16119");
				runningAwayPopups.Add("#16120");
			}
			if (runningAwayPopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, runningAwayPopups.Count);
				ScriptShadows.add_player_popup(runningAwayPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				runningAwayPopups.RemoveAt(rand);
				barkTimers[8] = this.runningAwayCounter;
			}
		}
	}

	/// <summary>
	/// New-monster remark for all eight names, writing slot 15 once a popup is shown.
	/// </summary>
	private void NewMonster()
	{
		if (ScriptShadows.random(0, 100) <= this.newMonsterChance)
		{
			if (ScriptShadows.is_player("spirit"))
			{
				if (newMonsterPopups.Count == 0)
				{
					newMonsterPopups.Add("#17206");
					newMonsterPopups.Add("#17207");
					newMonsterPopups.Add("#17208");
				}
			}
			else if (ScriptShadows.is_player("Kalig"))
			{
				if (newMonsterPopups.Count == 0)
				{
					newMonsterPopups.Add("#17209");
					newMonsterPopups.Add("#17210");
					newMonsterPopups.Add("#17211");
				}
			}
			else if (ScriptShadows.is_player("eria"))
			{
				if (newMonsterPopups.Count == 0)
				{
					newMonsterPopups.Add("#17212");
					newMonsterPopups.Add("#17213");
					newMonsterPopups.Add("#17214");
				}
			}
			else if (ScriptShadows.is_player("archer"))
			{
				if (newMonsterPopups.Count == 0)
				{
					newMonsterPopups.Add("#17215");
					newMonsterPopups.Add("#17216");
					newMonsterPopups.Add("#17217");
				}
			}
			else if (ScriptShadows.is_player("Zaar"))
			{
				if (newMonsterPopups.Count == 0)
				{
					newMonsterPopups.Add("#17200");
					newMonsterPopups.Add("#17201");
					newMonsterPopups.Add("#17202");
				}
			}
			else if (ScriptShadows.is_player("carissa"))
			{
				if (newMonsterPopups.Count == 0)
				{
					newMonsterPopups.Add("#17203");
					newMonsterPopups.Add("#17204");
					newMonsterPopups.Add("#17205");
				}
			}
			else if (ScriptShadows.is_player("darius"))
			{
				if (newMonsterPopups.Count == 0)
				{
					newMonsterPopups.Add("#17218");
					newMonsterPopups.Add("#17219");
					newMonsterPopups.Add("#17220");
				}
			}
			else if (ScriptShadows.is_player("falon") && newMonsterPopups.Count == 0)
			{
				newMonsterPopups.Add("#17221");
				newMonsterPopups.Add("#17222");
				newMonsterPopups.Add("#17223");
			}
			if (newMonsterPopups.Count != 0)
			{
				int rand = ScriptShadows.random(0, newMonsterPopups.Count);
				ScriptShadows.add_player_popup(newMonsterPopups[rand], 2f, VoiceoverManager.Priority.Low, null, false);
				newMonsterPopups.RemoveAt(rand);
				barkTimers[15] = this.newMonsterCounter;
			}
		}
	}

	/// <summary>
	/// Public setup step that shuffles all five counted pools and asks for their ids to be
	/// preloaded for usable players. It is not called from any method in this class.
	/// </summary>
	public void Initialize()
	{
		// Order among these calls does not matter, since each pool is shuffled and preloaded
		// independently of the others.
		ShuffleBarks(SwapBarks, true);
		ShuffleBarks(SkillUseBarks, true);
		ShuffleBarks(CombatBarks, true);
		ShuffleBarks(DamageLowBarks, true);
		ShuffleBarks(DamageHighBarks, true);
	}
}
