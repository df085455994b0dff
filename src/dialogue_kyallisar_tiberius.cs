using UnityEngine;
using System.Collections;

/// <summary>
/// Every method is a static dialogue node. A node shows one line and queues replies whose string
/// names the next node to call, with "Start" returning to the topic hub and "End" closing the talk.
/// </summary>
public class dialogue_kyallisar_tiberius
{
    // =======================================================================================
    public static void Start()
    {
        Script.actor.actorLookatPlayer("ch4_tiberius");
        Script.actor.playerLookatActor("ch4_tiberius");
        // Helper state 1 marks the first meeting. Start sets it to 2 below, so the intro chain and
        // the nobles increment run only once.
        if (Script.quest.getQuestHelperState("dialogue_tiberius_intro") == 1) {
            ScriptShadows.follow_actor("ch4_tiberius");
            if (ScriptShadows.is_player("archer")) {
                ScriptShadows.dialogue_init("#100048", "#11200"); //Tiberius: Welcome.
                if (Script.quest.getQuestState("main4_7") == 2) {
                    // The player is moved to the fight start point as soon as the fight becomes
                    // available. TiberiusFightStartCo expects the player there.
                    Script.actor.movePlayerTo("tiberius_fight_player_point", null, true, true);
                    ScriptShadows.dialogue_add_question("#111", "StartFight820_01");  //(Leave)
                } else {
                    ScriptShadows.dialogue_add_question("#111", "IntroJasker01");  //(Leave)
                }
            } else {
                ScriptShadows.dialogue_init("#100048", "#11214"); //Tiberius: Welcome.
                if (Script.quest.getQuestState("main4_7") == 2) {
                    // Same placement for the non-archer hero before the only offered reply leads
                    // into the fight.
                    Script.actor.movePlayerTo("tiberius_fight_player_point", null, true, true);
                    ScriptShadows.dialogue_add_question("#111", "StartFight820_01");  //(Leave)
                } else {
                    ScriptShadows.dialogue_add_question("#111", "IntroCarissa01");  //(Leave)
                }
            }
            // The state is set while the intro questions are already queued. Going back to Start
            // from the intro ends therefore lands in the repeat-visit branch.
            Script.quest.setQuestHelperState("dialogue_tiberius_intro", 2);
            // Each first meeting adds one to the shared nobles counter. A counter that was never
            // set is read and incremented here, with no separate starting value.
            int nobles = Script.quest.getQuestHelperState("nobles");
            Script.quest.setQuestHelperState("nobles", nobles + 1);
        } else {
            ScriptShadows.follow_actor("ch4_tiberius");
            //
            // EN:
            // Not first time - 
            // #11219 What can ahve happend now (IntroJasker01)
            // #11220 You're back. (IntroJasker01)
            // #11221 I see you're doing well. (IntroJasker01)
            // #11222 What's happening? (IntroJasker01)
            // #11223 What news do you bring?  (IntroJasker01)
            //
            int talk = UnityEngine.Random.Range(1,6);
            if (talk == 1) {
                ScriptShadows.dialogue_init("#100048", "#11219"); //Tiberius: What can ahve happend now
            } else {
                if (talk == 2) {
                    ScriptShadows.dialogue_init("#100048", "#11220"); //Tiberius: You're back.
                } else {
                    if (talk == 3) {
                        ScriptShadows.dialogue_init("#100048", "#11221"); //Tiberius: I see you're doing well.
                    } else {
                        if (talk == 4) {
                            ScriptShadows.dialogue_init("#100048", "#11222"); //Tiberius: What's happening?
                        } else {
                            if (talk == 5) {
                                ScriptShadows.dialogue_init("#100048", "#11223"); //Tiberius: What news do you bring? 
                            }
                        }
                    }
                }
            }
            
            if (Script.quest.getQuestState("main4_7") == 2) {
                // On return visits with main4_7 at 2, only the fight reply is offered. All topic
                // questions and the exit are skipped.
                Script.actor.movePlayerTo("tiberius_fight_player_point", null, true, true);
                ScriptShadows.dialogue_add_question("#111", "StartFight820_01");  //(Leave)
            } else {
                // The Malfagon topic is only for the non-archer hero, only before the fight
                // (main4_7 == 1), and only after the ch3 Kiri home flag is set.
                if (Script.quest.getQuestHelperState("dial_tiberius_malfagon") == 1 && Script.quest.getQuestHelperState("ch3kirihome") == 1 && !ScriptShadows.is_player("archer") && Script.quest.getQuestState("main4_7") == 1) {
                    ScriptShadows.dialogue_add_question("#11224", "TibMalfagon89_01");   //What can tell me about Malfagon? (TibMalfagon89_01) 
                }
                if (Script.quest.getQuestHelperState("dial_tiberius_kiri") == 1 && Script.quest.getQuestState("main4_8") == 1 && Script.quest.getQuestState("main4_7") == 1) {
                    // An archer sees the Kiri topic right away. Other heroes need ch4kidnap == 2,
                    // which the Malfagon topic sets.
                    if (ScriptShadows.is_player("archer") || Script.quest.getQuestHelperState("ch4kidnap") == 2) {
                        ScriptShadows.dialogue_add_question("#11225", "TibKiri810_01");   //Time for Kiri (TibKiri810_01)   - Jasker
                    }
                }
                if (Script.quest.getQuestHelperState("dial_tiberius_seal") == 1 && Script.quest.getQuestHelperState("ch4warlordseal") == 2) {
                    ScriptShadows.dialogue_add_question("#11226", "TibSeal811_01");   //About the seal (TibSeal811_01)
                }
                if (Script.quest.getQuestHelperState("dial_tiberius_seal") == 2 && Script.quest.getQuestState("main4_8") == 1) {
                    ScriptShadows.dialogue_add_question("#11227", "TibSealTake812_01");   //Why did you take the seal? (TibSealTake812_01)
                }
                // The hand-over topic also requires the seal item to be in the inventory, because
                // TibSealGive813_02 removes one.
                if (Script.quest.getQuestHelperState("dial_tiberius_sealgive") == 1 && ScriptShadows.has_item("special_warlordseal")) {
                    ScriptShadows.dialogue_add_question("#11228", "TibSealGive813_01");   //There is the seal (TibSealGive813_01)
                }
                if (Script.quest.getQuestHelperState("dial_tiberius_mausoleum") == 1 && Script.quest.getQuestState("main4_8") == 2) {
                    ScriptShadows.dialogue_add_question("#11229", "TibMausoleum830_01");   //Jasker wants draconite (TibMausoleum830_01)
                }
                if (Script.quest.getQuestHelperState("dial_tiberius_cyrene") == 1 && Script.quest.getQuestHelperState("ch4cyrene") == 2 && !ScriptShadows.is_player("archer")) {
                    ScriptShadows.dialogue_add_question("#11230", "TibCyrene814_01");   //What about Cyrene - see if it's okay (TibCyrene814_01)
                }
                if (Script.quest.getQuestHelperState("dial_tiberius_zoftig") == 1 && Script.quest.getQuestHelperState("ch4zoftigclosed") == 2) {
                    ScriptShadows.dialogue_add_question("#11231", "TibZoftig815_01");   //The portal is damaged (TibZoftig815_01)
                }
                if (Script.quest.getQuestHelperState("dial_tiberius_fallen") == 1 && Script.quest.getQuestHelperState("ch4blockedpass") == 2) {
                    ScriptShadows.dialogue_add_question("#11232", "TibFallen816_01");   //The warlord blocked exit (TibFallen816_01)
                }
                // The griffin and fury topics stay open only until the shaman talk sets
                // ch4tiberiusshaman to 2.
                if (Script.quest.getQuestHelperState("dial_tiberius_griffins") == 1 && Script.quest.getQuestHelperState("ch4griffin") == 2 && Script.quest.getQuestHelperState("ch4tiberiusshaman") == 1) {
                    ScriptShadows.dialogue_add_question("#11233", "TibGriffins817_01");   //Griffins  (TibGriffins817_01)
                }
                if (Script.quest.getQuestHelperState("dial_tiberius_furies") == 1 && Script.quest.getQuestHelperState("ch4stormfury") == 2 && Script.quest.getQuestHelperState("ch4tiberiusshaman") == 1) {
                    ScriptShadows.dialogue_add_question("#11234", "TibFuries818_01");   //Furies  (TibFuries818_01)
                }
                // The shaman topic needs the block, the pass and the shaman-killed flags all at 2.
                // It cannot appear before both the Fallen talk and one of the griffin or fury
                // talks.
                if (Script.quest.getQuestHelperState("dial_tiberius_shaman") == 1 && Script.quest.getQuestHelperState("ch4tiberiusblock") == 2 && Script.quest.getQuestHelperState("ch4tiberiuspass") == 2 && Script.quest.getQuestHelperState("ch4shamankilled") == 2) {
                    ScriptShadows.dialogue_add_question("#11235", "TibShaman819_01");   //Good - the mystery is solved (TibShaman819_01)
                }
                // The exit reply is always added in the hub branch, so the player can leave even
                // when no topic conditions hold.
                ScriptShadows.dialogue_add_question("#11236", "TibExit_01");   //See you later. 
            }
        }
    }
    
