/*
 * Static entry points that game scripts call to drive gameplay. Each one forwards to Game, Script,
 * PlayerManager, GameStats or a GUI singleton, often after getPlayerObjectName turns a script
 * alias such as "archer" into a player object name. Player queries and switches read the shared
 * Game.usableActors and Game.playableActors arrays and the current Game.player. Dialogue helpers
 * turn "#"-prefixed strings into numeric text ids. The puzzle screen is opened by
 * enable_puzzle_screen, given buttons through the set, remove and clear methods, and closed by
 * disable_puzzle_screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Action = System.Action;
using System.Linq;
using Object = UnityEngine.Object;

public class ScriptShadows
{
    private static Dictionary<string, int> cache;

    /// <summary>
    /// True when the alias, mapped to its object name, appears in Game.usableActors. For example,
    /// "archer" becomes "jasker_meta" before the search.
    /// </summary>
    internal static bool is_enabled_player( string name )
    {
        string playerName = getPlayerObjectName( name );
        foreach( var usableName in Game.usableActors )
        {
            if( usableName == playerName )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the first playable actor whose uniqueName matches the mapped name and reports whether
    /// it is alive. Returns false when no actor matches, so an unknown name reads the same as a
    /// dead one.
    /// </summary>
    internal static bool is_player_enabled_alive( string name )
    {
        string playerName = getPlayerObjectName( name );
        for( int i = 0; i < Game.playableActors.Length; i++ )
            if( Game.playableActors[i].uniqueName == playerName )
                return !Game.playableActors[i].isDead;

        return false;
    }

    /// <summary>
    /// Switches, without forcing, to the first non-null playable actor that is neither dead nor set
    /// to DREAMWORLD. If no actor qualifies, nothing happens.
    /// </summary>
    internal static void switch_to_live_real()
    {
        for( int i = 0; i < Game.playableActors.Length; i++ )
        {
            // The return after the switch makes only the first qualifying actor in array order
            // count.
            if( Game.playableActors[i] != null && Game.playableActors[i].switcher != WorldType.DREAMWORLD && !Game.playableActors[i].isDead )
            {
                switch_to_player( Game.playableActors[i].uniqueName, false );
                return;
            }
        }
    }

    /// <summary>
    /// Checks the current player against the three main-character object names exactly, with no
    /// alias mapping.
    /// </summary>
    internal static bool is_main_character_active()
    {
        if( Game.player.uniqueName == "evia_meta" ||
            Game.player.uniqueName == "jasker_meta" ||
            Game.player.uniqueName == "kalig_meta" )
            return true;

        return false;
    }

    /// <summary>
    /// Tries evia_meta, then jasker_meta, then kalig_meta, and switches with forced set to true to
    /// the first one that is usable. The forced switch revives that character first if it is dead.
    /// The meta names pass through getPlayerObjectName unchanged because none of them is a case
    /// label there.
    /// </summary>
    internal static void switch_to_main_char()
    {
        if( is_enabled_player( "evia_meta" ) )
        {
            switch_to_player( "evia_meta", true );
        } else if( is_enabled_player( "jasker_meta" ) )
        {
            switch_to_player( "jasker_meta", true );
        } else if( is_enabled_player( "kalig_meta" ) )
        {
            switch_to_player( "kalig_meta", true );
        }
    }

    /// <summary>
    /// Uses the same priority order as switch_to_main_char and checks only the first usable main
    /// character. If evia_meta is usable but dead, the result is false even when jasker_meta is
    /// alive. It also returns false when none of the three is usable.
    /// </summary>
    internal static bool is_main_char_alive()
    {
        if( is_enabled_player( "evia_meta" ) )
            return !Game.Instance.CheckPlayerDead( "evia_meta" );
        else if( is_enabled_player( "jasker_meta" ) )
            return !Game.Instance.CheckPlayerDead( "jasker_meta" );
        else if( is_enabled_player( "kalig_meta" ) )
            return !Game.Instance.CheckPlayerDead( "kalig_meta" );
        else
            return false;
    }

    /// <summary>
    /// Schedules the named function on the named target through Game.Instance.CallFunction after
    /// delay seconds.
    /// </summary>
    internal static void wait( float delay, string where, string what )
    {
        Game.Instance.CallFunction( delay, where, what );
    }

    internal static void wait( float delay, Game.MethodNoArgs what )
    {
        Game.Instance.CallFunction( delay, what );
    }

    /// <summary>
    /// Only a "#"-prefixed text_id shows a bark over the current player, and in that case the
    /// method returns the duration that showBark gives back. Any other text_id shows nothing and
    /// returns 2.
    /// </summary>
    internal static float add_player_popup( string text_id, float dur = 2f, VoiceoverManager.Priority priority = VoiceoverManager.Priority.High, System.Collections.Generic.Queue<GuiBark.BarkInfo> queueBark = null, bool canQueueBark = true )
    {
        if( text_id.StartsWith( "#" ) )
        {
            text_id = text_id.Remove( 0, 1 );
            int id;
            // TryParse leaves id at 0 when the rest is not a number. For example, "#204" yields
            // 204, but "#abc" yields 0 and still shows bark 0.
            int.TryParse( text_id, out id );
                return Script.showBark( Game.player, id, dur, false, false, priority, queueBark, canQueueBark );
        }
        return 2f;
    }
    
    internal static void load_level( string sceneName, string spawnPoint, bool faded = true )
    {
        Game.Instance.ChangeScene( sceneName, spawnPoint, faded );
    }

    /// <summary>
    /// Strips the script extension so that "intro.lua" starts the dialogue "intro". Replace removes
    /// every ".lua" in the string, not only a trailing one.
    /// </summary>
    internal static void start_dialogue( string p, bool force = true )
    {
        if (p.Contains(".lua")) p = p.Replace(".lua", string.Empty);

        Script.dialogue.startDialogue( p, true, force );
    }

    internal static void disable_interaction( string objectName )
    {
        Script.obj.makeInteractable( objectName, false );
    }

    /// <summary>
    /// Both the shown amount and the stored amount are eight times p, and the shown amount is also
    /// multiplied by experienceModifier after a ulong cast. For example, p = 5 with a modifier of 2
    /// displays 80 but adds 40 to GameStats.
    /// </summary>
    internal static void add_exp( ulong p )
    {
        // The caption popup is skipped when its instance is missing, but the experience is added
        // regardless.
        if( GuiScreenCaption.Instance )
        {
            GuiScreenCaption.Instance.DisplayMessageIco( Utils.Color( string.Format( GFLanguageManager.GetTextValue( 203571 ), p * 8 * (ulong)Game.Instance.experienceModifier ),Utils.Colors.GetColors( IItem.ItemRarity.COMMON ) ),
                 Utils.Color( GFLanguageManager.GetTextValue( 201711 ),Utils.Colors.GetColors( IItem.ItemRarity.QUEST ) ), "",
                4.0f, GuiResources.Instance.sideMessageExpSprite
                , UtilsGui.GetItemRarityBackground( IItem.ItemRarity.QUEST ) );
        }
        GameStats.AddExperience( p * 8 );
    }

    internal static bool is_dreamworld()
    {
        return Game.isDreamworld;
    }

    internal static bool checkPlayerAvailability(bool show_message, List<Utils.PlayableCharacters> allowedCharacters)
    {
        return PlayerManager.CheckPlayerAvailability(string.Empty, show_message, allowedCharacters);
    }

    internal static void open_stash()
    {
        if (GuiMain.Instance)
            GuiMain.Instance.SetStashTakeEnable(true);
    }

    /// <summary>
    /// Spawns actor_name from the named spawner at the helper and always passes 0 and -1 as the
    /// last two spawner arguments.
    /// </summary>
    internal static void spawn_actor_object( string helper_name, string actor_spawner_name, string actor_name, string material_name = "", float scale = 1f, float offset_x = 0f, float offset_y = 0f )
    {
        Script.actor.spawner.spawn( helper_name, actor_spawner_name, actor_name, 0, -1 );
    }

    internal static void start_particle( string p )
    {
        Script.fx.enableFX( true, p );
    }

    internal static void create_obstacle( string p )
    {
        Script.actor.setNavMeshObstacleEnabled( p, true );
    }

    internal static bool has_item( string p )
    {
        return Script.actor.isItemInInventory( p );
    }

    internal static void disable_controls()
    {
        Game.player.SetIgnoreInput( true );
    }

    internal static void disable_cutscene_skip()
    {
    }

    internal static void bark( PlayerController.BarkType bark_type )
    {
        Game.player.Bark( bark_type );
    }

    /// <summary>
    /// Calls removeInventoryItem once per unit. A count of zero or less removes nothing.
    /// </summary>
    internal static void remove_item( string itemName, int count = 1 )
    {
        for( int i = 0; i < count; i++ )
            Script.actor.removeInventoryItem( itemName );
    }

    internal static void disable_save()
    {
        Game.savingEnabled = false;
    }
    
    internal static void remove_obstacle( string helperName )
    {
        Script.actor.setNavMeshObstacleEnabled( helperName, false );
    }

    /// <summary>
    /// Acts only when the helper is a TrapController. A null helper fails the type test, so a
    /// missing name is ignored.
    /// </summary>
    internal static void disable_RPG( string name )
    {
        Helper helper = Script.getHelper( name );
        if( helper is TrapController )
        {
            ( ( helper as TrapController ) ).TrapSetActive( false );
        }
    }

    /// <summary>
    /// GAME_TO_BLACK: this call takes the screen to black, and fade_out brings the game back.
    /// </summary>
    internal static void fade_in( float blackTime = 0f, float fadespeed = 1f )
    {
        GuiFaderController.Instance.Fade( GuiFaderController.FadeType.GAME_TO_BLACK, blackTime, fadespeed );
    }

    /// <summary>
    /// Stopping the player first keeps them from walking while the camera follows the track. The
    /// null argument means no callback runs when the track ends.
    /// </summary>
    internal static void PlayCutsceneNoDelegate( string cutsceneName, bool stopPlayer = true )
    {
        if( stopPlayer )
            Game.player.StopMovement( false );

        Script.camera.cameraFollowTrack( cutsceneName, null );
    }

    internal static void fade_out( float blackTime = 0f, float fadespeed = 1f )
    {
        GuiFaderController.Instance.Fade( GuiFaderController.FadeType.BLACK_TO_GAME, blackTime, fadespeed );
    }

    internal static void move_player_to( string helperName )
    {
        Script.actor.movePlayerTo( helperName );
    }

    internal static void spawn_npc_object( string atHelper, string spawner, string name, string p4, float p5, float p6, float p7 )
    {
        Script.actor.spawner.spawn( atHelper, spawner, name, 0 );
    }
    
    internal static void look_at_player( string actorName )
    {
        Script.actor.actorLookatPlayer( actorName );
    }

    internal static void enable_controls()
    {
        Game.player.SetIgnoreInput( false );
    }

    internal static void enable_cutscene_skip()
    {
    }


    /// <summary>
    /// Unity's integer Range excludes max, so random(1, 4) returns 1, 2 or 3.
    /// </summary>
    internal static int random(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// Shows a bark only when the actor exists and the text is "#"-prefixed, and then returns
    /// showBark's duration. In every other case it returns 2 and shows nothing. A non-numeric id
    /// parses to 0, as in add_player_popup.
    /// </summary>
    internal static float add_actor_popup( string actorName, string text, float duration )
    {
        var actor = Script.actor.getActor( actorName );
        if( actor )
        {
            if( text.StartsWith( "#" ) )
            {
                text = text.Remove( 0, 1 );
                int id;
                int.TryParse( text, out id );
                return Script.showBark( actor, id, duration );
            }
        }
        return 2f;
    }

    internal static void teleport_to( string actorName, string helperName )
    {
        Script.actor.actorTeleport( actorName, helperName );
    }

    //Enables RPG object
    internal static void enable_RPG( string name )
    {
        Helper helper = Script.getHelper( name );
        if( helper is TrapController )
        {
            (( helper as TrapController ) ).TrapSetActive(true);
        }
    }

    internal static void add_popup( int id, float length, string actor, VoiceoverManager.Priority priority = VoiceoverManager.Priority.High )
    {
        Script.showBark( actor, id, length, priority );
    }

    internal static void add_popup( int id, float length, Actor actor, VoiceoverManager.Priority priority = VoiceoverManager.Priority.High )
    {
        Script.showBark( actor, id, length, false, false, priority );
    }

    /// <summary>
    /// A forced switch revives a dead target before SwitchToActor, and the forced flag is also
    /// passed to SwitchToActor. A non-forced switch leaves the dead state alone.
    /// </summary>
    internal static void switch_to_player( string name, bool forced = false )
    {
        string playerName = getPlayerObjectName( name );
        if( forced )
        {
            var player = Game.Instance.GetUsablePlayer( playerName );
            if( player.isDead )
                player.Revive( true );
        }
        Game.Instance.SwitchToActor( playerName, forced );
    }

    /// <summary>
    /// Same as the name overload, but it looks the player up by numeric id through GetUsablePlayer
    /// and switches by that player's uniqueName.
    /// </summary>
    internal static void switch_to_player( int id, bool forced = false )
    {
        var player = Game.Instance.GetUsablePlayer(id);
        if( forced && player.isDead )
            player.Revive( true );
        
        Game.Instance.SwitchToActor( player.uniqueName, forced );
    }

    internal static void play_cutscene( string cutsceneName )
    {
        Script.camera.cameraFollowTrack( cutsceneName, null );
    }

    internal static void teleport_player( string p )
    {
        Script.actor.actorTeleport( Game.player, p );
    }

    /// <summary>
    /// Calls the actor lookup and the helper lookup with the same name, so the name may refer to
    /// either kind of target.
    /// </summary>
    internal static void player_look_at( string actorName )
    {
        Script.actor.playerLookatActor( actorName );
        Script.actor.playerLookatHelper( actorName );
    }

    /// <summary>
    /// Learning always happens, and enabling happens only when the player is not already enabled.
    /// Calling it again for an enabled player therefore only re-marks them as learned.
    /// </summary>
    internal static void enable_player( string name, bool force = false )
    {
        learn_player( name );
        string playerName = getPlayerObjectName( name );
        if( !Game.Instance.IsPlayerEnabled( playerName ) )
            Game.Instance.EnablePlayer( playerName, force );
    }

    public static void learn_player( string name )
    {
        string playerName = getPlayerObjectName( name );
        PlayerManager.SetPlayerLearned( playerName, true );
    }

    /// <summary>
    /// Restores life to maximumLife on every non-null playable actor with the mapped name. Unlike
    /// the first-match loops elsewhere, it does not stop at the first match.
    /// </summary>
    internal static void heal_player( string name )
    {
        string playerName = getPlayerObjectName( name );
        for (int i = 0; i < Game.playableActors.Length; i++)
        {
            if (Game.playableActors[i] && Game.playableActors[i].uniqueName == playerName)
                Game.playableActors[i].life = Game.playableActors[i].maximumLife;
        }
    }

    internal static void enable_save()
    {
        Game.savingEnabled = true;
    }

    internal static void enable_dreamswitch( bool enable )
    {
        Game.canSwitchWorlds = enable;
    }

    internal static void enable_interaction( string objectName )
    {
        Script.obj.makeInteractable( objectName, true );
    }

    internal static void play_custom_animation( string p1, string p2, bool p3, float p4 )
    {
        
    }

    internal static void stop_particle( string p )
    {
        Script.fx.enableFX( false, p );
    }

    internal static void hide_object( string p )
    {
        Script.actor.enableObjects( false, p );
    }

    internal static void show_object( string p )
    {
        Script.actor.enableObjects( true, p );
    }
    
    internal static bool actor_inside_object( string p1, string p2 )
    {
        return false;
    }

    internal static void add_item( string p, string equipOnActor = "", PlayerController playerToAddItem = null, bool silent = false )
    {
        Script.actor.addPlayerItem( p, IItem.DropRarity.COMMON, true, string.Empty, equipOnActor, playerToAddItem, silent );
    }

    /// <summary>
    /// Compares uniqueName exactly with no alias mapping, so callers pass the object name, such as
    /// "kalig_meta". It forces the default model on all seven equipment slots of the first match
    /// and then stops.
    /// </summary>
    public static void set_default_item_models( string playerName )
    {
        var length = Game.playableActors.Length;
        for (int i = 0; i < length; i++)
        {
            if (Game.playableActors[i] && Game.playableActors[i].uniqueName == playerName)
            {
                Game.playableActors[i].ForceDefaultItemModel( Item.Slot.Body );
                Game.playableActors[i].ForceDefaultItemModel( Item.Slot.Boots );
                Game.playableActors[i].ForceDefaultItemModel( Item.Slot.Cloak );
                Game.playableActors[i].ForceDefaultItemModel( Item.Slot.Hands );
                Game.playableActors[i].ForceDefaultItemModel( Item.Slot.Helm );
                Game.playableActors[i].ForceDefaultItemModel( Item.Slot.Mainhand );
                Game.playableActors[i].ForceDefaultItemModel( Item.Slot.Offhand );
                break;
            }
        }
    }
    
    /// <summary>
    /// Mirrors set_default_item_models, but re-applies the model for each of the seven slots on the
    /// first exact uniqueName match.
    /// </summary>
    public static void refresh_item_models( string playerName )
    {
        var length = Game.playableActors.Length;
        for (int i = 0; i < length; i++)
        {
            if (Game.playableActors[i] && Game.playableActors[i].uniqueName == playerName)
            {
                Game.playableActors[i].RefreshItemModel( Item.Slot.Body );
                Game.playableActors[i].RefreshItemModel( Item.Slot.Boots );
                Game.playableActors[i].RefreshItemModel( Item.Slot.Cloak );
                Game.playableActors[i].RefreshItemModel( Item.Slot.Hands );
                Game.playableActors[i].RefreshItemModel( Item.Slot.Helm );
                Game.playableActors[i].RefreshItemModel( Item.Slot.Mainhand );
                Game.playableActors[i].RefreshItemModel( Item.Slot.Offhand );
                break;
            }
        }
    }

    /// <summary>
    /// Converts a script alias into a player object name. The match is case-sensitive, so "Kalig"
    /// maps to "kalig_meta" while "kalig" is returned unchanged. Any unlisted name, including a
    /// name that already ends in _meta, passes through as given.
    /// </summary>
    public static string getPlayerObjectName( string name )
    {
        var playerName = name;
        switch( name )
        {
            case "spirit":
                playerName = "devourer_meta";
                break;

            case "Kalig":
                playerName = "kalig_meta";
                break;

            case "archer":
                playerName = "jasker_meta";
                break;

            case "eria":
                playerName = "evia_meta";
                break;

            case "Zaar":
                playerName = "zaar_meta";
                break;

            case "carissa":
                playerName = "carissa_meta";
                break;

            case "ishkai":
                playerName = "ishkai_meta";
                break;

            case "ironclad":
                playerName = "ironclad_meta";
                break;

            case "sebekan":
                playerName = "sebekan_meta";
                break;

            case "wasp":
                playerName = "wasp_meta";
                break;

            case "Woodman":
                playerName = "woodman_meta";
                break;

            case "darius":
                playerName = "darius_meta";
                break;

            case "falon":
                playerName = "falon_meta";
                break;

            case "draconite":
                playerName = "draconite_meta";
                break;

            case "shadowhand":
                playerName = "shadowhand_meta";
                break;
        }
        return playerName;
    }

    /// <summary>
    /// Reverse of getPlayerObjectName for the names it lists, returning the script alias. For
    /// example, "jasker_meta" becomes "archer", and any name not listed comes back as given.
    /// </summary>
    public static string getPlayerObjectNameInverse( string name )
    {
        string playerName = name;
        if( name == "devourer_meta" )
        {
            playerName = "spirit";
        } else if( name == "kalig_meta" )
        {
            playerName = "Kalig";
        } else if( name == "jasker_meta" )
        {
            playerName = "archer";
        } else if( name == "evia_meta" )
        {
            playerName = "eria";
        } else if (name == "zaar_meta" )
        {
            playerName = "Zaar";
        } else if( name == "carissa_meta" )
        {
            playerName = "carissa";
        } else if( name == "ishkai_meta" )
        {
            playerName = "ishkai";
        } else if( name == "ironclad_meta" )
        {
            playerName = "ironclad";
        } else if( name == "sebekan_meta" )
        {
            playerName = "sebekan";
        } else if( name == "wasp_meta" )
        {
            playerName = "wasp";
        } else if( name == "woodman_meta" )
        {
            playerName = "Woodman";
        } else if( name == "darius_meta" )
        {
            playerName = "darius";
        } else if( name == "falon_meta" )
        {
            playerName = "falon";
        }
        return playerName;
    }

    internal static bool is_player( string name )
    {
        string playerName = getPlayerObjectName( name );
        if( Game.player.uniqueName == playerName )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reports the current player by script alias rather than by object name.
    /// </summary>
    internal static string player_name()
    {
        return getPlayerObjectNameInverse( Game.player.uniqueName );
    }
    
    /// <summary>
    /// Both lookups use helperName as the target, so it may name a helper or an actor.
    /// </summary>
    internal static void look_at( string actorName, string helperName )
    {
        Script.actor.actorLookatHelper( actorName, helperName );
        Script.actor.actorLookatActor( actorName, helperName );
    }

    internal static void map_entering( string p )
    {
        Script.map_entering( p );
    }

    internal static void show_dialogue()
    {
        Script.dialogue.showDialogue();
    }

    /// <summary>
    /// Strips every "#" and parses both ids with int.Parse, which throws FormatException on
    /// non-numeric text. The text id is passed first and the actor id second, the reverse of the
    /// parameter order here.
    /// </summary>
    internal static void dialogue_init( string actorName, string text )
    {
        Script.dialogue.initDialogue( int.Parse( text.Replace( "#", string.Empty ) ), int.Parse( actorName.Replace( "#", string.Empty ) ) );
    }

    internal static void dialogue_add_question_debug( string question, string function, bool repeatable = false )
    {
        Script.dialogue.addDialogueQuestion( int.Parse( question.Replace( "#", string.Empty ) ), function, repeatable );
    }

    internal static void dialogue_add_question( string question, string function)
    {
        Script.dialogue.addDialogueQuestion( int.Parse( question.Replace( "#", string.Empty ) ), function );
    }

    /// <summary>
    /// Returns before touching the dialogue when method is null. Otherwise it opens the dialogue
    /// and adds one choice.
    /// </summary>
    internal static void dialogue_init_add_question( string actorName, string text, string choice, Game.MethodNoArgs method )
    {
        if( method == null )
            return;

        Script.dialogue.initDialogue( int.Parse( text.Replace( "#", string.Empty ) ), int.Parse( actorName.Replace( "#", string.Empty ) ) );
        // The choice is registered by the delegate's method name, so the callback is looked up by
        // name and not invoked through the delegate.
        Script.dialogue.addDialogueQuestion( int.Parse( choice.Replace( "#", string.Empty ) ), method.Method.Name );
    }
    
    /// <summary>
    /// method must be non-null, because its Method.Name is read without a check.
    /// </summary>
    internal static void dialogue_add_question( string question, Game.MethodNoArgs method )
    {
        Script.dialogue.addDialogueQuestion( int.Parse( question.Replace( "#", string.Empty ) ), method.Method.Name );
    }

    /// <summary>
    /// Builds the choice directly instead of going through Script.dialogue. The displayed text is
    /// the localized string for the "#"-stripped numeric id.
    /// </summary>
    internal static void dialogue_add_question_cenotaph( string question, string function, bool showQuestmarker, bool repeatable = false )
    {
        var dialogueChoice = new DialogueController.DialogueChoice();
        dialogueChoice.showMarker = showQuestmarker;
        dialogueChoice.function = function;
        dialogueChoice.repeatable = repeatable;
        dialogueChoice.text = GFLanguageManager.GetTextValue( int.Parse( question.Replace( "#", string.Empty ) ) );
        // The pre-increment gives each added choice the next number on the shared static counter.
        // If choiceLastNumber was 2, this choice gets "3" and the counter stays at 3.
        dialogueChoice.numberKM = (++DialogueController.choiceLastNumber).ToString();
        DialogueController.Instance.AddChoice( dialogueChoice );
    }

    /// <summary>
    /// Always adds the choice without a quest marker and as non-repeatable.
    /// </summary>
    internal static void dialogue_add_question_cenotaph( string question, string function, int showQuestmarker )
    {
        dialogue_add_question_cenotaph( question, function, false, false );
    }

    /// <summary>
    /// Healing is done by reviving all players with the argument false, exactly as revive_players
    /// does.
    /// </summary>
    internal static void heal_players()
    {
        Game.Instance.ReviveAllPlayers( false );
    }

    internal static void revive_players( bool showRessurectMsg = false )
    {
        Game.Instance.ReviveAllPlayers( false );
    }

    internal static void revive_dead_players( bool baseRevive = false, bool showRessurectMsg = false )
    {
        Game.Instance.ReviveAllDeadPlayers( baseRevive, showRessurectMsg );
    }

    internal static void follow_actor( string actorName )
    {
        Script.camera.cameraFollow( actorName );
    }

    internal static void follow_player()
    {
        Script.camera.cameraFollowPlayer();
    }

    internal static void disable_actor( string p )
    {
        Script.actor.enableActor( false, p );
    }

    /// <summary>
    /// Matches either the raw argument or its mapped object name, so both "archer" and
    /// "jasker_meta" match a stored "jasker_meta".
    /// </summary>
    internal static bool is_last_dead_player( string name )
    {
        if( Game.lastDeadPlayer == name || Game.lastDeadPlayer == getPlayerObjectName( name ) )
            return true;
        return false;
    }
    
    /// <summary>
    /// The helper must exist, because its transform is read directly. The actor is moved to the
    /// helper's world position.
    /// </summary>
    internal static void move_to( string actorName, string helperName )
    {
        Script.actor.moveActorTo( Script.actor.getActor( actorName ), Script.getHelper( helperName ).transform.position );
    }

    /// <summary>
    /// Both lookups use an as cast, so an actor that is missing or is not an AIController gives
    /// null.
    /// </summary>
    internal static void set_owner( string who, string owner, int type = 1 )
    {
        AIController actor = Game.Instance.GetActor(who) as AIController;
        AIController owner2 = Game.Instance.GetActor(owner) as AIController;
        
        if( actor == null )
        {
            Debug.Log( "Set owner - Could not find actor: " + who );
        } else
        {
            // An empty owner string clears the owner. Any other string assigns owner2, which is
            // null when that owner was not found.
            if( owner == string.Empty )
            {
                actor.owner = null;
            } else
            {
                actor.owner = owner2;
            }
        }
    }

    internal static void enable_actor( string p )
    {
        Script.actor.enableActor( true, p );
    }

    /// <summary>
    /// Disables the actor first, then removes it from the scene if it can still be found by name.
    /// </summary>
    internal static void destroy_enemy( string p )
    {
        Script.actor.enableActor( false, p );
        if( Script.actor.getActor( p ) != null )
        {
            Script.actor.getActor( p ).RemoveFromScene();
        }
    }

    /// <summary>
    /// Needs both a helper with that name and an ObjectAnimator on it. If either is missing,
    /// nothing plays.
    /// </summary>
    internal static void play_custom_actor_animation( string helperName, string animationName )
    {
        Helper helper = Script.getHelper(helperName);
        if( helper )
        {
            ObjectAnimator animator = helper.GetComponent<ObjectAnimator>();
            if( animator )
            {
                animator.PlayAnimation( animationName );
            }
        }
    }

    internal static void open_worldmap()
    {
        Script.showWorldMap();
    }

    internal static void disable_player( string name )
    {
        string playerName = getPlayerObjectName( name );
        Game.Instance.DisablePlayer( playerName, false );
    }

    /// <summary>
    /// The party counts as full when the last slot of usableActors holds a non-empty name.
    /// </summary>
    public static bool full_party()
    {
        if( Game.usableActors[Game.usableActors.Length - 1] != string.Empty )
            return true;
        return false;
    }

    internal static void unlearn_player( string name )
    {
        string playerName = getPlayerObjectName( name );
        PlayerManager.SetPlayerLearned( playerName, false );
    }

    /// <summary>
    /// Switches with forced set to true only when the mapped name occupies a usable slot.
    /// SwitchToActor runs once for each slot holding that name.
    /// </summary>
    internal static void set_player( string name )
    {
        string playerName = getPlayerObjectName( name );

        var length = Game.usableActors.Length;
        for (int i = 0; i < length; i++) 
        {
            if (Game.usableActors[i] == playerName) {
                Game.Instance.SwitchToActor(playerName, true);
            }
        }
    }

    internal static void hide_game_interface()
    {
        Script.gui.enableGui( false );
    }

    /// <summary>
    /// Clears the personal inventory of the first playable actor whose uniqueName equals the mapped
    /// name.
    /// </summary>
    internal static void clear_inventory( string name )
    {
        string playerName = getPlayerObjectName( name );
        for (int i = 0; i < Game.playableActors.Length; i++)
        {
            if (Game.playableActors[i].uniqueName == playerName)
            {
                Game.playableActors[i].ClearPersonalInventory();
                break;
            }
        }
    }

    internal static void clear_common_inventory()
    {
        Game.player.ClearGlobalInventory();
    }

    /// <summary>
    /// Saves to slot 0 in SerializeEverything mode, passing true as the third argument.
    /// </summary>
    internal static void savegame()
    {
        VikingSerialization.SaveGame(0, VikingSerialization.SerializeMode.SerializeEverything, true);
    }

    /// <summary>
    /// The second argument is the inverse of force, so autosave(true) passes false and autosave()
    /// passes true.
    /// </summary>
    public static void autosave( bool force = false )
    {
        Game.SaveOnSlot( VikingSerialization.SaveSlot.AutoSave, !force );
    }

    /// <summary>
    /// Both names are cleared before the smith shop opens so that no names set by an earlier shop
    /// remain on the inventory screen.
    /// </summary>
    internal static void open_craft()
    {
        GuiInventory.Instance.shopName = string.Empty;
        GuiInventory.Instance.merchantName = string.Empty;
        Script.shop.startShop( Item.ShopTypeMask.smith );
    }
    
    /// <summary>
    /// Uses the name as given with no alias mapping, so callers pass the object name. It acts only
    /// when the player is currently usable.
    /// </summary>
    internal static void disable_map_player( string name )
    {
        string playerName = name;
        if( PlayerManager.CanUsePlayer( playerName ) )
        {
            PlayerManager.SetCanUsePlayer( playerName, false );
            if( Game.player.uniqueName == playerName ) // so we dont get stuck as disabled player
            {
                Game.Instance.SwitchPlayerLeft();
            }
            // The lock icon index is the player's slot in usableActors, and only the first
            // matching slot is updated.
            for( int i = 0; i < Game.usableActors.Length; i++ )
                if( Game.usableActors[i] == playerName )
                {
                    GuiCharactersManager.Instance.SetLockIcons( i, true );
                    break;
                }
        }
    }

    /// <summary>
    /// Counterpart of disable_map_player. It acts only when the player is currently unusable,
    /// clears the lock icon on the first matching slot, and does not switch players.
    /// </summary>
    internal static void enable_map_player( string name )
    {
        string playerName = name;
        if( !PlayerManager.CanUsePlayer( name ) )
        {
            PlayerManager.SetCanUsePlayer( playerName, true );
            for (int i = 0; i < Game.usableActors.Length; i++)
                if (Game.usableActors[i] == playerName)
                {
                    GuiCharactersManager.Instance.SetLockIcons( i, false );
                    break;
                }
        }
    }

    /// <summary>
    /// Enables the player with force when not yet usable, and marks them as the necessary player in
    /// both cases.
    /// </summary>
    internal static void set_neccessary_map_player( string name )
    {
        string playerName = getPlayerObjectName( name );
        if( !is_enabled_player( name ) )
        {
            Game.Instance.EnablePlayer( playerName, true );
        }
        PlayerManager.SetNeccessaryPlayer( playerName );
    }
    
    internal static void start_shop( string p1, string p2 )
    {
        Script.shop.startShop( Item.ShopTypeMask.merchant, p1, p2 );
    }

    internal static uint get_item_num( string itemName )
    {
        return Game.player.GetInventoryItemCount( itemName );
    }

    /// <summary>
    /// The popup shows the raw amount with a plus sign; for example, 50 displays "+50". The gold is
    /// added even when no caption instance exists.
    /// </summary>
    internal static void add_gold( uint value )
    {
        if( GuiScreenCaption.Instance )
        {
            GuiScreenCaption.Instance.DisplayMessageIco( Utils.Color( "+" + value.ToString(), Utils.Colors.GetColors( IItem.ItemRarity.COMMON ) ),
                Utils.Color( GFLanguageManager.GetTextValue( 2186 ), Utils.Colors.GetColors( IItem.ItemRarity.QUEST ) ), "", 4.0f
                , GuiResources.Instance.sideMessageGoldSprite
                , UtilsGui.GetItemRarityBackground( IItem.ItemRarity.QUEST ) );
        }
        GameStats.AddGold( value );
    }

    internal static uint get_gold()
    {
        return GameStats.gold;
    }

    internal static void spend_gold( uint p )
    {
        GameStats.SpendGold( p );
    }

    internal static bool is_learned_player( string playerName )
    {
        string name = getPlayerObjectName(playerName);
        return PlayerManager.IsPlayerLearned( name );
    }

    internal static bool inside_object( string p )
    {
        return Script.player.isPlayerInArea( p );
    }

    public static void force_enable_player( string name )
    {
        enable_player( name, true );
    }

    public static void enable_playerswitch( bool enabled )
    {
        Game.canSwitchActors = enabled;
    }

    /// <summary>
    /// Pins the camera, swaps the main panel for the puzzle window, installs the callbacks, blocks
    /// player input and marks a cutscene as running.
    /// </summary>
    public static void enable_puzzle_screen( string cameraPinHelper, string cameraTarget, Action onUpdate = null, Action<bool> onFinish = null )
    {
        // With a target, the camera pins through Script.camera. Without one, the isometric camera
        // pins directly to the helper's GameObject, which must exist.
        if (!String.IsNullOrEmpty( cameraTarget ))
            Script.camera.cameraPin( cameraPinHelper, cameraTarget, 10f, 0.1f, 0f, 0f );
        else
            Game.Instance.isometricCamera.Pin( Script.getHelper( cameraPinHelper ).gameObject, null, 10f, 1f, 0f, 0f );

        // The main panel is hidden before the puzzle window is shown, so the two are not visible
        // together.
        GuiMain.Instance.SetVisibleMainPanel( false );
        GuiMain.Instance.SetPuzzleWindowEnable( true );

        GuiMain.Instance.puzzleScreen.onFinish = onFinish;
        GuiMain.Instance.puzzleScreen.onUpdate = onUpdate;

        // Player input stays ignored and the cutscene flag stays set until disable_puzzle_screen
        // or other code clears them.
        Game.player.SetIgnoreInput( true );
        Script.cutscene.isCutscene = true;
    }

    /// <summary>
    /// Clears the cutscene flag and then hands the success result to the puzzle screen's Disable.
    /// </summary>
    public static void disable_puzzle_screen( bool success = false )
    {
        Script.cutscene.isCutscene = false;
        GuiMain.Instance.puzzleScreen.Disable( success );
    }

    public static void set_puzzle_screen_button( InControl.PlayerAction inputAction, int actionDescription, Action onButtonPressed = null, Action onButtonHold = null, Action onButtonReleased = null, bool hiddenButton = false )
    {
        GuiMain.Instance.puzzleScreen.SetButton( inputAction, actionDescription, onButtonPressed, onButtonHold, onButtonReleased, hiddenButton );
    }

    public static void remove_puzzle_screen_button( InControl.PlayerAction inputAction )
    {
        GuiMain.Instance.puzzleScreen.RemoveButton( inputAction );
    }

    public static void clear_puzzle_screen_buttons()
    {
        GuiMain.Instance.puzzleScreen.ClearButtons();
    }
}
