/// <summary>
/// Picks Dione's opening from quest state each time she is spoken to, then leads the player through
/// an intro, a choice and one of three outcomes. Start tests four cases in order, and the first
/// match wins. The intro chain DioneIntro02 to DioneIntro07 ends in DioneChoice, which offers WishA
/// or WishB (decided by ch1tope) beside Nope. Each outcome's last step writes quest values that
/// Start reads, so the next conversation takes another branch. Each answer names the next method,
/// and End closes the dialogue.
/// </summary>
public class dialogue_dione
{
    public static void Start()
    {
        // Finished cases are tested first: dispute_side1_106 at 9 or 5, or the refusal flag set by
        // Nope03. Any of them leads to a single closing line, chosen by ch1topearrested.
        if (Script.quest.getQuestState("dispute_side1_106") == 9 || Script.quest.getQuestState("dispute_side1_106") == 5 || Script.quest.getQuestHelperState("ch1dionerefused") == 2) {
            if (Script.quest.getQuestHelperState("ch1topearrested") == 2) {
                ScriptShadows.follow_actor("ch1_ht_dione");
                ScriptShadows.player_look_at("ch1_ht_dione");
                ScriptShadows.dialogue_init("#100071", "#9149");
                ScriptShadows.dialogue_add_question("#111", "End");
            } else {
                ScriptShadows.follow_actor("ch1_ht_dione");
                ScriptShadows.player_look_at("ch1_ht_dione");
                ScriptShadows.dialogue_init("#100071", "#9153");
                ScriptShadows.dialogue_add_question("#111", "End");
            }
        } else if (Script.quest.getQuestHelperState("dialogue_dione_intro") == 1) {
            ScriptShadows.follow_actor("ch1_ht_dione");
            ScriptShadows.player_look_at("ch1_ht_dione");
            ScriptShadows.dialogue_init("#100071", "#9135");
            ScriptShadows.dialogue_add_question("#111", "DioneIntro02");
            // Set to 2 as soon as the intro starts, so a later Start skips the intro and offers
            // the choice only when ch1dione is 1.
            Script.quest.setQuestHelperState("dialogue_dione_intro", 2);
        } else if (Script.quest.getQuestHelperState("ch1dione") == 1) {
            ScriptShadows.follow_actor("ch1_ht_dione");
            ScriptShadows.player_look_at("ch1_ht_dione");
            ScriptShadows.dialogue_init("#100071", "#9142");
            // Only one Wish answer is offered, WishA when ch1tope is 1 and WishB otherwise, and
            // Nope is always added; DioneChoice repeats this block, so change both.
            if (Script.quest.getQuestHelperState("ch1tope") == 1) {
                ScriptShadows.dialogue_add_question("#9143", "WishA01");
            } else {
                ScriptShadows.dialogue_add_question("#9144", "WishB01");
            }
            ScriptShadows.dialogue_add_question("#9145", "Nope01");
        } else {
            // Fallback when no earlier test holds; unlike the other branches, the player is not
            // turned toward Dione here.
            ScriptShadows.follow_actor("ch1_ht_dione");
            ScriptShadows.dialogue_init("#100071", "#9154");
            ScriptShadows.dialogue_add_question("#111", "End");
        }
    }

    public static void DioneIntro02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#9136");
        ScriptShadows.dialogue_add_question("#111", "DioneIntro03");
    }

    public static void DioneIntro03()
    {
        ScriptShadows.follow_actor("ch1_ht_dione");
        ScriptShadows.dialogue_init("#100071", "#9137");
        ScriptShadows.dialogue_add_question("#111", "DioneIntro04");
    }

    public static void DioneIntro04()
    {
        ScriptShadows.follow_actor("ch1_ht_dione");
        ScriptShadows.dialogue_init("#100071", "#9138");
        ScriptShadows.dialogue_add_question("#111", "DioneIntro05");
    }
    public static void DioneIntro05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#9139");
        ScriptShadows.dialogue_add_question("#111", "DioneIntro06");
    }

    public static void DioneIntro06()
    {
        ScriptShadows.follow_actor("ch1_ht_dione");
        ScriptShadows.dialogue_init("#100071", "#9140");
        ScriptShadows.dialogue_add_question("#111", "DioneIntro07");
    }

    public static void DioneIntro07()
    {
        ScriptShadows.follow_actor("ch1_ht_dione");
        ScriptShadows.dialogue_init("#100071", "#9141");
        ScriptShadows.dialogue_add_question("#111", "DioneChoice");
    }

    public static void DioneChoice()
    {
        ScriptShadows.follow_actor("ch1_ht_dione");
        ScriptShadows.dialogue_init("#100071", "#9142");
        if (Script.quest.getQuestHelperState("ch1tope") == 1) {
            ScriptShadows.dialogue_add_question("#9143", "WishA01");
        } else {
            ScriptShadows.dialogue_add_question("#9144", "WishB01");
        }
        ScriptShadows.dialogue_add_question("#9145", "Nope01");
    }

    public static void WishA01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#9146");
        ScriptShadows.dialogue_add_question("#111", "WishA02");
    }

    public static void WishA02()
    {
        ScriptShadows.follow_actor("ch1_ht_dione");
        ScriptShadows.dialogue_init("#100071", "#9147");
        ScriptShadows.dialogue_add_question("#111", "End");
        // Setting ch1dione to 2 removes the choice branch from Start, and state 2 is neither 9 nor
        // 5, so Start falls to its last branch while these values hold.
        Script.quest.setQuestHelperState("ch1dione", 2);
        Script.quest.setQuestState("dispute_side1_106", 2);
    }

    public static void WishB01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#9148");
        ScriptShadows.dialogue_add_question("#111", "WishB02");
    }

    public static void WishB02()
    {
        ScriptShadows.follow_actor("ch1_ht_dione");
        ScriptShadows.player_look_at("ch1_ht_dione");
        ScriptShadows.dialogue_init("#100071", "#9149");
        ScriptShadows.dialogue_add_question("#111", "End");
        Script.quest.setQuestHelperState("ch1dione", 2);
        // The quest state depends on carrying special_saltbarrel, 7 with it and 6 without; neither
        // value matches Start's first test.
        if (ScriptShadows.has_item("special_saltbarrel")) {
            Script.quest.setQuestState("dispute_side1_106", 7);
        } else {
            Script.quest.setQuestState("dispute_side1_106", 6);
        }
    }

    public static void Nope01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#9150");
        ScriptShadows.dialogue_add_question("#111", "Nope02");
    }

    public static void Nope02()
    {
        ScriptShadows.follow_actor("ch1_ht_dione");
        ScriptShadows.dialogue_init("#100071", "#9151");
        ScriptShadows.dialogue_add_question("#111", "Nope03");
    }

    public static void Nope03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#9152");
        ScriptShadows.dialogue_add_question("#111", "End");
        // Marks the refusal: from now on Start's first test matches and Dione gives her closing
        // line instead of the offer.
        Script.quest.setQuestHelperState("ch1dionerefused", 2);
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
