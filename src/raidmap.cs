/*
 * Rebuilds the raid travel menu each time the component is enabled. After clearing the map
 * locations, it adds either a fixed developer list of rows or, driven by quest helper states, one
 * row for each unlocked cenotaph. A region counts only while its travel state is above 1, and each
 * location needs its cenotaph state to be exactly 2. The tenth argument is true only for the row
 * whose number matches cenotaph_check. In chapter 6, three Fallen Eagle entries switch to other
 * scene names but keep their numbers, flags and ids.
 */
using UnityEngine;

/// <summary>
/// Holds no state of its own; every row comes from Script.quest lookups made at call time.
/// </summary>
public class RaidMap : MonoBehaviour
{
    /// <summary>
    /// Being public, this can be called by other code to rebuild the list; OnEnable is not its only
    /// caller.
    /// </summary>
    public void InitRaids()
    {
        // When GuiMain.Instance is missing or destroyed, Unity's bool test fails and the method
        // returns without clearing or adding any rows.
        if (GuiMain.Instance)
        {
            // This runs before any addRowRaidMenu call, so each enable rebuilds the list instead
            // of adding to it.
            GuiMain.Instance.raids.ClearMapLocations();

            // Developer mode ignores quest progress entirely and adds the same fixed rows on every
            // call.
            if (Script.isDeveloperMode)
            {
                // In every row, the same number fills the first three slots and the seventh, and a
                // second fixed number goes in the eighth.
                Script.raids.addRowRaidMenu(2511, 2511, 2511, "ch2_outlands", null, GuiRaidMenu.MapIdentification.Outlands, 2511, 200, string.Empty, false, GuiRaidMenu.CenotaphIdentification.None); //2511
                // The number 2502 appears twice in the developer list, here for ch1_thole and
                // below for ch2_nomads_camp, each with its own scene name and flag.
                Script.raids.addRowRaidMenu(2502, 2502, 2502, "ch1_thole", null, GuiRaidMenu.MapIdentification.Thole, 2502, 103, string.Empty, false, GuiRaidMenu.CenotaphIdentification.None);
                // The tenth argument here is a literal true. In developer mode this row and the
                // nomads camp row both get it, while the quest branch gives true to at most one
                // row.
                Script.raids.addRowRaidMenu(200, 200, 200, "ch1_sacred_tombs", null, GuiRaidMenu.MapIdentification.Thole, 200, 103, "dd_travelpoint_flag_cenostart", true, GuiRaidMenu.CenotaphIdentification.None);
                // Like the row above it, this one also passes a literal true as its tenth
                // argument.
                Script.raids.addRowRaidMenu(2502, 2502, 2502, "ch2_nomads_camp", null, GuiRaidMenu.MapIdentification.Thole, 2502, 103, "oca_travelpoint_canyon_flag", true, GuiRaidMenu.CenotaphIdentification.None);
                // This is the only developer row that has both a flag name and a false tenth
                // argument.
                Script.raids.addRowRaidMenu(203, 203, 203, "ch1_crypts", null, GuiRaidMenu.MapIdentification.Thole, 203, 103, "ch1_c_cenotaph_flag", false, GuiRaidMenu.CenotaphIdentification.None);
                // Fallen Eagle Pass appears here only under its chapter 4 scene name; the chapter
                // 6 swap happens only in the quest branch.
                Script.raids.addRowRaidMenu(2532, 2532, 2532, "ch4_fallen_eagle_pass", null, GuiRaidMenu.MapIdentification.Corwenth, 2532, 105, string.Empty, false, GuiRaidMenu.CenotaphIdentification.None);
                // Each of the last four developer rows has its own map identification and an
                // eighth-slot value different from the Thole rows' 103.
                Script.raids.addRowRaidMenu(2533, 2533, 2533, "ch5_wastes", null, GuiRaidMenu.MapIdentification.SuraWasteland, 2533, 107, string.Empty, false, GuiRaidMenu.CenotaphIdentification.None);
                // The developer list uses ch3_taymurian_wilds, while the quest branch adds only
                // ch3_taymurian_wilds2 under Taymuria.
                Script.raids.addRowRaidMenu(2531, 2531, 2531, "ch3_taymurian_wilds", null, GuiRaidMenu.MapIdentification.Taymuria, 2531, 106, string.Empty, false, GuiRaidMenu.CenotaphIdentification.None);
                // Here Oasis uses MapIdentification.Oasis, while the quest branch files ch2_oasis
                // under Outlands.
                Script.raids.addRowRaidMenu(2519, 2519, 2519, "ch2_oasis", null, GuiRaidMenu.MapIdentification.Oasis, 2519, 106, string.Empty, false, GuiRaidMenu.CenotaphIdentification.None);
            }
            else
            {
                // Thole

                if (Script.quest.getQuestHelperState("travel_thole") > 1)
                {
                    // Chapter 1 Sacred
                    if (Script.quest.getQuestHelperState("cenotaph_sacred") == 2)
                    {
                        //200
                        Script.raids.addRowRaidMenu(200, 200, 200, "ch1_sacred_tombs", null, GuiRaidMenu.MapIdentification.Thole, 200, 103, "dd_travelpoint_flag_cenostart", Script.quest.getQuestHelperState("cenotaph_check") == 1, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Thole House
                    if (Script.quest.getQuestHelperState("cenotaph_thole_house") == 2)
                    {
                        //201
                        Script.raids.addRowRaidMenu(201, 201, 201, "ch1_house_cellar", null, GuiRaidMenu.MapIdentification.Thole, 201, 103, "ht_inter_travel_ceno_flag", Script.quest.getQuestHelperState("cenotaph_check") == 2, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Thole
                    if (Script.quest.getQuestHelperState("cenotaph_thole") == 2)
                    {
                        //202
                        Script.raids.addRowRaidMenu(202, 202, 202, "ch1_thole", null, GuiRaidMenu.MapIdentification.Thole, 202, 103, "flaght_travel_ceno_flag", Script.quest.getQuestHelperState("cenotaph_check") == 13, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Thole Burial Ground
                    if (Script.quest.getQuestHelperState("cenotaph_burial_ground") == 2)
                    {
                        // Like every quest-driven row, this one appears only while its cenotaph
                        // state is exactly 2 and its region's travel state is above 1. A cenotaph
                        // state of 1 or 3 leaves it out.
                        Script.raids.addRowRaidMenu(254, 254, 254, "ch1_burial_grounds", null, GuiRaidMenu.MapIdentification.Thole, 254, 103, "bg_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 29, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Catacombs
                    if (Script.quest.getQuestHelperState("cenotaph_catacombs") == 2)
                    {
                        //203
                        Script.raids.addRowRaidMenu(203, 203, 203, "ch1_crypts", null, GuiRaidMenu.MapIdentification.Thole, 203, 103, "ch1_c_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 3, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Lower Catacombs
                    if (Script.quest.getQuestHelperState("cenotaph_lowcatacombs") == 2)
                    {
                        // The tenth argument compares cenotaph_check with a number unique to this
                        // row, 12 here. When cenotaph_check is 12, only the Lower Catacombs row
                        // gets true.
                        Script.raids.addRowRaidMenu(204, 204, 204, "ch1_lower_crypts", null, GuiRaidMenu.MapIdentification.Thole, 204, 103, "ch1_lc_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 12, GuiRaidMenu.CenotaphIdentification.None);
                    }
                }

                // Outlands

                if (Script.quest.getQuestHelperState("travel_outlands") > 1)
                {
                    // Outlands
                    if (Script.quest.getQuestHelperState("cenotaph_outlands") == 2)
                    {
                        //201206
                        Script.raids.addRowRaidMenu(201206, 201206, 201206, "ch2_outlands", null, GuiRaidMenu.MapIdentification.Outlands, 201206, 200, "ch1_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 4, GuiRaidMenu.CenotaphIdentification.Outlands);
                    }
                    // Two separate cenotaph states can put two rows on the same ch2_outlands
                    // scene. The rows differ in number, flag name and CenotaphIdentification.
                    if (Script.quest.getQuestHelperState("cenotaph_outlands2") == 2)
                    {
                        // This second Outlands row uses number 207 with Outlands2 and is checked
                        // against cenotaph_check value 15.
                        Script.raids.addRowRaidMenu(207, 207, 207, "ch2_outlands", null, GuiRaidMenu.MapIdentification.Outlands, 207, 200, "ch1_cenotaph2_flag", Script.quest.getQuestHelperState("cenotaph_check") == 15, GuiRaidMenu.CenotaphIdentification.Outlands2);
                    }

                    // Oasis
                    if (Script.quest.getQuestHelperState("cenotaph_oasis") == 2)
                    {
                        //208
                        Script.raids.addRowRaidMenu(208, 208, 208, "ch2_oasis", null, GuiRaidMenu.MapIdentification.Outlands, 208, 200, "ch2_o_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 5, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Broken Spear Pass
                    if (Script.quest.getQuestHelperState("cenotaph_brokenspear") == 2)
                    {
                        // The check numbers do not follow the order of the code: Oasis checks 5,
                        // and Broken Spear Pass checks 17.
                        Script.raids.addRowRaidMenu(211, 211, 211, "ch2_broken_spear_pass", null, GuiRaidMenu.MapIdentification.Outlands, 211, 200, "ch2_bsp_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 17, GuiRaidMenu.CenotaphIdentification.None);
                    }
                }

                // Taymurian Wilds 1

                if (Script.quest.getQuestHelperState("travel_border") > 1)
                {
                    // Border Camp
                    if (Script.quest.getQuestHelperState("cenotaph_border") == 2)
                    {
                        //209
                        Script.raids.addRowRaidMenu(209, 209, 209, "ch3_border_camp", null, GuiRaidMenu.MapIdentification.Taymuria, 209, 200, "ch3_bc_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 6, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Hermit Cavern
                    if (Script.quest.getQuestHelperState("cenotaph_hermit") == 2)
                    {
                        // Taymurian rows use the Taymuria map identification and sit behind
                        // travel_border, not behind a travel state named after the region.
                        Script.raids.addRowRaidMenu(214, 214, 214, "ch3_hermits_cavern", null, GuiRaidMenu.MapIdentification.Taymuria, 214, 200, "ch3_hc_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 19, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Wilds
                    if (Script.quest.getQuestHelperState("cenotaph_wilds") == 2)
                    {
                        //210
                        Script.raids.addRowRaidMenu(210, 210, 210, "ch3_taymurian_wilds2", null, GuiRaidMenu.MapIdentification.Taymuria, 210, 200, "ch3_tw2_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 7, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Duratyr
                    if (Script.quest.getQuestHelperState("cenotaph_duratyr") == 2)
                    {
                        //212
                        Script.raids.addRowRaidMenu(212, 212, 212, "ch3_duratyr", null, GuiRaidMenu.MapIdentification.Taymuria, 212, 200, "ch3_dur_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 8, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Ziggurat
                    if (Script.quest.getQuestHelperState("cenotaph_ziggurat") == 2)
                    {
                        // Ziggurat checks 18, so with cenotaph_check at 18 it is the only row in
                        // the whole quest branch that is passed true.
                        Script.raids.addRowRaidMenu(213, 213, 213, "ch3_ziggurat_of_the_sun", null, GuiRaidMenu.MapIdentification.Taymuria, 213, 200, "ch3_zig_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 18, GuiRaidMenu.CenotaphIdentification.None);
                    }
                }

                // Fallen Eagle

                if (Script.quest.getQuestHelperState("travel_fallen") > 1)
                {
                    // Fallen Eagle Pass
                    if (Script.quest.getQuestHelperState("cenotaph_fallen") == 2)
                    {
                        // currentchapter is read again for each of the three Fallen Eagle
                        // locations. A value of 6 picks the _des scene, while the number, flag
                        // name and cenotaph id stay the same.
                        if(Script.quest.getQuestHelperState("currentchapter") != 6)
                        {
                            //249
                            Script.raids.addRowRaidMenu(249, 249, 249, "ch4_fallen_eagle_pass", null, GuiRaidMenu.MapIdentification.Corwenth, 249, 200, "ch4_fep_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 20, GuiRaidMenu.CenotaphIdentification.FallenEaglePass);
                        }
                        else
                        {
                            // Only the scene name differs from the branch above; cenotaph_check 20
                            // still selects this row in either chapter.
                            Script.raids.addRowRaidMenu(249, 249, 249, "ch6_fallen_eagle_pass_des", null, GuiRaidMenu.MapIdentification.Corwenth, 249, 200, "ch4_fep_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 20, GuiRaidMenu.CenotaphIdentification.FallenEaglePass);
                        }
                    }

                    // Fallen Eagle Fortress
                    if (Script.quest.getQuestHelperState("cenotaph_fallen_fef") == 2)
                    {
                        // The fortress uses the same scene as the pass row but has its own number
                        // 201207, its own flag name and the FallenEagleFortress id.
                        if (Script.quest.getQuestHelperState("currentchapter") != 6)
                        {
                            //201207
                            Script.raids.addRowRaidMenu(201207, 201207, 201207, "ch4_fallen_eagle_pass", null, GuiRaidMenu.MapIdentification.Corwenth, 201207, 200, "ch4_fef_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 30, GuiRaidMenu.CenotaphIdentification.FallenEagleFortress);
                        }
                        else
                        {
                            // This is the chapter 6 version of the fortress row; both branches
                            // check cenotaph_check against 30.
                            Script.raids.addRowRaidMenu(201207, 201207, 201207, "ch6_fallen_eagle_pass_des", null, GuiRaidMenu.MapIdentification.Corwenth, 201207, 200, "ch4_fef_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 30, GuiRaidMenu.CenotaphIdentification.FallenEagleFortress);
                        }
                    }

                    // Kyallisar
                    if (Script.quest.getQuestHelperState("cenotaph_kyallisar") == 2)
                    {
                        // Kyallisar passes CenotaphIdentification.None, unlike the two Fallen
                        // Eagle rows above it.
                        if (Script.quest.getQuestHelperState("currentchapter") != 6)
                        {
                            //252
                            Script.raids.addRowRaidMenu(252, 252, 252, "ch4_lower_kyallisar", null, GuiRaidMenu.MapIdentification.Corwenth, 252, 200, "ch4_lk_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 9, GuiRaidMenu.CenotaphIdentification.None);
                        }
                        else
                        {
                            // Example: currentchapter 6 with cenotaph_check 9 gives a
                            // ch6_lower_kyallisar_des row with true as its tenth argument.
                            Script.raids.addRowRaidMenu(252, 252, 252, "ch6_lower_kyallisar_des", null, GuiRaidMenu.MapIdentification.Corwenth, 252, 200, "ch4_lk_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 9, GuiRaidMenu.CenotaphIdentification.None);
                        }
                    }

                    // Sewers
                    if (Script.quest.getQuestHelperState("cenotaph_sewers1") == 2)
                    {
                        //250
                        Script.raids.addRowRaidMenu(250, 250, 250, "ch4_sewers", null, GuiRaidMenu.MapIdentification.Corwenth, 250, 200, "ch4_sew_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 21, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Sewers
                    if (Script.quest.getQuestHelperState("cenotaph_sewers2") == 2)
                    {
                        //251
                        Script.raids.addRowRaidMenu(251, 251, 251, "ch4_sewers2", null, GuiRaidMenu.MapIdentification.Corwenth, 251, 200, "ch4_sew2_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 22, GuiRaidMenu.CenotaphIdentification.None);
                    }
                }

                // Sura Wasteland
                
                if (Script.quest.getQuestHelperState("travel_wastes") > 1)
                {
                    // Wastes South
                    if (Script.quest.getQuestHelperState("cenotaph_wastes") == 2)
                    {
                        //201200
                        Script.raids.addRowRaidMenu(201200, 201200, 201200, "ch5_wastes", null, GuiRaidMenu.MapIdentification.SuraWasteland, 201200, 200, "ch5_sw_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 10, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Wastes North (east part)
                    if (Script.quest.getQuestHelperState("cenotaph_wastes_north") == 2)
                    {
                        //201208
                        Script.raids.addRowRaidMenu(201208, 201208, 201208, "ch5_wastes", null, GuiRaidMenu.MapIdentification.SuraWasteland, 201208, 200, "ch5_sw_north_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 31, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Ice Caverns
                    if (Script.quest.getQuestHelperState("cenotaph_icecaverns") == 2)
                    {
                        //201204
                        Script.raids.addRowRaidMenu(201204, 201204, 201204, "ch5_ice_caverns", null, GuiRaidMenu.MapIdentification.SuraWasteland, 201204, 200, "ch5_ic_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 24, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Border Defences
                    if (Script.quest.getQuestHelperState("cenotaph_bastion") == 2)
                    {
                        //201201
                        Script.raids.addRowRaidMenu(201201, 201201, 201201, "ch5_border_defences", null, GuiRaidMenu.MapIdentification.SuraWasteland, 201201, 200, "ch5_border_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 26, GuiRaidMenu.CenotaphIdentification.None);
                    }

                    // Sura Mountains
                    if (Script.quest.getQuestHelperState("cenotaph_sura_mountains") == 2)
                    {
                        //201202
                        Script.raids.addRowRaidMenu(201202, 201202, 201202, "ch5_red_smoke_mountain", null, GuiRaidMenu.MapIdentification.SuraWasteland, 201202, 200, "ch5_rsm_travelpoint_cenotaph_mountains_flag", Script.quest.getQuestHelperState("cenotaph_check") == 27, GuiRaidMenu.CenotaphIdentification.RedSmokeMountain);
                    }

                    // Sura Mountains
                    if (Script.quest.getQuestHelperState("cenotaph_sura_camp") == 2)
                    {
                        //201203
                        Script.raids.addRowRaidMenu(201203, 201203, 201203, "ch5_red_smoke_mountain", null, GuiRaidMenu.MapIdentification.SuraWasteland, 201203, 200, "ch5_rsm_travelpoint_cenotaph_camp_flag", Script.quest.getQuestHelperState("cenotaph_check") == 28, GuiRaidMenu.CenotaphIdentification.RedSmokeCamp);
                    }

                    // Oracles
                    if (Script.quest.getQuestHelperState("cenotaph_oracle") == 2)
                    {
                        //201205
                        Script.raids.addRowRaidMenu(201205, 201205, 201205, "ch5_oracle", null, GuiRaidMenu.MapIdentification.SuraWasteland, 201205, 200, "ch5_oracle_travelpoint_cenotaph_flag", Script.quest.getQuestHelperState("cenotaph_check") == 25, GuiRaidMenu.CenotaphIdentification.None);
                    }
                }
            }
        }
    }

    /// <summary>
    /// OnEnable runs on every activation, not only the first, so the menu is rebuilt from the
    /// current quest states each time the object or component is turned on.
    /// </summary>
    void OnEnable()
    {
        // There is no guard here; the GuiMain.Instance check inside InitRaids is the only one.
        InitRaids();
    }
}
