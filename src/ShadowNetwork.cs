/*
 * Registers the game's events and achievements with the inherited NetworkManager and exposes
 * static helpers that forward to the running instance. Initialize first creates each GameEvent by
 * its EventType number, then creates the Achievement records with their Xbox, Steam/Galaxy and PS4
 * keys, then links each event to one achievement through AddRule. Every static helper below checks
 * NetworkManager.s_instance first. Before an instance exists, sends and progress updates are
 * dropped, GetEventValue returns 0 and Store yields null. ProcessEndGame sends the end-of-run
 * events from GameStats and finishes by calling GameStats.onGameFinished.
 */
using System;

using UnityEngine;

public sealed class ShadowNetwork : NetworkManager
{
    /// <summary>
    /// Unity calls this parameterless method once when the runtime loads, after the first scene by
    /// default. Create&lt;ShadowNetwork&gt;() is what makes s_instance available to the static
    /// helpers below.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    private static void AutoInitSelf()
    {
        ShadowNetwork.Create<ShadowNetwork>();
    }

    /// <summary>
    /// Bit flags that start at 1 &lt;&lt; 1, not 1 &lt;&lt; 0. Darius is 2, Falon is 4, and Both is
    /// 2 | 4 = 6; the rule for DARIUS_AND_FALON passes that 6.
    /// </summary>
    public enum DariusFalon : int
    {
        Darius = 1 << 1,
        Falon = 1 << 2,
        Both = 1 << 1 | 1 << 2,
    }

    /// <summary>
    /// Same layout as DariusFalon: Wasp is 2, WoodElemental is 4 and Both is 6, which the
    /// WOODY_WASP rule passes.
    /// </summary>
    public enum WaspWood : int
    {
        Wasp = 1 << 1,
        WoodElemental = 1 << 2,
        Both = 1 << 1 | 1 << 2,
    }

    /// <summary>
    /// EveryoneDies is 2, NobleSacrifice is 4 and Ultimate is 8, so All is 2 | 4 | 8 = 14. The rule
    /// for THE_EYE_OF_WORLDS passes the literal 14, which equals All.
    /// </summary>
    public enum EndingMask : int
    {
        EveryoneDies = 1 << 1,
        NobleSacrifice = 1 << 2,
        Ultimate = 1 << 3,
        All = 1 << 1 | 1 << 2 | 1 << 3,
    }

    /// <summary>
    /// The helpers cast each member to its int, and that number is the only identifier handed to
    /// the base class. Renumbering a member changes which registered event a call reaches. Values
    /// run without gaps from 1 to 46, and 0 is not registered.
    /// </summary>
    public enum EventType : int
    {
        UNDEFINED = 0,
        I_COMMAND_THEE = 1,
        DEVOURER_OF_PUPPETS = 2,
        BEGUILE_THE_SERPENT_WYRM = 3,
        RAID_THE_IMPERIAL_TOMBS = 4,
        REGAIN_THE_GUILD = 5,
        RESTORE_HOUSE_MALFAGON = 6,
        VETERANS_DAY = 7,
        SYMPATHY_FOR_THE_SURA = 8,
        THE_GREAT_ESCAPE = 9,
        TO_BE_CONTINUED = 10,

        RELICS_OF_THE_FALLEN = 11,
        ARACHNOPHOBIA = 12,
        CATCH_THIS = 13,
        THE_LORD_OF_SUFFERING = 14,
        NOVICE = 15,
        SKILLED = 16,
        MASTERED = 17,
        FIRST_DAY = 18,
        SPECIALIST = 19,
        ZAAR_GETS_LUCKY = 20,

        LIBERATE_CORWENTH = 21,
        THE_EYE_OF_WORLDS = 22,
        THE_FALL_OF_ZAAR = 23,
        WE_MUST_BECOME_STRONGER = 24,
        WE_DESERVE_TO_DIE = 25,
        THE_END = 26,
        OLDSCHOOL = 27,
        THE_HERETIC_KINGDOMS = 28,

        THE_LAST_GREYCLAWS_STAFF = 29,
        DEMISE_OF_THE_DEMONTAMER = 30,
        ESPIONAGE = 31,
        UNSTOPPABLE = 32,
        GLORIOUS_ERUDITION = 33,
        RAT_KING = 34,
        INSECTICIDE = 35,
        INQUISITOR = 36,
        HARMONY_IN_PARSIMONY = 37,
        DARIUS_AND_FALON = 38,

