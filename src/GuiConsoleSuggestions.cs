/*
 * Describes console commands for autocompletion: each Suggestion holds a keyword, an optional
 * hint, an argument count and optional per-argument types, and the static Suggestions list gathers
 * one entry per command. GuiConsole.OnValueChange searches the list in order and takes the first
 * keyword that starts with the typed prefix, so entry order decides which completion wins; typing
 * s completes to switchcontrol because it comes before suicide, spawn and show. Bare strings in
 * the list become entries through the implicit conversion, and commands not listed, such as map or
 * tp, still run but get no completion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SType = GuiConsole.Suggestion.SType;

public partial class GuiConsole : MonoBehaviour
{
    //--- Nested Types ---//

    /*
     * Console command suggestion.
     */
    public struct Suggestion
    {
        /*
         * Type of command argument.
         */
        public enum SType
        {
            /// <summary>
            /// Only Text and Bool exist; GetSType falls back to Text for anything it cannot answer.
            /// </summary>
            Text = 0,
            Bool = 1
        }

        public string keyword;
        public string hint;
        /// <summary>
        /// Expected argument count, -1 for unknown; set separately from args, so
        /// create_player_async declares 3 with no types.
        /// </summary>
        public int argsCount;
        /// <summary>
        /// Per-argument types; may be null or empty, and GetSType treats both as all Text.
        /// </summary>
        public SType[] args;

        public Suggestion(string keyword,
                          int argsCount = -1)
        {
            this.keyword = keyword;
            this.hint = string.Empty;
            this.argsCount = argsCount;
            this.args = null;
        }

        public Suggestion(string keyword,
                          params SType[] args)
        {
            this.keyword = keyword;
            this.hint = string.Empty;
            this.args = args;
            // An empty type list means an unknown count, so passing no types gives -1, not 0.
            this.argsCount = args.Length;

            // No argument types means unknown count of arguments
            if (this.argsCount == 0)
                this.argsCount = -1;
        }

        public Suggestion(string keyword,
                          string hint,
                          int argsCount = -1)
        {
            this.keyword = keyword;
            this.hint = hint;
            this.argsCount = argsCount;
            this.args = null;
        }

        public Suggestion(string keyword,
                          string hint,
                          params SType[] args)
        {
            this.keyword = keyword;
            this.hint = hint;
            this.args = args;
            this.argsCount = args.Length;

            // No argument types means unknown count of arguments
            if (this.argsCount == 0)
                this.argsCount = -1;
        }

        /*
         * Type of argument at given index, text by default.
         */
        public SType GetSType(int argIndex)
        {
            // A null array, a negative index or an index past the end all give Text. Example:
            // spawn declares two Text arguments, so index 2 also gives Text.
            if (args == null || argIndex < 0 || argIndex >= args.Length)
                return SType.Text;

            return args[argIndex];
        }

        public static implicit operator Suggestion(string keyword)
        {
            // Lets the Suggestions list hold bare strings such as exec or bind, which get no hint
            // and an unknown argument count.
            return new Suggestion(keyword, -1);
        }

        public static implicit operator string(Suggestion suggestion)
        {
            // OnValueChange relies on this to put find[0] straight into the input field as its
            // keyword.
            return suggestion.keyword;
        }
    }



    //--- Static Properties ---//

    /*
     * Console commands suggestions.
     */ 
    public static readonly List<Suggestion> Suggestions = new List<Suggestion>
    {
        ns( "csv", 0 ),
        "switchcontrol",
        ns( "heal", 0 ),
        ns( "suicide", 0 ),
        ns( "spawn", SType.Text, SType.Text ),
        ns( "teleport", SType.Text ),
        ns( "drop", SType.Text ),
        ns( "hide", "Hide GUI panel.", 0 ),
        ns( "show", "Show GUI panel.", 0 ),
        ns( "exp", SType.Text ),
        ns( "god", 0 ),
        ns( "fps", 0 ),
        ns( "disable_cooldowns", 0 ),
        ns( "enable_cooldowns", 0 ),
        ns( "free_cam", SType.Text ),
        ns( "fly_cam", SType.Text ),
        ns( "reset_cam", -1 ),
        ns( "actor_culling", SType.Bool ),
        ns( "remove_dropped_items", 0 ),
        ns( "invisible", 0 ),
        ns( "debug_enemies", 0 ),
        ns( "quest_info", SType.Text, SType.Text ),
        ns( "gore", 0 ),
        ns( "konzolahet", 0 ),
        ns( "supamida", 0 ),
        ns( "log_quest_state", 0 ),
        ns( "damage", 0 ),
        ns( "difficulty", SType.Text ),
        ns( "level", SType.Text ),
        ns( "skill_point", SType.Text ),
        ns( "uber", SType.Text ),
        ns( "change", SType.Text, SType.Text ),
        ns( "likegod", 0 ),
        ns( "gold", SType.Text ),
        ns( "candy", SType.Text ),
        ns( "candyAmount", SType.Text ),
        ns( "soul", SType.Text ),
        ns( "maxsouls", 0 ),
        ns( "speedm", 0 ),
        ns( "speeda", 0 ),
        ns( "revive_all", 0 ),
        ns( "mana", 0 ),
        ns( "lina", 0 ),
        ns( "items", 0 ),
        ns( "char", SType.Text ),
        ns( "demo", "demo 0 = default, demo 1 = publisher, demo 2 = gamescon", SType.Text ),
        ns( "keys", 0 ),
        ns( "books", 0 ),
        ns( "quests", 0 ),
        ns( "sigils", 0 ),
        ns( "stones", 0 ),
        ns( "moontotems", 0 ),
        ns( "quickdev", 0 ),
        ns( "add_carrissa", 0 ),
        ns( "add_evia", 0 ),
        ns( "add_kalig", 0 ),
        ns( "add_ishkai", 0 ),
        ns( "add_ironclad", 0 ),
        ns( "add_zaar", 0 ),
        ns( "create_player_async", 3 ),
        ns( "clear_inventory", 0 ),
        ns( "full_charges", 0 ),
        ns( "time_scale", SType.Text ),
        ns( "mceno", 0 ),   // Go to cenotaph map
        ns( "mworld", 0 ),  // Go to world map
        ns( "kvacinka", 0 ),    // Turns developer mode on and off
        ns( "runes", 0 ),
        ns( "notificators", 0 ),
        ns( "detailed_item_notificator", 0 ),
        ns( "save_exists", SType.Text ), 
        "exec",
        "bind",
        ns( "party", 0 ),
        ns( "enchant", 0 ),
        ns( "get_quest", SType.Text ),
        ns( "dlc", SType.Text ),
        ns( "tutorials", 0 ),
        ns( "stash", 0 ),
        ns( "drop_all", 0 ),
        "mailto",

        ns("itemsall", 0),
        ns("maxdevourer", 0),
        ns("maxkalig", 0),
        ns("maxevia", 0),
        ns("maxjasker", 0),
        ns("maxurshak", 0),
        ns("maxironclad", 0),
        ns("maxzaar", 0),
        ns("maxsebekan", 0),
        ns("maxwasp", 0),
        ns("maxwoodman", 0),
        ns("maxfalon", 0),
        ns("maxdarius", 0),
        ns("maxdraconite", 0),
        ns("maxshadowhand", 0),

        "open",

        "ps4",

        ns("set_quest_state", SType.Text, SType.Text),
        ns("set_quest_helper_state", SType.Text, SType.Text),
        ns("reveal_map", 0),
        ns("set_volume", "set_volume [global] <value=0:x>", SType.Text),
        ns("get_volume", "get_volume [global]", -1),
        ns( "trophy", 3 ),
        ns( "autotest", 0 ),
        ns( "res_obj_exists", SType.Text ),
        ns( "unload_unused_assets", 0),

        ns("get_candies", 0),
        ns("get_thrown_candies", 0)
    };
}
