/*
 * Holds string constants that scripts use to name dialogues, reply options, speaking characters,
 * quests and quest helper strings, plus a static lookup from integer ids to actor aliases. The
 * quest strings are the ids QuestMarkerList passes with each cenotaph entry, so a value changed
 * here and not there no longer matches. Apart from the lookup, every member is a const, which C#
 * copies into each caller at compile time; code built against an old value keeps it until
 * recompiled. DialogueActorNames fills its table in its static constructor, which the runtime runs
 * once before ActorNameByID first executes.
 */
using System.Collections.Generic;

namespace ScriptConfig
{
    /// <summary>
    /// Dialogue names kept as plain strings. The classes here are internal, so only code in the
    /// same assembly can reference them.
    /// </summary>
    internal class Dialog
    {
        public const string DIALOG_CENOTAPH = "dialogue_cenotaph";
        public const string DIALOG_DARMOK_NEMEK = "dialogue_darmok_nemek";
    }

    /// <summary>
    /// Ids for dialogue reply options, each a '#' followed by digits and kept as a string, so the
    /// leading '#' is part of the value.
    /// </summary>
    internal class DialogBarks
    {
        public const string CONTINUE = "#111";
        public const string LEAVE_END = "#21001";
        public const string AYE = "#5253";
        public const string NAY = "#5254";
        public const string SKIP = "#13";
    }

    /// <summary>
    /// Character ids in the same '#'-and-digits form. Most begin with "#100", but WEREWOLF holds
    /// "#110038" and STONE_SERVANT holds "#25036", so that prefix is not shared by every entry.
    /// </summary>
    internal class DialogCharacter
    {
        public const string ARASHAD = "#100040";
        public const string KALIG = "#100027";
        public const string EVIA = "#100001";
        public const string JASKER = "#100022";
        public const string HOODED_MAN = "#100005";
        public const string DEVOURER = "#100000";
        public const string CARISSA = "#100043";
        public const string PIKER = "#100046";
        public const string BLIND_DEMON = "#100045";
        public const string SALEEN = "#100051";
        public const string KRENZE = "#100042";
        public const string EVANGER = "#100060";
        public const string VALKARIN = "#100061";
        public const string LADY_MARA = "#100092";
        public const string DEMON_MARA = "#100094";
        public const string DARMOK = "#100037";
        public const string TIBERIUS = "#100048";
        public const string ZAAR = "#100049";
        public const string SHAKKIK = "#100047";
        public const string FAMULUS = "#100053";
        public const string NOMAD = "#100050";
        public const string SEVELMELECH = "#100077";
        public const string CENOTAPH = "#100029";
        public const string CENOTAPH_DAMAGED = "#100006";
        public const string TENNOK = "#100108";
        public const string ATAKA_DARKFANG = "#100054";
        public const string KIRI = "#100055";
        public const string GRAABAK = "#100059";
        public const string WANION = "#100062";
        public const string FAYRUZ = "#100063";
        public const string AKRAM = "#100064";
        public const string RABBAT = "#100065";
        public const string TESSET = "#100066";
        public const string TOPE = "#100070";
        public const string DIONE = "#100071";
        public const string GUARDS_CAPTAIN = "#100072";
        public const string MORPHEW = "#100044";
        public const string JEBEL_AKHDAR = "#100085";
        public const string MEDLAR = "#100107";
        public const string ANCESTRAL_SHADE = "#100090";
        public const string FALON = "#100058";
        public const string CYRENE = "#100091";
        public const string NEMEK = "#100041";
        public const string DARIUS = "#100057";
        public const string LANGDAK = "#100086";
        public const string KREK = "#100087";
        public const string SANKR_DARKFEVER = "#100088";
        public const string HERMIT = "#100056";
        public const string MARIB = "#100069";
        public const string GUARD_GATE = "#100052";
        public const string DEMON_HUNTER = "#100089";
        public const string GRAA_MADHOWLER = "#100081";
        public const string WEREWOLF = "#110038";
        public const string ISHAN = "#100096";
        public const string GORGOG = "#100083";
        public const string KORSHAK = "#100079";
        public const string SHADOWHAND = "#100078";
        public const string PRINCESS_EVIA = "#100095";
        public const string BOK = "#100093";
        public const string SUTLER = "#100082";
        public const string STONE_SERVANT = "#25036";
        // Traveling trader
        public const string SHADOW_TRADER = "#100008";
    }

