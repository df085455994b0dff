using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The party and the current hero. The party is PlayerManager's list of usable players
/// (Game.usableActors, one name per slot; slot 0 is the main hero, who lives in the dream
/// world). Hero objects register themselves like every actor (Actor.OnEnable -> _AddActor);
/// a party slot without a hero object in the scene gets one from PlayerManager's prefabs.
/// Only the current hero is shown; the others are switched off (PlayerController.SwitchActor).
/// </summary>
public partial class Game
{
    #region Static state

    private static PlayerController s_player;

    /// <summary>The hero under the player's control.</summary>
    public static PlayerController player
    {
        get { return s_player; }
    }

    /// <summary>Party slot of the current hero.</summary>
    public static int currentActorId = 0;

    /// <summary>Heroes that are switched on (maintained by PlayerController.SwitchActor).</summary>
    public static List<PawnController> players = new List<PawnController>();

    public static bool canSwitchActors = true;
    public static string lastDeadPlayer = string.Empty;
    public static bool isStartLocalPlayer;
    public static bool saveIsLoad;
    public static List<PlayerRespawner> playerRespawners = new List<PlayerRespawner>();

    /// <summary>Raised with the previous and the new hero after every switch.</summary>
    public static event PlayerChangedDelegate playerChanged;
    public static event Action playerChangedNoParam;
    /// <summary>Raised when any hero dies.</summary>
    public static Actor.OnDeathDelegateSourceKiller playerDeathDelegate;
    /// <summary>Raised by GuiInventory and RPGActor when an inventory changes.</summary>
    public static Action<FilterOptions> inventoryChange;

    private static bool s_isResurrecting;

    /// <summary>Set when heroes are revived; GuiCharactersManager clears it the next frame.</summary>
    public static bool isResurrecting
    {
        get { return s_isResurrecting; }
    }

    /// <summary>Names of the party, one per slot (an empty string is a free slot).</summary>
    public static string[] usableActors
    {
        get { return PlayerManager.GetUsablePlayers(); }
    }

    /// <summary>
    /// Every hero object in the map: the party in slot order first, then heroes the map placed
    /// outside the party.
    /// </summary>
    public static PlayerController[] playableActors
    {
        get
        {
            if (Instance == null)
            {
                return new PlayerController[0];
            }
            return Instance.GetPlayableActors();
        }
    }

    /// <summary>The main hero: the one in party slot 0.</summary>
    public static PlayerController dreamPlayer
    {
        get { return Instance != null ? Instance.GetUsablePlayer(0) : null; }
    }

    #endregion

    #region Instance state

    /// <summary>Called by PlayerController when the main hero or the whole party has fallen.</summary>
    public MethodNoArgs wipeHappened;

    private readonly List<PlayerController> m_heroes = new List<PlayerController>();
    private PlayerRespawner m_activeRespawner;

    /// <summary>Highest respawner sequence reached in this map.</summary>
    public int respawnerSequence { get; private set; }

    /// <summary>
    /// The checkpoint used for respawning. Setting it lowers the old checkpoint's flags and
    /// raises the new one's.
    /// </summary>
    public PlayerRespawner activeRespawner
    {
        get { return m_activeRespawner; }
        set
        {
            if (m_activeRespawner == value)
            {
                return;
            }
            if (m_activeRespawner != null)
            {
                m_activeRespawner._DoDeactivate();
            }
            m_activeRespawner = value;
            if (m_activeRespawner != null)
            {
                m_activeRespawner._DoActivate();
                respawnerSequence = Mathf.Max(respawnerSequence, m_activeRespawner.sequence);
            }
        }
    }

    #endregion

    #region Lookup

    public PlayerController GetUsablePlayer(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        for (int i = 0; i < m_heroes.Count; i++)
        {
            if (m_heroes[i] != null && m_heroes[i].uniqueName == name)
            {
                return m_heroes[i];
            }
        }
        return null;
    }

    /// <summary>The hero in the given party slot, or null.</summary>
    public PlayerController GetUsablePlayer(int index)
    {
        string[] usable = usableActors;
        if (index < 0 || index >= usable.Length)
        {
            return null;
        }
        return GetUsablePlayer(usable[index]);
    }

    public bool IsPlayerEnabled(string name)
    {
        return !string.IsNullOrEmpty(name) && Array.IndexOf(usableActors, name) >= 0;
    }

    /// <summary>False when the hero is alive or not in the map.</summary>
    public bool CheckPlayerDead(string name)
    {
        PlayerController p = GetUsablePlayer(name);
        return p != null && p.isDead;
    }

