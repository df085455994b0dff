// The start's scene, the worlds and travel: what the pause and death menu, world switching, travel
// and the minimap look up in a played map; the other maps that travel leads to.
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class FirstScene
{
    static partial void BuildWorld(Map map)
    {
        // The object whose size the minimap shows (the map's ground, 120 x 120 round the origin).
        if (map.game.minimapObject == null)
        {
            map.game.minimapObject = Make("minimap_bounds", typeof(MeshRenderer));
            map.game.minimapObject.transform.localScale = new Vector3(120f, 1f, 120f);
        }
        BuildTombsWorldObjects(map);
        BuildMinimap(map);
    }

    static partial void BuildWorldGui(Map map)
    {
        BuildIngameMenu(map);
        BuildWorldMap(map);
    }

    // The world map (the cenotaphs' travel map; made by the base step, closed): its list of
    // destinations (a scroller whose rows the pool copies from a template), the map picture's
    // parts, and the component that fills the list (RaidMap).
    static void BuildWorldMap(Map map)
    {
        GuiRaidMenu raids = map.gui.raids;
        if (raids.locationList != null) return;
        GameObject window = raids.gameObject;
        window.AddComponent<RaidMap>();
        Refs(raids, "map", "player", "cenotaphAnim");
        raids.questMarker = new RectTransform[0];
        GameObject list = Child(window, "locationList", typeof(RectTransform));
        list.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 600f);
        GameObject content = Child(list, "content", typeof(RectTransform));
        // The row template (active under an inactive holder, so its copies wake as they are made);
        // the mouse reaches a row through its mouse selector.
        GameObject templates = Child(list, "templates", typeof(RectTransform));
        templates.SetActive(false);
        GameObject row = Child(templates, "row", typeof(RectTransform), typeof(Gui.ManualMouseSelector));
        WorldSet(row.GetComponent<Gui.ManualMouseSelector>(), "m_interactable", true);
        GuiLocationElement element = row.AddComponent<GuiLocationElement>();
        WorldSet(element, "m_mouseSelector", row.GetComponent<Gui.ManualMouseSelector>());
        element.rect = row.GetComponent<RectTransform>();
        element.rect.sizeDelta = new Vector2(400f, 25f);
        element.subLocation = Child(row, "subLocation", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        element.mainLocation = Child(row, "mainLocation", typeof(RectTransform), typeof(GuiColoredText)).GetComponent<GuiColoredText>();
        element.selectorBg = Child(row, "selectorBg", typeof(RectTransform));
        element.line = Child(row, "line", typeof(RectTransform));
        element.questTracker = Child(row, "questTracker", typeof(RectTransform));
        raids.locationList = list.AddComponent<GuiLocationList>();
        WorldSet(raids.locationList, "m_contentRectTransform", content.GetComponent<RectTransform>());
        WorldSet(raids.locationList, "m_elementPrefab", element);
    }

    // Where the tombs' cenotaph stands, and the flag beside it where travel to the tombs arrives.
    public static readonly Vector3 TombsCenotaphPosition = new Vector3(-10f, 0f, 6f);

    // The tombs' objects that the worlds and travel read: the cenotaph (first use activates it,
    // later uses open the travel map) with its arrival flag, and the start area's obstacle that the
    // map's script raises in the real world.
    static void BuildTombsWorldObjects(Map map)
    {
        if (GameObject.Find("dd_travelpoint_cenothapstart") != null) return;
        GameObject ceno = Make("dd_travelpoint_cenothapstart", typeof(BoxCollider), typeof(ObjectController));
        ceno.transform.position = TombsCenotaphPosition;
        ceno.layer = LayerMask.NameToLayer("object");
        cenotaph c = ceno.AddComponent<cenotaph>();
        c.cenotaphHelper = "cenotaph_sacred";
        c.meshes = new cenotaph.MaterialCenoEntry[0];
        ceno.AddComponent<dd_travelpoint_cenothapstart>();
        Make("dd_travelpoint_flag_cenostart", typeof(Helper)).transform.position = TombsCenotaphPosition + new Vector3(2f, 0f, 0f);

        Make("start_area_obstacle", typeof(NavMeshObstacle), typeof(Helper));
    }

    static void WorldSet(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    // The maps that travel leads to (load_level, the cenotaphs, the world map) and their map scripts.
    // Each is built as the first map (BuildMap, every part's step), then its own map script takes
    // the place of the first map's.
    static readonly (string scene, Type script)[] s_TravelMaps =
    {
        ("prologue_map", typeof(prologue_mapstart)),
        ("ch1_thole", typeof(ch1_thole_mapstart)),
        ("ch1_hostel", typeof(ch1_hostel_mapstart)),
        ("ch1_fighter_guild_cellar", typeof(ch1_fighter_guild_cellar_mapstart)),
        ("ch1_hideout", typeof(ch1_hideout_mapscript)),
        ("ch1_merchant_guild", typeof(ch1_merchant_guild_mapstart)),
        ("ch1_crypts", typeof(ch1_crypts_mapstart)),
        ("ch1_lower_crypts", typeof(ch1_lower_crypts_mapstart)),
        ("ch1_lower_crypts_demo", typeof(ch1_lower_crypts_demo_mapscript)),
        ("ch1_imperial_tomb_I", typeof(ch1_it1_mapstart)),
        ("ch1_burial_grounds", typeof(bg_mapscript)),
        ("ch2_nomads_camp", typeof(ch2_nomads_camp_mapscript)),
        ("ch2_outlands", typeof(ch2_ou_mapstart)),
        ("ch2_oasis", typeof(ch2_oa_mapscript)),
        ("ch2_ruins", typeof(ch2_ruins_mapscript)),
        ("ch2_kogogaak", typeof(ch2_kogogaak_mapscript)),
        ("ch2_broken_spear_pass", typeof(ch2_broken_spear_pass_mapscript)),
        ("ch2_canyon", typeof(ch2_canyon_mapscript)),
        ("ch2_imperial_tomb_II", typeof(ch2_it2_mapstart)),
        ("ch2_imperial_tomb_III", typeof(ch2_it3_mapstart)),
        ("ch2_underground", typeof(ch2_underground_mapscript)),
        ("ch2_sun_queen_chamber", typeof(ch3_sqc_mapstart)),
        ("ch3_border_camp", typeof(ch3_border_camp_mapscript)),
        ("ch3_conclave", typeof(ch3_conclave_mapscript)),
        ("ch3_duratyr", typeof(ch3_duratyr_mapscript)),
        ("ch3_glade", typeof(ch3_glade_mapscript)),
        ("ch3_hermits_cavern", typeof(ch3_hc_mapstart)),
        ("ch3_hidden_fortress", typeof(ch3_hidden_fortress_mapscript)),
        ("ch3_roots_dream", typeof(ch3_rod_mapstart)),
        ("ch3_taymurian_wilds", typeof(ch3_tw_mapstart)),
        ("ch3_taymurian_wilds2", typeof(ch3_tw2_mapscript)),
        ("ch3_ziggurat_of_the_sun", typeof(ch3_zig_mapstart)),
        ("ch4_civil_mage_villa", typeof(ch4_cmv_mapstart)),
        ("ch4_crypt_XIII", typeof(ch4_crypt_XIII_mapscript)),
        ("ch4_fallen_eagle_pass", typeof(ch4_fallen_eagle_pass_mapstart)),
        ("ch4_fallen_eagle_fortress", typeof(ch4_fef_mapstart)),
        ("ch4_house_malfagon", typeof(ch4_house_malfagon_mapscript)),
        ("ch4_house_of_eagle", typeof(ch4_house_of_eagle_mapscript)),
        ("ch4_inn", typeof(ch4_inn_mapscript)),
        ("ch4_imperial_tomb_IV", typeof(ch4_it4_mapstart)),
        ("ch4_kyallisar", typeof(ch4_kyallisar_mapscript)),
        ("ch4_lower_kyallisar", typeof(ch4_lower_kyallisar_mapscript)),
        ("ch4_prison", typeof(ch4_prison_mapscript)),
        ("ch4_sewers", typeof(ch4_sewers_mapscript)),
        ("ch4_sewers2", typeof(ch4_sewers2_mapscript)),
        ("ch5_border_defences", typeof(ch5_border_defences_mapscript)),
        ("ch5_ice_caverns", typeof(ch5_ice_caverns_mapscript)),
        ("ch5_imperial_tomb_V", typeof(ch5_imperial_tomb_V_mapscript)),
        ("ch5_imperial_tomb_VI", typeof(ch5_imperial_tomb_VI_mapscript)),
        ("ch5_imperial_tomb_VII", typeof(ch5_imperial_tomb_VII_mapscript)),
        ("ch5_meltwater_bastion", typeof(ch5_meltwater_bastion_mapscript)),
        ("ch5_oracle", typeof(ch5_oracle_mapscript)),
        ("ch5_razor_supply_camp", typeof(ch5_razor_supply_camp_mapscript)),
        ("ch5_red_smoke_mountain", typeof(ch5_red_smoke_mountain_mapscript)),
        ("ch5_sinter_tol", typeof(ch5_sinter_tol_mapscript)),
        ("ch5_wastes", typeof(ch5_wastes_mapscript)),
        ("ch6_civil_mage_villa_des", typeof(ch6_cmv_des_mapscript)),
        ("ch6_fallen_eagle_pass_des", typeof(ch6_fallen_eagle_pass_des_mapscript)),
        ("ch6_kyallisar_des", typeof(ch6_kyallisar_des_mapscript)),
        ("ch6_lower_kyallisar_des", typeof(ch6_lower_kyallisar_des_mapscript)),
        ("ch6_thole_des", typeof(ch6_thole_des_mapscript)),
        ("dlc_arcanum", typeof(dlc_arcanum_mapscript)),
        ("dlc_necropolis", typeof(dlc_necropolis_mapscript)),
        // Maps that travel leads to whose map script is not among the scripts: built without one.
        ("ch1_house_cellar", null),
        ("ch2_shrine", null),
        ("ch2_hexapod_cave", null),
        ("ch3_duratyr_interier", null),
        ("ch3_hidden_fortress_boss", null),
        ("ch3_ziggurat_test_01", null),
        ("ch3_ziggurat_test_02", null),
        ("ch3_ziggurat_test_03", null),
        ("ch4_fallen_eagle_pass_demo", null),
        ("lair", null),
    };

    // Where a map's travel flag stands (the point the heroes arrive at).
    public static readonly Vector3 TravelFlagPosition = new Vector3(12f, 0f, -8f);

    static partial void RegisterMapScenes()
    {
        foreach ((string scene, Type script) in s_TravelMaps)
        {
            Type type = script;
            Engine.RegisterScene(scene, name => BuildTravelMap(name, type));
        }
    }

    static void BuildTravelMap(string name, Type script)
    {
        BuildMap(name);
        Map map = Current;
        GameObject holder = map.script.gameObject;
        UnityEngine.Object.DestroyImmediate(map.script);
        // A map whose script reads its own objects at its start holds them in its data (Resources
        // maps/<map>): the map script with its fields, and those objects under it.
        GameObject content = Resources.Load<GameObject>("maps/" + name);
        if (content != null)
        {
            UnityEngine.Object.DestroyImmediate(holder);
            map.script = UnityEngine.Object.Instantiate(content).GetComponent<MapScript>();
            map.script.name = name + "_mapscript";
        }
        else map.script = script != null ? (MapScript)holder.AddComponent(script) : null;
        map.game.mapScript = map.script;

        // The flag that the travel named (each map holds the flags of its ways in).
        if (!string.IsNullOrEmpty(Game.NextPlayerSpawnPoint) && GameObject.Find(Game.NextPlayerSpawnPoint) == null)
        {
            Make(Game.NextPlayerSpawnPoint, typeof(Helper)).transform.position = TravelFlagPosition;
        }
    }

    // The in-game menu (Esc; the base step makes it, closed): its main screen, the screen shown
    // after death with its buttons and the parts its code reads; GuiEscEvent runs the menu key.
    static void BuildIngameMenu(Map map)
    {
        GameObject menu = map.gui.menu;
        GuiIngameMenu igm = menu.GetComponent<GuiIngameMenu>();
        if (igm.baseLogo != null) return;
        Refs(igm, "abandomRaid", "baseLogo", "deadLogo");
        if (igm.baseLeaveDemoImg == null)
        {
            Refs(igm, "baseLeaveDemoImg");
            igm.baseLeaveDemoImg.gameObject.SetActive(false);
        }
        // The main screen's buttons (their clicks as the menu's inspector wires them).
        GameObject main = Child(menu, "scr_main", typeof(RectTransform));
        Child(main, "resume", typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(igm.ResumGame);
        Child(main, "exit", typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(igm.ExitToMainMenu);
        igm.quitButton = Child(main, "quit", typeof(RectTransform), typeof(Image), typeof(Button));
        igm.quitButton.GetComponent<Button>().onClick.AddListener(igm.ExitToSystem);
        MenuButton(main, "save", igm, "SetSaveGameScreen");
        MenuButton(main, "load", igm, "SetLoadGameScreen");
        MenuButton(main, "options", igm, "SetOptionsScreen");
        // (The tutorials' button shows once a tutorial has been seen.)
        igm.tutorialButton = MenuButton(main, "tutorials", igm, "SetTutorialScreen").gameObject;
        // The main screen's buttons, locked while the tutorials are shown.
        igm.mainCanvasGroup = main.AddComponent<CanvasGroup>();
        // The screen shown after the main hero's death: load the last save, choose a save, exit.
        GameObject dead = Child(menu, "scr_main_dead", typeof(RectTransform));
        igm.loadLastGameButton = MenuButton(dead, "load_last", igm, "LoadLastSave");
        MenuButton(dead, "load", igm, "SetLoadGameScreen");
        MenuButton(dead, "exit", igm, "ExitToMainMenu");
        // The options screen: its buttons (in the order of optionsButtons: gameplay, controls,
        // video, audio) open the option panels, screens of the menu named as SetPanel asks.
        GameObject options = Child(menu, "scr_options", typeof(RectTransform));
        igm.optionsButtons.Add(MenuButton(options, "gameplay", igm, "SetGameplayScreen"));
        igm.optionsButtons.Add(MenuButton(options, "controls", igm, "SetControlsScreen"));
        igm.optionsButtons.Add(MenuButton(options, "video", igm, "SetVideoScreen"));
        igm.optionsButtons.Add(MenuButton(options, "audio", igm, "SetAudioScreen"));
        igm.gameplayScreen = MenuGameplayOptions(menu);
        igm.gameplayScreen.name = "scr_gameplay";
        igm.controlsScreen = MenuControlsOptions(menu);
        igm.controlsScreen.name = "scr_controls";
        igm.controlsScreen.controlsList.isMainMenu = false;
        igm.videoScreen = MenuVideoOptions(menu);
        igm.videoScreen.name = "scr_video";
        igm.audioScreen = MenuAudioOptions(menu);
        igm.audioScreen.name = "scr_audio";
        // The tutorials screen and its list of the tutorials seen (a row shows its tutorial).
        GameObject tutorials = Child(menu, "scr_tutorials", typeof(RectTransform));
        tutorials.SetActive(false);
        igm.tutorialScreen = tutorials.AddComponent<GuiTutorialScreen>();
        igm.tutorialScreen.tutorialList = MenuScroller<GuiTutorialList, GuiTutorialElement>(tutorials, "list", row =>
        {
            row.selectorBg = Child(row.gameObject, "selector_bg", typeof(RectTransform));
            row.text = MenuPart<Text>(row.gameObject, "text");
        });
        igm.mainScreenNavigation = menu.AddComponent<NavigationController>();
        map.gui.gameObject.AddComponent<GuiEscEvent>();
    }
}
