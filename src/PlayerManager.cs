/*
 * Keeps a Unity game's hero roster in static state. It tracks which names fill the numbered usable
 * slots and which PlayerController instance sits in each slot. It also holds cached prefabs with
 * their asset bundles, plus per-name learned, banned, allowed and required flags. UsablePlayers
 * holds the slot names, and a successful Add or a changing Set on it goes through
 * OnUsablePlayerChangedInternal, which may destroy the slot's old instance and queue its prefab
 * for unloading before onUsablePlayerChanged fires. Prefabs come from LoadPlayerPrefabSync or
 * LoadPlayerPrefabAsync, CreatePlayerInstance places an instance in a slot and registers its
 * flags, and NotifyPlayerInstanceDestroyed finishes a queued unload. Initialize fills the per-map
 * table read by IsEnabledPlayerPerMap, CreatePlayerInstance and CheckPlayerAvailability; until it
 * runs, every map allows every hero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;

public static class PlayerManager {

	/// <summary>
	/// Ordered slot list of hero names in which string.Empty marks a free slot that Add fills
	/// before it appends. A name's position here is the index of its instance in _playerInstances.
	/// </summary>
	public class UsablePlayers {
		List<string> _actors = new List<string>();

		public UsablePlayers() {
		}

		/// <summary>
		/// Reading past the end returns string.Empty instead of throwing, so callers can probe any
		/// slot. Writing goes through Set, which grows the list and notifies.
		/// </summary>
		public string this[int i] {
			get {
				if (i < _actors.Count)
					return _actors[i];
				else
					return string.Empty;
			}
			set {
				Set(i, value);
			}
		}

		/// <summary>
		/// ToArray builds a new array, so changing the converted array leaves the slots untouched.
		/// </summary>
		public static implicit operator string[](UsablePlayers usableActors) {
			return usableActors._actors.ToArray();
		}

		public bool Contains(string value) {
			return _actors.Contains(value);
		}

		/// <summary>
		/// A public GetEnumerator lets foreach walk the slots in order, empty ones included; items
		/// come out typed as object.
		/// </summary>
		public IEnumerator GetEnumerator() {
			return _actors.GetEnumerator();
		}

		public int Length {
			get {
				return (_actors != null) ? _actors.Count : 0;
			}
		}

		/// <summary>
		/// Drops every slot without calling OnUsablePlayerChangedInternal or the callback, so
		/// existing instances are left as they are.
		/// </summary>
		public void Clear() {
			_actors.Clear();
		}

		// returns removed index or -1
		public int Remove(string name) {
			// Later slots shift down by one: for ["a","b","c"], Remove("b") returns 1 and leaves
			// ["a","c"]. No change notification is sent.
			var index = _actors.IndexOf(name);
			if (index >= 0) {
				_actors.RemoveAt(index);
			}
			return index;
		}

		/// <summary>
		/// Places a name and returns whether it got a slot. A placed name is then reported through
		/// the same path as Set.
		/// </summary>
		public bool Add(string name, bool forced, int maxCount) {
			// Duplicates are rejected up front so one hero never holds two slots; the call returns
			// false and notifies nobody.
			if (_actors.Contains(name))
				return false;
			// The first free slot is reused before the list grows: ["a","","c"] with Add("d") puts
			// "d" at index 1.
			var index = _actors.IndexOf(string.Empty);
			if (index >= 0) {
				_actors[index] = name;
			} else {
				// Appends while below maxCount. At the limit, forced overwrites the last slot:
				// ["a","b","c"] with maxCount 3 puts "d" at index 2 in place of "c". Unforced,
				// index stays -1 and the call returns false.
				if (_actors.Count < maxCount) {
					_actors.Add(name);
					index = _actors.Count - 1;
				} else if (forced) {
					_actors[_actors.Count - 1] = name;
					index = _actors.Count - 1;
				}
			}
			// The handler runs first and may destroy the instance already in this slot. The public
			// callback fires only when the handler reports a real change.
			if (index >= 0 && PlayerManager.OnUsablePlayerChangedInternal(index, name) && PlayerManager.onUsablePlayerChanged != null) {
				PlayerManager.onUsablePlayerChanged(index, name);
			}
			return index >= 0;
		}

		public void Set(int index, string name) {
			// Utils.Resize is given the larger of index+1 and the current count, with string.Empty
			// as the fill value, so the slot exists before it is compared. Writing the name a slot
			// already holds does nothing.
			Utils.Resize(_actors, Mathf.Max(index + 1, _actors.Count), string.Empty);
			if (_actors[index] != name) {
				_actors[index] = name;
				if (PlayerManager.OnUsablePlayerChangedInternal(index, _actors[index]) && PlayerManager.onUsablePlayerChanged != null) {
					PlayerManager.onUsablePlayerChanged(index, _actors[index]);
				}
			}
		}
	}

	/// <summary>
	/// Subscribers get the slot index and the new name after Add or Set changes a slot; removal and
	/// Clear do not report. Destroy drops all subscribers.
	/// </summary>
	public delegate void OnUsablePlayerChanged(int index, string name);
	public static OnUsablePlayerChanged onUsablePlayerChanged;

	/// <summary>
	/// Prefab cache keyed by a name that is used as both the asset bundle name and the asset name
	/// when loading.
	/// </summary>
	private static Dictionary<string, GameObject> _playerPrefabs = new Dictionary<string, GameObject>();
	/// <summary>
	/// One PlayerController per usable slot at the same index. The list is grown with null padding,
	/// so unfilled or vacated slots can be null.
	/// </summary>
	private static List<PlayerController> _playerInstances = new List<PlayerController>();
	/// <summary>
	/// Name-to-flag tables; a name with no entry reads as false through TryGetValue.
	/// </summary>
	private static Dictionary<string, bool> _learnedPlayers = new Dictionary<string, bool>();
	private static Dictionary<string, bool> _allowedPlayers = new Dictionary<string, bool>();
	private static Dictionary<string, bool> _bannedPlayers = new Dictionary<string, bool>();
	/// <summary>
	/// Names whose asset bundle Destroy and DestroyPlayerPrefab leave loaded.
	/// </summary>
	private static HashSet<string> _keepBundleLoadedForPlayers = new HashSet<string>();
	private static UsablePlayers _usablePlayers = new UsablePlayers();
	/// <summary>
	/// Names still waiting for an instance; CreatePlayerInstance removes a name once it is
	/// instanced.
	/// </summary>
	private static List<string> _neccessaryPlayers = new List<string>();
	/// <summary>
	/// Map name to the hero names disabled on that map, filled once by InitializaDisabledPlayers.
	/// </summary>
	private static Dictionary<string, List<string>> _disabledPlayerPerMap = new Dictionary<string, List<string>>();
	/// <summary>
	/// Names whose prefab and bundle are released when NotifyPlayerInstanceDestroyed reports that
	/// their instance is gone.
	/// </summary>
	private static HashSet<string> _destroyPrefabAfterInstance = new HashSet<string>();

	private static bool _initialized = false;

	public static void Initialize() {
		// The guard matters because InitializaDisabledPlayers uses Dictionary.Add, which throws on
		// a repeated key. Destroy never resets the flag, so the map table outlives it.
		if (!_initialized) {
			AssetBundleManager.InitializeSync();
			InitializaDisabledPlayers();
			_initialized = true;
		}
	}
	
	/// <summary>
	/// Full reset: destroys instances, clears their flags, unloads bundles not marked to stay, and
	/// empties the usable slots.
	/// </summary>
	public static void Destroy() {
		DestroyPlayerInstances(true);
		// Iterates a copy because removing entries from _playerPrefabs while enumerating it would
		// invalidate the enumerator.
		Dictionary<string, GameObject> playerPrefabs = new Dictionary<string, GameObject>(_playerPrefabs);
		foreach(KeyValuePair<string, GameObject> prefab in playerPrefabs) {
			if(!_keepBundleLoadedForPlayers.Contains(prefab.Key)) {
				AssetBundleManager.UnloadAssetBundle(prefab.Key);
				_playerPrefabs.Remove(prefab.Key);
			}
		}
		// The keep set is cleared only after the loop, so its protection covers this one Destroy.
		// _neccessaryPlayers and the map table are not cleared. Emptying _bannedPlayers makes the
		// next IsPlayerBanned reseed from the save.
		_usablePlayers.Clear();
		_learnedPlayers.Clear();
		_bannedPlayers.Clear();
		_allowedPlayers.Clear();
		_keepBundleLoadedForPlayers.Clear();
		_destroyPrefabAfterInstance.Clear();
		onUsablePlayerChanged = null;
	}
	
	public static void DestroyPlayerInstances(bool clearLearnedPlayers) {
		foreach (PlayerController player in _playerInstances)
		{
			// Null slots are skipped; they come from padding, or from objects Unity already
			// destroyed, which compare equal to null.
			if (player != null)
			{
				UnassignedPlayerSkill(player.uniqueName);
				UnityEngine.Object.Destroy(player.gameObject);
			}
		}
		_playerInstances.Clear();
		// Learned and banned keep their keys with false values, but allowed is emptied so
		// CreatePlayerInstance recomputes it for whatever scene is current then.
		if (clearLearnedPlayers) 
		{
			// Keys are copied first so the loop can assign values without iterating the live key
			// collection.
			List<string> learnedPlayerKeys = new List<string>(_learnedPlayers.Keys);
			foreach(string key in learnedPlayerKeys)
			{
				_learnedPlayers[key] = false;
			}
			
			List<string> bannedPlayerKeys = new List<string>(_bannedPlayers.Keys);
			foreach(string key in bannedPlayerKeys)
			{
				_bannedPlayers[key] = false;
			}
			
			_allowedPlayers.Clear();
		}
	}
	
	/// <summary>
	/// An absent map or a null list enables everyone. For example, ("ch1_thole", "zaar_meta") gives
	/// false, ("ch1_thole", "kalig_meta") gives true, and an unknown map gives true.
	/// </summary>
	public static bool IsEnabledPlayerPerMap(string map, string name) {
		List<string> DisabledPlayers;
		if(_disabledPlayerPerMap.TryGetValue(map, out DisabledPlayers)) {
			if(DisabledPlayers == null) {
				return true;
			}
			if(DisabledPlayers.Contains(name)) {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Names never registered by CreatePlayerInstance read as not allowed.
	/// </summary>
	public static bool CanUsePlayer(string name) {
		bool isAllowed = false;
		_allowedPlayers.TryGetValue(name, out isAllowed);
		return isAllowed;
	}

	/// <summary>
	/// Only names already registered by CreatePlayerInstance change, so allowing a name before it
	/// is instanced has no effect.
	/// </summary>
	public static void SetCanUsePlayer(string name, bool canUse) {
		if(_allowedPlayers.ContainsKey(name)) {
			_allowedPlayers[name] = canUse;
		}
	}
	
	
	// USABLE PLAYERS
	
	public static UsablePlayers GetUsablePlayers() {
		return _usablePlayers;
	}

	/// <summary>
	/// Replaces the shared object without notifying anyone or touching instances. Add and Set on
	/// the new object still report through the static handler.
	/// </summary>
	public static void SetUsablePlayers(UsablePlayers usablePlayers) {
		_usablePlayers = usablePlayers;
	}
	
	
	// LEARNED PLAYERS
	
	public static void SetPlayerLearned(string name, bool learned, bool addWhenNotInList = true) {
		if(_learnedPlayers.ContainsKey(name)) {
			_learnedPlayers[name] = learned;
		}
		else if(addWhenNotInList) {
			_learnedPlayers.Add(name, learned);
		}
		// Checked after every call, so the event is sent on each call while nine or more names are
		// learned, including a call that unlearns one.
		if(GetLearnedPlayerCount() >= 9) {
			ShadowNetwork.SendEvent(ShadowNetwork.EventType.DEVOURER_OF_PUPPETS, NetworkManager.EventValueOp.Add);
		}
	}
	
	public static bool IsPlayerLearned(string name) {
		bool isLearned = false;
		_learnedPlayers.TryGetValue(name, out isLearned);
		return isLearned;
	}
	
	/// <summary>
	/// Counts only true values; registered-but-unlearned names do not count.
	/// </summary>
	public static int GetLearnedPlayerCount() {
		int count = 0;
		foreach(KeyValuePair<string, bool> pair in _learnedPlayers) {
			if(pair.Value) {
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Adding a name already present or removing one that is absent leaves the set unchanged.
	/// </summary>
	public static void SetKeepBundleLoadedForPlayer(string name, bool keepLoaded) {
		if(keepLoaded) {
			if(!_keepBundleLoadedForPlayers.Contains(name)) {
				_keepBundleLoadedForPlayers.Add(name);
			}
		} else {
			_keepBundleLoadedForPlayers.Remove(name);
		}
	}
	
	/// <summary>
	/// Removes a name from its slot, clears its gift skills and destroys its instance. Callers get
	/// the former slot index through removedIndex, or -1 when the name was absent.
	/// </summary>
	public static bool RemoveUsablePlayer(string name, out int removedIndex) {
		removedIndex = _usablePlayers.Remove(name);
		if(removedIndex >= 0) {
			// Runs before the instance is destroyed so the gift nodes of the hero's slot drop its
			// skills.
			UnassignedPlayerSkill(name);
			// The instance is read only after the index check, so a removed slot with no matching
			// instance entry is skipped.
			if(removedIndex < _playerInstances.Count && _playerInstances[removedIndex] != null) {
				RemoveSourceRpgEffects(_playerInstances[removedIndex]);
				// Queued so that the prefab and bundle are released only once destruction is
				// reported through NotifyPlayerInstanceDestroyed.
				_destroyPrefabAfterInstance.Add(_playerInstances[removedIndex].uniqueName);
				GameObject.Destroy(_playerInstances[removedIndex].gameObject);
			}
			// Removing the entry keeps instances aligned with the shifted slots: slots
			// ["a","b","c"] with instances [A,B,C], after removing "b", become ["a","c"] and
			// [A,C].
			if(removedIndex < _playerInstances.Count) {
				_playerInstances.RemoveAt(removedIndex);
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns whether the name got a slot, under the rules of UsablePlayers.Add.
	/// </summary>
	public static bool AddUsablePlayer(string name, bool forced, int maxUsablePlayers) {
		return _usablePlayers.Add(name, forced, maxUsablePlayers);
	}

	public static void SetUsablePlayer(int index, string name) {
		_usablePlayers.Set(index, name);
	}
	
	
	// BANNED PLAYERS
	
	public static void SetPlayerBanned(string name, bool banned, bool addWhenNotInList = true) {
		if(_bannedPlayers.ContainsKey(name)) {
			_bannedPlayers[name] = banned;
		}
		else if(addWhenNotInList) {
			_bannedPlayers.Add(name, banned);
		}
	}
	
	public static bool IsPlayerBanned(string name) {
		// Seeds from the save only while the table is empty. CreatePlayerInstance adds false
		// entries and DestroyPlayerInstances keeps keys, so in practice the save list is read
		// before any instance exists or right after Destroy.
		if(_bannedPlayers.Count == 0) {
			if(VikingSerialization.gameSave != null && VikingSerialization.gameSave.playerBlock != null && VikingSerialization.gameSave.playerBlock.bannedPlayers != null) {
				string[] dataBannedPlayers = VikingSerialization.gameSave.playerBlock.bannedPlayers;
				for(int i = 0; i < dataBannedPlayers.Length; ++i) {
					SetPlayerBanned(dataBannedPlayers[i], true);
				}
			}
		}
		bool isBanned = false;
		_bannedPlayers.TryGetValue(name, out isBanned);
		return isBanned;
	}
	
	
	// NECCESSARY PLAYERS
	
	public static void SetNeccessaryPlayer(string name) {
		if(!_neccessaryPlayers.Contains(name)) {
			_neccessaryPlayers.Add(name);
		}
	}
	
	public static void RemoveNeccessaryPlayer(string name) {
		_neccessaryPlayers.Remove(name);
	}
	
	public static void ClearNeccessaryPlayers() {
		_neccessaryPlayers.Clear();
	}
	
	public static bool IsPlayerNeccessary(string name) {
		return _neccessaryPlayers.Contains(name);
	}
	
	
	// INSTANCES
	
	public static PlayerController[] playerInstances { get { return _playerInstances.ToArray(); } }

	/// <summary>
	/// Returns the live dictionary, so a caller's changes alter this state directly.
	/// </summary>
	public static Dictionary<string, bool> learnedPlayers { get { return _learnedPlayers; } }

	public static Dictionary<string, bool> bannedPlayers { get { return _bannedPlayers; } }

	/// <summary>
	/// The prefab must carry a PlayerController, because the component is used without a null
	/// check. The result is the new GameObject, or null when prefab is null, in which case nothing
	/// changes.
	/// </summary>
	public static GameObject CreatePlayerInstance(GameObject prefab, string name, int instanceIndex) {
		if (prefab != null) {
			GameObject newInstance = GameObject.Instantiate(prefab);
			PlayerController playerComponent = newInstance.GetComponent<PlayerController>();
			// Grows the list with null padding and overwrites the slot without destroying what was
			// there; OnUsablePlayerChangedInternal handles the old instance when the slot name
			// changes.
			Utils.ResizeWith(_playerInstances, Mathf.Max(instanceIndex + 1, _playerInstances.Count), null);
			_playerInstances[instanceIndex] = playerComponent;

			// The flags are keyed by the component's uniqueName, while the required list and skill
			// clearing below use the name argument.
			if(!_learnedPlayers.ContainsKey(playerComponent.uniqueName)) {
				_learnedPlayers.Add(playerComponent.uniqueName, false);
			}
			
			if(!_bannedPlayers.ContainsKey(playerComponent.uniqueName)) {
				_bannedPlayers.Add(playerComponent.uniqueName, false);
			}

			if(!_allowedPlayers.ContainsKey(playerComponent.uniqueName)) {
				// The allowed flag is fixed from the current scene at first creation and does not
				// change with later scenes until DestroyPlayerInstances(true) empties the table.
				_allowedPlayers.Add(playerComponent.uniqueName, IsEnabledPlayerPerMap(Scenes.GetCurrentSceneName(), playerComponent.uniqueName));
			}

			RemoveNeccessaryPlayer(name);
			// Clearing the slot's skill lists first means AssignedPlayerSkill fills them fresh
			// instead of appending duplicates.
			UnassignedPlayerSkill(name);
			AssignedPlayerSkill(playerComponent);
			
			return newInstance;
		}

		return null;
	}
		
	/// <summary>
	/// Returns false only when the slot's instance already has this uniqueName, which suppresses
	/// the public callback.
	/// </summary>
	private static bool OnUsablePlayerChangedInternal(int index, string name) {
		// Padding with null makes the index readable even for a slot that never had an instance.
		Utils.ResizeWith(_playerInstances, Mathf.Max(index + 1, _playerInstances.Count), null);
		// destroy playable actor
		if (_playerInstances[index] != null) {
			if (_playerInstances[index].uniqueName == name) return false;
			else if (!string.IsNullOrEmpty(name)) {
				string oldName = _playerInstances[index].uniqueName;
				// Effects sourced by the old hero are stripped from the party first. Unity's
				// Destroy takes effect at the end of the frame, so the slot entry stays until
				// CreatePlayerInstance overwrites it.
				RemoveSourceRpgEffects(_playerInstances[index]);
				_destroyPrefabAfterInstance.Add(oldName);
				GameObject.Destroy(_playerInstances[index].gameObject);
			}
		}
		return true;
	}

	/// <summary>
	/// Finds the gift slot for the component and adds each available skill whose name appears in a
	/// node's skillsNames. The loop stops at the first matching slot; both the component and
	/// Game.Instance must be present.
	/// </summary>
	private static void AssignedPlayerSkill(PlayerController playerComponent)
	{
		if(playerComponent && Game.Instance)
		{
			foreach (GuiGift.characterSlot slot in Game.Instance.gifts.Keys)
			{
				if (Utils.ActualCharacterSlot(playerComponent) == slot)
				{
					foreach (GiftNode nd in Game.Instance.gifts.GetValues(slot, true))
					{
						foreach (string nameSkill in nd.skillsNames)
						{
							foreach (RPGSkill skill in playerComponent.availableSkills)
							{
								if (skill.name.Equals(nameSkill))
								{
									nd.skills.Add(skill);
								}
							}
						}
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Asks every playable actor to drop RPG effects whose source is this actor's gameObject; a
	/// null source does nothing.
	/// </summary>
	private static void RemoveSourceRpgEffects(Actor source) {
		if(source == null) {
			return;
		}
		foreach(var player in Game.playableActors) {
			player.RemoveRPGEffect(source.gameObject);
		}
	}

	/// <summary>
	/// Clears the skill list of every gift node in the slot resolved from the name.
	/// Resources.UnloadUnusedAssets runs whenever Game.Instance exists, even if no slot matched.
	/// </summary>
	private static void UnassignedPlayerSkill(string name)
	{
		if (Game.Instance != null) 
		{
			foreach (GuiGift.characterSlot slot in Game.Instance.gifts.Keys) 
			{
				if (Utils.ActualCharacterSlot(name) == slot) 
				{
					foreach (GiftNode nd in Game.Instance.gifts.GetValues(slot, true)) 
					{
						nd.skills.Clear();
					}
					break;
				}
			}
			Resources.UnloadUnusedAssets();
		}
	}
		
	/// <summary>
	/// Returns the cached prefab or loads it now, from an already loaded bundle if there is one,
	/// otherwise through LoadAssetSync.
	/// </summary>
	public static GameObject LoadPlayerPrefabSync(string name) {
		GameObject ret = null;
		if (!_playerPrefabs.TryGetValue(name, out ret)) {
			string error = string.Empty;
			LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(name, out error);
			if (bundle != null) {
				ret = bundle.m_AssetBundle.LoadAsset<GameObject>(name);
			} else {
				ret = AssetBundleManager.LoadAssetSync<GameObject>(name, name);
			}
			// A failed load is not cached, so the next call tries again.
			if (ret == null) return null;
			_playerPrefabs.Add(name, ret);
		}
		return ret;
	}

	/// <summary>
	/// Coroutine that yields no prefab; once it finishes, LoadPlayerPrefabSync(name) returns the
	/// result from the cache. A cache hit ends it at once.
	/// </summary>
	public static IEnumerator LoadPlayerPrefabAsync(string name) {
		GameObject ret = null;
		if (!_playerPrefabs.TryGetValue(name, out ret)) {
			string error = string.Empty;
			LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(name, out error);
			if (bundle != null) {
				// With the bundle already loaded the asset is read synchronously and cached
				// without yielding.
				ret = bundle.m_AssetBundle.LoadAsset<GameObject>(name);
				_playerPrefabs.Add(name, ret);
			} else {
				AssetBundleLoadAssetOperation operation = AssetBundleManager.LoadAssetAsync(name, name, typeof(GameObject));
				// With no operation the coroutine ends without caching anything.
				if (operation == null) yield break;
				yield return Game.DoCoroutine(operation);
				// The result is cached without a null check, unlike the synchronous loader.
				GameObject prefab = operation.GetAsset<GameObject>();
				_playerPrefabs.Add (name, prefab);
			}
		} else {
			yield break;
		}
	}
	
	/// <summary>
	/// Dictionary.Add throws if the name is already cached, so callers add only new names.
	/// </summary>
	public static void AddPlayerPrefab(string name, GameObject prefab) {
		_playerPrefabs.Add (name, prefab);
	}
	
	/// <summary>
	/// The cache entry is dropped even for kept names; only the bundle unload respects the keep
	/// set.
	/// </summary>
	public static void DestroyPlayerPrefab(string name, bool includeAssetBundle) {
		if(_playerPrefabs.ContainsKey(name)) {
			_playerPrefabs.Remove(name);
		}
		if(includeAssetBundle && !_keepBundleLoadedForPlayers.Contains(name)) {
			AssetBundleManager.UnloadAssetBundle(name);
			Resources.UnloadUnusedAssets();
		}
	}
	
	/// <summary>
	/// Linear search by equality. A null argument matches the first null slot, and on a miss index
	/// is 0, so callers must check the return value.
	/// </summary>
	public static bool TryGetPlayerIndex(PlayerController player, out int index) {
		for (int i = 0; i < _playerInstances.Count; i++) {
			if (_playerInstances[i] == player) {
				index = i;
				return true;
			}
		}
		index = 0;
		return false;
	}
	
	/// <summary>
	/// Last step of the deferred unload queued by OnUsablePlayerChangedInternal and
	/// RemoveUsablePlayer. Names not queued are ignored.
	/// </summary>
	public static void NotifyPlayerInstanceDestroyed(PlayerController player) {
		if(player != null && _destroyPrefabAfterInstance.Contains(player.uniqueName)) {
			_destroyPrefabAfterInstance.Remove(player.uniqueName);
			DestroyPlayerPrefab(player.uniqueName, true);
		}
	}
	
	/// <summary>
	/// True while any destroyed hero still waits for its prefab and bundle to be released.
	/// </summary>
	public static bool isDestroyPrefabPending { get { return _destroyPrefabAfterInstance.Count > 0; } }
	
	/// <summary>
	/// Decides whether the current slots suit a map and, when showMessage is set, shows a dialog
	/// listing hero names that would help. Incompatible names come from the map table, or when
	/// allowedCharacters is given, from every candidate not in that list.
	/// </summary>
	public static bool CheckPlayerAvailability(string mapName, bool showMessage = true, List<Utils.PlayableCharacters> allowedCharacters = null){
			
		List<string> incompatibleCharactersList = new List<string>();
		List<string> winchesters = new List<string>();		
		PlayerManager.UsablePlayers usableCharacters = PlayerManager.GetUsablePlayers();
		bool isNotPossible = true;
		bool isSpecialCharacterSelected = false;

		// Candidate names; the steps below prune them to the list passed to the dialog.
		winchesters.Add("carissa_meta");
		winchesters.Add("darius_meta");
		winchesters.Add("draconite_meta");
		winchesters.Add("evia_meta");
		winchesters.Add("falon_meta");
		winchesters.Add("ironclad_meta");
		winchesters.Add("ishkai_meta");
		winchesters.Add("jasker_meta");
		winchesters.Add("kalig_meta");
		winchesters.Add("sebekan_meta");
		winchesters.Add("shadowhand_meta");
		winchesters.Add("wasp_meta");
		winchesters.Add("woodman_meta");
		winchesters.Add("zaar_meta");
		winchesters.Add("necromancer_meta");
		winchesters.Add("chromaton_meta");


		if (allowedCharacters == null) {
			// Maps absent from the table disable no hero, matching IsEnabledPlayerPerMap.
			if (!_disabledPlayerPerMap.TryGetValue(mapName, out incompatibleCharactersList) || incompatibleCharactersList == null) {
				incompatibleCharactersList = new List<string>();
			}
		} else {
			// Each allowed value's name is lowercased with "_meta" added, so a value named "Zaar"
			// keeps "zaar_meta" compatible.
			incompatibleCharactersList = new List<string>(winchesters);
				
			for (int j = 0; j < allowedCharacters.Count; j++) {
				incompatibleCharactersList.Remove(allowedCharacters[j].ToString().ToLower() + "_meta");
			}
		}		

		// Ends as slots minus one, minus each slot holding an incompatible name. On "ch1_thole"
		// the slots ["kalig_meta","zaar_meta","ishkai_meta"] give 2 - 2 = 0.
		int minCharsCount = usableCharacters.Length - 1;
		for (int i = 0; i < usableCharacters.Length; i++) {
			for (int j = 0; j < incompatibleCharactersList.Count; j++) {
				
				// Candidates lose their incompatible names during the first slot's pass only; with
				// no slots the loop never runs and all candidates stay.
				if(i == 0){
					winchesters.Remove(incompatibleCharactersList[j]);
				}
				if(usableCharacters[i] == incompatibleCharactersList[j]){

					// A devourer_meta slot never lowers the count.
					if(usableCharacters[i] == "devourer_meta"){
						continue;
					}

					minCharsCount --;
				}
			}
		}

		// isSpecialCharacterSelected is set when any slot holds a remaining candidate, and
		// isNotPossible is cleared only when such a hero is alive, which needs Game.Instance.
		for (int i = 0; i < usableCharacters.Length; i++) {

			if(winchesters.Contains(usableCharacters[i])){
				
				isSpecialCharacterSelected = true;

				if(!Game.Instance.GetUsablePlayer(usableCharacters[i]).isDead){
					isNotPossible = false;
				}
			}
		}

		// Iterates a copy while removing. It drops unlearned or banned names, and when every
		// selected candidate is dead it also drops names not in the slots.
		foreach(string s in winchesters.ToArray()){	

			if(!PlayerManager.IsPlayerLearned(s) || PlayerManager.IsPlayerBanned(s)){

				winchesters.Remove(s);
			
			}

			if(isNotPossible && isSpecialCharacterSelected && !usableCharacters.Contains(s)){

				winchesters.Remove(s);
			}
		}

		// Shown when the count reached zero or every selected candidate is dead. One of three text
		// ids is chosen from those cases and the candidate count, and the custom button opens the
		// party window.
		if (minCharsCount == 0 || (isNotPossible && isSpecialCharacterSelected)) {
			if(showMessage){
				MessageBox.Show(GFLanguageManager.GetTextValue(isNotPossible && isSpecialCharacterSelected ? 203521 :
					winchesters.Count == 1 ? 203516 : 203515), MessageBox.Style.Ok | MessageBox.Style.Custom1Button, delegate (MessageBox.DialogResult result) {
					
					if (result.button == MessageBox.ResultButton.CustomButton1) {
						Script.gui.setVisibilityPartyWindow(true);
					}},



					new MessageBox.DialogConfig(203517, 200412, -1, winchesters));

			}
		}

		// False whenever no selected candidate is alive, including when none is selected.
		// Otherwise true unless the count reached zero. On "ch3_border_camp", slots
		// ["devourer_meta","zaar_meta"] with zaar alive give a count of 1 and return true.
		if(isNotPossible){
			return false;
		}

		return !(minCharsCount == 0);


		
	}

	/// <summary>
	/// Same check as CheckPlayerAvailability with 14 candidates and no dialog. Incompatible names
	/// always come from allowedCharacters, so callers must pass a list; its Count is read directly.
	/// </summary>
	public static List<string> GetRequiredChars(List<Utils.PlayableCharacters> allowedCharacters = null){
	
		List<string> incompatibleCharactersList = new List<string>();
		List<string> winchesters = new List<string>();		
		PlayerManager.UsablePlayers usableCharacters = PlayerManager.GetUsablePlayers();
		bool isNotPossible = true;
		bool isSpecialCharacterSelected = false;
	
		winchesters.Add("carissa_meta");
		winchesters.Add("darius_meta");
		winchesters.Add("draconite_meta");
		winchesters.Add("evia_meta");
		winchesters.Add("falon_meta");
		winchesters.Add("ironclad_meta");
		winchesters.Add("ishkai_meta");
		winchesters.Add("jasker_meta");
		winchesters.Add("kalig_meta");
		winchesters.Add("sebekan_meta");
		winchesters.Add("shadowhand_meta");
		winchesters.Add("wasp_meta");
		winchesters.Add("woodman_meta");
		winchesters.Add("zaar_meta");
				

		incompatibleCharactersList = new List<string>(winchesters);
			
		for (int j = 0; j < allowedCharacters.Count; j++) {
			incompatibleCharactersList.Remove(allowedCharacters[j].ToString().ToLower() + "_meta");
		}
		
	

		int minCharsCount = usableCharacters.Length - 1;
		for (int i = 0; i < usableCharacters.Length; i++) {
			for (int j = 0; j < incompatibleCharactersList.Count; j++) {
				
				if(i == 0){
					winchesters.Remove(incompatibleCharactersList[j]);
				}
				if(usableCharacters[i] == incompatibleCharactersList[j]){
					
					if(usableCharacters[i] == "devourer_meta"){
						continue;
					}
					
					minCharsCount --;
				}
			}
		}
	
		for (int i = 0; i < usableCharacters.Length; i++) {
			
			if(winchesters.Contains(usableCharacters[i])){
				
				isSpecialCharacterSelected = true;
				
				if(!Game.Instance.GetUsablePlayer(usableCharacters[i]).isDead){
					isNotPossible = false;
				}
			}
		}
		
		foreach(string s in winchesters.ToArray()){	
			
			if(!PlayerManager.IsPlayerLearned(s) || PlayerManager.IsPlayerBanned(s)){
				
				winchesters.Remove(s);
				
			}
			
			if(isNotPossible && isSpecialCharacterSelected && !usableCharacters.Contains(s)){
				
				winchesters.Remove(s);
			}
		}
	
		// Returns the pruned candidates in exactly the cases where CheckPlayerAvailability would
		// show its dialog.
		if (minCharsCount == 0 || (isNotPossible && isSpecialCharacterSelected)) {
				return winchesters;
		}
	
		// Every other outcome returns null.
		if(isNotPossible){
			return null;
			}
	
		return null;
	}
	
	/// <summary>
	/// Runs once through Initialize; Dictionary.Add would throw on a repeated key. Lists that are
	/// empty or hold only string.Empty disable no named hero.
	/// </summary>
	private static void InitializaDisabledPlayers() {
		_disabledPlayerPerMap.Add("ch1_sacred_tombs",				new List<string>                   {});
		_disabledPlayerPerMap.Add("ch1_house_cellar",				new List<string>                   {});
		// Of the candidate names, only kalig_meta, evia_meta and jasker_meta stay enabled here.
		// rat_meta is not a candidate, so it only lowers the slot count.
		_disabledPlayerPerMap.Add("ch1_thole",					    new List<string>                   {"zaar_meta", 
																								        "ishkai_meta",
																								        "ironclad_meta",
																								        "sebekan_meta",
																								        "woodman_meta",
																								        "wasp_meta",
																								        "falon_meta",
																								        "darius_meta",
																								        "carissa_meta",
																								        "draconite_meta",
																								        "rat_meta",
																								        "shadowhand_meta",
																								        "necromancer_meta",
																								        "chromaton_meta"});
		_disabledPlayerPerMap.Add("ch1_hostel",						new List<string>                   {});
		_disabledPlayerPerMap.Add("ch1_merchant_guild", 			new List<string>                   {});
		_disabledPlayerPerMap.Add("ch1_fighter_guild_cellar", 		new List<string>                   {});
		_disabledPlayerPerMap.Add("ch1_hideout", 					new List<string>                   {});
		_disabledPlayerPerMap.Add("ch1_burial_grounds", 			new List<string>                   {});
		_disabledPlayerPerMap.Add("ch1_crypts",						new List<string>                   {});
		_disabledPlayerPerMap.Add("ch1_imperial_tomb_I",			new List<string>                   {});
		_disabledPlayerPerMap.Add("ch1_lower_crypts",				new List<string>                   {});
		_disabledPlayerPerMap.Add("ch1_lower_crypts_demo",			new List<string>                   {});
		_disabledPlayerPerMap.Add("ch2_nomads_camp",				new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch2_hexapod_cave", 				new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch2_canyon", 					new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch2_imperial_tomb_II", 			new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch2_outlands", 					new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch2_shrine", 					new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch2_ruins",		 				new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch2_imperial_tomb_III",			new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch2_oasis",		 				new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch2_broken_spear_pass",			new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch2_kogogaak",		 			new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch2_sun_queen_chamber",			new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch2_underground",				new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch3_duratyr_interier",			new List<string>                   {string.Empty});
		// Of the candidate names only zaar_meta stays enabled; ch3_conclave below matches this.
		_disabledPlayerPerMap.Add("ch3_border_camp",				new List<string>                   {"kalig_meta",
																								        "evia_meta",
																								        "jasker_meta",
																								        "falon_meta",
																							            "darius_meta",
																							            "ishkai_meta",
																							            "ironclad_meta",
																							            "sebekan_meta",
																							            "woodman_meta",
																							            "wasp_meta",
																							            "draconite_meta",
																							            "rat_meta",
																							            "shadowhand_meta",
																							            "carissa_meta",
																								        "necromancer_meta",
																								        "chromaton_meta"});
		_disabledPlayerPerMap.Add("ch3_hermits_cavern",				new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch3_taymurian_wilds",			new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch3_taymurian_wilds2",			new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch3_glade",						new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch3_hidden_fortress",			new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch3_conclave",					new List<string>                   {"kalig_meta",
																								        "evia_meta",
																								        "jasker_meta",
																								        "falon_meta",
																								        "darius_meta",
																								        "ishkai_meta",
																								        "ironclad_meta",
																								        "sebekan_meta",
																								        "woodman_meta",
																								        "wasp_meta",
																								        "draconite_meta",
																								        "rat_meta",
																								        "shadowhand_meta",
																								        "carissa_meta",
																								        "necromancer_meta",
																								        "chromaton_meta"});
		_disabledPlayerPerMap.Add("ch3_duratyr",					new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch3_roots_dream",				new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch3_ziggurat_of_the_sun",        new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch3_ziggurat_test_01",           new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch3_ziggurat_test_02",           new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch3_ziggurat_test_03",           new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch4_fallen_eagle_pass",			new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch4_imperial_tomb_IV",		    new List<string>                   {string.Empty});
		// Of the candidate names only carissa_meta stays enabled, as in the other ch4 lists except
		// ch4_house_malfagon.
		_disabledPlayerPerMap.Add("ch4_civil_mage_villa",			new List<string>                   {"kalig_meta",
																								        "evia_meta",
																								        "jasker_meta",
																								        "falon_meta",
																								        "darius_meta",
																								        "ishkai_meta",
																								        "ironclad_meta",
																								        "sebekan_meta",
																								        "woodman_meta",
																								        "wasp_meta",
																								        "draconite_meta",
																								        "rat_meta",
																								        "zaar_meta",
																								        "shadowhand_meta",
																								        "necromancer_meta",
																								        "chromaton_meta"});
		_disabledPlayerPerMap.Add("ch4_crypt_XIII",					new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch4_fallen_eagle_fortress",		new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch4_house_of_eagle",				new List<string>                   {"kalig_meta",
																								        "evia_meta",
																								        "jasker_meta",
																								        "falon_meta",
																								        "darius_meta",
																								        "ishkai_meta",
																								        "ironclad_meta",
																								        "sebekan_meta",
																								        "woodman_meta",
																								        "wasp_meta",
																								        "draconite_meta",
																								        "rat_meta",
																								        "shadowhand_meta",
																								        "zaar_meta",
																							            "necromancer_meta",
																							            "chromaton_meta"});
		// Of the candidate names only carissa_meta and jasker_meta stay enabled.
		_disabledPlayerPerMap.Add("ch4_house_malfagon",				new List<string>                   {"kalig_meta",
																								        "evia_meta",
																								        "falon_meta",
																								        "darius_meta",
																								        "ishkai_meta",
																								        "ironclad_meta",
																								        "sebekan_meta",
																								        "woodman_meta",
																								        "wasp_meta",
																								        "draconite_meta",
																								        "rat_meta",
																								        "shadowhand_meta",
																								        "zaar_meta",
																								        "necromancer_meta",
																								        "chromaton_meta"});
		_disabledPlayerPerMap.Add("ch4_inn",						new List<string>                   {"kalig_meta",
																								        "evia_meta",
																								        "jasker_meta",
																								        "falon_meta",
																								        "darius_meta",
																								        "ishkai_meta",
																								        "ironclad_meta",
																								        "sebekan_meta",
																								        "woodman_meta",
																								        "wasp_meta",
																								        "draconite_meta",
																								        "rat_meta",
																								        "shadowhand_meta",
																								        "zaar_meta",
																								        "necromancer_meta",
																								        "chromaton_meta"});
		_disabledPlayerPerMap.Add("ch4_kyallisar",					new List<string>                   {"kalig_meta",
																								        "evia_meta",
																								        "jasker_meta",
																								        "darius_meta",
																								        "falon_meta",
																								        "zaar_meta",
																								        "ishkai_meta",
																								        "ironclad_meta",
																								        "sebekan_meta",
																								        "woodman_meta",
																								        "wasp_meta",
																								        "draconite_meta",
																								        "rat_meta",
																								        "shadowhand_meta",
																								        "necromancer_meta",
																							            "chromaton_meta"});
		_disabledPlayerPerMap.Add("ch4_lower_kyallisar",			new List<string>                   {"kalig_meta",
																								        "evia_meta",
																								        "jasker_meta",
																								        "darius_meta",
																								        "falon_meta",
																								        "ishkai_meta",
																								        "ironclad_meta",
																								        "sebekan_meta",
																								        "woodman_meta",
																								        "wasp_meta",
																								        "draconite_meta",
																								        "rat_meta",
																								        "zaar_meta",
																								        "shadowhand_meta",
																							            "necromancer_meta",
																							            "chromaton_meta"});
		_disabledPlayerPerMap.Add("ch4_prison",						new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch4_sewers",						new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch4_sewers2",					new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch5_wastes",						new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch5_border_defences",			new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch5_imperial_tomb_V",			new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch5_red_smoke_mountain",			new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch5_ice_caverns",				new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch5_razor_supply_camp",		    new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch5_sinter_tol",					new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch5_imperial_tomb_VI",			new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch5_imperial_tomb_VII",			new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch5_oracle",						new List<string>                   {string.Empty});
		// Of the candidate names only darius_meta and zaar_meta stay enabled.
		_disabledPlayerPerMap.Add("ch5_meltwater_bastion",			new List<string>                   {"kalig_meta",
																								        "evia_meta",
																								        "jasker_meta",
																								        "falon_meta",
																								        "ishkai_meta",
																								        "ironclad_meta",
																								        "sebekan_meta",
																								        "woodman_meta",
																								        "wasp_meta",
																								        "draconite_meta",
																								        "rat_meta",
																								        "shadowhand_meta",
																								        "carissa_meta",
																								        "necromancer_meta",
																								        "chromaton_meta"});
		_disabledPlayerPerMap.Add("ch6_fallen_eagle_pass_des",		new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch6_lower_kyallisar_des",		new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch6_kyallisar_des",				new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("ch6_civil_mage_villa_des",		new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("dlc_arcanum",					new List<string>                   {string.Empty});
		_disabledPlayerPerMap.Add("dlc_necropolis",				    new List<string>                   {string.Empty});
		
		
	}
}