    public bool AnyPlayerDead()
    {
        string[] usable = usableActors;
        for (int i = 0; i < usable.Length; i++)
        {
            PlayerController p = GetUsablePlayer(usable[i]);
            if (p != null && p.isDead)
            {
                return true;
            }
        }
        return false;
    }

    private PlayerController[] GetPlayableActors()
    {
        List<PlayerController> result = new List<PlayerController>(m_heroes.Count);
        string[] usable = usableActors;
        for (int i = 0; i < usable.Length; i++)
        {
            PlayerController p = GetUsablePlayer(usable[i]);
            if (p != null && !result.Contains(p))
            {
                result.Add(p);
            }
        }
        for (int i = 0; i < m_heroes.Count; i++)
        {
            if (m_heroes[i] != null && !result.Contains(m_heroes[i]))
            {
                result.Add(m_heroes[i]);
            }
        }
        return result.ToArray();
    }

    private void RegisterHero(PlayerController hero)
    {
        if (!m_heroes.Contains(hero))
        {
            m_heroes.Add(hero);
            hero.onDeathDelegateSourceKiller -= OnHeroDied;
            hero.onDeathDelegateSourceKiller += OnHeroDied;
        }
    }

    private void UnregisterHero(PlayerController hero)
    {
        if (m_heroes.Remove(hero))
        {
            hero.onDeathDelegateSourceKiller -= OnHeroDied;
        }
        if (s_player == hero)
        {
            s_player = null;
        }
    }

    private void OnHeroDied(Actor source, GameObject killer)
    {
        if (playerDeathDelegate != null)
        {
            playerDeathDelegate(source, killer);
        }
    }

    #endregion

    #region Party

    /// <summary>Puts the hero into the given party slot (0 is the main hero's slot).</summary>
    public void EnablePlayerAtPosition(string name, int position)
    {
        if (string.IsNullOrEmpty(name) || position < 0 || !HasHero(name))
        {
            return;
        }
        PlayerManager.SetUsablePlayer(position, name);
        // PlayerManager raises no change when the slot already held this hero's object.
        EnsureHero(position, name);
    }

    /// <summary>Adds the hero to the first free party slot.</summary>
    public void EnablePlayerOnNextFreePosition(string name)
    {
        EnablePlayer(name, false);
    }

    /// <summary>
    /// Adds the hero to the first free party slot; with a full party a forced hero takes the
    /// last slot.
    /// </summary>
    public void EnablePlayer(string name, bool force)
    {
        if (string.IsNullOrEmpty(name) || !HasHero(name))
        {
            return;
        }
        PlayerManager.AddUsablePlayer(name, force, maxUsablePlayers);
        int index = Array.IndexOf(usableActors, name);
        if (index >= 0)
        {
            EnsureHero(index, name);
        }
    }

    /// <summary>
    /// Takes the hero out of the party; control passes to another hero first when it was the
    /// current one. The second flag's meaning is not visible from the callers; it is not used.
    /// </summary>
    public void DisablePlayer(string name, bool unusedFlag = true)
    {
        if (!IsPlayerEnabled(name))
        {
            return;
        }

        if (s_player != null && s_player.uniqueName == name)
        {
            SwitchToNeighbour(-1, true, true);
        }

        int removedIndex;
        PlayerManager.RemoveUsablePlayer(name, out removedIndex);

        if (s_player != null)
        {
            int index = Array.IndexOf(usableActors, s_player.uniqueName);
            if (index >= 0)
            {
                currentActorId = index;
            }
        }
        RefreshPartyBar();
    }

