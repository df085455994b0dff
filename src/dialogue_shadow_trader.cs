/*
 * Runs the shadow trader's menu: buying items, refilling soul charges, resetting a hero's stats
 * and selling junk. Start builds the list of options, and each option names the static method that
 * handles it. Reset opens a submenu in which Reset1 to Reset4 each act on one playable actor slot,
 * and its last entry returns to Start. Recharge and the resets end the dialogue first, then check
 * GameStats.EnoughMaterial and either spend material or show the not-enough message. Prices are
 * computed again when an option is chosen, so the level and charges at that moment decide the
 * cost.
 */
using UnityEngine;

public class dialogue_shadow_trader {
    /// <summary>
    /// The price scales with the current player's level, so level 7 costs 700. Reset shows this
    /// price, and Reset1 to Reset4 charge it, reading it again each time.
    /// </summary>
    public static uint resetPrice {
        get {
            return (uint) ( 100 * Game.player.level );
        }
    }

    public static void Start() {
        ScriptShadows.follow_actor( "shadow_trader" );

        ScriptShadows.dialogue_init( "#100008", "#21601" );

        // Missing charges times the soulstone cost, truncated to a whole number: 3 missing charges
        // at 12.5 each gives 37.5, which becomes 37. Recharge computes the same price again when
        // it is chosen.
        uint refillPrice = (uint) ((float)((uint)((int)GameStats.maxSoulCharges - GameStats.soulsCharges)) * GameStats.GetSoulstoneCost(Game.player));

        Script.dialogue.addDialogueQuestion( 3916, "Shop", false );
        // When the price comes out as 0, for example with all charges full, the Recharge option is
        // not offered.
        if (refillPrice > 0u) {
            Script.dialogue.addDialogueQuestion(200825, "Recharge", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), refillPrice.ToString()), false);
        }
        Script.dialogue.addDialogueQuestion( 204450, "Reset", false );
        // Unity's bool test on the player is a null check, so a destroyed player counts as missing.
        if ( Game.player && Game.player.HasJunkItems() ) {
            // The junk value shown here and the sale in Junk both use wisp_lvl1 in every chapter.
            Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("wisp_lvl1").ToString()), false);
        }
        Script.dialogue.addDialogueQuestion( 21001, "End", false );
    }

    public static void Recharge() {
        Script.dialogue.endDialogue( true );

        uint missingSouls = (uint)((int)GameStats.maxSoulCharges - GameStats.soulsCharges);
        uint refillPrice = (uint)((float)missingSouls * GameStats.GetSoulstoneCost(Game.player));
        if (GameStats.EnoughMaterial(refillPrice)) {
            if (Game.Instance.onShadowTraderRecharge) {
                FX.Spawn(Game.Instance.onShadowTraderRecharge, Game.player.transform, false, true);
            }
                
            // Souls are refilled before the material is spent, and both happen only after the
            // EnoughMaterial check passes.
            GameStats.SetSouls( GameStats.maxSouls );
            GameStats.SpendMaterial( refillPrice, 0u, 0u, 0u, 0u, null);
        } else {
            InfobarController.Instance.AddInfobarText( Game.player, GFLanguageManager.GetText(202839), GuiInfoBarText.TextType.Damage, false, RPGActor.ElementType.Blunt, null );
        }
    }

    public static void Shop() {
        // started by dialogue_question shop, ends the dialogue
        Script.dialogue.endDialogue( true );
        // Chapters 0 and 1 both use wisp_lvl1, and chapters 2 to 6 use the matching wisp level.
        // Any other value opens no shop, even though the dialogue has already ended.
        if ( Script.quest.getQuestHelperState( "currentchapter" ) == 0 ) {
            Script.shop.startShop( Item.ShopTypeMask.merchant, "wisp_lvl1", "shadow_trader" );
        } else if ( Script.quest.getQuestHelperState( "currentchapter" ) == 1 ) {
            Script.shop.startShop( Item.ShopTypeMask.merchant, "wisp_lvl1", "shadow_trader" );
        } else if ( Script.quest.getQuestHelperState( "currentchapter" ) == 2 ) {
            Script.shop.startShop( Item.ShopTypeMask.merchant, "wisp_lvl2", "shadow_trader" );
        } else if ( Script.quest.getQuestHelperState( "currentchapter" ) == 3 ) {
            Script.shop.startShop( Item.ShopTypeMask.merchant, "wisp_lvl3", "shadow_trader" );
        } else if ( Script.quest.getQuestHelperState( "currentchapter" ) == 4 ) {
            Script.shop.startShop( Item.ShopTypeMask.merchant, "wisp_lvl4", "shadow_trader" );
        } else if ( Script.quest.getQuestHelperState( "currentchapter" ) == 5 ) {
            Script.shop.startShop( Item.ShopTypeMask.merchant, "wisp_lvl5", "shadow_trader" );
        } else if( Script.quest.getQuestHelperState( "currentchapter" ) == 6 ) {
            Script.shop.startShop( Item.ShopTypeMask.merchant, "wisp_lvl6", "shadow_trader" );
        }
    }

    public static void Junk() {
        // started by dialogue_question junk, sells the junk and ends the dialogue
        Script.shop.sellJunkItems( "wisp_lvl1" );
        Script.dialogue.endDialogue( true );
    }

    public static void Reset() {
        // started by dialogue_question reset, offers a reset to each hero
        ScriptShadows.dialogue_init( "#100008", "#21601" );

        // Slot 0 is read without a Length check, so the array must hold at least one element.
        // Slots 1 to 3 are offered only when the array is long enough and the slot is not null.
        if ( Game.playableActors[ 0 ] != null ) {
            Script.dialogue.addDialogueQuestion( Game.playableActors[ 0 ].displayName._key, "Reset1", string.Format(" ({0}: {1} )", GFLanguageManager.GetText(2129), resetPrice.ToString()), false );
        }
        if ( Game.playableActors.Length >= 2 && Game.playableActors[ 1 ] != null ) {
            Script.dialogue.addDialogueQuestion( Game.playableActors[ 1 ].displayName._key, "Reset2", string.Format(" ({0}: {1} )", GFLanguageManager.GetText(2129), resetPrice.ToString()), false );
        }
        if ( Game.playableActors.Length >= 3 && Game.playableActors[ 2 ] != null ) {
            Script.dialogue.addDialogueQuestion( Game.playableActors[ 2 ].displayName._key, "Reset3", string.Format(" ({0}: {1} )", GFLanguageManager.GetText(2129), resetPrice.ToString()), false );
        }
        if ( Game.playableActors.Length >= 4 && Game.playableActors[ 3 ] != null ) {
            Script.dialogue.addDialogueQuestion( Game.playableActors[ 3 ].displayName._key, "Reset4", string.Format(" ({0}: {1} )", GFLanguageManager.GetText(2129), resetPrice.ToString()), false );
        }
        // 1237 leads back to the main menu built by Start.
        Script.dialogue.addDialogueQuestion( 1237, "Start", false );
    }


    /// <summary>
    /// Reset1 to Reset4 differ only in the playableActors index, 0 to 3. Reset offers each one only
    /// when its slot exists.
    /// </summary>
    public static void Reset1() {
        // End dialog
        Script.dialogue.endDialogue( true );
        // Stats are reset and the price is spent only when the player can afford resetPrice;
        // otherwise the infobar shows the not-enough message.
        if ( GameStats.EnoughMaterial( resetPrice ) ) {
            Script.resetPlayerStats( Game.playableActors[ 0 ].uniqueName );
            GameStats.SpendMaterial( resetPrice, 0u, 0u, 0u, 0u, null );
        } else { // not enough material
            InfobarController.Instance.AddInfobarText( Game.player, GFLanguageManager.GetText(202839), GuiInfoBarText.TextType.Damage, false, RPGActor.ElementType.Blunt, null );
        }
    }

    public static void Reset2() {
        // End dialog
        Script.dialogue.endDialogue( true );
        if ( GameStats.EnoughMaterial( resetPrice ) ) {
            Script.resetPlayerStats( Game.playableActors[ 1 ].uniqueName );
            GameStats.SpendMaterial( resetPrice, 0u, 0u, 0u, 0u, null );
        } else { // not enough material
            InfobarController.Instance.AddInfobarText( Game.player, GFLanguageManager.GetText(202839), GuiInfoBarText.TextType.Damage, false, RPGActor.ElementType.Blunt, null );
        }
    }

    public static void Reset3() {
        // End dialog
        Script.dialogue.endDialogue( true );
        if ( GameStats.EnoughMaterial( resetPrice ) ) {
            Script.resetPlayerStats( Game.playableActors[ 2 ].uniqueName );
            GameStats.SpendMaterial( resetPrice, 0u, 0u, 0u, 0u, null );
        } else { // not enough material
            InfobarController.Instance.AddInfobarText( Game.player, GFLanguageManager.GetText(202839), GuiInfoBarText.TextType.Damage, false, RPGActor.ElementType.Blunt, null );
        }
    }

    public static void Reset4() {
        // End dialog
        Script.dialogue.endDialogue( true );
        if ( GameStats.EnoughMaterial( resetPrice ) ) {
            Script.resetPlayerStats( Game.playableActors[ 3 ].uniqueName );
            GameStats.SpendMaterial( resetPrice, 0u, 0u, 0u, 0u, null );
        } else { // not enough material
            InfobarController.Instance.AddInfobarText( Game.player, GFLanguageManager.GetText(202839), GuiInfoBarText.TextType.Damage, false, RPGActor.ElementType.Blunt, null );
        }
    }

    /// <summary>
    /// Chosen from the main menu to leave without doing anything.
    /// </summary>
    public static void End() {
        Script.dialogue.endDialogue( true );
    }
}