        WOODY_WASP = 39,
        DRACONITER = 40,
        DEVIL = 41,
        ANGEL = 42,
        MASTER_OF_BOTH_REALMS = 43,
        BELIEVER = 44,
        GOT_GOOD = 45,
        LOSER = 46,
    }

    /// <summary>
    /// Order matters here: events and achievements must exist as locals before the AddRule calls
    /// pair them up. Achievement locals carry their Xbox key in the name, not their event number,
    /// so evt_29 pairs with ach_30.
    /// </summary>
    protected override void Initialize()
    {
        GameEvent evt_01 = CreateEvent((int) EventType.I_COMMAND_THEE);
        GameEvent evt_02 = CreateEvent((int) EventType.DEVOURER_OF_PUPPETS);
        GameEvent evt_03 = CreateEvent((int) EventType.BEGUILE_THE_SERPENT_WYRM);
        GameEvent evt_04 = CreateEvent((int) EventType.RAID_THE_IMPERIAL_TOMBS);
        GameEvent evt_05 = CreateEvent((int) EventType.REGAIN_THE_GUILD);
        GameEvent evt_06 = CreateEvent((int) EventType.RESTORE_HOUSE_MALFAGON);
        GameEvent evt_07 = CreateEvent((int) EventType.VETERANS_DAY);
        GameEvent evt_08 = CreateEvent((int) EventType.SYMPATHY_FOR_THE_SURA);
        GameEvent evt_09 = CreateEvent((int) EventType.THE_GREAT_ESCAPE);
        GameEvent evt_10 = CreateEvent((int) EventType.TO_BE_CONTINUED);

        GameEvent evt_11 = CreateEvent((int) EventType.RELICS_OF_THE_FALLEN);
        GameEvent evt_12 = CreateEvent((int) EventType.ARACHNOPHOBIA);
        GameEvent evt_13 = CreateEvent((int) EventType.CATCH_THIS);
        GameEvent evt_14 = CreateEvent((int) EventType.THE_LORD_OF_SUFFERING);
        GameEvent evt_15 = CreateEvent((int) EventType.NOVICE);
        GameEvent evt_16 = CreateEvent((int) EventType.SKILLED);
        GameEvent evt_17 = CreateEvent((int) EventType.MASTERED);
        GameEvent evt_18 = CreateEvent((int) EventType.FIRST_DAY);
        GameEvent evt_19 = CreateEvent((int) EventType.SPECIALIST);
        GameEvent evt_20 = CreateEvent((int) EventType.ZAAR_GETS_LUCKY);

        // For the first twenty achievements the Xbox key, the PS4 key and the event number all
        // match. Its Steam/Galaxy key is the EventType member name.
        Achievement ach_01 = CreateAchievement();
        ach_01.key_xbox = "1";
        ach_01.key_steamAndGalaxy = "I_COMMAND_THEE";
        ach_01.key_ps4 = 1;

        Achievement ach_02 = CreateAchievement();
        ach_02.key_xbox = "2";
        ach_02.key_steamAndGalaxy = "DEVOURER_OF_PUPPETS";
        ach_02.key_ps4 = 2;

        Achievement ach_03 = CreateAchievement();
        ach_03.key_xbox = "3";
        ach_03.key_steamAndGalaxy = "BEGUILE_THE_SERPENT_WYRM";
        ach_03.key_ps4 = 3;

        Achievement ach_04 = CreateAchievement();
        ach_04.key_xbox = "4";
        ach_04.key_steamAndGalaxy = "RAID_THE_IMPERIAL_TOMBS";
        ach_04.key_ps4 = 4;

        Achievement ach_05 = CreateAchievement();
        ach_05.key_xbox = "5";
        ach_05.key_steamAndGalaxy = "REGAIN_THE_GUILD";
        ach_05.key_ps4 = 5;

        Achievement ach_06 = CreateAchievement();
        ach_06.key_xbox = "6";
        ach_06.key_steamAndGalaxy = "RESTORE_HOUSE_MALFAGON";
        ach_06.key_ps4 = 6;

        Achievement ach_07 = CreateAchievement();
        ach_07.key_xbox = "7";
        ach_07.key_steamAndGalaxy = "VETERANS_DAY";
        ach_07.key_ps4 = 7;

        Achievement ach_08 = CreateAchievement();
        ach_08.key_xbox = "8";
        ach_08.key_steamAndGalaxy = "SYMPATHY_FOR_THE_SURA";
        ach_08.key_ps4 = 8;

        Achievement ach_09 = CreateAchievement();
        ach_09.key_xbox = "9";
        ach_09.key_steamAndGalaxy = "THE_GREAT_ESCAPE";
        ach_09.key_ps4 = 9;

        Achievement ach_10 = CreateAchievement();
        ach_10.key_xbox = "10";
        ach_10.key_steamAndGalaxy = "TO_BE_CONTINUED";
        ach_10.key_ps4 = 10;

        Achievement ach_11 = CreateAchievement();
        ach_11.key_xbox = "11";
        ach_11.key_steamAndGalaxy = "RELICS_OF_THE_FALLEN";
        ach_11.key_ps4 = 11;

        Achievement ach_12 = CreateAchievement();
        ach_12.key_xbox = "12";
        ach_12.key_steamAndGalaxy = "ARACHNOPHOBIA";
        ach_12.key_ps4 = 12;

        Achievement ach_13 = CreateAchievement();
        ach_13.key_xbox = "13";
        ach_13.key_steamAndGalaxy = "CATCH_THIS";
        ach_13.key_ps4 = 13;

        Achievement ach_14 = CreateAchievement();
        ach_14.key_xbox = "14";
        ach_14.key_steamAndGalaxy = "THE_LORD_OF_SUFFERING";
        ach_14.key_ps4 = 14;

        Achievement ach_15 = CreateAchievement();
        ach_15.key_xbox = "15";
        ach_15.key_steamAndGalaxy = "NOVICE";
        ach_15.key_ps4 = 15;

        Achievement ach_16 = CreateAchievement();
        ach_16.key_xbox = "16";
        ach_16.key_steamAndGalaxy = "SKILLED";
        ach_16.key_ps4 = 16;

        Achievement ach_17 = CreateAchievement();
        ach_17.key_xbox = "17";
        ach_17.key_steamAndGalaxy = "MASTERED";
        ach_17.key_ps4 = 17;

        Achievement ach_18 = CreateAchievement();
        ach_18.key_xbox = "18";
        ach_18.key_steamAndGalaxy = "FIRST_DAY";
        ach_18.key_ps4 = 18;

        Achievement ach_19 = CreateAchievement();
        ach_19.key_xbox = "19";
        ach_19.key_steamAndGalaxy = "SPECIALIST";
        ach_19.key_ps4 = 19;

        Achievement ach_20 = CreateAchievement();
        ach_20.key_xbox = "20";
        ach_20.key_steamAndGalaxy = "ZAAR_GETS_LUCKY";
        ach_20.key_ps4 = 20;

        // EventType.I_COMMAND_THEE here is only the integer 1 after the cast, not a reference to
        // that event. Each of these twenty rules passes 1.
        evt_01.AddRule((int) EventType.I_COMMAND_THEE, ach_01);
        evt_02.AddRule((int) EventType.I_COMMAND_THEE, ach_02);
        evt_03.AddRule((int) EventType.I_COMMAND_THEE, ach_03);
        evt_04.AddRule((int) EventType.I_COMMAND_THEE, ach_04);
        evt_05.AddRule((int) EventType.I_COMMAND_THEE, ach_05);
        evt_06.AddRule((int) EventType.I_COMMAND_THEE, ach_06);
        evt_07.AddRule((int) EventType.I_COMMAND_THEE, ach_07);
        evt_08.AddRule((int) EventType.I_COMMAND_THEE, ach_08);
        evt_09.AddRule((int) EventType.I_COMMAND_THEE, ach_09);
        evt_10.AddRule((int) EventType.I_COMMAND_THEE, ach_10);

        evt_11.AddRule((int) EventType.I_COMMAND_THEE, ach_11);
        evt_12.AddRule((int) EventType.I_COMMAND_THEE, ach_12);
        evt_13.AddRule((int) EventType.I_COMMAND_THEE, ach_13);
        evt_14.AddRule((int) EventType.I_COMMAND_THEE, ach_14);
        evt_15.AddRule((int) EventType.I_COMMAND_THEE, ach_15);
        evt_16.AddRule((int) EventType.I_COMMAND_THEE, ach_16);
        evt_17.AddRule((int) EventType.I_COMMAND_THEE, ach_17);
        evt_18.AddRule((int) EventType.I_COMMAND_THEE, ach_18);
        evt_19.AddRule((int) EventType.I_COMMAND_THEE, ach_19);
        evt_20.AddRule((int) EventType.I_COMMAND_THEE, ach_20);

        GameEvent evt_21 = CreateEvent((int) EventType.LIBERATE_CORWENTH);
        // Eight events get the longer CreateEvent overload with a name string and a bool: this one
        // and evt_32, 34, 35, 38, 39, 43 and 44. Each of them then gets an Xbox stat-rule name
        // made of the same name without the "S_" prefix, plus "-SR". The bool is false for evt_22,
        // evt_38 and evt_39, and true for the rest.
        GameEvent evt_22 = CreateEvent((int) EventType.THE_EYE_OF_WORLDS, "S_TheEyeOfWorlds", false);
        evt_22.statRule_xbox = "TheEyeOfWorlds-SR";
        // EventType 23 (THE_FALL_OF_ZAAR) gets no event or achievement here. The second block goes
        // straight from 22 to 24.
        GameEvent evt_24 = CreateEvent((int) EventType.WE_MUST_BECOME_STRONGER);
        GameEvent evt_25 = CreateEvent((int) EventType.WE_DESERVE_TO_DIE);
        GameEvent evt_26 = CreateEvent((int) EventType.THE_END);
        GameEvent evt_27 = CreateEvent((int) EventType.OLDSCHOOL);
        GameEvent evt_28 = CreateEvent((int) EventType.THE_HERETIC_KINGDOMS);
        GameEvent evt_29 = CreateEvent((int) EventType.THE_LAST_GREYCLAWS_STAFF);
        GameEvent evt_30 = CreateEvent((int) EventType.DEMISE_OF_THE_DEMONTAMER);
        GameEvent evt_31 = CreateEvent((int) EventType.ESPIONAGE);
        GameEvent evt_32 = CreateEvent((int) EventType.UNSTOPPABLE, "S_Unstoppable", true);
        evt_32.statRule_xbox = "Unstoppable-SR";
        GameEvent evt_33 = CreateEvent((int) EventType.GLORIOUS_ERUDITION);
        GameEvent evt_34 = CreateEvent((int) EventType.RAT_KING, "S_RatKing", true);
        evt_34.statRule_xbox = "RatKing-SR";
        GameEvent evt_35 = CreateEvent((int) EventType.INSECTICIDE, "S_Insecticide", true);
        evt_35.statRule_xbox = "Insecticide-SR";
        GameEvent evt_36 = CreateEvent((int) EventType.INQUISITOR);
        GameEvent evt_37 = CreateEvent((int) EventType.HARMONY_IN_PARSIMONY);
        GameEvent evt_38 = CreateEvent((int) EventType.DARIUS_AND_FALON, "S_DariusAndFalon", false);
        evt_38.statRule_xbox = "DariusAndFalon-SR";
        GameEvent evt_39 = CreateEvent((int) EventType.WOODY_WASP, "S_WoodyWasp", false);
        evt_39.statRule_xbox = "WoodyWasp-SR";
        GameEvent evt_40 = CreateEvent((int) EventType.DRACONITER);
        GameEvent evt_41 = CreateEvent((int) EventType.DEVIL);
        GameEvent evt_42 = CreateEvent((int) EventType.ANGEL);
        GameEvent evt_46 = CreateEvent((int) EventType.LOSER);
        GameEvent evt_43 = CreateEvent((int) EventType.MASTER_OF_BOTH_REALMS, "S_MasterOfBothRealms", true);
        evt_43.statRule_xbox = "MasterOfBothRealms-SR";
        GameEvent evt_44 = CreateEvent((int) EventType.BELIEVER, "S_Believer", true);
        evt_44.statRule_xbox = "Believer-SR";
        GameEvent evt_45 = CreateEvent((int) EventType.GOT_GOOD);

        // Achievements 21 and 22 still have matching Xbox and PS4 keys.
        Achievement ach_21 = CreateAchievement();
        ach_21.key_xbox = "21";
        ach_21.key_steamAndGalaxy = "LIBERATE_CORWENTH";
        ach_21.key_ps4 = 21;

        Achievement ach_22 = CreateAchievement();
        ach_22.key_xbox = "22";
        ach_22.key_steamAndGalaxy = "THE_EYE_OF_WORLDS";
        ach_22.key_ps4 = 22;

        // From here the two key sets drift apart. The Xbox key follows the local's name, while the
        // PS4 keys run 23 to 45 with no gaps. Here Xbox "24" pairs with PS4 23.
        Achievement ach_24 = CreateAchievement();
        ach_24.key_xbox = "24";
        ach_24.key_steamAndGalaxy = "WE_MUST_BECOME_STRONGER";
        ach_24.key_ps4 = 23;

        Achievement ach_25 = CreateAchievement();
        ach_25.key_xbox = "25";
        ach_25.key_steamAndGalaxy = "WE_DESERVE_TO_DIE";
        ach_25.key_ps4 = 24;

        Achievement ach_26 = CreateAchievement();
        ach_26.key_xbox = "26";
        ach_26.key_steamAndGalaxy = "THE_END";
        ach_26.key_ps4 = 25;

        Achievement ach_27 = CreateAchievement();
        ach_27.key_xbox = "27";
        ach_27.key_steamAndGalaxy = "OLDSCHOOL";
        ach_27.key_ps4 = 26;

        Achievement ach_28 = CreateAchievement();
        ach_28.key_xbox = "28";
        ach_28.key_steamAndGalaxy = "THE_HERETIC_KINGDOMS";
        ach_28.key_ps4 = 27;

        // No achievement uses Xbox key "29", and none uses "32" to "34" further on. The PS4
        // numbers still go 27, 28, 29, 30 without a gap.
        Achievement ach_30 = CreateAchievement();
        ach_30.key_xbox = "30";
        ach_30.key_steamAndGalaxy = "THE_LAST_GREYCLAWS_STAFF";
        ach_30.key_ps4 = 28;

        Achievement ach_31 = CreateAchievement();
        ach_31.key_xbox = "31";
        ach_31.key_steamAndGalaxy = "DEMISE_OF_THE_DEMONTAMER";
        ach_31.key_ps4 = 29;

        Achievement ach_35 = CreateAchievement();
        ach_35.key_xbox = "35";
        ach_35.key_steamAndGalaxy = "ESPIONAGE";
        ach_35.key_ps4 = 30;

        Achievement ach_36 = CreateAchievement();
        ach_36.key_xbox = "36";
        ach_36.key_steamAndGalaxy = "UNSTOPPABLE";
        ach_36.key_ps4 = 31;

        Achievement ach_37 = CreateAchievement();
        ach_37.key_xbox = "37";
        ach_37.key_steamAndGalaxy = "GLORIOUS_ERUDITION";
        ach_37.key_ps4 = 32;

        Achievement ach_38 = CreateAchievement();
        ach_38.key_xbox = "38";
        ach_38.key_steamAndGalaxy = "RAT_KING";
        ach_38.key_ps4 = 33;

        Achievement ach_39 = CreateAchievement();
        ach_39.key_xbox = "39";
        ach_39.key_steamAndGalaxy = "INSECTICIDE";
        ach_39.key_ps4 = 34;

        Achievement ach_40 = CreateAchievement();
        ach_40.key_xbox = "40";
        ach_40.key_steamAndGalaxy = "INQUISITOR";
        ach_40.key_ps4 = 35;

        Achievement ach_41 = CreateAchievement();
        ach_41.key_xbox = "41";
        ach_41.key_steamAndGalaxy = "HARMONY_IN_PARSIMONY";
        ach_41.key_ps4 = 36;
        
        Achievement ach_42 = CreateAchievement();
        ach_42.key_xbox = "42";
        ach_42.key_steamAndGalaxy = "DARIUS_AND_FALON";
        ach_42.key_ps4 = 37;

        Achievement ach_43 = CreateAchievement();
        ach_43.key_xbox = "43";
        ach_43.key_steamAndGalaxy = "WOODY_WASP";
        ach_43.key_ps4 = 38;

        Achievement ach_44 = CreateAchievement();
        ach_44.key_xbox = "44";
        ach_44.key_steamAndGalaxy = "DRACONITER";
        ach_44.key_ps4 = 39;

        Achievement ach_45 = CreateAchievement();
        ach_45.key_xbox = "45";
        ach_45.key_steamAndGalaxy = "DEVIL";
        ach_45.key_ps4 = 40;

        Achievement ach_46 = CreateAchievement();
        ach_46.key_xbox = "46";
        ach_46.key_steamAndGalaxy = "ANGEL";
        ach_46.key_ps4 = 41;

        // Declared out of Xbox order: "50", "48", "49", then "47". The PS4 keys 42 to 45 follow
        // declaration order, so a PS4 key can't be read off the Xbox key.
        Achievement ach_50 = CreateAchievement();
        ach_50.key_xbox = "50";
        ach_50.key_steamAndGalaxy = "MASTER_OF_BOTH_REALMS";
        ach_50.key_ps4 = 42;

        Achievement ach_48 = CreateAchievement();
        ach_48.key_xbox = "48";
        ach_48.key_steamAndGalaxy = "BELIEVER";
        ach_48.key_ps4 = 43;

        Achievement ach_49 = CreateAchievement();
        ach_49.key_xbox = "49";
        ach_49.key_steamAndGalaxy = "GOT_GOOD";
        ach_49.key_ps4 = 44;

        Achievement ach_47 = CreateAchievement();
        ach_47.key_xbox = "47";
        ach_47.key_steamAndGalaxy = "LOSER";
        ach_47.key_ps4 = 45;

        // The first argument of AddRule varies per rule. Most rules pass 1. Larger values go to
        // UNSTOPPABLE and INSECTICIDE (1000), RAT_KING and LOSER (100), HARMONY_IN_PARSIMONY
        // (300000), MASTER_OF_BOTH_REALMS (10000) and BELIEVER (999).
        evt_21.AddRule(1, ach_21);
        // 14 equals EndingMask.All, which is 2 | 4 | 8.
        evt_22.AddRule(14, ach_22);
        evt_24.AddRule((int) EventType.I_COMMAND_THEE, ach_24);
        evt_25.AddRule((int) EventType.I_COMMAND_THEE, ach_25);
        evt_26.AddRule((int) EventType.I_COMMAND_THEE, ach_26);
        evt_27.AddRule(1, ach_27);
        evt_28.AddRule(1, ach_28);
        evt_29.AddRule(1, ach_30);
        evt_30.AddRule(1, ach_31);
        evt_31.AddRule(1, ach_35);
        evt_32.AddRule(1000, ach_36);
        evt_33.AddRule(1, ach_37);
        evt_34.AddRule(100, ach_38);
        evt_35.AddRule(1000, ach_39);
        evt_36.AddRule(1, ach_40);
        evt_37.AddRule(300000, ach_41);
        // DariusFalon.Both casts to 6, and WaspWood.Both below does the same.
        evt_38.AddRule((int) DariusFalon.Both, ach_42);
        evt_39.AddRule((int) WaspWood.Both, ach_43);
        evt_40.AddRule(1, ach_44);
        evt_41.AddRule(1, ach_45);
        evt_42.AddRule(1, ach_46);
        evt_43.AddRule(10000, ach_50);
        evt_44.AddRule(999, ach_48);
        evt_45.AddRule(1, ach_49);
        evt_46.AddRule(100, ach_47);
    }