    /// <summary>
    /// Loads the hero's prefab without blocking, then puts the hero into the given slot.
    /// </summary>
    public IEnumerator CreatePlayerAsync(int slot, string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            yield break;
        }
        if (GetUsablePlayer(name) == null)
        {
            yield return StartCoroutine(PlayerManager.LoadPlayerPrefabAsync(name));
        }
        EnablePlayerAtPosition(name, slot);
    }

    /// <summary>Whether a hero of the name is in the map or has a prefab to be made from.</summary>
    private bool HasHero(string name)
    {
        return GetUsablePlayer(name) != null || PlayerManager.LoadPlayerPrefabSync(name) != null;
    }

    private void OnUsablePlayerChanged(int index, string name)
    {
        EnsureHero(index, name);
    }

    /// <summary>
    /// Makes sure the hero of a party slot exists in the map: a hero the map already holds is
    /// used as it is, otherwise one is made from PlayerManager's prefab at the current hero's
    /// place. With no current hero the new one takes control.
    /// </summary>
    private void EnsureHero(int index, string name)
    {
        bool created;
        PlayerController hero = GetOrCreateHero(index, name, out created);
        if (hero == null)
        {
            return;
        }

        if (created && s_player != null)
        {
            hero.TeleportTo(s_player.transform.position);
            hero.transform.rotation = s_player.transform.rotation;
        }

        if (s_player == null)
        {
            SwitchTo(hero, true, false);
        }
        else if (hero == s_player)
        {
            currentActorId = index;
        }

        RefreshPartyBar();
    }

    private PlayerController GetOrCreateHero(int index, string name, out bool created)
    {
        created = false;
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        PlayerController hero = GetUsablePlayer(name);
        if (hero != null)
        {
            return hero;
        }

        GameObject prefab = PlayerManager.LoadPlayerPrefabSync(name);
        if (prefab == null)
        {
            return null;
        }

        GameObject instance = PlayerManager.CreatePlayerInstance(prefab, name, index);
        if (instance == null)
        {
            return null;
        }

        hero = instance.GetComponent<PlayerController>();
        if (hero != null)
        {
            // Registration normally happens in the hero's OnEnable.
            RegisterHero(hero);
            created = true;
        }
        return hero;
    }

    private void RefreshPartyBar()
    {
        if (GuiCharactersManager.Instance != null)
        {
            GuiCharactersManager.Instance.RefreshActorBoxes();
        }
    }

    /// <summary>
    /// Scene start: every party slot gets its hero, the current hero is chosen (the last one
    /// played if still in the party and alive) and placed at the travel spawn point, or at the
    /// first checkpoint when the map placed no hero.
    /// </summary>
    private void SetupPlayers()
    {
        bool anyCreated = false;
        string[] usable = usableActors;
        for (int i = 0; i < usable.Length; i++)
        {
            bool created;
            GetOrCreateHero(i, usable[i], out created);
            anyCreated |= created;
        }

        PlayerController start = null;
        if (currentActorId >= 0 && currentActorId < usable.Length)
        {
            start = GetUsablePlayer(usable[currentActorId]);
            if (start != null && start.isDead)
            {
                start = null;
            }
        }
        for (int i = 0; i < usable.Length && start == null; i++)
        {
            PlayerController p = GetUsablePlayer(usable[i]);
            if (p != null && !p.isDead)
            {
                start = p;
            }
        }
        for (int i = 0; i < m_heroes.Count && start == null; i++)
        {
            if (m_heroes[i] != null)
            {
                start = m_heroes[i];
            }
        }

        PlayerRespawner firstRespawner = null;
        for (int i = 0; i < playerRespawners.Count; i++)
        {
            if (playerRespawners[i] != null && playerRespawners[i].first)
            {
                firstRespawner = playerRespawners[i];
                break;
            }
        }

        if (start == null && firstRespawner != null && firstRespawner.player != null)
        {
            // "What prefab to spawn (only if this is the first spawner)".
            PlayerController spawned = Instantiate(firstRespawner.player, firstRespawner.transform.position, firstRespawner.transform.rotation);
            RegisterHero(spawned);
            start = spawned;
        }

        if (firstRespawner != null && activeRespawner == null)
        {
            activeRespawner = firstRespawner;
        }

        Transform spawnPoint = null;
        if (!string.IsNullOrEmpty(NextPlayerSpawnPoint))
        {
            spawnPoint = FindSpawnPoint(NextPlayerSpawnPoint);
        }
        if (spawnPoint == null && anyCreated && firstRespawner != null)
        {
            spawnPoint = firstRespawner.transform;
        }

        if (spawnPoint != null)
        {
            for (int i = 0; i < m_heroes.Count; i++)
            {
                if (m_heroes[i] != null && (m_heroes[i] == start || IsPlayerEnabled(m_heroes[i].uniqueName)))
                {
                    m_heroes[i].TeleportTo(spawnPoint.position);
                    m_heroes[i].transform.rotation = spawnPoint.rotation;
                }
            }
        }

        if (start != null)
        {
            SwitchTo(start, true, false);
        }
    }

    private Transform FindSpawnPoint(string name)
    {
        Helper helper = GetHelper(name);
        if (helper != null)
        {
            return helper.transform;
        }
        GameObject go = GameObject.Find(name);
        return go != null ? go.transform : null;
    }

    #endregion

    #region Switching

    /// <summary>
    /// Switches control to the named hero. A forced switch also takes a dead hero and ignores
    /// canSwitchActors / canSwitchWorlds. With takeOverPosition the new hero appears where the
    /// current one stands. keepWorld leaves the world as it is: the inventory passes it while
    /// the player browses the heroes and switches back on closing. The second flag's meaning is
    /// not visible from the callers; it is not used. Returns true when control changed.
    /// </summary>
    public bool SwitchPlayer(string name, bool force = false, bool unusedFlag2 = false, bool takeOverPosition = true, bool keepWorld = false)
    {
        return SwitchTo(GetUsablePlayer(name), force, takeOverPosition, keepWorld);
    }

    /// <summary>Switches control to the hero of the given party slot.</summary>
    public bool SwitchPlayer(int index, bool force = false, bool unusedFlag2 = false, bool takeOverPosition = true)
    {
        return SwitchTo(GetUsablePlayer(index), force, takeOverPosition);
    }

    public void SwitchToActor(string name, bool forced)
    {
        SwitchTo(GetUsablePlayer(name), forced, true);
    }

    /// <summary>Switches to the nearest usable, living hero on the left of the current slot.</summary>
    public void SwitchPlayerLeft()
    {
        SwitchToNeighbour(-1, false, true);
    }

    /// <summary>After the delay, control passes to the living hero nearest in the party.</summary>
    public static IEnumerator SwitchToClosestPlayerWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (Instance != null)
        {
            Instance.SwitchToClosest();
        }
    }

    private void SwitchToClosest()
    {
        string[] usable = usableActors;
        for (int distance = 1; distance < usable.Length; distance++)
        {
            if (TrySwitchToSlot(currentActorId + distance, usable) || TrySwitchToSlot(currentActorId - distance, usable))
            {
                return;
            }
        }
    }

    private bool TrySwitchToSlot(int index, string[] usable)
    {
        if (index < 0 || index >= usable.Length)
        {
            return false;
        }
        PlayerController p = GetUsablePlayer(usable[index]);
        if (p == null || p.isDead)
        {
            return false;
        }
        return SwitchTo(p, true, true);
    }

    /// <summary>Walks the party from the current slot in the given direction, wrapping around.</summary>
    private bool SwitchToNeighbour(int direction, bool force, bool takeOverPosition)
    {
        string[] usable = usableActors;
        int count = usable.Length;
        for (int step = 1; step < count; step++)
        {
            int index = ((currentActorId + direction * step) % count + count) % count;
            PlayerController p = GetUsablePlayer(usable[index]);
            if (p == null || p == s_player || p.isDead)
            {
                continue;
            }
            if (!force && !PlayerManager.CanUsePlayer(p.uniqueName) && gameType != GAME_TYPE.RECORD)
            {
                continue;
            }
            if (SwitchTo(p, true, takeOverPosition))
            {
                return true;
            }
        }
        return false;
    }

    private static bool BelongsToDreamworld(PlayerController hero)
    {
        return hero.switcherType == WorldType.DREAMWORLD;
    }

    private bool SwitchTo(PlayerController hero, bool force, bool takeOverPosition, bool keepWorld = false)
    {
        if (hero == null || hero == s_player)
        {
            return false;
        }

        bool worldChange = !keepWorld && BelongsToDreamworld(hero) != s_isDreamworld;
        if (!force)
        {
            if (hero.isDead || !canSwitchActors || (worldChange && !canSwitchWorlds))
            {
                return false;
            }
        }

        PlayerController old = s_player;
        if (old != null)
        {
            if (takeOverPosition)
            {
                hero.TeleportTo(old.transform.position);
                hero.transform.rotation = old.transform.rotation;
            }
            old.StopMovement(false);
            old.SwitchActor(false);
        }

        s_player = hero;
        hero.SwitchActor(true);
        hero.SetSwitchedPlayer(old);

        int index = Array.IndexOf(usableActors, hero.uniqueName);
        if (index >= 0)
        {
            currentActorId = index;
        }

        if (worldChange)
        {
            if (BelongsToDreamworld(hero))
            {
                SwitchToDreamworld(true, LorvoZa.ImageEffects.DreamWorldPostFX.TransitionMode.None);
            }
            else
            {
                SwitchToRealworld(true, LorvoZa.ImageEffects.DreamWorldPostFX.TransitionMode.None);
            }
        }

        if (isometricCamera != null)
        {
            isometricCamera.SetFollower(hero.gameObject);
        }

        if (mapScript != null)
        {
            mapScript.OnPlayersChanged(old, hero);
        }

        if (playerChanged != null)
        {
            playerChanged(old, hero);
        }
        if (playerChangedNoParam != null)
        {
            playerChangedNoParam();
        }
        return true;
    }

    #endregion

    #region Death and revival

    /// <summary>After the delay the in-game menu opens on its "dead" screen.</summary>
    public static IEnumerator OpenDeathMenuWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (GuiMain.Instance != null)
        {
            GuiMain.Instance.gameOver = true;
            GuiMain.Instance.SetMenuEnabled(true);
        }
    }

    public void RevivePlayer(string name)
    {
        PlayerController p = GetUsablePlayer(name);
        if (p != null && p.isDead)
        {
            s_isResurrecting = true;
            p.Revive(true);
        }
    }

    /// <summary>
    /// Revives every hero; with onlyWhenDead false the living are brought to full life and
    /// mana as well.
    /// </summary>
    public void ReviveAllPlayers(bool onlyWhenDead)
    {
        s_isResurrecting = true;
        PlayerController[] heroes = GetPlayableActors();
        for (int i = 0; i < heroes.Length; i++)
        {
            heroes[i].Revive(onlyWhenDead);
        }
    }

    /// <summary>
    /// Revives the dead heroes. The flags' meaning is not visible from the callers (ScriptShadows
    /// documents the message flag as ignored); they are not used.
    /// </summary>
    public void ReviveAllDeadPlayers(bool unusedBaseRevive, bool unusedShowMessage)
    {
        ReviveAllPlayers(true);
    }

    public void ResetResurrecting()
    {
        s_isResurrecting = false;
    }

    /// <summary>After the delay the current hero is brought back at the active checkpoint.</summary>
    public void RespawnPlayerAfterDelay(float delay)
    {
        StartCoroutine(_RespawnPlayerAfterDelay(delay));
    }

    private IEnumerator _RespawnPlayerAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (activeRespawner != null && s_player != null)
        {
            activeRespawner.RespawnImmediately(s_player);
        }
    }

    #endregion

    #region Souls

    /// <summary>Spends one soul charge to heal the current hero by the soulstone's heal value.</summary>
    public void HealForSouls()
    {
        if (!CanSpendSoulCharge())
        {
            return;
        }
        s_player.OnHeal(GameStats.soulstoneHealValue);
        SpendSoulCharge();
    }

    /// <summary>Spends one soul charge to give the current hero the soulstone's mana value.</summary>
    public void ManaForSouls()
    {
        if (!CanSpendSoulCharge())
        {
            return;
        }
        s_player.AddMana(GameStats.soulstoneManaValue);
        SpendSoulCharge();
    }

    private bool CanSpendSoulCharge()
    {
        return s_player != null && !s_player.isDead && GameStats.soulsCharges >= 1;
    }

    private void SpendSoulCharge()
    {
        GameStats.SpendSouls(GameStats.countSoulsForCharg);
        if (GuiMain.Instance != null && GuiMain.Instance.panel != null)
        {
            GuiMain.Instance.panel.SetSoulsCooldown();
        }
    }

    /// <summary>
    /// The main hero's soulstone passives are shared with the other heroes: each gets them again
    /// from the soulstone currently equipped.
    /// </summary>
    public void RefreshActorSoulstoneEffects()
    {
        UnregisterAllSoulstoneEffects();

        Item soulstone = GameStats.activeSoulstone;
        PlayerController main = dreamPlayer;
        if (soulstone == null)
        {
            return;
        }

        PlayerController[] heroes = GetPlayableActors();
        for (int i = 0; i < heroes.Length; i++)
        {
            if (heroes[i] == main)
            {
                continue;
            }
            foreach (RPGEffect effect in soulstone.effectsPassive)
            {
                heroes[i].AddRPGEffect(effect, soulstone.gameObject);
            }
        }
    }

    /// <summary>Removes the soulstone passives from the heroes other than the main hero.</summary>
    public void UnregisterAllSoulstoneEffects()
    {
        Item soulstone = GameStats.activeSoulstone;
        PlayerController main = dreamPlayer;
        if (soulstone == null)
        {
            return;
        }

        PlayerController[] heroes = GetPlayableActors();
        for (int i = 0; i < heroes.Length; i++)
        {
            if (heroes[i] != main)
            {
                heroes[i].RemoveRPGEffect(soulstone.gameObject);
            }
        }
    }

    #endregion
}
