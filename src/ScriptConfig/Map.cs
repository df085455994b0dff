/*
 * Holds scene-name constants for each group of maps and a travelCheck property that turns the name
 * of the currently loaded scene into a whole number from 0 to 10. travelCheck asks
 * Scenes.GetCurrentSceneName each time it is read and matches the result against the constants in
 * a switch. Each listed scene name yields one number, and any other name yields 0. Because the
 * constants are const, they can serve as case labels; a new scene needs its own label there to get
 * a nonzero value.
 */
using System.Collections.Generic;
namespace ScriptConfig
{
    /// <summary>
    /// Holds only constants and static members, with no instance state, so every member is used
    /// through the type name.
    /// </summary>
    class Map
    {
        /// <summary>
        /// These values are what GetCurrentSceneName's result is compared against, so each must
        /// equal the scene's name exactly, including case.
        /// </summary>
        public const string CH1_PROLOGUE = "prologue_map"; //back camp
        public const string CH1_THOLE = "ch1_thole"; //town
        public const string CH1_HOSTEL = "ch1_hostel";
        public const string CH1_HOUSE_CELLAR = "ch1_house_cellar"; // Markets Elder's house inner cellar
        public const string CH1_FIGHTERS_GUILD_CELLAR = "ch1_fighter_guild_cellar";
        public const string CH1_FIGHTERS_GUILD = "ch1_merchant_guild";
        public const string CH1_SACRED_TOMBS = "ch1_sacred_tombs"; //catacombs exit
        public const string CH1_IMPERIAL_TOMB_1 = "ch1_imperial_tomb_I";
        public const string CH1_BURIAL_GROUNDS = "ch1_burial_grounds";
        public const string CH1_LOWER_CRYPTS = "ch1_lower_crypts";
        /// <summary>
        /// ch1_lower_crypts_demo has no label in travelCheck, so that scene reads as 0, unlike
        /// ch1_lower_crypts, which reads 1.
        /// </summary>
        public const string CH1_LOWER_CRYPTS_DEMO = "ch1_lower_crypts_demo";
        public const string CH1_HIDEOUT = "ch1_hideout"; //seviths hideout
        public const string CH1_CRYPTS = "ch1_crypts";

        public const string CH2_NOMADS_CAMP = "ch2_nomads_camp";
        public const string CH2_OUTLANDS = "ch2_outlands";
        public const string CH2_OASIS = "ch2_oasis";
        public const string CH2_BROKEN_SPEAR_PASS = "ch2_broken_spear_pass";
        public const string CH2_RUINS = "ch2_ruins";
        public const string CH2_IMPERIAL_TOMB_2 = "ch2_imperial_tomb_II";
        public const string CH2_IMPERIAL_TOMB_3 = "ch2_imperial_tomb_III"; //Oasis
        public const string CH2_UNDERGROUND = "ch2_underground";
        public const string CH2_SHRINE = "ch2_shrine";
        public const string CH2_SUN_QUEEN_CHAMBER = "ch2_sun_queen_chamber";
        public const string CH2_KOGOGAAK = "ch2_kogogaak";
        public const string CH2_CANYON = "ch2_canyon";
        public const string CH2_HEXAPOD_CAVE = "ch2_hexapod_cave";