    /// <summary>
    /// Each SendEvent here uses the default Add op with no arguments. THE_END is sent on every
    /// call. THE_HERETIC_KINGDOMS, OLDSCHOOL and GOT_GOOD depend on GameStats.
    /// </summary>
    public static void ProcessEndGame()
    {
        SendEvent(EventType.THE_END);

        // Both conditions must hold: Insane difficulty, and difficultyChanged still false for the
        // run.
        if (GameStats.difficulty == GameSettings.GameDifficulty.Insane)
        {
            if (!GameStats.difficultyChanged)
            {
                SendEvent(EventType.THE_HERETIC_KINGDOMS);
            }
        }

        if (GameStats.oldschoolMode)
        {
            SendEvent(EventType.OLDSCHOOL);
        }

        // GetEventValue returns 0 when no instance exists, so a missing manager counts as no LOSER
        // progress and lets the GOT_GOOD check run. The difficulty test below compares the enum's
        // underlying int against 2, so it depends on the member order of
        // GameSettings.GameDifficulty.
        if (GetEventValue(EventType.LOSER) <= 0)
        {
            // Got Good Achievement
            if ((int) GameStats.difficulty >= 2 && GameStats.stayedHardOrExtreme)
            {
                // Sent only with no LOSER progress, a difficulty whose int value is 2 or more, and
                // stayedHardOrExtreme set.
                SendEvent(EventType.GOT_GOOD);
            }
        }

        // The playthrough is counted (and saved), so the main menu offers the game plus.
        GameStats.onGameFinished();
    }