    /// <summary>
    /// Quest ids. The main-line ids start with "main" and a digit, sometimes with a letter suffix
    /// as in "main1_4A". A constant's name and its value can differ in spelling (HEILROOM holds
    /// "heirloom_side1_103"), so search by value when matching against other data.
    /// </summary>
    internal class Quest
    {
        public const string ORACLE = "main0_1";
        public const string CONSUME_SOUL = "main1_1";
        public const string EXIT_CATACOMBS = "main1_2";
        public const string HOODED_MAN = "main1_3";
        public const string NEMEK_KALIG = "main1_4A";
        public const string LEGACY_GARULIAN_EMPIRE = "main1_4B";
        public const string MALFAGON_MESSAGE = "main1_4C";
        public const string FIND_NEMEK = "main1_5A";
        public const string IMPERIAL_STAFF = "main1_5B";
        public const string FIND_KIRI_MALFAGON = "main1_5C";
        public const string DEFEND_CARISSA = "main1_6";
        public const string ESCAPE_THOLE_CATACOMBS = "main1_7";
        public const string DEFEAT_INTENDANT = "main1_8";

        public const string APHOTIC_INFESTATION = "aphotic_side1_102";
        public const string SPIDER_CULL = "spidercull_side1_1021";
        public const string STOP_INFESTATION = "stopinfn_side1_1022";
        public const string HEILROOM = "heirloom_side1_103";
        public const string BLIND_DEMON_POISONED_SUPPLIES = "demon_side_101";
        public const string APHOTIC_QUEEN = "queen_side1_1023";

        /// <summary>
        /// These two ids start with "quest_" and do not follow the "_side" pattern of the lines
        /// around them; refer to them by these constants.
        /// </summary>
        public const string THOLEAN_TABLET = "quest_tomeofsmithery";
        public const string OWL_AMULET = "quest_ghostbrother";
        public const string BARREL_WITH_WOMANS_BODY = "dispute_side1_106";
        public const string SILK_KNIFE = "knife_side1_107";
        public const string MARKET_TARRIFS = "tariff_side1_108";
        public const string ISHKAI = "ishkai_side1_109";

        public const string ESCAPE_ZAAR = "main2_1";
        public const string GLADIATORS = "main2_2";
        public const string DEFEAT_ZAAR = "main2_3";
        public const string WARN_THOLE = "main2_4";
        public const string FIND_THOLE_PASSAGE = "main2_5";
        public const string EVACUATE_THOLE = "main2_6";
        public const string REACH_OASIS = "main2_7";
        public const string DESTROY_CRUCIBLE = "main2_8";
        public const string ESCAPE_EVANGER = "main2_9";
        public const string HEAD_FOR_TAYMURIA = "main2_10";
        public const string DEFEAT_SEBEKAN = "main2_11";
        public const string HELP_KIRI = "main2_12";
        public const string TIMELESS_PARAGON = "main2_13B";
        public const string BLIND_DEMON_EVACUATE_THOLE = "main2_15";

        public const string LOST_MERCHANTS = "merchants_side2_102";
        public const string LOST_CARGO = "cargo_side2_104";
        public const string SCORPIONS_KING = "scorpionking_side_2_101";
        public const string KOGOGAAK_MYSTERY = "kogog_side2_105";
        public const string REAPER = "reaper_side2_104_1";
        public const string GRIFFIN_EGG = "egg_side2_104_2";
        public const string BOLTS_OF_SILK = "silk_side2_104_3";
        public const string SUPPLY_MANIFEST = "supply_side2_104_4";
        public const string SECRET_RUINS = "quest_ruins";

        public const string BORDER_CAPTAIN = "main3_1";
        public const string TAYMURIAN_DEMONHUNTERS= "main3_4";
        public const string CROSS_THE_WILDS="main3_5";
        public const string CURE_DARK_SPASM_SPORE = "main3_6";
        public const string CURE_DARK_SPASM_STING = "main3_7";
        public const string STOP_BERSERKERS = "main3_8";
        public const string DEFEAT_ANARCHISTS = "main3_9";
        public const string DEFEAT_NEMEK = "main3_10A";
        public const string AVENGE_GUILD_OF_STEEL= "main3_11A";
        public const string SPEAK_TO_CONCLAVE = "main3_12";
        public const string OPEN_GATE_OF_DREAMS = "main3_13";
        public const string TEST_OF_ANGER = "main3_13_1";
        public const string TEST_OF_FEAR = "main3_13_2";
        public const string TEST_OF_DOUBT = "main3_13_3";
        public const string SPEAK_TO_GRAABAK = "main3_14";
        public const string DEFEAT_GRAABAK = "main3_15";

