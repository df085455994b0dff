/*
 * Maps scene names to and from fixed integer ids and to the numbers used for map display, and
 * applies both lookups to the active scene through SceneManager. GetSceneName and GetSceneId hold
 * the same sixty names in the same order, ids 0 through 59, so each id round-trips:
 * GetSceneId("ch2_oasis") gives 14, and GetSceneName(14) gives back "ch2_oasis".
 * GetSceneDisplayName keeps its own table, which lacks prologue_map but adds chapter 5, chapter 6
 * and dlc names that have no id. Unknown inputs fall through to string.Empty or -1 rather than
 * throwing.
 */
using UnityEngine.SceneManagement;

public static class Scenes
{
	/// <summary>
	/// Returns the name of whichever scene SceneManager reports as active; when several scenes are
	/// loaded additively, only that one counts.
	/// </summary>
	public static string GetCurrentSceneName()
	{
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>
	/// Goes through the name, so an active scene missing from the id table, such as dlc_arcanum,
	/// yields -1.
	/// </summary>
	public static int GetCurrentSceneId()
	{
		return GetSceneId(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// Unknown ids, including negatives and anything above 59, hit no case and return string.Empty.
	/// No exception is raised, so callers must check for it.
	/// </summary>
	public static string GetSceneName(int sceneId)
	{
		var finalResult = string.Empty;

		// Each case must stay in step with the matching case in GetSceneId. Adding a scene means
		// adding it to both switches with the same number, or the round trip breaks.
		switch (sceneId)
		{
			case 0:
				finalResult = "prologue_map";
				break;
			case 1:
				finalResult = "ch1_sacred_tombs";
				break;
			case 2:
				finalResult = "ch1_house_cellar";
				break;
			case 3:
				finalResult = "ch1_thole";
				break;
			case 4:
				finalResult = "ch1_hostel";
				break;
			case 5:
				finalResult = "ch1_fighter_guild_cellar";
				break;
			case 6:
				finalResult = "ch1_hideout";
				break;
			case 7:
				finalResult = "ch1_merchant_guild";
				break;
			case 8:
				finalResult = "ch1_crypts";
				break;
			case 9:
				finalResult = "ch1_lower_crypts";
				break;
			case 10:
				finalResult = "ch1_imperial_tomb_I";
				break;
			case 11:
				finalResult = "ch1_burial_grounds";
				break;
			case 12:
				finalResult = "ch2_nomads_camp";
				break;
			case 13:
				finalResult = "ch2_outlands";
				break;
			case 14:
				finalResult = "ch2_oasis";
				break;
			case 15:
				finalResult = "ch2_ruins";
				break;
			case 16:
				finalResult = "ch2_shrine";
				break;
			case 17:
				finalResult = "ch2_sun_queen_chamber";
				break;
			case 18:
				finalResult = "ch2_kogogaak";
				break;
			case 19:
				finalResult = "ch2_broken_spear_pass";
				break;
			case 20:
				finalResult = "ch2_canyon";
				break;
			case 21:
				finalResult = "ch2_hexapod_cave";
				break;
			case 22:
				finalResult = "ch2_imperial_tomb_II";
				break;
			case 23:
				finalResult = "ch2_imperial_tomb_III";
				break;
			case 24:
				finalResult = "ch2_underground";
				break;
			case 25:
				finalResult = "ch3_border_camp";
				break;
			case 26:
				finalResult = "ch3_conclave";
				break;
			case 27:
				finalResult = "ch3_duratyr";
				break;
			case 28:
				finalResult = "ch3_duratyr_interier";
				break;
			case 29:
				finalResult = "ch3_glade";
				break;
			case 30:
				finalResult = "ch3_hermits_cavern";
				break;
			case 31:
				finalResult = "ch3_hidden_fortress";
				break;
			case 32:
				finalResult = "ch3_hidden_fortress_boss";
				break;
			case 33:
				finalResult = "ch3_roots_dream";
				break;
			case 34:
				finalResult = "ch3_taymurian_wilds";
				break;
			case 35:
				finalResult = "ch3_taymurian_wilds2";
				break;
			case 36:
				finalResult = "ch3_ziggurat_of_the_sun";
				break;
			case 37:
				finalResult = "ch3_ziggurat_test_01";
				break;
			case 38:
				finalResult = "ch3_ziggurat_test_02";
				break;
			case 39:
				finalResult = "ch3_ziggurat_test_03";
				break;
			case 40:
				finalResult = "ch4_civil_mage_villa";
				break;
			case 41:
				finalResult = "ch4_crypt_XIII";
				break;
			case 42:
				finalResult = "ch4_fallen_eagle_fortress";
				break;
			case 43:
				finalResult = "ch4_fallen_eagle_pass";
				break;
			case 44:
				finalResult = "ch4_house_malfagon";
				break;
			case 45:
				finalResult = "ch4_house_of_eagle";
				break;
			case 46:
				finalResult = "ch4_imperial_tomb_IV";
				break;
			case 47:
				finalResult = "ch4_inn";
				break;
			case 48:
				finalResult = "ch4_kyallisar";
				break;
			case 49:
				finalResult = "ch4_lower_kyallisar";
				break;
			case 50:
				finalResult = "ch4_prison";
				break;
			case 51:
				finalResult = "ch4_sewers";
				break;
			case 52:
				finalResult = "ch4_sewers2";
				break;
			case 53:
				finalResult = "ch5_border_defences";
				break;
			case 54:
				finalResult = "ch5_ice_caverns";
				break;
			case 55:
				finalResult = "ch5_imperial_tomb_V";
				break;
			case 56:
				finalResult = "ch5_imperial_tomb_VI";
				break;
			case 57:
				finalResult = "ch5_imperial_tomb_VII";
				break;
			case 58:
				finalResult = "ch5_meltwater_bastion";
				break;
			case 59:
				finalResult = "ch5_wastes";
				break;
		}

		return finalResult;
	}

	/// <summary>
	/// A switch on a string compares with exact, case-sensitive equality, so "CH1_THOLE" or a name
	/// with a trailing space is not found. A null name also matches no case and reaches the -1
	/// below.
	/// </summary>
	public static int GetSceneId(string sceneName)
	{
		switch (sceneName)
		{
			case "prologue_map":
				return 0;
			case "ch1_sacred_tombs":
				return 1;
			case "ch1_house_cellar":
				return 2;
			case "ch1_thole":
				return 3;
			case "ch1_hostel":
				return 4;
			case "ch1_fighter_guild_cellar":
				return 5;
			case "ch1_hideout":
				return 6;
			case "ch1_merchant_guild":
				return 7;
			case "ch1_crypts":
				return 8;
			case "ch1_lower_crypts":
				return 9;
			case "ch1_imperial_tomb_I":
				return 10;
			case "ch1_burial_grounds":
				return 11;
			case "ch2_nomads_camp":
				return 12;
			case "ch2_outlands":
				return 13;
			case "ch2_oasis":
				return 14;
			case "ch2_ruins":
				return 15;
			case "ch2_shrine":
				return 16;
			case "ch2_sun_queen_chamber":
				return 17;
			case "ch2_kogogaak":
				return 18;
			case "ch2_broken_spear_pass":
				return 19;
			case "ch2_canyon":
				return 20;
			case "ch2_hexapod_cave":
				return 21;
			case "ch2_imperial_tomb_II":
				return 22;
			case "ch2_imperial_tomb_III":
				return 23;
			case "ch2_underground":
				return 24;
			case "ch3_border_camp":
				return 25;
			case "ch3_conclave":
				return 26;
			case "ch3_duratyr":
				return 27;
			case "ch3_duratyr_interier":
				return 28;
			case "ch3_glade":
				return 29;
			case "ch3_hermits_cavern":
				return 30;
			case "ch3_hidden_fortress":
				return 31;
			case "ch3_hidden_fortress_boss":
				return 32;
			case "ch3_roots_dream":
				return 33;
			case "ch3_taymurian_wilds":
				return 34;
			case "ch3_taymurian_wilds2":
				return 35;
			case "ch3_ziggurat_of_the_sun":
				return 36;
			case "ch3_ziggurat_test_01":
				return 37;
			case "ch3_ziggurat_test_02":
				return 38;
			case "ch3_ziggurat_test_03":
				return 39;
			case "ch4_civil_mage_villa":
				return 40;
			case "ch4_crypt_XIII":
				return 41;
			case "ch4_fallen_eagle_fortress":
				return 42;
			case "ch4_fallen_eagle_pass":
				return 43;
			case "ch4_house_malfagon":
				return 44;
			case "ch4_house_of_eagle":
				return 45;
			case "ch4_imperial_tomb_IV":
				return 46;
			case "ch4_inn":
				return 47;
			case "ch4_kyallisar":
				return 48;
			case "ch4_lower_kyallisar":
				return 49;
			case "ch4_prison":
				return 50;
			case "ch4_sewers":
				return 51;
			case "ch4_sewers2":
				return 52;
			case "ch5_border_defences":
				return 53;
			case "ch5_ice_caverns":
				return 54;
			case "ch5_imperial_tomb_V":
				return 55;
			case "ch5_imperial_tomb_VI":
				return 56;
			case "ch5_imperial_tomb_VII":
				return 57;
			case "ch5_meltwater_bastion":
				return 58;
			case "ch5_wastes":
				return 59;
		}

		// -1 marks a name with no id; it never collides with a real id, since those start at 0.
		return -1;
	}

	//Transforms the scene name into the number to browse the MapList, which is the display number of the map
	public static int GetSceneDisplayName(string sceneName)
	{
		// Results lie either in a run starting at 2500 or above 200000. Both kinds are handed back
		// unchanged, so any table the caller looks them up in has to hold both kinds.
		switch (sceneName)
		{
			case "ch1_sacred_tombs":
				return 2500;
			case "ch1_house_cellar":
				return 2501;
			case "ch1_thole":
				return 2502;
			case "ch1_hostel":
				return 2504;
			case "ch1_fighter_guild_cellar":
				return 2506;
			case "ch1_hideout":
				return 2503;
			case "ch1_merchant_guild":
				return 2505;
			case "ch1_crypts":
				return 2508;
			case "ch1_lower_crypts":
				return 2509;
			case "ch1_imperial_tomb_I":
				return 2522;
			case "ch1_burial_grounds":
				return 2507;
			case "ch2_nomads_camp":
				return 2510;
			case "ch2_outlands":
				return 2511;
			case "ch2_oasis":
				return 2519;
			case "ch2_ruins":
				return 2536;
			case "ch2_shrine":
				return 2513;
			case "ch2_sun_queen_chamber":
				return 2550;
			case "ch2_kogogaak":
				return 2521;
			case "ch2_broken_spear_pass":
				return 2518;
			case "ch2_canyon":
				return 2512;
			case "ch2_hexapod_cave":
				return 2517;
			case "ch2_imperial_tomb_II":
				return 2562;
			case "ch2_imperial_tomb_III":
				return 2563;
			case "ch2_underground":
				return 2520;
			case "ch3_border_camp":
				return 2523;
			case "ch3_conclave":
				return 2544;
			case "ch3_duratyr":
				return 2525;
			case "ch3_duratyr_interier":
				return 2543;
			case "ch3_glade":
				return 2564;
			case "ch3_hermits_cavern":
				return 2540;
			case "ch3_hidden_fortress":
				return 2541;
			case "ch3_hidden_fortress_boss":
				return 2542;
			case "ch3_roots_dream":
				return 2549;
			case "ch3_taymurian_wilds":
				return 2524;
			case "ch3_taymurian_wilds2":
				return 2539;
			case "ch3_ziggurat_of_the_sun":
				return 2545;
			case "ch3_ziggurat_test_01":
				return 2545;
			case "ch3_ziggurat_test_02":
				return 2545;
			case "ch3_ziggurat_test_03":
				return 2545;
			case "ch4_civil_mage_villa":
				return 2551;
			case "ch4_crypt_XIII":
				return 200871;
			case "ch4_fallen_eagle_fortress":
				return 2553;
			case "ch4_fallen_eagle_pass":
				return 2529;
			case "ch4_house_malfagon":
				return 2554;
			case "ch4_house_of_eagle":
				return 2555;
			case "ch4_imperial_tomb_IV":
				return 2556;
			case "ch4_inn":
				return 2557;
			case "ch4_kyallisar":
				return 2526;
			case "ch4_lower_kyallisar":
				return 2558;
			case "ch4_prison":
				return 2559;
			case "ch4_sewers":
				return 2560;
			case "ch4_sewers2":
				return 2561;
			case "ch5_border_defences":
				return 200860;
			case "ch5_ice_caverns":
				return 200868;
			case "ch5_imperial_tomb_V":
				return 203703;
			case "ch5_imperial_tomb_VI":
				return 203704;
			case "ch5_imperial_tomb_VII":
				return 203705;
			case "ch5_meltwater_bastion":
				return 200861;
			case "ch5_wastes":
				return 2527;
			case "ch5_red_smoke_mountain":
				return 2528;
			case "ch5_razor_supply_camp":
				return 200869;
			case "ch5_sinter_tol":
				return 200870;
			case "ch5_oracle":
				return 200863;
			case "ch6_fallen_eagle_pass_des":
				return 2529;
			case "ch6_lower_kyallisar_des":
				return 2558;
			case "ch6_kyallisar_des":
				return 2526;
			case "ch6_civil_mage_villa_des":
				return 2551;
			case "dlc_arcanum":
				return 204360;
			case "dlc_necropolis":
				return 204361;
		}

		// prologue_map is absent from this switch, so id 0's scene yields -1 here, as does any
		// name not listed.
		return -1;
	}

	/// <summary>
	/// Combines the active scene's name with the display table, so it returns -1 in prologue_map or
	/// any unlisted scene.
	/// </summary>
	public static int GetCurrentSceneDisplayName()
	{
		var sceneName = GetCurrentSceneName();
		return GetSceneDisplayName(sceneName);
	}
}