    /// <summary>
    /// Accumulates a value per event in the instance's _throttle dictionary, keyed by the event's
    /// int. It resets that entry's timer to 2 on every call. With no arguments the value goes up by
    /// 1, so three quick calls leave it at 3. A boxed int as the first argument adds that amount
    /// instead.
    /// </summary>
    public static void SendEventThrottled(EventType evt, params object[] args)
    {
        if (NetworkManager.s_instance != null)
        {
            // data starts as null, so EventThrottleData is a reference type. When the key already
            // exists, the timer and value changes below act on the object already in the
            // dictionary.
            NetworkManager.EventThrottleData data = null;
            if (!NetworkManager.s_instance._throttle.ContainsKey((int)evt))
            {
                data = new NetworkManager.EventThrottleData();
            }
            else
            {
                data = NetworkManager.s_instance._throttle[(int)evt];
            }
            // This runs before the argument check. On an existing entry the timer is reset even if
            // the call later returns early.
            data.timer = 2f;
            if (args == null || args.Length == 0)
            {
                data.value++;
            }
            else
            {
                // Only a boxed int passes this test. A long, a float, a string or a null first
                // element returns without adding anything, and a newly created entry is then never
                // stored.
                if (args[0] is int)
                {
                    data.value += (int)args[0];
                }
                else
                {
                    return;
                }
            }
            // This store adds the new entry for a first-seen event. For an existing entry it
            // writes back the same object.
            NetworkManager.s_instance._throttle[(int)evt] = data;
        }
    }

