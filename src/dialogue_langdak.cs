/// <summary>
/// Runs the conversation with the ch3_dur_langdak merchant, with Start as the hub that the intro
/// and quest chains return to. Start picks one of three branches from quest helper states: a
/// one-time intro, a one-time follow-up when ch3langdakaway is 2, or the regular menu. The menu's
/// options open four weapon side quests and later turn them in. Each step offers options whose
/// strings name the next method in this class, so renaming a method means changing those strings.
/// States written at the end of each chain decide which options Start offers next time, and Shop,
/// Junk and End leave the dialogue.
/// </summary>
public class dialogue_langdak
{
    public dialogue_langdak()
    {
    }

    /// <summary>
    /// Branches are tested in order: the intro when ch3_langdak_intro is 1, else the follow-up when
    /// ch3_langdak_duratalk is 1 and ch3langdakaway is 2, else the menu. Each one-time branch moves
    /// its helper state to 2 as soon as its first line is shown, not at the end of its chain, so
    /// Start does not pick it again while that state stays 2.
    /// </summary>
    public static void Start()
    {
        if(Script.quest.getQuestHelperState("ch3_langdak_intro")==1)
        {
            ScriptShadows.follow_actor("ch3_dur_langdak");
            ScriptShadows.dialogue_init(@"#100086", @"#803");
            ScriptShadows.dialogue_add_question(@"#111", "LangdakIntro_01");
            // If ch3langdakaway is already 2, the follow-up is marked done here, so a player who
            // sees the intro is not then given the follow-up. With any other value duratalk is
            // left alone, and the follow-up can still be chosen later once duratalk is 1 and
            // ch3langdakaway becomes 2.
            if(Script.quest.getQuestHelperState("ch3langdakaway")==2)
            {
                Script.quest.setQuestHelperState("ch3_langdak_duratalk", 2);
            }
            Script.quest.setQuestHelperState("ch3_langdak_intro", 2);
        }
        else if(Script.quest.getQuestHelperState("ch3_langdak_duratalk")==1&&Script.quest.getQuestHelperState("ch3langdakaway")==2)
        {
            ScriptShadows.follow_player();
            ScriptShadows.dialogue_init(@"#100049", @"#813");
            ScriptShadows.dialogue_add_question(@"#111", "LangdakIntroDuratyr_01");
            Script.quest.setQuestHelperState("ch3_langdak_duratalk", 2);
        }
        else
        {
            ScriptShadows.follow_actor("ch3_dur_langdak");
            // A roll of 1, 2 or 3 picks one of three greeting lines; only the greeting changes,
            // and the options below are built the same way for any roll.
            int rand = ScriptShadows.random(1, 3);
            if(rand==1)
            {
                ScriptShadows.dialogue_init(@"#100086", @"#800");
            }
            if(rand==2)
            {
                ScriptShadows.dialogue_init(@"#100086", @"#801");
            }
            if(rand==3)
            {
                ScriptShadows.dialogue_init(@"#100086", @"#802"); 
            }
            // Each quest option below needs its own ch3_langdak_* helper state to be 1. The chain
            // it starts sets that state to 2 on its last step, which removes the option from later
            // menus.
            if(Script.quest.getQuestHelperState("ch3_langdak_stock")==1)
            {
                ScriptShadows.dialogue_add_question(@"#817", "LangdakStock_01");
            }
            // This turn-in gate is repeated for each of the four weapons. The quest state must be
            // above 1, as set by the Stock, Corwenth or Sura chain, and then either the state is 3
            // or the player holds the matching special_weapons_* item. For example, state 2
            // without the item shows nothing, and picking up the item later shows the option;
            // state 3 shows it even if the item is gone.
            if(Script.quest.getQuestHelperState("ch3_langdak_taymuria")==1&&Script.quest.getQuestState("side_tayweapon_3_105")>1)
            {
                if(Script.quest.getQuestState("side_tayweapon_3_105")==3||ScriptShadows.has_item("special_weapons_tay"))
                {
                    ScriptShadows.dialogue_add_question(@"#818", "LangdakTaymuria_01");
                }
            }
            if(Script.quest.getQuestHelperState("ch3_langdak_outland")==1&&Script.quest.getQuestState("side_outweapon_3_106")>1)
            {
                if(Script.quest.getQuestState("side_outweapon_3_106")==3||ScriptShadows.has_item("special_weapons_out"))
                {
                    ScriptShadows.dialogue_add_question(@"#819", "LangdakOutland_01");
                }
            }
            // Uses the currentchapter helper state: chapters 4, 5 and 7 pass, while 3 and 6 do
            // not.
            if(Script.quest.getQuestHelperState("ch3_langdak_corwenth")==1&&Script.quest.getQuestHelperState("currentchapter")>3&&Script.quest.getQuestHelperState("currentchapter")!=6)
            {
                ScriptShadows.dialogue_add_question(@"#201035", "LangdakCorwenth_01");
            }
            if(Script.quest.getQuestHelperState("ch3_langdak_corwenth2")==1&&Script.quest.getQuestState("side_kyaweapon_3_107")>1)
            {
                if(Script.quest.getQuestState("side_kyaweapon_3_107")==3||ScriptShadows.has_item("special_weapons_kya"))
                {
                    ScriptShadows.dialogue_add_question(@"#821", "LangdakCorwenth2_01");
                }
            }
            // Needs currentchapter 5 or higher; unlike the Corwenth option, chapter 6 is not
            // excluded.
            if(Script.quest.getQuestHelperState("ch3_langdak_sura")==1&&Script.quest.getQuestHelperState("currentchapter")>4)
            {
                ScriptShadows.dialogue_add_question(@"#822", "LangdakSura_01");
            }
            if(Script.quest.getQuestHelperState("ch3_langdak_sura2")==1&&Script.quest.getQuestState("side_suraweapon_3_108")>1)
            {
                if(Script.quest.getQuestState("side_suraweapon_3_108")==3||ScriptShadows.has_item("special_weapons_sura"))
                {
                    ScriptShadows.dialogue_add_question(@"#823", "LangdakSura2_01");
                }
            }
            // Shop and the farewell are added on every pass through the menu branch; Junk is added
            // between them only when there is something to sell.
            ScriptShadows.dialogue_add_question(@"#3916", "Shop");
            // HasJunkItems is only called when Game.player tests true. The option uses the
            // numeric-id form of addDialogueQuestion with a suffix built from localized text 2129
            // and the sell value at the langdak shop at the moment the menu is built. A value of
            // 250 gives the suffix " (<text>: 250)".
            if (Game.player && Game.player.HasJunkItems())
                Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("langdak").ToString()));
            ScriptShadows.dialogue_add_question(@"#824", "LangdakFarewell_01");
        } 
        
    }
    public static void LangdakIntro_01()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#804");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakIntro_02");
    }
    public static void LangdakIntro_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#805");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakIntro_03");
    }
    public static void LangdakIntro_03()
    {
        ScriptShadows.follow_player();
        // The third intro line uses the same pair of helper states as the third random farewell:
        // ch3langdakaway 2 together with ch3langdakback 1 picks one text, and any other
        // combination picks the other.
        if(Script.quest.getQuestHelperState("ch3langdakaway")==2&&Script.quest.getQuestHelperState("ch3langdakback")==1)
        {
            ScriptShadows.dialogue_init(@"#100049", @"#806");
        }
        else
        {
            ScriptShadows.dialogue_init(@"#100049", @"#812");
        }
        ScriptShadows.dialogue_add_question(@"#111", "LangdakIntro_04");
    }
    public static void LangdakIntro_04()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#807");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakIntro_05");
    }
    public static void LangdakIntro_05()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#808");
        // The intro chain ends by calling Start again. ch3_langdak_intro is already 2 at that
        // point, so this call goes to the menu or, if its conditions hold, the follow-up, and the
        // intro does not repeat.
        ScriptShadows.dialogue_add_question(@"#111", "Start");
    }
    public static void LangdakIntroDuratyr_01()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#814");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakIntroDuratyr_02");
    }
    public static void LangdakIntroDuratyr_02()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#815");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakIntroDuratyr_03");
    }
    public static void LangdakIntroDuratyr_03()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#816");
        // duratalk is 2 by now, so Start does not pick the follow-up again.
        ScriptShadows.dialogue_add_question(@"#111", "Start");
    }
    
    public static void LangdakFarewell_01()
    {
        ScriptShadows.follow_player();
        // Uses the same three-way roll as the greeting in Start, here to choose the player's
        // parting line.
        int rand = ScriptShadows.random(1, 3);
        if(rand==1)
        {
            ScriptShadows.dialogue_init(@"#100049", @"#825");
        }
        if(rand==2)
        {
            ScriptShadows.dialogue_init(@"#100049", @"#826");
        }
        if(rand==3)
        {
           ScriptShadows.dialogue_init(@"#100049", @"#827");
        }
        ScriptShadows.dialogue_add_question(@"#111", "LangdakFarewell_02");
    }
    public static void LangdakFarewell_02()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        // A fixed closing line replaces the random one only when all four side_*weapon quests are
        // at 4, the value each turn-in method passes to setQuestFinished. Otherwise the roll
        // decides.
        if(Script.quest.getQuestState("side_tayweapon_3_105")==4&&Script.quest.getQuestState("side_outweapon_3_106")==4&&Script.quest.getQuestState("side_kyaweapon_3_107")==4&&Script.quest.getQuestState("side_suraweapon_3_108")==4)
        {
            ScriptShadows.dialogue_init(@"#100086", @"#828");
        }
        else
        {
            int rand = ScriptShadows.random(1, 3);
            if(rand==1)
            {
                ScriptShadows.dialogue_init(@"#100086", @"#829");
            }
            if(rand==2)
            {
                ScriptShadows.dialogue_init(@"#100086", @"#830");
            }
            if(rand==3)
            {
                // The third roll has two variants, chosen by the same ch3langdakaway and
                // ch3langdakback test as LangdakIntro_03.
                if(Script.quest.getQuestHelperState("ch3langdakaway")==2&&Script.quest.getQuestHelperState("ch3langdakback")==1)
                {
                    ScriptShadows.dialogue_init(@"#100086", @"#831");
                }
                else
                {
                    ScriptShadows.dialogue_init(@"#100086", @"#832");
                }
            }
        }
        ScriptShadows.dialogue_add_question(@"#111", "End");
    }
    public static void LangdakStock_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#833");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_02");
    }
    public static void LangdakStock_02()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#834");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_03");
    }
    public static void LangdakStock_03()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#835");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_04");
    }
    public static void LangdakStock_04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#836");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_05");
    }
    public static void LangdakStock_05()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#837");
        // This is the only branching step in the stock chain. Both answers rejoin at
        // LangdakStock_06, and only the first path raises charity, in LangdakStock_05A04.
        ScriptShadows.dialogue_add_question(@"#838", "LangdakStock_05A01");
        ScriptShadows.dialogue_add_question(@"#839", "LangdakStock_05B01");
    }
    public static void LangdakStock_05A01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#840");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_05A02");
    }
    public static void LangdakStock_05A02() 
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#841");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_05A03");
    }
    public static void LangdakStock_05A03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#842");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_05A04");
    }
    public static void LangdakStock_05A04()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#843");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_06");
        // Charity is raised when this line is shown, once for each pass through the first answer's
        // path.
        Script.karma.increaseCharity();
    }
    public static void LangdakStock_05B01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#844");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_05B02");
    }
    public static void LangdakStock_05B02()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#845");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_06");
    }
    public static void LangdakStock_06()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#846");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_07");
    }
    public static void LangdakStock_07()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#847");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_08");
    }
    public static void LangdakStock_08()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#848");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_09");
    }
    public static void LangdakStock_09()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#849");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_10");
    }
    public static void LangdakStock_10()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#850");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakStock_11");
    }
    public static void LangdakStock_11()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#851");
        ScriptShadows.dialogue_add_question(@"#111", "Start");
        // Setting ch3_langdak_stock to 2 removes the stock option from the menu. The two weapon
        // quests opened here start at 3 if the player already holds the weapon and at 2 otherwise.
        // Start treats 3 as ready to turn in even if the item is later lost, while 2 waits until
        // has_item is true.
        Script.quest.setQuestHelperState("ch3_langdak_stock", 2);
        if(ScriptShadows.has_item("special_weapons_tay"))
        {
            Script.quest.setQuestState("side_tayweapon_3_105", 3);
        }
        else
        {
            Script.quest.setQuestState("side_tayweapon_3_105", 2);
        }
        if(ScriptShadows.has_item("special_weapons_out"))
        {
            Script.quest.setQuestState("side_outweapon_3_106", 3);
        }
        else
        {
              Script.quest.setQuestState("side_outweapon_3_106", 2);
        }
    }
    public static void LangdakTaymuria_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#852");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakTaymuria_02");
    }
    public static void LangdakTaymuria_02()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#853");
        ScriptShadows.dialogue_add_question(@"#111", "Start");
        // The turn-in runs in this order: mark the option used, finish the quest at 4, pay the
        // reward, then take the weapon. The reward is paid even without the item, because a quest
        // at state 3 can reach this step without it; remove_item runs only when has_item is true.
        Script.quest.setQuestHelperState("ch3_langdak_taymuria", 2);
        Script.quest.setQuestFinished("side_tayweapon_3_105", 4);
        // Rewards differ by weapon: 20000 exp and 3000 gold for tay, 10000 and 1500 for out,
        // 100000 and 10000 for kya, and 500000 and 20000 for sura.
        ScriptShadows.add_exp(20000);
        ScriptShadows.add_gold(3000);
        if(ScriptShadows.has_item("special_weapons_tay"))
        {
            ScriptShadows.remove_item("special_weapons_tay", 1);
        }
    }
    public static void LangdakOutland_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#854");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakOutland_02");
    }
    public static void LangdakOutland_02()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#855");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakOutland_03");
    }
    public static void LangdakOutland_03()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#856");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakOutland_04");
    }
    public static void LangdakOutland_04()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#857");
        ScriptShadows.dialogue_add_question(@"#111", "Start");        
        Script.quest.setQuestHelperState("ch3_langdak_outland", 2);
        // Follows the same turn-in order as LangdakTaymuria_02, for the out weapon and its smaller
        // reward.
        Script.quest.setQuestFinished("side_outweapon_3_106", 4);
        ScriptShadows.add_exp(10000);
        ScriptShadows.add_gold(1500);
        if(ScriptShadows.has_item("special_weapons_out"))
        {
            ScriptShadows.remove_item("special_weapons_out", 1);
        }
    }
    public static void LangdakCorwenth_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#858");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakCorwenth_02");
    }
    public static void LangdakCorwenth_02()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#859");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakCorwenth_03");
    }
    public static void LangdakCorwenth_03()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#860");
        ScriptShadows.dialogue_add_question(@"#111", "Start");        
        // Opens the kya weapon quest by the rule LangdakStock_11 uses: 3 with special_weapons_kya
        // in hand, 2 without. This chain only sets ch3_langdak_corwenth; the separate
        // ch3_langdak_corwenth2 helper state gates the turn-in option in Start.
        Script.quest.setQuestHelperState("ch3_langdak_corwenth", 2);
        if(ScriptShadows.has_item("special_weapons_kya"))
        {
            Script.quest.setQuestState("side_kyaweapon_3_107", 3);
        }
        else
        {
            Script.quest.setQuestState("side_kyaweapon_3_107", 2);
        }
    }
    public static void LangdakCorwenth2_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#861");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakCorwenth2_02");
    }
    public static void LangdakCorwenth2_02()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#862");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakCorwenth2_03");
    }
    public static void LangdakCorwenth2_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#863");
        ScriptShadows.dialogue_add_question(@"#111", "Start");        
        // Follows the LangdakTaymuria_02 turn-in order for the kya weapon. The last line here
        // belongs to the player, and its option returns to Start.
        Script.quest.setQuestHelperState("ch3_langdak_corwenth2", 2);
        Script.quest.setQuestFinished("side_kyaweapon_3_107", 4);
        ScriptShadows.add_exp(100000);
        ScriptShadows.add_gold(10000);
        if (ScriptShadows.has_item("special_weapons_kya"))
        {
            ScriptShadows.remove_item("special_weapons_kya", 1);
        }
    }
    public static void LangdakSura_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#864");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakSura_02");
    }
    public static void LangdakSura_02()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#865");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakSura_03");
    }
    public static void LangdakSura_03()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#866");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakSura_04");
    }
    public static void LangdakSura_04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#867");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakSura_05");
    }
    public static void LangdakSura_05()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#868");
        ScriptShadows.dialogue_add_question(@"#111", "Start");        
        // Opens the sura weapon quest by the same 3-or-2 rule, keyed on special_weapons_sura. Its
        // turn-in option in Start also needs ch3_langdak_sura2 to be 1.
        Script.quest.setQuestHelperState("ch3_langdak_sura", 2);
        if(ScriptShadows.has_item("special_weapons_sura"))
        {
            Script.quest.setQuestState("side_suraweapon_3_108", 3);
        }
        else
        {
            Script.quest.setQuestState("side_suraweapon_3_108", 2);
        }
    }
    public static void LangdakSura2_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#869");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakSura2_02");
    }
    public static void LangdakSura2_02()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#870");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakSura2_03");
    }
    public static void LangdakSura2_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init(@"#100049", @"#871");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakSura2_04");
    }
    public static void LangdakSura2_04()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#872");
        ScriptShadows.dialogue_add_question(@"#111", "LangdakSura2_05");
    }
    public static void LangdakSura2_05()
    {
        ScriptShadows.follow_actor("ch3_dur_langdak");
        ScriptShadows.dialogue_init(@"#100086", @"#873");
        ScriptShadows.dialogue_add_question(@"#111", "Start");        
        // This is the largest turn-in. Once the other three weapon quests are also at 4, it
        // unlocks the fixed closing line in LangdakFarewell_02.
        Script.quest.setQuestHelperState("ch3_langdak_sura2", 2);
        Script.quest.setQuestFinished("side_suraweapon_3_108", 4);
        ScriptShadows.add_exp(500000);
        ScriptShadows.add_gold(20000);
         if (ScriptShadows.has_item("special_weapons_sura"))
         {
            ScriptShadows.remove_item("special_weapons_sura", 1);
        }   
    }
    /// <summary>
    /// Closes the conversation, then opens the merchant shop for the langdak stock, tied to actor
    /// ch3_dur_langdak.
    /// </summary>
    public static void Shop()
    {
        Script.dialogue.endDialogue(true);
        Script.shop.startShop(Item.ShopTypeMask.merchant, "langdak", "ch3_dur_langdak");        
    }
    /// <summary>
    /// Sells through the shop system under the same langdak key used for the value shown in the
    /// menu suffix, then closes the dialogue.
    /// </summary>
    public static void Junk()
    {
        Script.shop.sellJunkItems("langdak");
        Script.dialogue.endDialogue(true);
    }
    public static void End()
    {
        Script.dialogue.endDialogue(true);        
    }
}