    //============================================================================
    //
    // FIRST TIME IN CYRENE:
    //

    public static void IntroJasker01()
    {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11201"); //Tiberius: Welcome in the name of Kyallisar, stranger or friend.
        ScriptShadows.dialogue_add_question("#111", "IntroJasker02");
    }
    
    public static void IntroJasker02()
    {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11202"); //Tiberius: There is no need to be afraid. We are the very last outposts of Sagach.
        ScriptShadows.dialogue_add_question("#11203", "IntroJaskerChA01");  //You can talk. Now we just need to rest. We've been through a lot. (IntroJaskerChA01) - Jasker
        ScriptShadows.dialogue_add_question("#11204", "IntroJaskerChB01");  //You can talk. Now we just need to rest. We've been through a lot. (IntroJaskerChB01)
        // The third intro reply is offered only once Kiri has been freed in the earlier chapter
        // (ch2kirifreed == 2).
        if (Script.quest.getQuestHelperState("ch2kirifreed") == 2) {
            ScriptShadows.dialogue_add_question("#11205", "IntroJaskerChC01");
        }
    }
    
    public static void IntroJaskerChA01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#11206"); //Jasker: You can talk. Now we just need to rest. We've been through a lot.
        ScriptShadows.dialogue_add_question("#111", "IntroJasker04");
    }
    
    public static void IntroJaskerChB01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#11207"); //Jasker: You can talk. Now we just need to rest. We've been through a lot.
        ScriptShadows.dialogue_add_question("#111", "IntroJasker04");
    }
    
    public static void IntroJaskerChC01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#11208"); //Jasker: Did I really find them?? - my men??? I never thought I would see them again...  of course, I was the one who set them free...
        ScriptShadows.dialogue_add_question("#111", "IntroJaskerChC02");
    }
    
    public static void IntroJaskerChC02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11209"); //Tiberius: Thanks to you they live, my friend. If you would not liberate Kiri they would not have survived much longer anyway.
        ScriptShadows.dialogue_add_question("#111", "IntroJaskerChC03");
    }
    public static void IntroJaskerChC03() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11210"); //Tiberius: I must go, friends. People in saddest need are waiting for me - Draminid was right, once more.
        // Returning to Start is safe from a loop. dialogue_tiberius_intro was already set to 2 in
        // Start before this branch was reached, so the repeat-visit hub is shown.
        ScriptShadows.dialogue_add_question("#111", "Start");
        // TibKiri810_02 reads this flag to choose the line that credits the player directly. It is
        // set only on the Kiri branch of the Jasker intro.
        Script.quest.setQuestHelperState("ch4jaskertiberius", 2);
    }

    public static void IntroJasker04()
    {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11211"); //Tiberius: Can you head back? The balley is waiting for you. I must go and now.
        ScriptShadows.dialogue_add_question("#111", "IntroJasker05");
    }

    public static void IntroJasker05()
    {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11212"); //Tiberius: People in saddest need are waiting for me - Draminid was right, once more.
        ScriptShadows.dialogue_add_question("#111", "IntroJasker06");
    }

    public static void IntroJasker06()
    {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11213"); //Tiberius: The city is devastated by the recent earthquake and there is still more work to be done.
        ScriptShadows.dialogue_add_question("#111", "Start");
    }

    public static void IntroCarissa01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#11215"); //Carissa: You can talk. Now we just need to rest. We've been through a lot.
        ScriptShadows.dialogue_add_question("#111", "IntroCarissa02");
    }

    public static void IntroCarissa02()
    {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11216"); //Tiberius: There is no need to be afraid. We are the very last outposts of Sagach. There is still more work to be done. The balley is of need. I must go and now. People all around is waiting for my help.
        ScriptShadows.dialogue_add_question("#111", "Start");
    }

    public static void TibExit_01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11217");  //Jasker: Bye!
            ScriptShadows.dialogue_add_question("#111", "End");
        } else {
            ScriptShadows.dialogue_init("#100043", "#11218");  //Carissa: Miss you!
            ScriptShadows.dialogue_add_question("#111", "End");
        }
    }

    //==============================================================================
    //
    // QUESTS
    //
    
    //
    // LOYAL DARIUS
    //
    //Quest 1
    public static void TibMalfagon89_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#11237"); //Carissa: Could you tell me more about Malfagon?
        ScriptShadows.dialogue_add_question("#111", "TibMalfagon89_02");
    }
    
    public static void TibMalfagon89_02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11238"); //Tiberius: Not much. Heard the Warlord of Bastopol is in charge to keep an eye on him.
        ScriptShadows.dialogue_add_question("#111", "TibMalfagon89_03");
    }
        
    public static void TibMalfagon89_03() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11239"); //Tiberius: I wouldn't trust that goblin louse. Treat him extraordinary well, offer him everything, unlock his cell and leave the keys, but he will know you wouldn't leave them out openly.
        ScriptShadows.dialogue_add_question("#111", "TibMalfagon89_04");
    }
    
    public static void TibMalfagon89_04() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11240"); //Tiberius: That goblin knows my father's key is not among them, thus he must have another copy - look for it.
        ScriptShadows.dialogue_add_question("#111", "TibMalfagon89_05");
    }
    
    public static void TibMalfagon89_05() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11241"); //Tiberius: Bring me the key to the box and I will free him.
        ScriptShadows.dialogue_add_question("#111", "Start");
        // Value 2 hides the Malfagon topic, which needs dial_tiberius_malfagon == 1.
        Script.quest.setQuestHelperState("dial_tiberius_malfagon", 2);
        // ch4kidnap == 2 is what lets a non-archer hero see the Kiri topic in Start. For Carissa,
        // the Malfagon talk therefore has to come first.
        Script.quest.setQuestHelperState("ch4kidnap", 2);
    }

    //Quest 2
    public static void TibKiri810_01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11242");  //Jasker: Kiri included in the treaty...
        } else {
            ScriptShadows.dialogue_init("#100043", "#11243");  //Carissa: Kiri included in the treaty...
        }
        ScriptShadows.dialogue_add_question("#111", "TibKiri810_02");
    }
    
    public static void TibKiri810_02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        // The line spoken depends on whether the Kiri branch of the Jasker intro set
        // ch4jaskertiberius to 2.
        if (Script.quest.getQuestHelperState("ch4jaskertiberius") == 2) {
            ScriptShadows.dialogue_init("#100048", "#11244"); //Tiberius: Yes, that only because of you - the Warlord was concerned about his reputation and did the right thing for the wrong reason.
        } else {
            ScriptShadows.dialogue_init("#100048", "#11245"); //Tiberius: Yes, that only because of Jasker - the Warlord was concerned about his reputation and did the right thing for the wrong reason.
        }
        ScriptShadows.dialogue_add_question("#111", "TibKiri810_03");
    }
    
    public static void TibKiri810_03() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11246"); //Tiberius: Yet, I would soon regret it and he knows it too - truly, we have a common enemy in Thorek, believe me.
        ScriptShadows.dialogue_add_question("#111", "TibKiri810_04");
    }
    
    public static void TibKiri810_04() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11247"); //Tiberius: If not for Fallen he would not give Kiri to us - friends I wouldn't leave them to this fate even though I was asked to.
        ScriptShadows.dialogue_add_question("#111", "TibKiri810_05");
    }
    
    public static void TibKiri810_05() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11248");  //Jasker: So, Kyallisar did not find them worth?
        } else {
            ScriptShadows.dialogue_init("#100043", "#11249");  //Carissa: So, Kyallisar did not find them worth?
        }
        ScriptShadows.dialogue_add_question("#111", "TibKiri810_06");
    }
    
    public static void TibKiri810_06() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11250"); //Tiberius: No, not anymore. Outside lords of Sagach serve him, not Kyallisar.
        ScriptShadows.dialogue_add_question("#111", "TibKiri810_07");
    }
    
    public static void TibKiri810_07() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11251"); //Tiberius: He must retrieve my seal and give it back to me or he would obviously brake the contract.
        ScriptShadows.dialogue_add_question("#111", "TibKiri810_08");
    }
    
    public static void TibKiri810_08() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11252"); //Tiberius: Find my seal and bring it to me - I know you can do it, friend.
        ScriptShadows.dialogue_add_question("#111", "Start");
        // Value 2 hides the Kiri topic, which Start offers only while dial_tiberius_kiri == 1.
        Script.quest.setQuestHelperState("dial_tiberius_kiri", 2);
        // Setting ch4warlordseal to 2 makes the seal topic in Start available. That topic also
        // needs dial_tiberius_seal == 1.
        Script.quest.setQuestHelperState("ch4warlordseal", 2);
    }

    //Quest 3
    public static void TibSeal811_01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11253");  //Jasker: I found the seal.
        } else {
            ScriptShadows.dialogue_init("#100043", "#11254");  //Carissa: I found the seal.
        }
        ScriptShadows.dialogue_add_question("#111", "TibSeal811_02");
    }
    
    public static void TibSeal811_02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11255"); //Tiberius: Now we have solid evidence they planned to harm Kiri.
        ScriptShadows.dialogue_add_question("#111", "TibSeal811_03");
    }
    
    public static void TibSeal811_03() {
        ScriptShadows.follow_actor("ch4_tiberius");
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100048", "#11256");  //Tiberius: True, you caught Tholen and he spill everything. I admit he came out too late.
            ScriptShadows.dialogue_add_question("#111", "TibSeal811_03J02");
        } else {
            ScriptShadows.dialogue_init("#100048", "#11259");  //Tiberius: True, you caught Lydia and she spill everything. I admit she came out too late.
            ScriptShadows.dialogue_add_question("#111", "TibSeal811_03C02");
        }
    }
    
    public static void TibSeal811_03J02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11257"); //Tiberius: Yes. Interesting how he managed to get the warlord's seal (actually there is not interesting at all, lol).
        ScriptShadows.dialogue_add_question("#111", "TibSeal811_03J03");
    }
    
    public static void TibSeal811_03J03() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11258"); //Tiberius: With the warlord's seal Thorek could gather up the goblin legion himself.
        ScriptShadows.dialogue_add_question("#111", "TibSeal811_04");
    }
    
    public static void TibSeal811_03C02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11260"); //Tiberius: Yes. Interesting how she managed to get the warlord's seal (actually there is not interesting at all, lol).
        ScriptShadows.dialogue_add_question("#111", "TibSeal811_04");
    }
    
    public static void TibSeal811_04() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11261"); //Tiberius: With the warlord's seal Thorek could gather up the goblin legion himself.
        ScriptShadows.dialogue_add_question("#111", "TibSeal811_05");
    }
    
    public static void TibSeal811_05() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11262"); //Tiberius: We must take the seal away from him for good, or he would take Kiri one night. I will protect the seal from him.
        ScriptShadows.dialogue_add_question("#111", "Start");
        // After this, Start offers the seal-take topic instead of the seal topic, as long as
        // main4_8 is still 1. DariusSoul821_05 and _08 also use this value to pick their reply
        // set.
        Script.quest.setQuestHelperState("dial_tiberius_seal", 2);
    }
    
    //Quest 4
    public static void TibSealTake812_01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11263");  //Jasker: Why did you take the seal rather than talk?
        } else {
            ScriptShadows.dialogue_init("#100043", "#11264");  //Carissa: Why did you take the seal rather than talk?
        }
        ScriptShadows.dialogue_add_question("#111", "TibSealTake812_02");
    }
    
    public static void TibSealTake812_02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11265"); //Tiberius: Anyway, Kyallisar himself doesn't know how powerful is the seal. Now we have a seal worthy of the name.
        ScriptShadows.dialogue_add_question("#111", "TibQuestSeal829_01");
        // Value 3 hides the seal-take topic in Start, which needs dial_tiberius_seal == 2. It also
        // hides the seal topic, which needs == 1.
        Script.quest.setQuestHelperState("dial_tiberius_seal", 3);
    }
    
    //Quest 5
    public static void TibSealGive813_01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11266");  //Jasker: I got the seal. What now? Nothing to k
        } else {
            ScriptShadows.dialogue_init("#100043", "#11267");  //Carissa: I got the seal. What now? Nothing to k
        }
        ScriptShadows.dialogue_add_question("#111", "TibSealGive813_02");
    }
    
    public static void TibSealGive813_02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11268"); //Tiberius: Now I pass near by Cyrene portal without any trouble.
        ScriptShadows.dialogue_add_question("#111", "TibSealGive813_03");
        Script.quest.setQuestHelperState("ch4tiberiusseal", 2);
        // Finishing main4_8 makes the main4_8 == 1 and == 2 checks in Start fail. The Kiri,
        // seal-take and mausoleum topics disappear after the seal is handed over.
        Script.quest.setQuestFinished("main4_8", 12);
        // A one-time experience reward for handing over the seal. dial_tiberius_sealgive is set to
        // 2 in TibSealGive813_05, which stops this branch from being offered again.
        ScriptShadows.add_exp(150000UL);
        // Removes one seal. The topic leading here is offered only when
        // has_item("special_warlordseal") is true, so the player holds at least one at this point.
        ScriptShadows.remove_item("special_warlordseal", 1);
    }

    public static void TibSealGive813_03() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11269"); //Tiberius: Great. Thanks, my friend. This is not all though. We are pretty close to the finish line.
        ScriptShadows.dialogue_add_question("#111", "TibSealGive813_04");
        Script.quest.setQuestHelperState("ch4cyrenefortress", 2);
    }
    
    public static void TibSealGive813_04() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11270"); //Tiberius: I sense several draconites are around but they are unsafe for this body.
        ScriptShadows.dialogue_add_question("#111", "TibSealGive813_05");
    }
    
    public static void TibSealGive813_05() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11271"); //Tiberius: Here Jasker take this and give it to Falon. Falon will body swap with you for a while.
        ScriptShadows.dialogue_add_question("#21001", "EndFalon");
        // Moving sealgive to 2 stops Start from offering the hand-over topic a second time. This
        // holds even if another seal item is obtained later.
        Script.quest.setQuestHelperState("dial_tiberius_sealgive", 2);
        Script.quest.setQuestHelperState("ch4_falon_introavalaible", 2);
        
        //special_soul_falon
        ScriptShadows.add_item("special_soul_falon", string.Empty, null, false);
    }
    
    public static void EndFalon() {
        // Ends the dialogue directly instead of going through End. End would re-enable saving
        // before the fade and teleport have run.
        Script.dialogue.endDialogue(true);
        // Controls are turned off for the fade and teleport window, so the player cannot move
        // between the dialogue ending and the teleport.
        ScriptShadows.disable_controls();
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 1f, 1f, null, null);
        // Teleports 1.1 s after the fade starts, just after the 1f values passed to the fade. The
        // aim is for the jump to the player box to happen after the screen has gone black.
        Script.CallWithDelay(1.1f, FalonSoulEat);
    }
        
    public static void FalonSoulEat() {
        ScriptShadows.teleport_player("ch4_hm_playerbox");
        // Saving is turned back on only after the teleport, so a save cannot be made
        // mid-transition.
        ScriptShadows.enable_save();
    }
    
    //Quest 6
    public static void TibCyrene814_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#11272");  //Carissa: What youth claims??? Kyallisar is probably alone already.
        ScriptShadows.dialogue_add_question("#111", "TibCyrene814_02");
    }

    public static void TibCyrene814_02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11273"); //Tiberius: The new calamity? Only Falon would know but he is not fit to say much on this matter.
        ScriptShadows.dialogue_add_question("#111", "TibCyrene814_03");
    }
    
    public static void TibCyrene814_03() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#11274");  //Carissa: How come Falon things are wrong? He understands the issues too well.
        ScriptShadows.dialogue_add_question("#111", "TibCyrene814_04");
    }
    
    public static void TibCyrene814_04() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11275"); //Tiberius: He is friendly, somewhat soft mayhaps, but wrapped up in politics too much, true.
        ScriptShadows.dialogue_add_question("#111", "TibCyrene814_05");
    }
    
    public static void TibCyrene814_05() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11276"); //Tiberius: Kyallisar is each moment getting stronger and stronger - it will be up to us to gather forces and end this once for good. With all the draconites of Malfagon and Shadow Hand support he will lookt Carolus behind the bars eternally. We must find the way.
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("dial_tiberius_cyrene", 2);
    }
    
    //Quest 8
    public static void TibZoftig815_01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11277");  //Jasker: This is the entrance to the Zoftig mines though. Are you planning to go there?
        } else {
            ScriptShadows.dialogue_init("#100043", "#11278");  //Carissa: This is the entrance to the Zoftig mines though. Are you planning to go there?
        }
        ScriptShadows.dialogue_add_question("#111", "TibZoftig815_02");
    }

    public static void TibZoftig815_02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11279"); //Tiberius: We need to continue beyond and reach Kyallisar's camp.
        ScriptShadows.dialogue_add_question("#111", "TibZoftig815_03");
    }
    public static void TibZoftig815_03() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11280"); //Tiberius: See what happened to the portal and report back.
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("dial_tiberius_zoftig", 2);
    }

    //Quest 9
    public static void TibFallen816_01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11281");  //Jasker: Fallen set collapse in the tunnel.
        } else {
            ScriptShadows.dialogue_init("#100043", "#11282");  //Carissa: Fallen set collapse in the tunnel.
        }
        ScriptShadows.dialogue_add_question("#111", "TibFallen816_02");
    }

    public static void TibFallen816_02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11283"); //Tiberius: The other entrance will be likely guarded but with two of us we should make it through.
        ScriptShadows.dialogue_add_question("#111", "TibFallen816_03");
    }
    
    public static void TibFallen816_03() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11284"); //Tiberius: Travel to Ishkai Village and meet me there. Once I find him I will go back.
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("dial_tiberius_fallen", 2);
        // ch4tiberiusblock == 2 is one of the four conditions for the shaman topic in Start.
        Script.quest.setQuestHelperState("ch4tiberiusblock", 2);
    }
    
    //Quest 10
    public static void TibGriffins817_01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11285");  //Jasker: I defeated two griffins.
        } else {
            ScriptShadows.dialogue_init("#100043", "#11286");  //Carissa: I defeated two griffins.
        }
        ScriptShadows.dialogue_add_question("#111", "TibGriffins817_02");
    }
    
    public static void TibGriffins817_02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11287"); //Tiberius: Excellent! Kyallisar lost two of his powerful pets. I will find my shaman now and check our passes.
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("dial_tiberius_griffins", 2);
        // Both the griffin and fury topics set ch4tiberiuspass to 2. Either one is enough for that
        // part of the shaman topic condition in Start.
        Script.quest.setQuestHelperState("ch4tiberiuspass", 2);
    }
    
    //Quest 11
    public static void TibFuries818_01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11288");  //Jasker: I defeated two storm furies.
        } else {
            ScriptShadows.dialogue_init("#100043", "#11289");  //Carissa: I defeated two storm furies.
        }
        ScriptShadows.dialogue_add_question("#111", "TibFuries818_02");
    }
    
    public static void TibFuries818_02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11290"); //Tiberius: Excellent! Kyallisar lost two of his powerful pets. I will find my shaman now and check our passes.
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("dial_tiberius_furies", 2);
        // Same flag as in TibGriffins817_02. Finishing both topics leaves ch4tiberiuspass at 2.
        Script.quest.setQuestHelperState("ch4tiberiuspass", 2);
    }
    
    //Quest 12
    public static void TibShaman819_01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11291");  //Jasker: He's gone.
        } else {
            ScriptShadows.dialogue_init("#100043", "#11292");  //Carissa: He's gone.
        }
        ScriptShadows.dialogue_add_question("#111", "TibShaman819_02");
    }

    public static void TibShaman819_02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11293"); //Tiberius: Fine! He probably found some scraps extra to what Kyallisar gave him.
        ScriptShadows.dialogue_add_question("#111", "TibShaman819_03");
    }
    
    public static void TibShaman819_03() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11294"); //Tiberius: I can't have any doubts about my main Shaman. I will continue alone trough the mines.
        ScriptShadows.dialogue_add_question("#111", "TibShaman819_04");
    }
    
    public static void TibShaman819_04() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11295");  //Jasker: Weren't you more afraid about Kiri than being betrayed later?
        } else {
            ScriptShadows.dialogue_init("#100043", "#11296");  //Carissa: Weren't you more afraid about Kiri than being betrayed later?
        }
        ScriptShadows.dialogue_add_question("#111", "TibShaman819_05");
    }
    
    public static void TibShaman819_05() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11297"); //Tiberius: Thanks to the Nephilims they guard Kiri from even a serious earthquake - I would always go there in person, no compromise, but cutting corners occasionally shall not stay unpunished. Let's meet the mines and destroy Kyallisar now!
        ScriptShadows.dialogue_add_question("#111", "Start");
        Script.quest.setQuestHelperState("dial_tiberius_shaman", 2);
        // Once ch4tiberiusshaman is 2, the griffin and fury topics are hidden even if not yet
        // told. Both require ch4tiberiusshaman == 1.
        Script.quest.setQuestHelperState("ch4tiberiusshaman", 2);
    }
    
    //
    // KIRI FREED
    //
    public static void TibMausoleum830_01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11298");  //Jasker: We have unfinished job. Jasker and entheral crystal back in Kiri.
        } else {
            ScriptShadows.dialogue_init("#100043", "#11299");  //Carissa: We have unfinished job. Jasker and entheral crystal back in Kiri.
        }
        ScriptShadows.dialogue_add_question("#111", "TibMausoleum830_02");
    }
    
    public static void TibMausoleum830_02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11300"); //Tiberius: Draconite? This is a difficult search in dreadful environment and costs many resources. Wouldn't it be better to spare them for the fight against Kyallisar?
        ScriptShadows.dialogue_add_question("#111", "TibMausoleum830_03");
    }

    public static void TibMausoleum830_03() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11301"); //Tiberius: I suppose you have proofs. We can go any minute at your word. Once we are close enough to Mausoleum, you can teleport there in an instant.
        ScriptShadows.dialogue_add_question("#111", "Start");
        // Setting this flag to 2 also hides the mausoleum topic. Start requires
        // dial_tiberius_mausoleum == 1 for it.
        Script.quest.setQuestHelperState("dial_tiberius_mausoleum", 2);
        // State 3 takes main4_8 off the == 2 that shows the mausoleum topic, so it is not offered
        // again.
        Script.quest.setQuestState("main4_8", 3);
    }
    
    //============================================================================
    //
    // END OF ALL QUESTS
    //
    public static void End() {
        Script.dialogue.endDialogue(true);
        // Re-enables saving as the conversation closes.
        ScriptShadows.enable_save ();

    }
    
    //============================================================================
    //
    // BOSS FIGHT
    //
    public static void StartFight820_01() {
        ScriptShadows.follow_player();
        Script.actor.actorLookatPlayer("ch4_tiberius");
        Script.actor.playerLookatActor("ch4_tiberius");
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11302"); //Jasker: Tiberius, thank you so much. I would never be able to do this alone - so many evil goblins to fight...
        } else {
            ScriptShadows.dialogue_init("#100043", "#11303"); //Carissa: Tiberius, thank you so much. I would never be able to do this alone - so many evil goblins to fight...
        }
        ScriptShadows.dialogue_add_question("#111", "StartFight820_02");
    }
    
    public static void StartFight820_02() {
        Script.actor.actorLookatPlayer("ch4_tiberius");
        Script.actor.playerLookatActor("ch4_tiberius");
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11304"); //Tiberius: We both made it possible together. I learnt a lot from you, young one.
        ScriptShadows.dialogue_add_question("#111", "StartFight820_03");
    }
    
    public static void StartFight820_03() {
        Script.actor.actorLookatPlayer("ch4_tiberius");
        Script.actor.playerLookatActor("ch4_tiberius");
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11305"); //Tiberius: Are you sure you're ready to understand Kyallisar's soul? Many of my fellows who tried to understand him went insane.
        ScriptShadows.dialogue_add_question("#11306", "DariusSoul821_01"); //You suspected Kyallisar was after Draconite.
        ScriptShadows.dialogue_add_question("#11307", "Tiberius825_01"); //Yes, let's go. I'm ready.
    }

    public static void DariusSoul821_01() {
        ScriptShadows.follow_player();
        Script.actor.actorLookatPlayer("ch4_tiberius");
        Script.actor.playerLookatActor("ch4_tiberius");
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11308"); //Jasker: You suspected Kyallisar was after Draconite.
            ScriptShadows.dialogue_add_question("#111", "DariusSoul821_J02");
        } else {
            ScriptShadows.dialogue_init("#100043", "#11313"); //Carissa: You suspected Kyallisar was after Draconite.
            ScriptShadows.dialogue_add_question("#111", "DariusSoul821_C02");
        }
    }
    
    public static void DariusSoul821_J02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11309"); //Tiberius: Yes... my scouts reported certain interest Kyallisar showed lately.
        // main4_8 == 1 means the seal affair is still open. In that case the extra exchange about
        // the seal (J03, J04) is shown; otherwise the chain goes straight to J05.
        if (Script.quest.getQuestState("main4_8") == 1) {
            ScriptShadows.dialogue_add_question("#111", "DariusSoul821_J03");
        } else {
            ScriptShadows.dialogue_add_question("#111", "DariusSoul821_J05");
        }
    }
    
    public static void DariusSoul821_J03() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#11310"); //Jasker: How so?
        ScriptShadows.dialogue_add_question("#111", "DariusSoul821_J04");
    }
    
    public static void DariusSoul821_J04() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11311"); //Tiberius: He knew it was me who took the seal, so I do not want to reveal my presence, But I'm sure no one else would dare approach
        ScriptShadows.dialogue_add_question("#111", "DariusSoul821_J05");
    }
    
    public static void DariusSoul821_J05() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100022", "#11312"); //Jasker: So, not a cheap one.
        ScriptShadows.dialogue_add_question("#111", "DariusSoul821_02");
    }
    
    public static void DariusSoul821_C02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11314"); //Tiberius: Yes... my scouts reported certain interest Kyallisar showed lately.
        // Same rule as in DariusSoul821_J02, for the non-archer hero.
        if (Script.quest.getQuestState("main4_8") == 1) {
            ScriptShadows.dialogue_add_question("#111", "DariusSoul821_C03");
        } else {
            ScriptShadows.dialogue_add_question("#111", "DariusSoul821_C05");
        }
    }
    
    public static void DariusSoul821_C03() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#11315"); //Carissa: How so?
        ScriptShadows.dialogue_add_question("#111", "DariusSoul821_C04");
    }
    
    public static void DariusSoul821_C04() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11316"); //Tiberius: He knew it was me who took the seal, so I do not want to reveal my presence, But I'm sure no one else would dare approach
        ScriptShadows.dialogue_add_question("#111", "DariusSoul821_C05");
    }
    
    public static void DariusSoul821_C05() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#11317"); //Carissa: So, not a cheap one.
        ScriptShadows.dialogue_add_question("#111", "DariusSoul821_C06");
    }

    public static void DariusSoul821_C06() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11318"); //Tiberius: I was walking near by in the past and I saw something I would not wish on my worst enemy.
        ScriptShadows.dialogue_add_question("#111", "DariusSoul821_C07");
    }
    
    public static void DariusSoul821_C07() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#11319"); //Carissa: So, it was you!!
        ScriptShadows.dialogue_add_question("#111", "DariusSoul821_02");
    }

    public static void DariusSoul821_02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11320"); //Tiberius: Before we go further I reveal don't know what the Cyrene binding spell did to it.
        ScriptShadows.dialogue_add_question("#111", "DariusSoul821_03");
    }

    public static void DariusSoul821_03() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11321"); //Jasker: Are you sure you're ready to understand Kyallisar's soul? Many of your fellows who tried to understand him went insane.
        } else {
            ScriptShadows.dialogue_init("#100043", "#11322"); //Carissa: Are you sure you're ready to understand Kyallisar's soul? Many of your fellows who tried to understand him went insane.
        }
        ScriptShadows.dialogue_add_question("#111", "DariusSoul821_04");
    }
    
    public static void DariusSoul821_04() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11323"); //Tiberius: Maybe, but it is our only way to defeat Kyallisar.
        // Picks the short path (DariusSoul821_05) when the warlord seal flag is already set.
        // Otherwise it takes the longer explanation through DariusSoul821_06 to _08, which sets
        // that flag itself.
        if (Script.quest.getQuestHelperState("ch4warlordseal") == 2) {
            ScriptShadows.dialogue_add_question("#111", "DariusSoul821_05");
        } else {
            ScriptShadows.dialogue_add_question("#111", "DariusSoul821_06");
        }
    }
    
    public static void DariusSoul821_05() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11324"); //Tiberius: I might need the draconite seal you've taken for this.
        if (Script.quest.getQuestHelperState("dial_tiberius_seal") == 2) {
            ScriptShadows.dialogue_add_question("#11332", "Tiberius823_01"); //No, not now -> prepared to spill the soul (Tiberius823_01)
            ScriptShadows.dialogue_add_question("#11333", "Tiberius827_01"); //Here's the seal - can I keep it? (Tiberius827_01)
        } else {
            ScriptShadows.dialogue_add_question("#11330", "Tiberius822_01"); //Certainly not - the warlord is looking it everywhere (Tiberius822_01)
            ScriptShadows.dialogue_add_question("#11331", "Tiberius826_01"); //Yes, here's the seal he play (Tiberius826_01)
        }
        // The fight reply is always offered next to the two seal replies, so the player can choose
        // the fight whatever the seal state.
        ScriptShadows.dialogue_add_question("#11334", "Tiberius825_01"); //Or, fine, only if the ritual goes wrong. (Tiberius825_01) - fight
    }
    
    public static void DariusSoul821_06() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11325"); //Tiberius: Then, this may be complicated.
        ScriptShadows.dialogue_add_question("#111", "DariusSoul821_07");
    }
    
    public static void DariusSoul821_07() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11326"); //Tiberius: I have another seal but I cannot risk mine and give it away.
        ScriptShadows.dialogue_add_question("#111", "DariusSoul821_08");
    }
    
    public static void DariusSoul821_08() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11327"); //Tiberius: Where is the draconite seal you've taken?
        // Forces ch4warlordseal to 2 on this path. The seal topic in Start, which needs
        // ch4warlordseal == 2, becomes reachable afterwards. Both paths into the seal choices
        // below also end with the same flag value.
        Script.quest.setQuestHelperState("ch4warlordseal", 2); // because this would not work otherwise
        // dial_tiberius_seal == 2 means the seal conversation in TibSeal811_05 already took place.
        // In that case the player is offered the 823 and 827 replies instead of the 822 and 826
        // ones.
        if (Script.quest.getQuestHelperState("dial_tiberius_seal") == 2) {
            ScriptShadows.dialogue_add_question("#11332", "Tiberius823_01"); //No, not now -> prepared to spill the soul (Tiberius823_01)
            ScriptShadows.dialogue_add_question("#11333", "Tiberius827_01"); //Here's the seal - can I keep it? (Tiberius827_01)
        } else {
            ScriptShadows.dialogue_add_question("#11330", "Tiberius822_01"); //Certainly not - the warlord is looking it everywhere (Tiberius822_01)
            ScriptShadows.dialogue_add_question("#11331", "Tiberius826_01"); //Yes, here's the seal he play (Tiberius826_01)
        }
        ScriptShadows.dialogue_add_question("#11334", "Tiberius825_01"); //Or, fine, only if the ritual goes wrong. (Tiberius825_01) - fight
    }


    public static void Tiberius822_01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11335"); //Jasker: No, not now.
        } else {
            ScriptShadows.dialogue_init("#100043", "#11336"); //Carissa: No, not now.
        }
        ScriptShadows.dialogue_add_question("#111", "Tiberius824_01");
    }
    
    public static void Tiberius823_01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11337"); //Jasker: No, not now.
        } else {
            ScriptShadows.dialogue_init("#100043", "#11338"); //Carissa: No, not now.
        }
        ScriptShadows.dialogue_add_question("#111", "Tiberius824_01");
    }
        
    public static void Tiberius824_01() {
        ScriptShadows.follow_actor("ch4_tiberius");
        // Sets ch4swaptotiberius instead of handing over the seal. The chain then continues into
        // the same possession explanation.
        ScriptShadows.dialogue_init("#100048", "#11339"); //Tiberius: The soul will swap with Kyallisar once I warn you. It will be to our advantage even though he will look for the real seal. We can say we made it possible together.
        ScriptShadows.dialogue_add_question("#111", "TibQuestSeal829_01");
        Script.quest.setQuestHelperState("ch4swaptotiberius", 2);
        //main4_7 - fail!!
        if (Script.quest.getQuestState("main4_7") > 1) {
            Script.quest.setQuestFailed("main4_7", 7);
        }
    }
    
    public static void Tiberius825_01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11328"); //Jasker: Fine. My blades will stay ready it it comes to worst.
        } else {
            ScriptShadows.dialogue_init("#100043", "#11329"); //Carissa: Fine. My blades will stay ready it it comes to worst.
        }
        ScriptShadows.dialogue_add_question("#111", "TiberiusFight");
    }

    public static void Tiberius826_01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11340"); //Jasker: Yes, here's the one the warlord got it.
        } else {
            ScriptShadows.dialogue_init("#100043", "#11342"); //Carissa: Yes, here's the one the warlord got it.
        }
        ScriptShadows.dialogue_add_question("#111", "Tiberius826_02");
    }

    public static void Tiberius826_02() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11341"); //Jasker: Fine. My blades will stay ready it it comes to worst.
        } else {
            ScriptShadows.dialogue_init("#100043", "#11343"); //Carissa: Fine. My blades will stay ready it it comes to worst.
        }
        ScriptShadows.dialogue_add_question("#111", "Tiberius828_01");
    }

    public static void Tiberius827_01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11344"); //Jasker: Yes, here's the one the warlord got it.
        } else {
            ScriptShadows.dialogue_init("#100043", "#11346"); //Carissa: Yes, here's the one the warlord got it.
        }
        ScriptShadows.dialogue_add_question("#111", "Tiberius827_02");
    }
    
    public static void Tiberius827_02() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#11345"); //Jasker: Fine. My blades will stay ready it it comes to worst.
        } else {
            ScriptShadows.dialogue_init("#100043", "#11347"); //Carissa: Fine. My blades will stay ready it it comes to worst.
        }
        ScriptShadows.dialogue_add_question("#111", "Tiberius828_01");
    }

    public static void Tiberius828_01() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11348"); //Tiberius: Thanks. I've been prepared to pay him enough just to release me but this way we may have a chance.
        
        // If main4_8 has already moved past 1, the possession explanation in TibQuestSeal829_* is
        // skipped. The flow returns to the topic hub instead.
        if (Script.quest.getQuestState("main4_8") > 1) {
            ScriptShadows.dialogue_add_question("#111", "Start");
        } else {
            ScriptShadows.dialogue_add_question("#111", "TibQuestSeal829_01");
        }
        // The gold reward and the greed increase are applied every time this node runs. They are
        // tied to the seal hand-over choices 826 and 827.
        ScriptShadows.add_gold(5000U); //- reward
        Script.karma.increaseGreed();

        //main4_7 - fail!!
        if (Script.quest.getQuestState("main4_7") > 1) {
            Script.quest.setQuestFailed("main4_7", 7);
        }
    }

    public static void TibQuestSeal829_01() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11349"); //Tiberius: Kyallisar knows me well but doesn't know how this spell works.
        ScriptShadows.dialogue_add_question("#111", "TibQuestSeal829_02");
    }

    public static void TibQuestSeal829_02() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11350"); //Tiberius: I believe I will regain my body after Kyallisar is eliminated. 
        ScriptShadows.dialogue_add_question("#111", "TibQuestSeal829_03");
    }

    public static void TibQuestSeal829_03() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11351"); //Tiberius: In some sense it will be comparable to the possession ritual.
        ScriptShadows.dialogue_add_question("#111", "TibQuestSeal829_04");
    }

    public static void TibQuestSeal829_04() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11352"); //Tiberius: The body I might lose would be replaced by another off the Essence Well.
        ScriptShadows.dialogue_add_question("#111", "TibQuestSeal829_05");
    }

    public static void TibQuestSeal829_05() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11353"); //Tiberius: But should I stay in the mind for longer time without it, I might stay there forever.
        ScriptShadows.dialogue_add_question("#111", "TibQuestSeal829_06");
    }

    public static void TibQuestSeal829_06() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11354"); //Tiberius: It is no permanent magical link, as it previously was and there is no great power to recover myself.
        ScriptShadows.dialogue_add_question("#111", "TibQuestSeal829_07");
    }
    
    public static void TibQuestSeal829_07() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11355"); //Tiberius: Still, after Kyallisar is dead I will have a chance to regain myself.
        ScriptShadows.dialogue_add_question("#111", "TibQuestSeal829_08");
    }
    
    public static void TibQuestSeal829_08() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11356"); //Tiberius: He is nothing without prepared people - everyone hates him around.
        ScriptShadows.dialogue_add_question("#111", "TibQuestSeal829_09");
    }
    
    public static void TibQuestSeal829_09() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11357");
        ScriptShadows.dialogue_add_question("#111", "TibQuestSeal829_10");
    }
    
    public static void TibQuestSeal829_10() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11358");
        ScriptShadows.dialogue_add_question("#111", "TibQuestSeal829_11");
    }
    
    public static void TibQuestSeal829_11() {
        ScriptShadows.follow_actor("ch4_tiberius");
        ScriptShadows.dialogue_init("#100048", "#11359"); //Tiberius: Strange has happend. Kyallisar is no longer possessing me.
        ScriptShadows.dialogue_add_question("#111", "Start");
        // Setting main4_8 to 2 unlocks the mausoleum topic in Start. That topic needs main4_8 == 2
        // together with dial_tiberius_mausoleum == 1.
        Script.quest.setQuestState("main4_8", 2);
        // Value 3 takes dial_tiberius_seal out of both the == 1 check (seal topic) and the == 2
        // check (seal-take topic) in Start.
        Script.quest.setQuestHelperState("dial_tiberius_seal", 3);
    }
    
    //============================================================================
    //
    // ABOUT FIGHT
    //
    public static void TiberiusFight() {
        // Closes the dialogue before the scripted sequence starts, so the camera moves and actor
        // moves are not shown under an open conversation window.
        Script.dialogue.endDialogue(true);
        // Set before the coroutine runs, so the key requirement is already recorded even if the
        // sequence is interrupted.
        Script.quest.setQuestHelperState("ch4_malfagonkey_req", 2);
        // The fight setup is a coroutine because it waits between steps. This class has no
        // MonoBehaviour of its own, so the coroutine is started through Game.DoCoroutine.
        Game.DoCoroutine(TiberiusFightStartCo());
    }

    /// <summary>
    /// Stages the boss fight in order. It moves the camera, clears bystanders, walks Tiberius and
    /// the guard into place, turns the guards hostile, seals the doors, starts the music, then
    /// saves and disables saving.
    /// </summary>
    public static IEnumerator TiberiusFightStartCo() {
        Script.camera.cameraTransition("tiberius_fight_cam_01", 0.5f, 4.5f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        // These obstacles are turned off so that Tiberius and the guard can walk through their
        // area to the move points. They are switched back on below, together with four more, once
        // everyone is in position.
        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_01", false);
        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_02", false);
        // Bystanders and the non-combat guard actors are disabled so that only the fighting guards
        // and Tiberius remain in the arena.
        Script.actor.enableActor(false, "malfagon_guard_npc_01");
        Script.actor.enableActor(false, "malfagon_guard_npc_02");
        Script.actor.enableActor(false, "malfagon_guard_npc_03");
        Script.actor.enableActor(false, "malfagon_guard_npc_04");
        Script.actor.enableActor(false, "malfagon_guard_npc_05");
        Script.actor.enableActor(false, "noble_01");
        Script.actor.enableActor(false, "noble_02");
        Script.actor.enableActor(false, "noble_03");
        Script.actor.enableActor(false, "noble_04");
        Script.actor.enableActor(false, "peasant_01");
        Script.actor.enableActor(false, "peasant_02");
        // Gives the camera transition time to start before the bark and the movement begin.
        // Otherwise the player would not see them from the fight camera.
        yield return new WaitForSeconds(0.5f);
        Script.showBark ("ch4_tiberius", 11360, 2.0f, VoiceoverManager.Priority.High); //The jail for progressively eliminated everybody! 
        Script.actor.moveTo ("ch4_tiberius", "tiberius_fight_move_point_01", null); 
        yield return new WaitForSeconds(1f);
        Script.actor.moveTo ("malfagon_guard_01", "tiberius_fight_guard_helper", null); 
        // Combined with the 1 s wait above, the guard becomes hostile about 5 s after Tiberius
        // starts moving, and 5.5 s after the camera transition began. The guard has this long to
        // reach the helper point.
        yield return new WaitForSeconds(4f);
        // Only malfagon_guard_01 to _04 become hostile and targettable. The malfagon_guard_npc_*
        // actors were disabled at the start, so the fight uses just these four guards.
        Script.actor.makeHostile ("malfagon_guard_01", true); 
        Script.actor.makeHostile ("malfagon_guard_02", true); 
        Script.actor.makeHostile ("malfagon_guard_03", true); 
        Script.actor.makeHostile ("malfagon_guard_04", true); 
        Script.actor.makeTargettable ("malfagon_guard_01", true); 
        Script.actor.makeTargettable ("malfagon_guard_02", true); 
        Script.actor.makeTargettable ("malfagon_guard_03", true); 
        Script.actor.makeTargettable ("malfagon_guard_04", true); 
        // These are re-enabled only after the guards turn hostile, so the paths close behind the
        // actors that have already moved. Enabling them earlier would block the moveTo calls
        // above.
        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_01", true);
        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_02", true);
        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_03", true);
        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_04", true);
        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_05", true);
        Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_06", true);

        Script.playHelperAnimation("hm_door_01_right", "close");
        Script.playHelperAnimation("hm_door_01_left", "close");
        Script.playHelperAnimation("hm_door_02_right", "close");
        Script.playHelperAnimation("hm_door_02_left", "close");
        Script.playHelperAnimation("hm_door_03_right", "close");
        Script.playHelperAnimation("hm_door_03_left", "close");
        Script.playHelperAnimation("hm_door_04_right", "close");
        Script.playHelperAnimation("hm_door_04_left", "close");
        Script.playHelperAnimation("hm_door_05_right", "close");
        Script.playHelperAnimation("hm_door_05_left", "close");
        Script.playHelperAnimation("hm_door_06_right", "close");
        Script.playHelperAnimation("hm_door_06_left", "close");
        

        // State 3 takes main4_7 out of the value 2 that Start checks to offer StartFight820_01.
        // Talking to Tiberius again after this line can no longer restart the fight sequence.
        Script.quest.setQuestState("main4_7", 3);
        // Marks the quest as active so it shows as the current objective while the fight runs.
        // This assumes the state set just above should be tracked as live progress.
        Script.quest.setQuestActive("main4_7", true);
        
        MusicPlayer.Play ("bossfight_tiberius"); 
        
        // Teleports Tiberius to the same point he was told to walk to. This places him there even
        // if his walk has not finished or he got stuck once the obstacles came back on.
        Script.actor.actorTeleport ("ch4_tiberius", "tiberius_fight_move_point_01"); 
        
        // The main doors close after the boss music starts and Tiberius is placed. The player is
        // locked into the arena only once the fight is fully set up.
        Script.playHelperAnimation("hm_door_main_right", "close");
        Script.playHelperAnimation("hm_door_main_left", "close");
        // Disables the exit volume while the main doors are shut, so the player cannot leave the
        // area through it during the fight.
        Script.enableHelper ("volumetric_a_exit", false); 
        
        // Enables each of these map entries for the player before the autosave, so the save
        // includes them.
        ScriptShadows.enable_map_player ("kalig_meta"); 
        ScriptShadows.enable_map_player ("evia_meta"); 
        ScriptShadows.enable_map_player ("zaar_meta"); 
        ScriptShadows.enable_map_player ("ishkai_meta"); 
        ScriptShadows.enable_map_player ("ironclad_meta"); 
        ScriptShadows.enable_map_player ("sebekan_meta"); 
        ScriptShadows.enable_map_player ("woodman_meta"); 
        ScriptShadows.enable_map_player ("wasp_meta"); 
        ScriptShadows.enable_map_player ("darius_meta"); 
        ScriptShadows.enable_map_player ("falon_meta"); 
        ScriptShadows.enable_map_player ("draconite_meta"); 
        ScriptShadows.enable_map_player ("shadowhand_meta"); 
        ScriptShadows.enable_map_player ("necromancer_meta"); 
        ScriptShadows.enable_map_player ("chromaton_meta"); 

        // Autosaves only after main4_7 is set to 3, the doors are closed and the map markers are
        // enabled. A reload from this save therefore restores the arena already sealed and the
        // boss fight active.
        ScriptShadows.autosave(false);

        // Waits until the save operations queued by autosave have finished before disabling
        // saving. Disabling first could cut off the autosave taken just above, and the fight state
        // set earlier in this coroutine would not be on disk.
        yield return VikingSerialization.WaitForAsyncOps();
        ScriptShadows.disable_save ();
    }
    
    public static void TiberiusFightBark()
    {
        ScriptShadows.add_actor_popup("ch4_tiberius", "#11361", 3f);
    }
}