    /// <summary>
    /// Forwards to the instance with the event's int, the op and the arguments. Only
    /// InvalidCastException is caught and ignored, so a badly typed argument drops the event
    /// silently. Other exceptions still reach the caller.
    /// </summary>
    public static void SendEvent(EventType evt, EventValueOp op = EventValueOp.Add, params object[] args)
    {
        try
        {
            if (NetworkManager.s_instance != null)
            {
                NetworkManager.s_instance._SendEvent((int)evt, op, args);
            }
        }
        catch (InvalidCastException)
        {
        }
    }

    /// <summary>
    /// Returns 0 when no instance exists, which callers can't tell apart from an event whose value
    /// is really 0.
    /// </summary>
    public static int GetEventValue(EventType evt)
    {
        if (s_instance != null)
        {
            return s_instance.GetEventValue((int)evt);
        }
        return 0;
    }

    /// <summary>
    /// Passes the progress value on unchanged. Nothing here checks its range.
    /// </summary>
    public static void UpdateGameProgress(float progress)
    {
        if (NetworkManager.s_instance != null)
        {
            NetworkManager.s_instance._UpdateGameProgress(progress);
        }
    }

    /// <summary>
    /// storage is set to null first, because an out parameter must be assigned on every path.
    /// Callers get null when no instance exists.
    /// </summary>
    public static void Store(out NetworkManager.Storage storage)
    {
        storage = null;
        if (NetworkManager.s_instance != null)
        {
            NetworkManager.s_instance._Store(out storage);
        }
    }

    /// <summary>
    /// Without an instance the passed storage is ignored and nothing is restored.
    /// </summary>
    public static void Restore(NetworkManager.Storage storage)
    {
        if (NetworkManager.s_instance != null)
        {
            NetworkManager.s_instance._Restore(storage);
        }
    }
}