        /// <summary>
        /// CH3_DURATYR_INTERIER and CH3_HIDDEN_FORTRESS_BOSS are the only names in this group with
        /// no case in travelCheck. They read as 0, while ch3_duratyr reads 8 and
        /// ch3_hidden_fortress reads 7.
        /// </summary>
        public const string CH3_DURATYR_INTERIER = "ch3_duratyr_interier"; // inside
        public const string CH3_GLADE = "ch3_glade";
        public const string CH3_CONCLAVE = "ch3_conclave";
        public const string CH3_BORDER_CAMP = "ch3_border_camp"; //Border Camp
        public const string CH3_TAYMURIAN_WILDS = "ch3_taymurian_wilds";
        public const string CH3_TAYMURIAN_WILDS_2 = "ch3_taymurian_wilds2";
        public const string CH3_DURATYR = "ch3_duratyr"; //town
        public const string CH3_ZIGGURAT_OF_THE_SUN = "ch3_ziggurat_of_the_sun"; //Ziggurat of the sun
        public const string CH3_HERMITS_CAVERN = "ch3_hermits_cavern"; //Hermit's Cave
        public const string CH3_ROOTS_DREAM = "ch3_roots_dream";
        public const string CH3_HIDDEN_FORTRESS = "ch3_hidden_fortress";
        public const string CH3_HIDDEN_FORTRESS_BOSS = "ch3_hidden_fortress_boss";
        public const string CH3_ZIGGURAT_TEST_1 = "ch3_ziggurat_test_01";
        public const string CH3_ZIGGURAT_TEST_2 = "ch3_ziggurat_test_02";
        public const string CH3_ZIGGURAT_TEST_3 = "ch3_ziggurat_test_03";

        public const string CH4_FALLEN_EAGLE_PASS= "ch4_fallen_eagle_pass";
        public const string CH4_FALLEN_EAGLE_FORTRESS = "ch4_fallen_eagle_fortress";
        public const string CH4_HOUSE_EAGLE = "ch4_house_of_eagle"; // Inner house cellar
        public const string CH4_PRISON = "ch4_prison";
        public const string CH4_KYALLISAR = "ch4_kyallisar";
        public const string CH4_LOWER_KYALLISAR = "ch4_lower_kyallisar";
        public const string CH4_HOUSE_MALFAGON = "ch4_house_malfagon"; // Inner house cellar
        public const string CH4_SEWERS = "ch4_sewers";
        public const string CH4_SEWERS_2 = "ch4_sewers2";
        public const string CH4_CIVIL_MAGE_VILLA = "ch4_civil_mage_villa";
        public const string CH4_CRYPT_XIII = "ch4_crypt_XIII";
        public const string CH4_IMPERIAL_TOMB_4 = "ch4_imperial_tomb_IV"; // Fallen Eagle Pass
        public const string CH4_INN = "ch4_inn";

        /// <summary>
        /// No scene in this group or the ones after it appears in travelCheck's switch, so each
        /// makes it return 0, the same as an unknown name.
        /// </summary>
        public const string CH5_WASTES = "ch5_wastes";
        public const string CH5_BORDER_DEFENCES = "ch5_border_defences"; //Border Camp
        public const string CH5_IMPERIAL_TOMB_5 = "ch5_imperial_tomb_V";
        public const string CH5_RED_SMOKE_MOUNTAINS = "ch5_red_smoke_mountain";
        public const string CH5_ICE_CAVERNS = "ch5_ice_caverns";
        public const string CH5_RAZOR_SUPPLY_CAMP = "ch5_razor_supply_camp";
        public const string CH5_SINTER_TOL = "ch5_sinter_tol"; //evacuating Duratyr
        public const string CH5_IMPERIAL_TOMB_6 = "ch5_imperial_tomb_VI";
        public const string CH5_IMPERIAL_TOMB_7 = "ch5_imperial_tomb_VII";
        public const string CH5_ORACLE = "ch5_oracle";
        public const string CH5_MELTWATER_BASTION = "ch5_meltwater_bastion";

        public const string CH6_FALLEN_EAGLE_PASS_DES = "ch6_fallen_eagle_pass_des";
        public const string CH6_LOWER_KYALLISAR_DES = "ch6_lower_kyallisar_des";
        public const string CH6_KYALLISAR_DES = "ch6_kyallisar_des";
        public const string CH6_CIVIL_MAGE_VILLA_DES = "ch6_civil_mage_villa_des";

        public const string DLC_ARCANUM_LABORATORY = "dlc_arcanum"; //crypts
        public const string DLC_NECROPOLIS = "dlc_necropolis"; //crypt 13

