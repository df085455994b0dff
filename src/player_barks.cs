/*
 * Picks and triggers voice barks for a player character and for the enemies that engage it, in
 * response to event hooks overridden from BarkScript. Each hook first checks that Awake cached a
 * PlayerController. It then rolls a random chance and selects an id pool by event, enemy kind or
 * status effect and by player class, and passes one randomly drawn id to Script.showBark. Pools
 * act as shuffle bags: a drawn id is removed, and an empty pool is refilled with its fixed ids on
 * its next use. Four boolean flags act as cooldowns shared across hooks, and the disabler
 * coroutines handed to Game.DoCoroutine clear a flag, wait, then set it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All pools, cooldown flags and the cached player are instance fields. Each component keeps its
/// own shuffle order and cooldowns, and every enemy passed to OnFirstAggro on this instance draws
/// from this instance's enemy pools.
/// </summary>
public class player_barks : BarkScript
{
    /// <summary>
    /// Set once in Awake and read by nearly every hook for isDead and playerClass. When it is null,
    /// IsLocalPlayer makes each hook return before any member of it is touched.
    /// </summary>
    PlayerController m_player;

    // How often to bark
    float m_exposurePlayerTimeBetweenBarks = 15f;
    /// <summary>
    /// Seconds that m_canEnemyAggroBark stays false after an enemy aggro bark. The value goes to
    /// WaitForSeconds, so it is measured in scaled game time, and a paused or slowed game stretches
    /// the cooldown.
    /// </summary>
    float m_agroEnemyTimeBetweenBarks = 45f;
    /// <summary>
    /// Seconds that m_canPlayerAggroBark stays false after any player aggro bark, whether it came
    /// from the creature-type roll or from the global roll at the end of OnFirstAggro.
    /// </summary>
    float m_agroPlayerTimeBetweenBarks = 45f;
    /// <summary>
    /// Seconds that m_canPlayerCombatBarks stays false. The low damage, high damage, low health,
    /// death, talisman, hitless and healless hooks all start this one cooldown, so a bark from any
    /// of them silences all of them for this long.
    /// </summary>
    float m_combatPlayerTimeBetweenBarks = 18f;

    // To make sure they bark the right amount
    bool m_canPlayerExposureBark = true;
    /// <summary>
    /// One flag covers every enemy bark type and every enemy. After a Barbarian barks on aggro, a
    /// Paladin that aggroes a moment later stays silent until BarkAggroEnemyDisabler sets this back
    /// to true.
    /// </summary>
    bool m_canEnemyAggroBark = true;
    /// <summary>
    /// Read by both player bark blocks in OnFirstAggro, the creature-type block and the global
    /// block. It is cleared by BarkAggroPlayerDisabler and set back to true in Start as well as at
    /// the end of that coroutine's wait.
    /// </summary>
    bool m_canPlayerAggroBark = true;
    /// <summary>
    /// Read only by the combat-reaction hooks. OnUsingPower, OnHealingUsed and OnIdle neither read
    /// nor set it, so those can bark while this cooldown is running.
    /// </summary>
    bool m_canPlayerCombatBarks = true;

    // Holders
    private List<int> firstAggroBarksPlayerBeast = new List<int>();
    /// <summary>
    /// Player aggro pools are chosen in OnFirstAggro by the enemy's creatureType: Humanoid uses the
    /// Beast list, Animal this Imp list, Vermin the Undead list, Ghost the Troll list, Demon the
    /// Dvergar list and Undead the Giant list. Each holds three ids for the current class.
    /// </summary>
    private List<int> firstAggroBarksPlayerImp = new List<int>();
    private List<int> firstAggroBarksPlayerUndead = new List<int>();
    private List<int> firstAggroBarksPlayerTroll = new List<int>();
    private List<int> firstAggroBarksPlayerDvergar = new List<int>();
    private List<int> firstAggroBarksPlayerGiant = new List<int>();

    /// <summary>
    /// Enemy aggro pools keyed by AIController.BarkType. Unlike the player pools they have one
    /// fixed id set with no split by player class, and each holds fourteen to nineteen ids.
    /// </summary>
    private List<int> firstAggroBarksBarbarian = new List<int>();
    private List<int> firstAggroBarksCrusader = new List<int>();
    private List<int> firstAggroBarksImperialSoldier = new List<int>();
    private List<int> firstAggroBarksJarnShield = new List<int>();
    private List<int> firstAggroBarksJarnWarrior = new List<int>();
    private List<int> firstAggroBarksPaintShield = new List<int>();
    private List<int> firstAggroBarksPaladin = new List<int>();
    private List<int> firstAggroBarksSvaShield = new List<int>();
    private List<int> firstAggroBarksSvaWarrior = new List<int>();

    /// <summary>
    /// Filled and drawn by the one-in-twenty roll at the end of OnFirstAggro, which runs whatever
    /// kind of enemy aggroed.
    /// </summary>
    private List<int> firstAggroBarkPlayerGlobal = new List<int>();

    /// <summary>
    /// Pools for the single-event hooks. Each holds three to five ids for one class at a time and
    /// is refilled only after it has been drained.
    /// </summary>
    private List<int> usePowerBarks = new List<int>();
    private List<int> lowDmgBarks = new List<int>();
    private List<int> highDmgBarks = new List<int>();
    private List<int> lowHpBarks = new List<int>();
    private List<int> onDeathBarks = new List<int>();
    private List<int> healUsedBarks = new List<int>();
    private List<int> talismanUsedBarks = new List<int>();
    private List<int> hitLessBarks = new List<int>();
    private List<int> healLessBarks = new List<int>();

    /// <summary>
    /// Exposure pools are split by threshold, effect and list name. OnExposure50 and OnExposure90
    /// use the Male lists when playerClass is Male_01 and the Female lists for every other class.
    /// </summary>
    private List<int> exp50MaleBurnBarks = new List<int>();
    private List<int> exp50MalePoisBarks = new List<int>();
    private List<int> exp50MaleFrozBarks = new List<int>();
    private List<int> exp50MaleDarkBarks = new List<int>();
    private List<int> exp50MaleLightBarks = new List<int>();

    private List<int> exp50FemaleBurnBarks = new List<int>();
    private List<int> exp50FemalePoisBarks = new List<int>();
    private List<int> exp50FemaleFrozBarks = new List<int>();
    private List<int> exp50FemaleDarkBarks = new List<int>();
    private List<int> exp50FemaleLightBarks = new List<int>();

    /// <summary>
    /// The 90 pools hold three ids each, except Frozen which holds five. The matching 50 pools hold
    /// six, or ten for Frozen, so the 90 pools cycle round sooner.
    /// </summary>
    private List<int> exp90MaleBurnBarks = new List<int>();
    private List<int> exp90MalePoisBarks = new List<int>();
    private List<int> exp90MaleFrozBarks = new List<int>();
    private List<int> exp90MaleDarkBarks = new List<int>();
    private List<int> exp90MaleLightBarks = new List<int>();

    private List<int> exp90FemaleBurnBarks = new List<int>();
    private List<int> exp90FemalePoisBarks = new List<int>();
    private List<int> exp90FemaleFrozBarks = new List<int>();
    private List<int> exp90FemaleDarkBarks = new List<int>();
    private List<int> exp90FemaleLightBarks = new List<int>();

    /// <summary>
    /// OnExposureAreaEnter refills these Male-named pools with the ids for whichever class the
    /// player has. There are no Female-named entry pools, so both classes share each of these
    /// lists.
    /// </summary>
    private List<int> expEnterMaleBurnBarks = new List<int>();
    private List<int> expEnterMalePoisBarks = new List<int>();
    private List<int> expEnterMaleFrozBarks = new List<int>();
    private List<int> expEnterMaleDarkBarks = new List<int>();
    private List<int> expEnterMaleLightBarks = new List<int>();

    /// <summary>
    /// Drawn by OnIdle, which checks no cooldown flag and starts none.
    /// </summary>
    private List<int> idleBarks = new List<int>();

    private List<int> odinLearnBarks = new List<int>();
    private List<int> thorLearnBarks = new List<int>();
    private List<int> helLearnBarks = new List<int>();
    private List<int> tyrLearnBarks = new List<int>();
    private List<int> lokiLearnBarks = new List<int>();
    private List<int> skathiLearnBarks = new List<int>();

    /// <summary>
    /// Unity calls Awake before Start. GetComponent returns null when this GameObject has no
    /// PlayerController, and that null is exactly what IsLocalPlayer tests in every hook.
    /// </summary>
    public void Awake()
    {
        m_player = GetComponent<PlayerController>();
    }

    /// <summary>
    /// Empties every pool, so the first event of each kind refills its pool for the player's
    /// current class. It also reopens the two aggro cooldowns; the exposure and combat flags keep
    /// whatever value they have.
    /// </summary>
    public void Start()
    {
        // Clear lists for loop.
        firstAggroBarksPlayerBeast.Clear();
        firstAggroBarksPlayerImp.Clear();
        firstAggroBarksPlayerUndead.Clear();
        firstAggroBarksPlayerTroll.Clear();
        firstAggroBarksPlayerDvergar.Clear();
        firstAggroBarksPlayerGiant.Clear();

        firstAggroBarksBarbarian.Clear();
        firstAggroBarksCrusader.Clear();
        firstAggroBarksImperialSoldier.Clear();
        firstAggroBarksJarnShield.Clear();
        firstAggroBarksJarnWarrior.Clear();
        firstAggroBarksPaintShield.Clear();
        firstAggroBarksPaladin.Clear();
        firstAggroBarksSvaShield.Clear();
        firstAggroBarksSvaWarrior.Clear();

        // The global aggro pool is emptied with the others, so a player whose class differs from
        // the one that last filled it gets the right five ids on the next global roll.
        firstAggroBarkPlayerGlobal.Clear();

        usePowerBarks.Clear();
        lowDmgBarks.Clear();
        highDmgBarks.Clear();
        lowHpBarks.Clear();
        onDeathBarks.Clear();

        healUsedBarks.Clear();
        talismanUsedBarks.Clear();
        hitLessBarks.Clear();
        healLessBarks.Clear();

        // The exposure pools are emptied class by class. Because pools only refill when empty,
        // this is the only point at which ids left over from one class are dropped.
        exp50MaleBurnBarks.Clear();
        exp50MaleDarkBarks.Clear();
        exp50MaleFrozBarks.Clear();
        exp50MaleLightBarks.Clear();
        exp50MalePoisBarks.Clear();

        exp90MaleBurnBarks.Clear();
        exp90MaleDarkBarks.Clear();
        exp90MaleFrozBarks.Clear();
        exp90MaleLightBarks.Clear();
        exp90MalePoisBarks.Clear();

        exp50FemaleBurnBarks.Clear();
        exp50FemaleDarkBarks.Clear();
        exp50FemaleFrozBarks.Clear();
        exp50FemaleLightBarks.Clear();
        exp50FemalePoisBarks.Clear();

        exp90FemaleBurnBarks.Clear();
        exp90FemaleDarkBarks.Clear();
        exp90FemaleFrozBarks.Clear();
        exp90FemaleLightBarks.Clear();
        exp90FemalePoisBarks.Clear();

        expEnterMaleBurnBarks.Clear();
        expEnterMaleDarkBarks.Clear();
        expEnterMaleFrozBarks.Clear();
        expEnterMaleLightBarks.Clear();
        expEnterMalePoisBarks.Clear();

        idleBarks.Clear();

        odinLearnBarks.Clear();
        thorLearnBarks.Clear();
        helLearnBarks.Clear();
        tyrLearnBarks.Clear();
        lokiLearnBarks.Clear();
        skathiLearnBarks.Clear();

        // Refreshes the barks
        m_canEnemyAggroBark = true;
        // If a disabler coroutine is still waiting when this runs, it later sets the same flag
        // true again, which changes nothing. The flag is therefore open from here on until the
        // next aggro bark clears it.
        m_canPlayerAggroBark = true;
    }

    // Just aggroed
    public override void OnFirstAggro(AIController aiController)
    {
        // Three independent rolls follow: a player line keyed by the enemy's creatureType, an
        // enemy line keyed by its barkType, and a one-in-twenty global player line. One aggro
        // event can produce up to three barks, but the first and the last share
        // m_canPlayerAggroBark.
        if (!IsLocalPlayer())
        {
            return;
        }

        // If the player gets reacted with his/hers creature type.
        if (aiController.creatureType != RPGActor.CreatureType.Undefined)
        {
            // Split to see if they should bark.
            int i = UnityEngine.Random.Range(0, 101);

            // Range(0, 101) yields an integer from 0 to 100, so i <= 50 passes on 51 of 101
            // values, about 50.5%. The player must also be alive and the player aggro cooldown
            // must be open.
            if (i <= 50 && !m_player.isDead && m_canPlayerAggroBark)
            {
                // Only the six listed creature types bark. Any other value that is not Undefined
                // falls through this switch with no bark and no cooldown.
                switch (aiController.creatureType)
                {
                    case RPGActor.CreatureType.Humanoid:
                        // Male_01 refills with the first three ids and every other class with the
                        // second three. The class check matters only on a refill, so ids already
                        // in the pool stay until drawn even if playerClass changes.
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            // Refilling only when empty turns the pool into a shuffle bag: all
                            // three ids play in random order before any of them repeats.
                            if (firstAggroBarksPlayerBeast.Count == 0)
                            {
                                firstAggroBarksPlayerBeast.Add(5704);
                                firstAggroBarksPlayerBeast.Add(5702);
                                firstAggroBarksPlayerBeast.Add(5703);
                            }
                        }
                        else
                        {
                            if (firstAggroBarksPlayerBeast.Count == 0)
                            {
                                firstAggroBarksPlayerBeast.Add(5705);
                                firstAggroBarksPlayerBeast.Add(5706);
                                firstAggroBarksPlayerBeast.Add(5707);
                            }
                        }
                        // Example: with three ids, Range(0, 3) returns 0, 1 or 2. Each RemoveAt
                        // lowers the count to 2, then 1, then 0, and the next Humanoid aggro
                        // refills the pool. The count is never zero at this draw because the
                        // refill above runs first.
                        int _ewc = UnityEngine.Random.Range(0, firstAggroBarksPlayerBeast.Count);
                        // The player is the speaker. Player barks pass only the speaker and the
                        // id, while the enemy barks below pass four more arguments.
                        Script.showBark(m_player, firstAggroBarksPlayerBeast[_ewc]);
                        // Removing the drawn index is what keeps the same line from repeating
                        // until the pool has been used up.
                        firstAggroBarksPlayerBeast.RemoveAt(_ewc);
                        // The player aggro cooldown is started after the draw.
                        // BarkAggroPlayerDisabler's first step clears m_canPlayerAggroBark, and
                        // once that has happened the global roll at the end of this method is
                        // skipped too.
                        Game.DoCoroutine(BarkAggroPlayerDisabler());
                        break;

                    // Animal enemies draw from firstAggroBarksPlayerImp, with the same class
                    // split, refill, draw and cooldown steps as the Humanoid case.
                    case RPGActor.CreatureType.Animal:
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            if (firstAggroBarksPlayerImp.Count == 0)
                            {
                                firstAggroBarksPlayerImp.Add(5708);
                                firstAggroBarksPlayerImp.Add(5709);
                                firstAggroBarksPlayerImp.Add(5710);
                            }
                        }
                        else
                        {
                            if (firstAggroBarksPlayerImp.Count == 0)
                            {
                                firstAggroBarksPlayerImp.Add(5711);
                                firstAggroBarksPlayerImp.Add(5712);
                                firstAggroBarksPlayerImp.Add(5713);
                            }
                        }
                        int _fdd = UnityEngine.Random.Range(0, firstAggroBarksPlayerImp.Count);
                        Script.showBark(m_player, firstAggroBarksPlayerImp[_fdd]);
                        firstAggroBarksPlayerImp.RemoveAt(_fdd);
                        Game.DoCoroutine(BarkAggroPlayerDisabler());
                        break;

                    // Vermin enemies draw from firstAggroBarksPlayerUndead, not the Undead case
                    // further down, which uses its own pool.
                    case RPGActor.CreatureType.Vermin:
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            if (firstAggroBarksPlayerUndead.Count == 0)
                            {
                                firstAggroBarksPlayerUndead.Add(5700);
                                firstAggroBarksPlayerUndead.Add(5714);
                                firstAggroBarksPlayerUndead.Add(5715);
                            }
                        }
                        else
                        {
                            if (firstAggroBarksPlayerUndead.Count == 0)
                            {
                                firstAggroBarksPlayerUndead.Add(5701);
                                firstAggroBarksPlayerUndead.Add(5716);
                                firstAggroBarksPlayerUndead.Add(5717);
                            }
                        }
                        // Same shuffle-bag draw: a random index below the current count, then
                        // removal of that index.
                        int _dee = UnityEngine.Random.Range(0, firstAggroBarksPlayerUndead.Count);
                        Script.showBark(m_player, firstAggroBarksPlayerUndead[_dee]);
                        firstAggroBarksPlayerUndead.RemoveAt(_dee);
                        Game.DoCoroutine(BarkAggroPlayerDisabler());
                        break;

                    // Ghost enemies draw from firstAggroBarksPlayerTroll.
                    case RPGActor.CreatureType.Ghost:
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            if (firstAggroBarksPlayerTroll.Count == 0)
                            {
                                firstAggroBarksPlayerTroll.Add(5718);
                                firstAggroBarksPlayerTroll.Add(5719);
                                firstAggroBarksPlayerTroll.Add(5720);
                            }
                        }
                        else
                        {
                            if (firstAggroBarksPlayerTroll.Count == 0)
                            {
                                firstAggroBarksPlayerTroll.Add(5721);
                                firstAggroBarksPlayerTroll.Add(5722);
                                firstAggroBarksPlayerTroll.Add(5723);
                            }
                        }
                        int _tgg = UnityEngine.Random.Range(0, firstAggroBarksPlayerTroll.Count);
                        Script.showBark(m_player, firstAggroBarksPlayerTroll[_tgg]);
                        firstAggroBarksPlayerTroll.RemoveAt(_tgg);
                        Game.DoCoroutine(BarkAggroPlayerDisabler());
                        break;

                    // Demon enemies draw from firstAggroBarksPlayerDvergar.
                    case RPGActor.CreatureType.Demon:
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            if (firstAggroBarksPlayerDvergar.Count == 0)
                            {
                                firstAggroBarksPlayerDvergar.Add(5724);
                                firstAggroBarksPlayerDvergar.Add(5725);
                                firstAggroBarksPlayerDvergar.Add(5726);
                            }
                        }
                        else
                        {
                            if (firstAggroBarksPlayerDvergar.Count == 0)
                            {
                                firstAggroBarksPlayerDvergar.Add(5727);
                                firstAggroBarksPlayerDvergar.Add(5728);
                                firstAggroBarksPlayerDvergar.Add(5729);
                            }
                        }
                        int _ghh = UnityEngine.Random.Range(0, firstAggroBarksPlayerDvergar.Count);
                        Script.showBark(m_player, firstAggroBarksPlayerDvergar[_ghh]);
                        firstAggroBarksPlayerDvergar.RemoveAt(_ghh);
                        Game.DoCoroutine(BarkAggroPlayerDisabler());
                        break;

                    // Undead enemies draw from firstAggroBarksPlayerGiant.
                    case RPGActor.CreatureType.Undead:
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            if (firstAggroBarksPlayerGiant.Count == 0)
                            {
                                firstAggroBarksPlayerGiant.Add(5730);
                                firstAggroBarksPlayerGiant.Add(5731);
                                firstAggroBarksPlayerGiant.Add(5732);
                            }
                        }
                        else
                        {
                            if (firstAggroBarksPlayerGiant.Count == 0)
                            {
                                firstAggroBarksPlayerGiant.Add(5733);
                                firstAggroBarksPlayerGiant.Add(5734);
                                firstAggroBarksPlayerGiant.Add(5735);
                            }
                        }
                        int _hii = UnityEngine.Random.Range(0, firstAggroBarksPlayerGiant.Count);
                        Script.showBark(m_player, firstAggroBarksPlayerGiant[_hii]);
                        firstAggroBarksPlayerGiant.RemoveAt(_hii);
                        Game.DoCoroutine(BarkAggroPlayerDisabler());
                        break;
                }
            }
        }

        // if the creature reacts with his/hers creatureType.
        if (aiController.barkType != AIController.BarkType.Undefined)
        {
            // Split to see if they should bark.
            int i = UnityEngine.Random.Range(0, 101);

            // A second, separate roll with the same 51-in-101 odds. Here the enemy must be alive
            // and the player's state is not checked, so an enemy can bark on aggro while the
            // player is dead.
            if (i <= 50 && !aiController.isDead && m_canEnemyAggroBark)
            {
                // The enemy barks only for the nine listed BarkType values. Any other value does
                // nothing and starts no cooldown.
                switch (aiController.barkType)
                {
                    case AIController.BarkType.Barbarian:
                        // Nineteen ids for Barbarian, refilled only after all nineteen have been
                        // drawn.
                        if (firstAggroBarksBarbarian.Count == 0)
                        {
                            firstAggroBarksBarbarian.Add(2004);
                            firstAggroBarksBarbarian.Add(2010);
                            firstAggroBarksBarbarian.Add(2016);
                            firstAggroBarksBarbarian.Add(2022);
                            firstAggroBarksBarbarian.Add(2028);
                            firstAggroBarksBarbarian.Add(2034);
                            firstAggroBarksBarbarian.Add(2040);
                            firstAggroBarksBarbarian.Add(2046);
                            firstAggroBarksBarbarian.Add(2052);
                            firstAggroBarksBarbarian.Add(2058);
                            firstAggroBarksBarbarian.Add(2064);
                            firstAggroBarksBarbarian.Add(2070);
                            firstAggroBarksBarbarian.Add(2076);
                            firstAggroBarksBarbarian.Add(2082);
                            firstAggroBarksBarbarian.Add(2088);
                            firstAggroBarksBarbarian.Add(2094);
                            firstAggroBarksBarbarian.Add(2103);
                            firstAggroBarksBarbarian.Add(2124);
                            firstAggroBarksBarbarian.Add(2130);
                        }
                        // Example: on a fresh pool Range(0, 19) picks an index from 0 to 18. After
                        // eighteen draws one id is left, and the nineteenth draw must take it
                        // before the pool refills on the twentieth Barbarian bark.
                        int _iij = UnityEngine.Random.Range(0, firstAggroBarksBarbarian.Count);
                        // The enemy is the speaker here. The trailing arguments 2f, false, false
                        // and VoiceoverManager.Priority.Normal are the same in all nine enemy
                        // cases.
                        Script.showBark(aiController, firstAggroBarksBarbarian[_iij], 2f, false, false, VoiceoverManager.Priority.Normal);
                        firstAggroBarksBarbarian.RemoveAt(_iij);
                        // BarkAggroEnemyDisabler clears the single m_canEnemyAggroBark flag. After
                        // any enemy's bark, no enemy of any type barks on aggro for
                        // m_agroEnemyTimeBetweenBarks seconds.
                        Game.DoCoroutine(BarkAggroEnemyDisabler());
                        break;

                    // Crusader has fifteen ids, with the same draw, speaker arguments and shared
                    // enemy cooldown as Barbarian.
                    case AIController.BarkType.Crusader:
                        if (firstAggroBarksCrusader.Count == 0)
                        {
                            firstAggroBarksCrusader.Add(2134);
                            firstAggroBarksCrusader.Add(2135);
                            firstAggroBarksCrusader.Add(2138);
                            firstAggroBarksCrusader.Add(2141);
                            firstAggroBarksCrusader.Add(2146);
                            firstAggroBarksCrusader.Add(2149);
                            firstAggroBarksCrusader.Add(2152);
                            firstAggroBarksCrusader.Add(2155);
                            firstAggroBarksCrusader.Add(2158);
                            firstAggroBarksCrusader.Add(2159);
                            firstAggroBarksCrusader.Add(2164);
                            firstAggroBarksCrusader.Add(2167);
                            firstAggroBarksCrusader.Add(2168);
                            firstAggroBarksCrusader.Add(2173);
                            firstAggroBarksCrusader.Add(2176);
                        }
                        int _jjk = UnityEngine.Random.Range(0, firstAggroBarksCrusader.Count);
                        Script.showBark(aiController, firstAggroBarksCrusader[_jjk], 2f, false, false, VoiceoverManager.Priority.Normal);
                        firstAggroBarksCrusader.RemoveAt(_jjk);
                        Game.DoCoroutine(BarkAggroEnemyDisabler());
                        break;

                    // ImperialSoldier has fourteen ids, so its pool refills after fourteen barks.
                    case AIController.BarkType.ImperialSoldier:
                        if (firstAggroBarksImperialSoldier.Count == 0)
                        {
                            firstAggroBarksImperialSoldier.Add(2137);
                            firstAggroBarksImperialSoldier.Add(2139);
                            firstAggroBarksImperialSoldier.Add(2142);
                            firstAggroBarksImperialSoldier.Add(2145);
                            firstAggroBarksImperialSoldier.Add(2148);
                            firstAggroBarksImperialSoldier.Add(2151);
                            firstAggroBarksImperialSoldier.Add(2154);
                            firstAggroBarksImperialSoldier.Add(2157);
                            firstAggroBarksImperialSoldier.Add(2160);
                            firstAggroBarksImperialSoldier.Add(2163);
                            firstAggroBarksImperialSoldier.Add(2166);
                            firstAggroBarksImperialSoldier.Add(2169);
                            firstAggroBarksImperialSoldier.Add(2172);
                            firstAggroBarksImperialSoldier.Add(2175);
                        }
                        int _kkl = UnityEngine.Random.Range(0, firstAggroBarksImperialSoldier.Count);
                        Script.showBark(aiController, firstAggroBarksImperialSoldier[_kkl], 2f, false, false, VoiceoverManager.Priority.Normal);
                        firstAggroBarksImperialSoldier.RemoveAt(_kkl);
                        Game.DoCoroutine(BarkAggroEnemyDisabler());
                        break;

                    // Jarnung_Shieldmaiden has nineteen ids.
                    case AIController.BarkType.Jarnung_Shieldmaiden:
                        if (firstAggroBarksJarnShield.Count == 0)
                        {
                            firstAggroBarksJarnShield.Add(2001);
                            firstAggroBarksJarnShield.Add(2007);
                            firstAggroBarksJarnShield.Add(2013);
                            firstAggroBarksJarnShield.Add(2019);
                            firstAggroBarksJarnShield.Add(2025);
                            firstAggroBarksJarnShield.Add(2031);
                            firstAggroBarksJarnShield.Add(2037);
                            firstAggroBarksJarnShield.Add(2043);
                            firstAggroBarksJarnShield.Add(2049);
                            firstAggroBarksJarnShield.Add(2055);
                            firstAggroBarksJarnShield.Add(2061);
                            firstAggroBarksJarnShield.Add(2067);
                            firstAggroBarksJarnShield.Add(2073);
                            firstAggroBarksJarnShield.Add(2079);
                            firstAggroBarksJarnShield.Add(2085);
                            firstAggroBarksJarnShield.Add(2091);
                            firstAggroBarksJarnShield.Add(2097);
                            firstAggroBarksJarnShield.Add(2120);
                            firstAggroBarksJarnShield.Add(2127);
                        }
                        int _lll = UnityEngine.Random.Range(0, firstAggroBarksJarnShield.Count);
                        Script.showBark(aiController, firstAggroBarksJarnShield[_lll], 2f, false, false, VoiceoverManager.Priority.Normal);
                        firstAggroBarksJarnShield.RemoveAt(_lll);
                        Game.DoCoroutine(BarkAggroEnemyDisabler());
                        break;

                    // Jarnung_Warrior has nineteen ids.
                    case AIController.BarkType.Jarnung_Warrior:
                        if (firstAggroBarksJarnWarrior.Count == 0)
                        {
                            firstAggroBarksJarnWarrior.Add(2003);
                            firstAggroBarksJarnWarrior.Add(2009);
                            firstAggroBarksJarnWarrior.Add(2015);
                            firstAggroBarksJarnWarrior.Add(2021);
                            firstAggroBarksJarnWarrior.Add(2027);
                            firstAggroBarksJarnWarrior.Add(2033);
                            firstAggroBarksJarnWarrior.Add(2039);
                            firstAggroBarksJarnWarrior.Add(2045);
                            firstAggroBarksJarnWarrior.Add(2051);
                            firstAggroBarksJarnWarrior.Add(2057);
                            firstAggroBarksJarnWarrior.Add(2063);
                            firstAggroBarksJarnWarrior.Add(2069);
                            firstAggroBarksJarnWarrior.Add(2075);
                            firstAggroBarksJarnWarrior.Add(2081);
                            firstAggroBarksJarnWarrior.Add(2087);
                            firstAggroBarksJarnWarrior.Add(2093);
                            firstAggroBarksJarnWarrior.Add(2099);
                            firstAggroBarksJarnWarrior.Add(2123);
                            firstAggroBarksJarnWarrior.Add(2129);
                        }
                        int _mmm = UnityEngine.Random.Range(0, firstAggroBarksJarnWarrior.Count);
                        Script.showBark(aiController, firstAggroBarksJarnWarrior[_mmm], 2f, false, false, VoiceoverManager.Priority.Normal);
                        firstAggroBarksJarnWarrior.RemoveAt(_mmm);
                        Game.DoCoroutine(BarkAggroEnemyDisabler());
                        break;

                    // Painted_Shieldmaiden has nineteen ids.
                    case AIController.BarkType.Painted_Shieldmaiden:
                        if (firstAggroBarksPaintShield.Count == 0)
                        {
                            firstAggroBarksPaintShield.Add(2005);
                            firstAggroBarksPaintShield.Add(2011);
                            firstAggroBarksPaintShield.Add(2017);
                            firstAggroBarksPaintShield.Add(2023);
                            firstAggroBarksPaintShield.Add(2029);
                            firstAggroBarksPaintShield.Add(2035);
                            firstAggroBarksPaintShield.Add(2041);
                            firstAggroBarksPaintShield.Add(2047);
                            firstAggroBarksPaintShield.Add(2053);
                            firstAggroBarksPaintShield.Add(2059);
                            firstAggroBarksPaintShield.Add(2065);
                            firstAggroBarksPaintShield.Add(2071);
                            firstAggroBarksPaintShield.Add(2077);
                            firstAggroBarksPaintShield.Add(2083);
                            firstAggroBarksPaintShield.Add(2089);
                            firstAggroBarksPaintShield.Add(2095);
                            firstAggroBarksPaintShield.Add(2106);
                            firstAggroBarksPaintShield.Add(2125);
                            firstAggroBarksPaintShield.Add(2131);
                        }
                        int _nnn = UnityEngine.Random.Range(0, firstAggroBarksPaintShield.Count);
                        Script.showBark(aiController, firstAggroBarksPaintShield[_nnn], 2f, false, false, VoiceoverManager.Priority.Normal);
                        firstAggroBarksPaintShield.RemoveAt(_nnn);
                        Game.DoCoroutine(BarkAggroEnemyDisabler());
                        break;

                    // Paladin has fourteen ids.
                    case AIController.BarkType.Paladin:
                        if (firstAggroBarksPaladin.Count == 0)
                        {
                            firstAggroBarksPaladin.Add(2136);
                            firstAggroBarksPaladin.Add(2140);
                            firstAggroBarksPaladin.Add(2143);
                            firstAggroBarksPaladin.Add(2144);
                            firstAggroBarksPaladin.Add(2147);
                            firstAggroBarksPaladin.Add(2150);
                            firstAggroBarksPaladin.Add(2153);
                            firstAggroBarksPaladin.Add(2156);
                            firstAggroBarksPaladin.Add(2161);
                            firstAggroBarksPaladin.Add(2162);
                            firstAggroBarksPaladin.Add(2165);
                            firstAggroBarksPaladin.Add(2170);
                            firstAggroBarksPaladin.Add(2171);
                            firstAggroBarksPaladin.Add(2174);
                        }
                        int _ool = UnityEngine.Random.Range(0, firstAggroBarksPaladin.Count);
                        Script.showBark(aiController, firstAggroBarksPaladin[_ool], 2f, false, false, VoiceoverManager.Priority.Normal);
                        firstAggroBarksPaladin.RemoveAt(_ool);
                        Game.DoCoroutine(BarkAggroEnemyDisabler());
                        break;

                    // Svanung_Shieldmaiden has nineteen ids.
                    case AIController.BarkType.Svanung_Shieldmaiden:
                        if (firstAggroBarksSvaShield.Count == 0)
                        {
                            firstAggroBarksSvaShield.Add(2000);
                            firstAggroBarksSvaShield.Add(2006);
                            firstAggroBarksSvaShield.Add(2012);
                            firstAggroBarksSvaShield.Add(2018);
                            firstAggroBarksSvaShield.Add(2024);
                            firstAggroBarksSvaShield.Add(2030);
                            firstAggroBarksSvaShield.Add(2036);
                            firstAggroBarksSvaShield.Add(2042);
                            firstAggroBarksSvaShield.Add(2048);
                            firstAggroBarksSvaShield.Add(2054);
                            firstAggroBarksSvaShield.Add(2060);
                            firstAggroBarksSvaShield.Add(2066);
                            firstAggroBarksSvaShield.Add(2072);
                            firstAggroBarksSvaShield.Add(2078);
                            firstAggroBarksSvaShield.Add(2084);
                            firstAggroBarksSvaShield.Add(2090);
                            firstAggroBarksSvaShield.Add(2096);
                            firstAggroBarksSvaShield.Add(2119);
                            firstAggroBarksSvaShield.Add(2126);
                        }
                        int _ppo = UnityEngine.Random.Range(0, firstAggroBarksSvaShield.Count);
                        Script.showBark(aiController, firstAggroBarksSvaShield[_ppo], 2f, false, false, VoiceoverManager.Priority.Normal);
                        firstAggroBarksSvaShield.RemoveAt(_ppo);
                        Game.DoCoroutine(BarkAggroEnemyDisabler());
                        break;

                    // Svanung_Warrior has nineteen ids and starts the same shared enemy cooldown
                    // as the others.
                    case AIController.BarkType.Svanung_Warrior:
                        if (firstAggroBarksSvaWarrior.Count == 0)
                        {
                            firstAggroBarksSvaWarrior.Add(2002);
                            firstAggroBarksSvaWarrior.Add(2008);
                            firstAggroBarksSvaWarrior.Add(2014);
                            firstAggroBarksSvaWarrior.Add(2020);
                            firstAggroBarksSvaWarrior.Add(2026);
                            firstAggroBarksSvaWarrior.Add(2032);
                            firstAggroBarksSvaWarrior.Add(2038);
                            firstAggroBarksSvaWarrior.Add(2044);
                            firstAggroBarksSvaWarrior.Add(2050);
                            firstAggroBarksSvaWarrior.Add(2056);
                            firstAggroBarksSvaWarrior.Add(2062);
                            firstAggroBarksSvaWarrior.Add(2068);
                            firstAggroBarksSvaWarrior.Add(2074);
                            firstAggroBarksSvaWarrior.Add(2080);
                            firstAggroBarksSvaWarrior.Add(2086);
                            firstAggroBarksSvaWarrior.Add(2092);
                            firstAggroBarksSvaWarrior.Add(2098);
                            firstAggroBarksSvaWarrior.Add(2122);
                            firstAggroBarksSvaWarrior.Add(2128);
                        }
                        int _qqp = UnityEngine.Random.Range(0, firstAggroBarksSvaWarrior.Count);
                        Script.showBark(aiController, firstAggroBarksSvaWarrior[_qqp], 2f, false, false, VoiceoverManager.Priority.Normal);
                        firstAggroBarksSvaWarrior.RemoveAt(_qqp);
                        Game.DoCoroutine(BarkAggroEnemyDisabler());
                        break;
                }
            }
        }

        // Chose type of line.
        if (!m_player.isDead && m_canPlayerAggroBark)
        {
            // Range(1, 21) yields 1 to 20, so i == 1 passes once in twenty. The roll does not
            // depend on the enemy, so it can fire even when both creatureType and barkType are
            // Undefined.
            int i = UnityEngine.Random.Range(1, 21);

            if (i == 1)
            {
                // Same class split as the creature-type pools: five ids for Male_01 and five
                // others for any other class.
                if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                {
                    if (firstAggroBarkPlayerGlobal.Count == 0)
                    {
                        firstAggroBarkPlayerGlobal.Add(1100);
                        firstAggroBarkPlayerGlobal.Add(1101);
                        firstAggroBarkPlayerGlobal.Add(1102);
                        firstAggroBarkPlayerGlobal.Add(1103);
                        firstAggroBarkPlayerGlobal.Add(1104);
                    }
                }
                else
                {
                    if (firstAggroBarkPlayerGlobal.Count == 0)
                    {
                        firstAggroBarkPlayerGlobal.Add(1105);
                        firstAggroBarkPlayerGlobal.Add(1106);
                        firstAggroBarkPlayerGlobal.Add(1107);
                        firstAggroBarkPlayerGlobal.Add(1108);
                        firstAggroBarkPlayerGlobal.Add(1109);
                    }
                }

                // Example: a fresh five-id pool gives Range(0, 5), an index from 0 to 4. After
                // five global barks the pool is empty and refills.
                int _uys = UnityEngine.Random.Range(0, firstAggroBarkPlayerGlobal.Count);
                Script.showBark(m_player, firstAggroBarkPlayerGlobal[_uys]);
                firstAggroBarkPlayerGlobal.RemoveAt(_uys);
                // This starts the same player aggro cooldown as the creature-type barks, so a
                // global bark also silences creature-type player barks for
                // m_agroPlayerTimeBetweenBarks seconds.
                Game.DoCoroutine(BarkAggroPlayerDisabler());
            }
        }
    }

    // Used a power
    public override void OnUsingPower()
    {
        if (!IsLocalPlayer())
        {
            return;
        }

        // Only a living player barks. No cooldown flag is read or started here, so power barks are
        // limited only by the roll below.
        if (!m_player.isDead)
        {
            // Range(1, 20) yields 1 to 19, so i == 1 passes once in nineteen.
            int i = UnityEngine.Random.Range(1, 20);

            if (i == 1)
            {
                if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                {
                    if (usePowerBarks.Count == 0)
                    {
                        usePowerBarks.Add(1200);
                        usePowerBarks.Add(1201);
                        usePowerBarks.Add(1202);
                        usePowerBarks.Add(1203);
                        usePowerBarks.Add(1204);
                    }
                }
                else
                {
                    if (usePowerBarks.Count == 0)
                    {
                        usePowerBarks.Add(1205);
                        usePowerBarks.Add(1206);
                        usePowerBarks.Add(1207);
                        usePowerBarks.Add(1208);
                        usePowerBarks.Add(1209);
                    }
                }

                // Five ids per class. Range(0, Count) never sees an empty pool because the refill
                // above always runs first.
                int _iif = UnityEngine.Random.Range(0, usePowerBarks.Count);
                Script.showBark(m_player, usePowerBarks[_iif]);
                usePowerBarks.RemoveAt(_iif);
            }
        }
    }

    // Low dmg
    public override void OnLowDamage()
    {
        if (!IsLocalPlayer())
        {
            return;
        }

        // Reads the combat cooldown shared with the high damage, low health, death, talisman,
        // hitless and healless hooks.
        if (!m_player.isDead && m_canPlayerCombatBarks)
        {
            // Range(1, 34) yields 1 to 33, one chance in thirty-three, the rarest of the combat
            // rolls.
            int i = UnityEngine.Random.Range(1, 34);

            if (i == 1)
            {
                if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                {
                    if (lowDmgBarks.Count == 0)
                    {
                        lowDmgBarks.Add(2700);
                        lowDmgBarks.Add(2701);
                        lowDmgBarks.Add(2702);
                    }
                }
                else
                {
                    if (lowDmgBarks.Count == 0)
                    {
                        lowDmgBarks.Add(2703);
                        lowDmgBarks.Add(2704);
                        lowDmgBarks.Add(2705);
                    }
                }

                // Three ids per class, drawn without repeats until all three have played.
                int _opx = UnityEngine.Random.Range(0, lowDmgBarks.Count);
                Script.showBark(m_player, lowDmgBarks[_opx]);
                lowDmgBarks.RemoveAt(_opx);
                // A successful bark here starts BarkCombatPlayerDisabler, which closes all the
                // combat hooks for m_combatPlayerTimeBetweenBarks seconds.
                Game.DoCoroutine(BarkCombatPlayerDisabler());
            }
        }
    }

    // High dmg
    public override void OnHighDamage()
    {
        if (!IsLocalPlayer())
        {
            return;
        }

        // Same guards as the low damage hook: a living player and an open combat cooldown.
        if (!m_player.isDead && m_canPlayerCombatBarks)
        {
            // Range(1, 5) yields 1 to 4, one chance in four, far likelier than the low damage
            // roll.
            int i = UnityEngine.Random.Range(1, 5);

            if (i == 1)
            {
                if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                {
                    if (highDmgBarks.Count == 0)
                    {
                        highDmgBarks.Add(2800);
                        highDmgBarks.Add(2801);
                        highDmgBarks.Add(2802);
                    }
                }
                else
                {
                    if (highDmgBarks.Count == 0)
                    {
                        highDmgBarks.Add(2803);
                        highDmgBarks.Add(2804);
                        highDmgBarks.Add(2805);
                    }
                }

                // Three ids per class: the pool drains after three high damage barks and refills
                // on the fourth.
                int _rcm = UnityEngine.Random.Range(0, highDmgBarks.Count);
                Script.showBark(m_player, highDmgBarks[_rcm]);
                highDmgBarks.RemoveAt(_rcm);
                Game.DoCoroutine(BarkCombatPlayerDisabler());
            }
        }
    }

    // Low hp
    public override void OnLowHealth()
    {
        if (!IsLocalPlayer())
        {
            return;
        }

        // A living player and an open combat cooldown are both required.
        if (!m_player.isDead && m_canPlayerCombatBarks)
        {
            // Range(1, 11) yields 1 to 10, one chance in ten.
            int i = UnityEngine.Random.Range(1, 11);

            if (i == 1)
            {
                if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                {
                    if (lowHpBarks.Count == 0)
                    {
                        lowHpBarks.Add(2900);
                        lowHpBarks.Add(2901);
                        lowHpBarks.Add(2902);
                        lowHpBarks.Add(2903);
                        lowHpBarks.Add(2904);
                    }
                }
                else
                {
                    if (lowHpBarks.Count == 0)
                    {
                        lowHpBarks.Add(2905);
                        lowHpBarks.Add(2906);
                        lowHpBarks.Add(2907);
                        lowHpBarks.Add(2908);
                        lowHpBarks.Add(2909);
                    }
                }

                // Five ids per class, so five low health barks pass before any line repeats.
                int _oww = UnityEngine.Random.Range(0, lowHpBarks.Count);
                Script.showBark(m_player, lowHpBarks[_oww]);
                lowHpBarks.RemoveAt(_oww);
                Game.DoCoroutine(BarkCombatPlayerDisabler());
            }
        }
    }

    // Death
    public override void OnDeath()
    {
        if (!IsLocalPlayer())
        {
            return;
        }

        // Unlike the other combat hooks there is no isDead check, so this bark can play for a dead
        // player. Only the combat cooldown gates it.
        if (m_canPlayerCombatBarks)
        {
            // Range(1, 25) yields 1 to 24, one chance in twenty-four.
            int i = UnityEngine.Random.Range(1, 25);

            if (i == 1)
            {
                if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                {
                    if (onDeathBarks.Count == 0)
                    {
                        onDeathBarks.Add(5300);
                        onDeathBarks.Add(5301);
                        onDeathBarks.Add(5302);
                        onDeathBarks.Add(5303);
                    }
                }
                else
                {
                    if (onDeathBarks.Count == 0)
                    {
                        // The ids for the other class are added out of numeric order. Draws are
                        // random, so their order in the pool has no effect on which id plays.
                        onDeathBarks.Add(5305);
                        onDeathBarks.Add(5306);
                        onDeathBarks.Add(5307);
                        onDeathBarks.Add(5304);
                    }
                }

                int _nun = UnityEngine.Random.Range(0, onDeathBarks.Count);
                Script.showBark(m_player, onDeathBarks[_nun]);
                onDeathBarks.RemoveAt(_nun);
                // A death bark also closes the other combat hooks for the combat cooldown.
                Game.DoCoroutine(BarkCombatPlayerDisabler());
            }
        }
    }

    // Healed
    public override void OnHealingUsed()
    {
        if (!IsLocalPlayer())
        {
            return;
        }

        // Like OnUsingPower, healing barks need only a living player and neither read nor start
        // any cooldown.
        if (!m_player.isDead)
        {
            // Range(1, 11) yields 1 to 10, one chance in ten.
            int i = UnityEngine.Random.Range(1, 11);

            if (i == 1)
            {
                if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                {
                    if (healUsedBarks.Count == 0)
                    {
                        healUsedBarks.Add(5000);
                        healUsedBarks.Add(5001);
                        healUsedBarks.Add(5002);
                    }
                }
                else
                {
                    if (healUsedBarks.Count == 0)
                    {
                        healUsedBarks.Add(5003);
                        healUsedBarks.Add(5004);
                        healUsedBarks.Add(5005);
                    }
                }

                // Three ids per class, drawn without repeats.
                int _xsl = UnityEngine.Random.Range(0, healUsedBarks.Count);
                Script.showBark(m_player, healUsedBarks[_xsl]);
                healUsedBarks.RemoveAt(_xsl);
            }
        }
    }

    // talisman
    public override void OnTalismanUsed()
    {
        if (!IsLocalPlayer())
        {
            return;
        }

        // Gated by the combat cooldown, and a bark here restarts it.
        if (!m_player.isDead && m_canPlayerCombatBarks)
        {
            // Range(1, 2) can only return 1, so every call that passes the checks above barks.
            int i = UnityEngine.Random.Range(1, 2);

            if (i == 1)
            {
                if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                {
                    if (talismanUsedBarks.Count == 0)
                    {
                        talismanUsedBarks.Add(5600);
                        talismanUsedBarks.Add(5601);
                        talismanUsedBarks.Add(5602);
                    }
                }
                else
                {
                    if (talismanUsedBarks.Count == 0)
                    {
                        talismanUsedBarks.Add(5603);
                        talismanUsedBarks.Add(5604);
                        talismanUsedBarks.Add(5605);
                    }
                }

                // With a certain bark on every allowed call, the three ids cycle quickly. Only the
                // combat cooldown spaces them out.
                int _ysm = UnityEngine.Random.Range(0, talismanUsedBarks.Count);
                Script.showBark(m_player, talismanUsedBarks[_ysm]);
                talismanUsedBarks.RemoveAt(_ysm);
                Game.DoCoroutine(BarkCombatPlayerDisabler());
            }
        }
    }

    // hitless battle
    public override void OnHitlessBattle()
    {
        if (!IsLocalPlayer())
        {
            return;
        }

        // A living player and an open combat cooldown are required.
        if (!m_player.isDead && m_canPlayerCombatBarks)
        {
            // Range(1, 7) yields 1 to 6, one chance in six.
            int i = UnityEngine.Random.Range(1, 7);

            if (i == 1)
            {
                if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                {
                    if (hitLessBarks.Count == 0)
                    {
                        hitLessBarks.Add(5100);
                        hitLessBarks.Add(5101);
                        hitLessBarks.Add(5102);
                    }
                }
                else
                {
                    if (hitLessBarks.Count == 0)
                    {
                        hitLessBarks.Add(5103);
                        hitLessBarks.Add(5104);
                        hitLessBarks.Add(5105);
                    }
                }

                int _aco = UnityEngine.Random.Range(0, hitLessBarks.Count);
                Script.showBark(m_player, hitLessBarks[_aco]);
                hitLessBarks.RemoveAt(_aco);
                Game.DoCoroutine(BarkCombatPlayerDisabler());
            }
        }
    }

    // healless battle
    public override void OnHeallessBattle()
    {
        if (!IsLocalPlayer())
        {
            return;
        }

        // A living player and an open combat cooldown are required.
        if (!m_player.isDead && m_canPlayerCombatBarks)
        {
            // Range(1, 5) yields 1 to 4, one chance in four.
            int i = UnityEngine.Random.Range(1, 5);

            if (i == 1)
            {
                if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                {
                    if (healLessBarks.Count == 0)
                    {
                        healLessBarks.Add(5200);
                        healLessBarks.Add(5201);
                        healLessBarks.Add(5202);
                    }
                }
                else
                {
                    if (healLessBarks.Count == 0)
                    {
                        healLessBarks.Add(5203);
                        healLessBarks.Add(5204);
                        healLessBarks.Add(5205);
                    }
                }

                int _erd = UnityEngine.Random.Range(0, healLessBarks.Count);
                Script.showBark(m_player, healLessBarks[_erd]);
                healLessBarks.RemoveAt(_erd);
                // Starts the shared combat cooldown like the other combat hooks.
                Game.DoCoroutine(BarkCombatPlayerDisabler());
            }
        }
    }

    // Status for 10 was a bit spammy
    public override void OnExposure10()
    {
        // After this guard the method ends in both cases, so OnExposure10 never produces a bark
        // from this component.
        if (!IsLocalPlayer())
        {
            return;
        }
    }

    // Status 50
    public override void OnExposure50(VisualEffectType type)
    {
        if (!IsLocalPlayer())
        {
            return;
        }

        // Prevent spamming
        if (m_canPlayerExposureBark && !m_player.isDead)
        {
            // Raging and Stunned, and any value not listed, end without a bark and start no
            // cooldown. The other four effects each roll and draw from their own pools.
            switch (type)
            {
                case VisualEffectType.Raging:
                    break;
                case VisualEffectType.Stunned:
                    break;
                case VisualEffectType.Frozen:
                    // 70% because of all stuff going on.
                    int _mxc = UnityEngine.Random.Range(0, 101);
                    // Range(0, 101) yields 0 to 100, so <= 70 passes on 71 of 101 values, about
                    // 70.3%.
                    if (_mxc <= 70)
                    {
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            // Ten ids per class for Frozen, the largest exposure pool. Male_01
                            // draws here, and any other class draws from exp50FemaleFrozBarks
                            // below.
                            if (exp50MaleFrozBarks.Count == 0)
                            {
                                exp50MaleFrozBarks.Add(5800);
                                exp50MaleFrozBarks.Add(5802);
                                exp50MaleFrozBarks.Add(5804);
                                exp50MaleFrozBarks.Add(5806);
                                exp50MaleFrozBarks.Add(5808);
                                exp50MaleFrozBarks.Add(8900);
                                exp50MaleFrozBarks.Add(8901);
                                exp50MaleFrozBarks.Add(8902);
                                exp50MaleFrozBarks.Add(8903);
                                exp50MaleFrozBarks.Add(8904);
                            }
                            // Example: a fresh pool gives Range(0, 10). After ten Frozen barks for
                            // this class the pool is empty and refills.
                            int _lnv = UnityEngine.Random.Range(0, exp50MaleFrozBarks.Count);
                            Script.showBark(m_player, exp50MaleFrozBarks[_lnv]);
                            exp50MaleFrozBarks.RemoveAt(_lnv);
                            // BarkExposureDisabler clears m_canPlayerExposureBark, which
                            // OnExposure50, OnExposure90 and OnExposureAreaEnter all check, so any
                            // exposure bark silences all three for
                            // m_exposurePlayerTimeBetweenBarks seconds.
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                        else
                        {
                            if (exp50FemaleFrozBarks.Count == 0)
                            {
                                exp50FemaleFrozBarks.Add(5801);
                                exp50FemaleFrozBarks.Add(5803);
                                exp50FemaleFrozBarks.Add(5805);
                                exp50FemaleFrozBarks.Add(5807);
                                exp50FemaleFrozBarks.Add(5809);
                                exp50FemaleFrozBarks.Add(8905);
                                exp50FemaleFrozBarks.Add(8906);
                                exp50FemaleFrozBarks.Add(8907);
                                exp50FemaleFrozBarks.Add(8908);
                                exp50FemaleFrozBarks.Add(8909);
                            }
                            int _kmb = UnityEngine.Random.Range(0, exp50FemaleFrozBarks.Count);
                            Script.showBark(m_player, exp50FemaleFrozBarks[_kmb]);
                            exp50FemaleFrozBarks.RemoveAt(_kmb);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                    }
                    break;
                // Burning uses the same 71-in-101 roll, with six ids per class.
                case VisualEffectType.Burning:
                    // 70% because of all stuff going on.
                    int _jnb = UnityEngine.Random.Range(0, 101);
                    if (_jnb <= 70)
                    {
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            if (exp50MaleBurnBarks.Count == 0)
                            {
                                exp50MaleBurnBarks.Add(8500);
                                exp50MaleBurnBarks.Add(8501);
                                exp50MaleBurnBarks.Add(8502);
                                exp50MaleBurnBarks.Add(8503);
                                exp50MaleBurnBarks.Add(8504);
                                exp50MaleBurnBarks.Add(8505);
                            }
                            int _hmn = UnityEngine.Random.Range(0, exp50MaleBurnBarks.Count);
                            Script.showBark(m_player, exp50MaleBurnBarks[_hmn]);
                            exp50MaleBurnBarks.RemoveAt(_hmn);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                        else
                        {
                            if (exp50FemaleBurnBarks.Count == 0)
                            {
                                exp50FemaleBurnBarks.Add(8506);
                                exp50FemaleBurnBarks.Add(8507);
                                exp50FemaleBurnBarks.Add(8508);
                                exp50FemaleBurnBarks.Add(8509);
                                exp50FemaleBurnBarks.Add(8510);
                                exp50FemaleBurnBarks.Add(8511);
                            }
                            int _gmm = UnityEngine.Random.Range(0, exp50FemaleBurnBarks.Count);
                            Script.showBark(m_player, exp50FemaleBurnBarks[_gmm]);
                            exp50FemaleBurnBarks.RemoveAt(_gmm);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                    }
                    break;
                // Lightning uses the same roll, with six ids per class.
                case VisualEffectType.Lightning:
                    // 70% because of all stuff going on.
                    int _fmm = UnityEngine.Random.Range(0, 101);
                    if (_fmm <= 70)
                    {
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            if (exp50MaleLightBarks.Count == 0)
                            {
                                exp50MaleLightBarks.Add(11700);
                                exp50MaleLightBarks.Add(11701);
                                exp50MaleLightBarks.Add(11702);
                                exp50MaleLightBarks.Add(11703);
                                exp50MaleLightBarks.Add(11704);
                                exp50MaleLightBarks.Add(11705);
                            }
                            int _emp = UnityEngine.Random.Range(0, exp50MaleLightBarks.Count);
                            Script.showBark(m_player, exp50MaleLightBarks[_emp]);
                            exp50MaleLightBarks.RemoveAt(_emp);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                        else
                        {
                            if (exp50FemaleLightBarks.Count == 0)
                            {
                                exp50FemaleLightBarks.Add(11706);
                                exp50FemaleLightBarks.Add(11707);
                                exp50FemaleLightBarks.Add(11708);
                                exp50FemaleLightBarks.Add(11709);
                                exp50FemaleLightBarks.Add(11710);
                                exp50FemaleLightBarks.Add(11711);
                            }
                            int _dmn = UnityEngine.Random.Range(0, exp50FemaleLightBarks.Count);
                            Script.showBark(m_player, exp50FemaleLightBarks[_dmn]);
                            exp50FemaleLightBarks.RemoveAt(_dmn);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                    }
                    break;
                // Poison uses the same roll, with six ids per class.
                case VisualEffectType.Poison:
                    // 70% because of all stuff going on.
                    int _cmn = UnityEngine.Random.Range(0, 101);
                    if (_cmn <= 70)
                    {
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            if (exp50MalePoisBarks.Count == 0)
                            {
                                exp50MalePoisBarks.Add(8600);
                                exp50MalePoisBarks.Add(8601);
                                exp50MalePoisBarks.Add(8602);
                                exp50MalePoisBarks.Add(8603);
                                exp50MalePoisBarks.Add(8604);
                                exp50MalePoisBarks.Add(8605);
                            }
                            int _bzd = UnityEngine.Random.Range(0, exp50MalePoisBarks.Count);
                            Script.showBark(m_player, exp50MalePoisBarks[_bzd]);
                            exp50MalePoisBarks.RemoveAt(_bzd);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                        else
                        {
                            if (exp50FemalePoisBarks.Count == 0)
                            {
                                exp50FemalePoisBarks.Add(8606);
                                exp50FemalePoisBarks.Add(8607);
                                exp50FemalePoisBarks.Add(8608);
                                exp50FemalePoisBarks.Add(8609);
                                exp50FemalePoisBarks.Add(8610);
                                exp50FemalePoisBarks.Add(8611);
                            }
                            int _azf = UnityEngine.Random.Range(0, exp50FemalePoisBarks.Count);
                            Script.showBark(m_player, exp50FemalePoisBarks[_azf]);
                            exp50FemalePoisBarks.RemoveAt(_azf);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                    }
                    break;
                // Dark uses the same roll, with six ids per class.
                case VisualEffectType.Dark:
                    // 70% because of all stuff going on.
                    int _ypq = UnityEngine.Random.Range(0, 101);
                    if (_ypq <= 70)
                    {
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            if (exp50MaleDarkBarks.Count == 0)
                            {
                                exp50MaleDarkBarks.Add(9900);
                                exp50MaleDarkBarks.Add(9901);
                                exp50MaleDarkBarks.Add(9902);
                                exp50MaleDarkBarks.Add(9903);
                                exp50MaleDarkBarks.Add(9904);
                                exp50MaleDarkBarks.Add(9905);
                            }
                            int _xab = UnityEngine.Random.Range(0, exp50MaleDarkBarks.Count);
                            Script.showBark(m_player, exp50MaleDarkBarks[_xab]);
                            exp50MaleDarkBarks.RemoveAt(_xab);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                        else
                        {
                            if (exp50FemaleDarkBarks.Count == 0)
                            {
                                exp50FemaleDarkBarks.Add(9906);
                                exp50FemaleDarkBarks.Add(9907);
                                exp50FemaleDarkBarks.Add(9908);
                                exp50FemaleDarkBarks.Add(9909);
                                exp50FemaleDarkBarks.Add(9910);
                                exp50FemaleDarkBarks.Add(9911);
                            }
                            int _vba = UnityEngine.Random.Range(0, exp50FemaleDarkBarks.Count);
                            Script.showBark(m_player, exp50FemaleDarkBarks[_vba]);
                            exp50FemaleDarkBarks.RemoveAt(_vba);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    // Status 90
    public override void OnExposure90(VisualEffectType type)
    {
        if (!IsLocalPlayer())
        {
            return;
        }

        // Prevent spamming
        if (m_canPlayerExposureBark && !m_player.isDead)
        {
            // Same structure as OnExposure50 but with separate pools. The two hooks keep separate
            // shuffle orders while sharing the one exposure cooldown.
            switch (type)
            {
                case VisualEffectType.Raging:
                    break;
                case VisualEffectType.Stunned:
                    break;
                case VisualEffectType.Frozen:
                    // 70% because of all stuff going on.
                    int _uuu = UnityEngine.Random.Range(0, 101);
                    if (_uuu <= 70)
                    {
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            // Five ids per class for Frozen at this level.
                            if (exp90MaleFrozBarks.Count == 0)
                            {
                                exp90MaleFrozBarks.Add(5900);
                                exp90MaleFrozBarks.Add(5902);
                                exp90MaleFrozBarks.Add(5904);
                                exp90MaleFrozBarks.Add(5906);
                                exp90MaleFrozBarks.Add(5908);
                            }
                            int _www = UnityEngine.Random.Range(0, exp90MaleFrozBarks.Count);
                            Script.showBark(m_player, exp90MaleFrozBarks[_www]);
                            exp90MaleFrozBarks.RemoveAt(_www);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                        else
                        {
                            if (exp90FemaleFrozBarks.Count == 0)
                            {
                                exp90FemaleFrozBarks.Add(5901);
                                exp90FemaleFrozBarks.Add(5903);
                                exp90FemaleFrozBarks.Add(5905);
                                exp90FemaleFrozBarks.Add(5907);
                                exp90FemaleFrozBarks.Add(5909);
                            }
                            int _xxx = UnityEngine.Random.Range(0, exp90FemaleFrozBarks.Count);
                            Script.showBark(m_player, exp90FemaleFrozBarks[_xxx]);
                            exp90FemaleFrozBarks.RemoveAt(_xxx);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                    }
                    break;
                case VisualEffectType.Burning:
                    // 70% because of all stuff going on.
                    int _yyy = UnityEngine.Random.Range(0, 101);
                    if (_yyy <= 70)
                    {
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            // Three ids per class, so the Burning pool cycles after three barks.
                            if (exp90MaleBurnBarks.Count == 0)
                            {
                                exp90MaleBurnBarks.Add(11800);
                                exp90MaleBurnBarks.Add(11801);
                                exp90MaleBurnBarks.Add(11802);
                            }
                            int _aaa = UnityEngine.Random.Range(0, exp90MaleBurnBarks.Count);
                            Script.showBark(m_player, exp90MaleBurnBarks[_aaa]);
                            exp90MaleBurnBarks.RemoveAt(_aaa);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                        else
                        {
                            if (exp90FemaleBurnBarks.Count == 0)
                            {
                                exp90FemaleBurnBarks.Add(11803);
                                exp90FemaleBurnBarks.Add(11804);
                                exp90FemaleBurnBarks.Add(11805);
                            }
                            int _bbb = UnityEngine.Random.Range(0, exp90FemaleBurnBarks.Count);
                            Script.showBark(m_player, exp90FemaleBurnBarks[_bbb]);
                            exp90FemaleBurnBarks.RemoveAt(_bbb);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                    }
                    break;
                case VisualEffectType.Lightning:
                    // 70% because of all stuff going on.
                    int _ccc = UnityEngine.Random.Range(0, 101);
                    if (_ccc <= 70)
                    {
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            // Lightning at this level has three ids per class.
                            if (exp90MaleLightBarks.Count == 0)
                            {
                                exp90MaleLightBarks.Add(19300);
                                exp90MaleLightBarks.Add(19301);
                                exp90MaleLightBarks.Add(19302);
                            }
                            int _ddd = UnityEngine.Random.Range(0, exp90MaleLightBarks.Count);
                            Script.showBark(m_player, exp90MaleLightBarks[_ddd]);
                            exp90MaleLightBarks.RemoveAt(_ddd);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                        else
                        {
                            if (exp90FemaleLightBarks.Count == 0)
                            {
                                exp90FemaleLightBarks.Add(19303);
                                exp90FemaleLightBarks.Add(19304);
                                exp90FemaleLightBarks.Add(19305);
                            }
                            int _eee = UnityEngine.Random.Range(0, exp90FemaleLightBarks.Count);
                            Script.showBark(m_player, exp90FemaleLightBarks[_eee]);
                            exp90FemaleLightBarks.RemoveAt(_eee);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                    }
                    break;
                case VisualEffectType.Poison:
                    // 70% because of all stuff going on.
                    int _fff = UnityEngine.Random.Range(0, 101);
                    if (_fff <= 70)
                    {
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            // Poison at this level has three ids per class.
                            if (exp90MalePoisBarks.Count == 0)
                            {
                                exp90MalePoisBarks.Add(15900);
                                exp90MalePoisBarks.Add(15901);
                                exp90MalePoisBarks.Add(15902);
                            }
                            int _ggg = UnityEngine.Random.Range(0, exp90MalePoisBarks.Count);
                            Script.showBark(m_player, exp90MalePoisBarks[_ggg]);
                            exp90MalePoisBarks.RemoveAt(_ggg);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                        else
                        {
                            if (exp90FemalePoisBarks.Count == 0)
                            {
                                exp90FemalePoisBarks.Add(15903);
                                exp90FemalePoisBarks.Add(15904);
                                exp90FemalePoisBarks.Add(15905);
                            }
                            int _hhh = UnityEngine.Random.Range(0, exp90FemalePoisBarks.Count);
                            Script.showBark(m_player, exp90FemalePoisBarks[_hhh]);
                            exp90FemalePoisBarks.RemoveAt(_hhh);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                    }
                    break;
                case VisualEffectType.Dark:
                    // 70% because of all stuff going on.
                    int _iii = UnityEngine.Random.Range(0, 101);
                    if (_iii <= 70)
                    {
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            // Dark at this level has three ids per class.
                            if (exp90MaleDarkBarks.Count == 0)
                            {
                                exp90MaleDarkBarks.Add(16000);
                                exp90MaleDarkBarks.Add(16001);
                                exp90MaleDarkBarks.Add(16002);
                            }
                            int _jjj = UnityEngine.Random.Range(0, exp90MaleDarkBarks.Count);
                            Script.showBark(m_player, exp90MaleDarkBarks[_jjj]);
                            exp90MaleDarkBarks.RemoveAt(_jjj);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                        else
                        {
                            if (exp90FemaleDarkBarks.Count == 0)
                            {
                                exp90FemaleDarkBarks.Add(16003);
                                exp90FemaleDarkBarks.Add(16004);
                                exp90FemaleDarkBarks.Add(16005);
                            }
                            int _kkk = UnityEngine.Random.Range(0, exp90FemaleDarkBarks.Count);
                            Script.showBark(m_player, exp90FemaleDarkBarks[_kkk]);
                            exp90FemaleDarkBarks.RemoveAt(_kkk);
                            Game.DoCoroutine(BarkExposureDisabler());
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    // Entering status
    public override void OnExposureAreaEnter(VisualEffectType type)
    {
        if (!IsLocalPlayer())
        {
            return;
        }

        // Prevent spamming
        if (m_canPlayerExposureBark && !m_player.isDead)
        {
            // Raging, Stunned and Frozen end here without a bark. Only Burning, Lightning, Poison
            // and Dark roll.
            switch (type)
            {
                case VisualEffectType.Raging:
                    break;
                case VisualEffectType.Stunned:
                    break;
                case VisualEffectType.Frozen:
                    break;
                case VisualEffectType.Burning:
                    // 70% because of all stuff going on.
                    int _psd = UnityEngine.Random.Range(0, 101);
                    if (_psd <= 70)
                    {
                        // Both class branches fill the same expEnterMaleBurnBarks pool. Whichever
                        // class finds it empty decides which five ids go in, and those stay until
                        // drawn.
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            if (expEnterMaleBurnBarks.Count == 0)
                            {
                                expEnterMaleBurnBarks.Add(3500);
                                expEnterMaleBurnBarks.Add(3501);
                                expEnterMaleBurnBarks.Add(3502);
                                expEnterMaleBurnBarks.Add(3503);
                                expEnterMaleBurnBarks.Add(3504);
                            }
                        }
                        else
                        {
                            if (expEnterMaleBurnBarks.Count == 0)
                            {
                                expEnterMaleBurnBarks.Add(3505);
                                expEnterMaleBurnBarks.Add(3506);
                                expEnterMaleBurnBarks.Add(3507);
                                expEnterMaleBurnBarks.Add(3508);
                                expEnterMaleBurnBarks.Add(3509);
                            }
                        }
                        // Example: a Male_01 player refills with its five ids and draws one,
                        // leaving four. Those four are drawn before the pool is refilled.
                        int _rsd = UnityEngine.Random.Range(0, expEnterMaleBurnBarks.Count);
                        Script.showBark(m_player, expEnterMaleBurnBarks[_rsd]);
                        expEnterMaleBurnBarks.RemoveAt(_rsd);
                        Game.DoCoroutine(BarkExposureDisabler());
                    }
                    break;
                case VisualEffectType.Lightning:
                    // 70% because of all stuff going on.
                    int _bfg = UnityEngine.Random.Range(0, 101);
                    if (_bfg <= 70)
                    {
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            // Lightning entry follows the same shared-pool pattern, with five ids
                            // per class.
                            if (expEnterMaleLightBarks.Count == 0)
                            {
                                expEnterMaleLightBarks.Add(8400);
                                expEnterMaleLightBarks.Add(8401);
                                expEnterMaleLightBarks.Add(8402);
                                expEnterMaleLightBarks.Add(8403);
                                expEnterMaleLightBarks.Add(8404);
                            }
                        }
                        else
                        {
                            if (expEnterMaleLightBarks.Count == 0)
                            {
                                expEnterMaleLightBarks.Add(8405);
                                expEnterMaleLightBarks.Add(8406);
                                expEnterMaleLightBarks.Add(8407);
                                expEnterMaleLightBarks.Add(8408);
                                expEnterMaleLightBarks.Add(8409);
                            }
                        }
                        int _tdy = UnityEngine.Random.Range(0, expEnterMaleLightBarks.Count);
                        Script.showBark(m_player, expEnterMaleLightBarks[_tdy]);
                        expEnterMaleLightBarks.RemoveAt(_tdy);
                        Game.DoCoroutine(BarkExposureDisabler());
                    }
                    break;
                case VisualEffectType.Poison:
                    // 70% because of all stuff going on.
                    int _ujh = UnityEngine.Random.Range(0, 101);
                    if (_ujh <= 70)
                    {
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            // Poison entry follows the same shared-pool pattern, with five ids per
                            // class.
                            if (expEnterMalePoisBarks.Count == 0)
                            {
                                expEnterMalePoisBarks.Add(4700);
                                expEnterMalePoisBarks.Add(4701);
                                expEnterMalePoisBarks.Add(4702);
                                expEnterMalePoisBarks.Add(4703);
                                expEnterMalePoisBarks.Add(4704);
                            }
                        }
                        else
                        {
                            if (expEnterMalePoisBarks.Count == 0)
                            {
                                expEnterMalePoisBarks.Add(4706);
                                expEnterMalePoisBarks.Add(4707);
                                expEnterMalePoisBarks.Add(4708);
                                expEnterMalePoisBarks.Add(4709);
                                expEnterMalePoisBarks.Add(4710);
                            }
                        }
                        int _ikl = UnityEngine.Random.Range(0, expEnterMalePoisBarks.Count);
                        Script.showBark(m_player, expEnterMalePoisBarks[_ikl]);
                        expEnterMalePoisBarks.RemoveAt(_ikl);
                        Game.DoCoroutine(BarkExposureDisabler());
                    }
                    break;
                case VisualEffectType.Dark:
                    // 70% because of all stuff going on.
                    int _oip = UnityEngine.Random.Range(0, 101);
                    if (_oip <= 70)
                    {
                        if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                        {
                            if (expEnterMaleDarkBarks.Count == 0)
                            {
                                expEnterMaleDarkBarks.Add(8300);
                                expEnterMaleDarkBarks.Add(8301);
                                expEnterMaleDarkBarks.Add(8302);
                                expEnterMaleDarkBarks.Add(8303);
                                expEnterMaleDarkBarks.Add(8304);
                            }
                        }
                        else
                        {
                            // For any class other than Male_01, the Dark entry pool holds four ids
                            // instead of five.
                            if (expEnterMaleDarkBarks.Count == 0)
                            {
                                expEnterMaleDarkBarks.Add(8305);
                                expEnterMaleDarkBarks.Add(8306);
                                expEnterMaleDarkBarks.Add(8307);
                                expEnterMaleDarkBarks.Add(8308);
                            }
                        }
                        int _jpg = UnityEngine.Random.Range(0, expEnterMaleDarkBarks.Count);
                        Script.showBark(m_player, expEnterMaleDarkBarks[_jpg]);
                        expEnterMaleDarkBarks.RemoveAt(_jpg);
                        // Every entry bark starts the shared exposure cooldown, which also
                        // silences the threshold hooks.
                        Game.DoCoroutine(BarkExposureDisabler());
                    }
                    break;
                default:
                    break;
            }
        }
    }

    // Idle bark
    public override void OnIdle()
    {
        if (!IsLocalPlayer())
        {
            return;
        }

        // Idle barks need only a living player. No cooldown flag is read or started.
        if (!m_player.isDead)
        {
            // Range(1, 2) always returns 1, so every idle call from a living player barks, cycling
            // through three ids per class.
            int i = UnityEngine.Random.Range(1, 2);

            if (i == 1)
            {
                if (m_player.playerClass == PlayerController.PlayerClass.Male_01)
                {
                    if (idleBarks.Count == 0)
                    {
                        idleBarks.Add(6300);
                        idleBarks.Add(6301);
                        idleBarks.Add(6302);
                    }
                }
                else
                {
                    if (idleBarks.Count == 0)
                    {
                        idleBarks.Add(6303);
                        idleBarks.Add(6304);
                        idleBarks.Add(6305);
                    }
                }

                int _tlk = UnityEngine.Random.Range(0, idleBarks.Count);
                Script.showBark(m_player, idleBarks[_tlk]);
                idleBarks.RemoveAt(_tlk);
            }
        }
    }

    // Learn gift bark
    public override void OnGiftLearned(GuiGift.characterSlot slot)
    {
        if (!IsLocalPlayer())
        {
            return;
        }

        // Returns when InfobarController.Instance.IsActiveBar reports true for this player, or
        // when the player is dead. No bark follows in either case.
        if (InfobarController.Instance.IsActiveBar(m_player) || m_player.isDead)
        {
            return;
        }
    }

    // This functions controls how long to wait before barking again.

    IEnumerator BarkExposureDisabler()
    {
        // Resetting to true only after the WaitForSeconds makes the flag a cooldown. If the
        // coroutine is stopped during the wait, the flag stays false.
        m_canPlayerExposureBark = false;
        yield return new WaitForSeconds(m_exposurePlayerTimeBetweenBarks);
        m_canPlayerExposureBark = true;
    }

    IEnumerator BarkAggroEnemyDisabler()
    {
        // Same pattern for the one enemy aggro flag shared by all nine enemy bark types.
        m_canEnemyAggroBark = false;
        yield return new WaitForSeconds(m_agroEnemyTimeBetweenBarks);
        m_canEnemyAggroBark = true;
    }

    IEnumerator BarkAggroPlayerDisabler()
    {
        // Clears the flag read by both player blocks of OnFirstAggro. Start can also set it true,
        // independent of this wait.
        m_canPlayerAggroBark = false;
        yield return new WaitForSeconds(m_agroPlayerTimeBetweenBarks);
        m_canPlayerAggroBark = true;
    }

    IEnumerator BarkCombatPlayerDisabler()
    {
        // Clears the flag read by the damage, health, death, talisman, hitless and healless hooks.
        m_canPlayerCombatBarks = false;
        yield return new WaitForSeconds(m_combatPlayerTimeBetweenBarks);
        m_canPlayerCombatBarks = true;
    }

    // Simple, check if this to prevent the game to bug
    private bool IsLocalPlayer()
    {
        // The test is only whether Awake found a PlayerController on this GameObject. Every hook
        // relies on this to avoid dereferencing a null m_player.
        return m_player != null;
    }
}