        public const string ENDLESS_CHANT = "side_chant_3_103";
        public const string ANCESTRAL_MOON = "side_moon_3_104";
        public const string CALL_FOR_ARMS_TAYMURIA = "side_tayweapon_3_105";
        public const string CALL_FOR_ARMS_OUTLANDS = "side_outweapon_3_106";
        public const string CALL_FOR_ARMS_CORWENTH = "side_kyaweapon_3_107";
        public const string CALL_FOR_ARMS_SURA = "side_suraweapon_3_108";

        public const string DEFEAT_CARISSA = "main4_1";
        public const string REACH_LOWER_KYALLISAR = "main4_2";
        public const string CHAMBER_OF_TIME = "main4_3B";
        public const string INFILTRATE_PENTA_NERA = "main4_4";
        public const string RESCUE_KIRI = "main4_5";
        public const string TALK_TO_KIRI = "main4_6";
        public const string ASSASSINATE_TIBERIUS = "main4_7";
        public const string RECOVER_WARLORD_SEAL = "main4_8";
        public const string SURVIVE_TORTURE = "main4_10";
        public const string ESCAPE_PRISON = "main4_11";
        /// <summary>
        /// These two share the number 12 and differ only by the X and Y suffix, so swapping them
        /// makes code refer to the other quest.
        /// </summary>
        public const string HEAD_FOR_ISHKAI_CONFEDERACY = "main4_12X";
        public const string FIND_RED_SMOKE = "main4_12Y";
        public const string ESCAPE_EVANGER_SEWERS = "main4_13";
        public const string SHORT_STAFFED = "side4_101";
    }
 
    /// <summary>
    /// Helper strings used by quest scripts. Names and values differ here too, as with
    /// "hc_heavydoor" for HOUSE_CELLAR_DOOR_OPENED. HOUSE_CELLAR_MAIN_QUEST_DIALOGUE's value begins
    /// with the same text as Quest.DEFEAT_CARISSA, but it is a separate string, and only the exact
    /// value matches elsewhere.
    /// </summary>
    internal class QuestHelper
    {
        public const string CENOTAPH_THOLE_HOUSE = "cenotaph_thole_house";
        public const string CENOTAPH_CHECK = "cenotaph_check";
        public const string PUPPET_COUNTER = "puppet_counter";
        public const string HOUSE_CELLAR_1ST_VISIT = "house_cellar_1st_time";
        public const string HOUSE_CELLAR_DOOR_OPENED = "hc_heavydoor";
        public const string HOUSE_CELLAR_MAIN_QUEST_DIALOGUE = "main4_1_dialogue";
        public const string HOSTEL_1ST_ISHKAI_APPEARENCE = "ch1ishkaisniper";
        public const string FIGHTERS_GUILD_CELLAR_KEY_DROPPED = "ti_key_dropped";
        public const string FIGHTES_GUILD_NEMEK_DIALOG = "ch1nemek_dialogcheck";
    }

    /// <summary>
    /// Static lookup from integer ids to alias strings, holding one pair: key 100008 with
    /// "ShadowTrader". Those digits are the same as in DialogCharacter.SHADOW_TRADER, but that
    /// constant is a string with a '#', so it has to become an int before it can serve as a key
    /// here.
    /// </summary>
    internal static class DialogueActorNames
    {
        /// <summary>
        /// Assigned once, in the static constructor; it is private, so only this class reads it.
        /// </summary>
        private static Dictionary<int, string> Aliases;

        /// <summary>
        /// Checks with ContainsKey and then reads with the indexer, two hash lookups, and returns
        /// null rather than throwing when the id is absent. Example: ActorNameByID(100008) gives
        /// "ShadowTrader", while ActorNameByID(100001) gives null, so callers must handle null.
        /// </summary>
        public static string ActorNameByID(int ID) {
            if (Aliases.ContainsKey(ID))
            {
                return Aliases[ID];
            }
            return null; 
        }

        /// <summary>
        /// Builds the table in a local dictionary and then assigns the field in one step.
        /// Dictionary.Add throws on a duplicate key, and an exception here becomes a
        /// TypeInitializationException on each later use of the class, so every key added must be
        /// unique.
        /// </summary>
        static DialogueActorNames()
        {
            Dictionary<int, string> d = new Dictionary<int, string>();
            d.Add(100008, "ShadowTrader");
            Aliases = d;
        }
    }
}