        private static Dictionary<string, int> bpd;

        /// <summary>
        /// Read-only and recomputed on every read from whichever scene is loaded at that moment.
        /// Nothing is cached, so the result changes as soon as the scene does.
        /// </summary>
        public static int travelCheck
        {
            get
            {
                // Starts at 0, so any name without a case label, including null, returns 0; the
                // switch has no default branch.
                int chapter = 0;
                // C# compares a switch string with ordinal, case-sensitive equality, so
                // "CH3_GLADE" in capitals would not match. Example: a current scene of "ch3_glade"
                // hits the group that sets 7.
                switch (Scenes.GetCurrentSceneName())
                {
                    case CH1_SACRED_TOMBS:
                    case CH1_HOUSE_CELLAR:
                    case CH1_THOLE:
                    case CH1_HOSTEL:
                    case CH1_FIGHTERS_GUILD:
                    case CH1_FIGHTERS_GUILD_CELLAR:
                    case CH1_HIDEOUT:
                    case CH1_BURIAL_GROUNDS:
                    case CH1_CRYPTS:
                    case CH1_IMPERIAL_TOMB_1:
                    case CH1_LOWER_CRYPTS:
                    // ch2_nomads_camp sits in the group that returns 1, not with the other ch2
                    // scenes below.
                    case CH2_NOMADS_CAMP:
                        chapter = 1;
                        break;
                    case CH2_HEXAPOD_CAVE:
                    case CH2_CANYON:
                    case CH2_IMPERIAL_TOMB_2:
                    case CH2_OUTLANDS:
                    case CH2_SHRINE:
                    case CH2_RUINS:
                        chapter = 2;
                        break;
                    // ch2_imperial_tomb_III and ch2_oasis alone give 3, between the ch2 groups
                    // that give 2 and 4.
                    case CH2_IMPERIAL_TOMB_3:
                    case CH2_OASIS:
                        chapter = 3;
                        break;
                    case CH2_BROKEN_SPEAR_PASS:
                    case CH2_KOGOGAAK:
                    case CH2_SUN_QUEEN_CHAMBER:
                    case CH2_UNDERGROUND:
                        chapter = 4;
                        break;
                    case CH3_BORDER_CAMP:
                        chapter = 5;
                        break;
                    case CH3_HERMITS_CAVERN:
                    case CH3_TAYMURIAN_WILDS:
                        chapter = 6;
                        break;
                    case CH3_GLADE:
                    case CH3_HIDDEN_FORTRESS:
                    case CH3_TAYMURIAN_WILDS_2:
                        chapter = 7;
                        break;
                    case CH3_CONCLAVE:
                    case CH3_DURATYR:
                    case CH3_ROOTS_DREAM:
                    case CH3_ZIGGURAT_OF_THE_SUN:
                    case CH3_ZIGGURAT_TEST_1:
                    case CH3_ZIGGURAT_TEST_2:
                    case CH3_ZIGGURAT_TEST_3:
                        chapter = 8;
                        break;
                    case CH4_FALLEN_EAGLE_PASS:
                    case CH4_IMPERIAL_TOMB_4:
                        chapter = 9;
                        break;
                    // The last group gives 10, the largest value travelCheck can return. Every
                    // other ch4 scene lands here, while CH4_FALLEN_EAGLE_PASS and
                    // CH4_IMPERIAL_TOMB_4 above give 9.
                    case CH4_CIVIL_MAGE_VILLA:
                    case CH4_CRYPT_XIII:
                    case CH4_FALLEN_EAGLE_FORTRESS:
                    case CH4_HOUSE_EAGLE:
                    case CH4_HOUSE_MALFAGON:
                    case CH4_INN:
                    case CH4_KYALLISAR:
                    case CH4_LOWER_KYALLISAR:
                    case CH4_PRISON:
                    case CH4_SEWERS:
                    case CH4_SEWERS_2:
                        chapter = 10;
                        break;
                }

                return chapter;
            }
        }
    }
}
