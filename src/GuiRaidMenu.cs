/*
 * Drives the world map: moving and dragging the map view, the list of travel destinations, and the
 * map nodes that select, mark and launch them. Each opening fills the destination list through
 * AddRaid. On this menu, GetLocation ties a node's text key to a Location and SelectMapLocation
 * ties a Location to its helper position. GuiRaidItem nodes reach the menu through
 * GuiMain.Instance.raids and share its lastSelectedSublocation, so that only one node appears
 * selected. Update both animates the map toward a chosen helper and lets a held left mouse button
 * drag it, with the drag clamped to the box the helpers span.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// One clickable destination node on the map. It swaps its icon between the default, selected and
/// current sprites, and on click travels to the Location whose name equals its mapText key.
/// </summary>
public class GuiRaidItem : MonoBehaviour
{
    public Text mapTextGui;
    public Image textBg;
    public Image mapIcon;
    public TranslatableText mapText;
    public Sprite selectedSprite;
    public Sprite defaultSprite;
    public Sprite currentSprite;
    private RectTransform m_rect;
    private bool m_isCurrent = false;

    void Awake()
    {
        m_rect = GetComponent<RectTransform>();
    }

    void OnEnable()
    {
		if (mapTextGui)
		{
			// The label is refreshed on each enable, uppercased and set to size 22.
			mapTextGui.text = mapText.text.ToUpper();
			mapTextGui.fontSize = 22;
		}
    }

    public void Select()
    {
        // Selection only happens when both the icon and the selected sprite are assigned. It
        // deselects the previous node so at most one shows the selected sprite.
        if (mapIcon && selectedSprite)
        {
            mapIcon.sprite = selectedSprite;
            
            if (GuiMain.Instance && GuiMain.Instance.raids)
            {
                if (GuiMain.Instance.raids.lastSelectedSublocation != null)
                {
                    GuiMain.Instance.raids.lastSelectedSublocation.Deselect();
                }
                GuiMain.Instance.raids.lastSelectedSublocation = this;
            }
        }
    }

    public void MouseSelect()
    {
        if (GuiMain.Instance && GuiMain.Instance.raids && mapIcon && selectedSprite)
        {
            // The hover sound plays only when this node was not already showing its selected
            // sprite, so repeated hovers stay silent.
            if (mapIcon.sprite != selectedSprite)
            {
                GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
            }

            if (GuiMain.Instance.raids.lastSelectedSublocation != null)
            {
                GuiMain.Instance.raids.lastSelectedSublocation.Deselect();
            }

            if (mapIcon && selectedSprite)
            {
                mapIcon.sprite = selectedSprite; 
            }
        
            // Also updates the side panel's image and text for this node's text key.
            GuiMain.Instance.raids.SetSublocationSpriteAndText(mapText._key);
            GuiMain.Instance.raids.lastSelectedSublocation = this;
        }
    }

    public void MouseClick()
    {
        if (GuiMain.Instance && GuiMain.Instance.raids)
        {
            GuiRaidMenu.Location loc = GuiMain.Instance.raids.GetLocation(mapText._key);
            // On success the node either closes the menu, if its location is grayed out, or
            // unpauses and loads the location's scene and spawn point. On failure the same check
            // is repeated with the second argument set to true.
            if (PlayerManager.CheckPlayerAvailability(loc.mapPath, false))
            {
                if(loc.isGrayedOut)
                {
                    if (GuiMain.Instance && GuiMain.Instance.raids)
                    {
                        GuiMain.Instance.raids.BackButton();
                    }
                    return;
                }
                Game.Instance.SetPaused(false, true);
            	Game.Instance.ChangeScene(loc.mapPath, loc.spawnPoint, true, true, loc.sceneName, true);
            }
            else
            {
                PlayerManager.CheckPlayerAvailability(loc.mapPath, true);
            }
        }   
    }

    public void SetCurrent()
    {
        if (mapIcon && currentSprite)
        {
            mapIcon.sprite = currentSprite;
        }

        m_isCurrent = true;
        if (GuiMain.Instance && GuiMain.Instance.raids && GuiMain.Instance.raids.player)
        {
            // Parenting to this node sets the marker's offset relative to it. Reparenting to the
            // map afterwards keeps that world position, since SetParent keeps world position by
            // default.
            GuiMain.Instance.raids.player.SetParent(m_rect);
            GuiMain.Instance.raids.player.anchoredPosition = new Vector2(-26,8);
            GuiMain.Instance.raids.player.SetParent(GuiMain.Instance.raids.map);
            GuiMain.Instance.raids.player.gameObject.SetActive(true);
        }
    }

    public void SetQuestMarker(bool markerOnly)
    {
        // Uses the first inactive marker from the pool. If all are active, no marker is placed.
        if (GuiMain.Instance && GuiMain.Instance.raids && GuiMain.Instance.raids.questMarker.Length > 0)
        {
            RectTransform rect = null;
            for (int i = 0; i < GuiMain.Instance.raids.questMarker.Length; i++)
            {
                if (!GuiMain.Instance.raids.questMarker[i].gameObject.activeSelf)
                {
                    rect = GuiMain.Instance.raids.questMarker[i];
                    break;
                }
            }

            if (!rect)
            {
                return;
            }

            rect.SetParent(m_rect);
            if (GuiMain.Instance.raids.player)
            {
                // A marker placed beside the player marker goes further left (-56) than one placed
                // alone (-31). The offset is only applied when a player marker exists.
                if (!markerOnly)
                {
                    rect.anchoredPosition = new Vector2(-56, 7);
                }
                else
                {
                    rect.anchoredPosition = new Vector2(-31, 7);
                }
            }

            rect.SetParent(GuiMain.Instance.raids.map);
            rect.gameObject.SetActive(true);
        }
    }

    public void Deselect()
    {
        // Deselect restores the current-location sprite if SetCurrent marked this node, otherwise
        // the default sprite. It does nothing without a default sprite.
        if (mapIcon && defaultSprite)
        {
            if (m_isCurrent)
            {
                mapIcon.sprite = currentSprite;
            }
            else
            {
                mapIcon.sprite = defaultSprite; 
            }
        }
    }
}

/// <summary>
/// The map menu itself. It holds the destination list, the view animation and drag, and the side
/// panel for the hovered node.
/// </summary>
public class GuiRaidMenu : MonoBehaviour
{
    public delegate void OnClickCallback();

    public enum MapIdentification
    {
        None,
        Thole,
        Outlands,
        Oasis,
        BrokenSpearPass,
        BorderCamp,
        Wilds,
        Wilds2,
        Duratyr,
        FallenEaglePass,
        Kyallisar,
        SuraWasteland,
        RedSmokeMountains,
        Oracle,
        Balheim,
        BurnFleet,
        CastraIgnisMain,
        Corwenth,
        DverghaimMain,
        EternalWell,
        FallenEagleFortress,
        FlotnarHahofnMain,
        FlotnarMain,
        ForgottenIsleHunt,
        ForgottenIsleMain,
        FronHunt,
        FronMain,
        HiddenFortress,
        HrafnunfVillageMain,
        IceCaverns,
        JarnungBishopMain,
        JarnunrVillage,
        KairlionBattle,
        KairlionMain,
        Kogogaak,
        NomadsCamp,
        PlainHunt,
        PlainMain,
        RaggedDunesHunt,
        RaggedDunesMain,
        RazorFeatherCamp,
        RazorFeatherSupplyCamp,
        RedSmokeCamp,
        Ruins,
        ScirwoodHunt,
        ScirwoodMain,
        ScorpionCaves,
        Sewers,
        Shrine,
        SimulsLairHunt,
        SimulsLairMain,
        StoneCircleHunt,
        StoneCircleMain,
        SvanungPaladinMain,
        SvanungVillage,
        Taymuria,
        Taymuria2,
        Tunnels,
        UtgardHunt,
        UtgardMain,
        WatchtowersHunt,
        WatchtowersMain,
    }

    public enum CenotaphIdentification
    {
        None,
        SacredTombs,
        HouseCellar,
        Thole,
        BurialGrounds,
        Catacombs,
        LowerCatacombs,
        Outlands,
        Outlands2,
        Oasis,
        BrokenSpearPass,
        BorderCamp,
        HermitCavern,
        MoonWilds,
        Duratyr,
        Ziggurat,
        FallenEaglePass,
        FallenEagleFortress,
        LowerKyallisar,
        Sewers,
        Sewers2,
        Wastes,
        BorderDefences,
        RedSmokeMountain,
        RedSmokeCamp,
        IceCaverns,
        Oracle,
        WastesNorth
    }

    [Header("Redesigned map")]
    public GuiLocationList locationList;
    public Image locationImage;
    public Text locationText;
    public RectTransform map;
    public RectTransform player;
    public RectTransform[] questMarker;
    [Space(10)]
    public GameObject cenotaphAnim;

    [HideInInspector]
    public bool fromTutorial;
    [HideInInspector]
    public bool isWorldMap;

    [HideInInspector]
    public List<Location> mapLocations = new List<Location>();
    /// <summary>
    /// Set by AddRaid to the map ID of the most recently added location that shows a quest marker.
    /// </summary>
    private MapIdentification questLocation = MapIdentification.None;
    public List<GuiRaidItem> sublocations = new List<GuiRaidItem>();
    /// <summary>
    /// Each helper pairs a map ID with a rect. Its negated position is the map offset used to focus
    /// that location, and together the helpers bound dragging.
    /// </summary>
    public List<GuiMapLocationHelper> helpers = new List<GuiMapLocationHelper>();
    public class Location
    {
        public int name;
        public string desc;
        public string premonitions;
        public string mapPath;
        public OnClickCallback clickFunction;
        public MapIdentification mapIdentification;
        public string sceneName;
        public int mapPriority;
        public string spawnPoint;

        public bool isSubLocation;
        public bool isQuestMarker;
        public bool isGrayedOut;
    }

    [Serializable]
    public class LocationSprites
    {
        public TranslatableText locationTextID;
        public Sprite sprite;
    }
    /// <summary>
    /// Side-panel images, looked up by text key in SetSublocationSpriteAndText.
    /// </summary>
    public List<LocationSprites> locationSprites = new List<LocationSprites>();

    [Range(1f, 20f)]
    public float mapSpeedMultiplier = 10f;
    bool m_moveMap = false;
    Vector2 m_moveOffset = Vector2.zero;
    bool m_moveAudioAllowed = true;
    RectTransform m_targetRect;
    /// <summary>
    /// Speed of the map animation in units per second of unscaled time, set by SelectMapLocation
    /// and lowered during the last part of the move.
    /// </summary>
    float m_maxDistanceDelta = 0f;
    float m_originalDistance = 0f;

    private GuiRaidItem m_lastSelectedSublocation;

    Vector2 m_oldMousePosition = Vector2.zero;

    public bool open
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            if (gameObject.activeSelf != value)
            {
                gameObject.SetActive(value);
            }
        }
    }

    void Update()
    {
        // Cancel or a right click closes the menu, except while a message box or tutorial message
        // is showing.
        if (MessageBox.visible == false && TutorialMessage.visible == false)
        {
            if (VInput.Cancel.WasPressed || VInput.MouseRightPress())
            {
                BackButton();
            }
        }

        if (m_moveMap && map)
        {
            if (m_moveAudioAllowed)
            {
                GuiAudio.PlaySFX(GuiAudio.SFX.SFX_MAP_MOVE);
                m_moveAudioAllowed = false;
            }
            // Unscaled time keeps the animation running while the game is paused.
            map.anchoredPosition = Vector2.MoveTowards(map.anchoredPosition, m_moveOffset, m_maxDistanceDelta * Time.unscaledDeltaTime);
            var distance = Vector2.Distance(map.anchoredPosition, m_moveOffset);
            // Over the last tenth of the trip the speed becomes proportional to the remaining
            // distance, so the map slows into place. With 500 units originally and 40 left (ratio
            // 0.08) and a multiplier of 10, the speed becomes 0.08 × 1000 × 10 = 800 units per
            // second.
            if (distance / m_originalDistance < 0.1f)
            {
                m_maxDistanceDelta = distance / m_originalDistance * 1000f * mapSpeedMultiplier;
            }


            // Within one unit the map snaps to the target and stops, which re-arms the move sound.
            if (distance < 1)
            {
                map.anchoredPosition = m_moveOffset;
                m_moveMap = false;
                m_moveAudioAllowed = true;
            }
        }

        // Holding the left button cancels any animation and drags the map by the mouse movement
        // since the last frame, clamped to the helper bounds.
        if ( VInput.MouseLeftHold() )
        {
            // stop move map
            m_moveMap = false;
            m_moveAudioAllowed = true;

            if (map)
            {
                // A zero stored position means there is no previous sample, so the first held
                // frame only records where the mouse is.
                if (m_oldMousePosition != Vector2.zero)
                {
                    var moveOffset = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - m_oldMousePosition;

                    map.anchoredPosition = ClampedOffset(moveOffset + map.anchoredPosition);
                }
                
                m_oldMousePosition = Input.mousePosition;
            }
        }
        else
        {
            if (m_oldMousePosition != Vector2.zero)
            {
                m_oldMousePosition = Vector2.zero;
            }
        }
        
    }

    void OnEnable()
    {
        // The destinations are listed anew (RaidMap) each time the map opens, before its list shows them.
        RaidMap raidMap = GetComponent<RaidMap>();
        if (raidMap)
        {
            raidMap.InitRaids();
        }
        VInput.ResetInput();
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_WORLD_MAP_OPEN);
        cenotaphAnim.SetActive(false);
        VInput.onInputDeviceChanged += ChangeDevice;

        Cursor.visible = Game.mouseEnabled;

        InventoryButtonsController.UnregisterAllButon();
        InventoryHintsController.UnregisterAllHints();

        // The state is set to 2 before the tutorial is shown, so it appears on the first opening
        // only.
        if (Script.quest.getQuestHelperState("tutorial_cenotaph") != 2)
        {
            Script.quest.setQuestHelperState("tutorial_cenotaph", 2);
            TutorialManager.Show(TutorialMessageType.Cenotaph, false);
        }
    }

    void OnDisable()
    {
        cenotaphAnim.SetActive(false);
        // Clears the UI selection so no map element stays selected while the menu is closed.
        if (UnityEngine.EventSystems.EventSystem.current != null) {UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);}
        VInput.onInputDeviceChanged -= ChangeDevice;
        InventoryButtonsController.UnregisterAllButon();
        InventoryHintsController.UnregisterAllHints();
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_WORLD_MAP_CLOSE);

        if (TutorialMessage.visible)
        {
            TutorialMessage.ForceHide();
        }
    }

    public void BackButton()
    {
        if (GuiMain.Instance)
        {
			GuiMain.Instance.SetRaidMenuEnable(false, true);
			GuiMain.Instance.SetVisibleMainPanel(true);
			GuiMain.Instance.NotifyFullscreenMenu(false);
        }
    }

    public GuiRaidItem GetGuiSublocationElement(int key)
    {
        // Returns the first node whose text key matches, or null.
        if (sublocations.Count == 0)
            return null;

        for (int i = 0; i < sublocations.Count; i++)
        {
            if (sublocations[i].mapText._key == key)
                return sublocations[i];
        }

        return null;
    }

    public void SelectMapLocation(Location location)
    {
        var mapID = location.mapIdentification;
        for (int i = 0; i < helpers.Count; i++)
        {
            if (helpers[i].location == mapID)
            {
                // The target is the negated helper position. If the map is already there, nothing
                // starts.
                m_moveOffset = -helpers[i].rect.anchoredPosition;
                if (m_moveOffset == map.anchoredPosition)
                {
                    return;
                }

                m_originalDistance = Vector2.Distance(map.anchoredPosition, m_moveOffset);
                // Speed is the distance divided by the map width, scaled, so this phase takes
                // about width / (1000 × multiplier) seconds whatever the distance. With a
                // multiplier of 10 that is 0.1 seconds.
                m_maxDistanceDelta = m_originalDistance / map.sizeDelta.x * 1000f * mapSpeedMultiplier;
                                
                m_targetRect = helpers[i].rect;
                break;
            }
        }

        // Set even when no helper matches; the move then reuses the target and speed from before.
        m_moveMap = true;
    }

    public void AddRaid(int name, string desc, string premonitions, string mapPath, OnClickCallback clickFunction = null,
        MapIdentification mapIdentification = MapIdentification.None, string sceneName = "", int mapPriority = 0, string spawnPoint = "",
        bool isGrayedOut = false, CenotaphIdentification cenotaphId = CenotaphIdentification.None)
    {
        Location loc = new Location();
        loc.name = name;
        loc.desc = desc;
        loc.premonitions = premonitions;
        loc.mapPath = mapPath;
        loc.clickFunction = clickFunction;
        loc.mapIdentification = mapIdentification;
        loc.sceneName = sceneName;
        loc.mapPriority = mapPriority;
        loc.spawnPoint = spawnPoint;
        loc.isGrayedOut = isGrayedOut;

        // Quest markers are not computed in oldschool mode. Otherwise a location is marked if
        // either the quest marker check or the quest-helper check for its map ID says so.
        if (!GameStats.oldschoolMode)
        {
            loc.isQuestMarker = QuestManager.Instance.ShowQuestMarker(mapPath, cenotaphId) || QuestManager.Instance.ShowQuestHelperMarker(mapIdentification) == true;
            if (loc.isQuestMarker)
            {
                questLocation = loc.mapIdentification;
            }
        }

        // Every location added here counts as a sublocation, and no check is made for duplicates.
        loc.isSubLocation = true;
        mapLocations.Add(loc);
    }

    public bool ContainsMapLocation(MapIdentification map)
    {
        if (mapLocations.Exists(x => x.mapIdentification == map))
        {
            return true;
        }

        return false;
    }

    public Location GetCurrentLocation()
    {
        // Matches by mapPath against the current scene name and returns the first match, or null.
        string currentSceneName = Scenes.GetCurrentSceneName();

        for (int i = 0; i < mapLocations.Count; i++)
        {
            if (mapLocations[i].mapPath == currentSceneName)
                return mapLocations[i];
        }

        return null;
    }

    /// <summary>
    /// Returns the first location whose name key matches, or null.
    /// </summary>
    public Location GetLocation(int name)
    {
        for (int i = 0; i < mapLocations.Count; i++)
        {
            if (mapLocations[i].name == name)
                return mapLocations[i];
        }

        return null;
    }

    public Location GetLocation(MapIdentification map)
    {
        for (int i = 0; i < mapLocations.Count; i++)
        {
            if (mapLocations[i].mapIdentification == map)
                return mapLocations[i];
        }

        return null;
    }

    public Location GetSubLocation(MapIdentification map, int mapName)
    {
        for (int i = 0; i < mapLocations.Count; i++)
        {
            if (mapLocations[i].mapIdentification == map && mapLocations[i].name == mapName)
                return mapLocations[i];
        }

        return null;
    }

    public GuiRaidItem lastSelectedSublocation
    {
        get { return m_lastSelectedSublocation; }
        set { m_lastSelectedSublocation = value; }
    }

    public void SetSublocationSpriteAndText(int locationTextID)
    {
        // With no sprites configured, the text is not updated either.
        if (locationSprites.Count == 0)
            return;

        // Every entry is checked, so if several share a key the last match sets the image.
        for (int i = 0; i < locationSprites.Count; i++)
        {
            if (locationSprites[i].locationTextID._key == locationTextID)
            {
                if (locationImage)
                    locationImage.sprite = locationSprites[i].sprite;
            }
        }

        if (locationText)
        {
            // The text comes from the language manager by key, even when no sprite entry matched.
            locationText.text = GFLanguageManager.GetTextValue(locationTextID);
        }
    }

    public bool CheckForSubLocations(MapIdentification map)
    {
        for (int i = 0; i < mapLocations.Count; i++)
        {
            if ((mapLocations[i].mapIdentification == map) && (mapLocations[i].isSubLocation))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Clamps a map offset to the box spanned by the negated helper positions, the offsets used to
    /// focus each helper. For example, helpers at x = 100 and x = -300 limit x to the range -100 to
    /// 300.
    /// </summary>
    Vector2 ClampedOffset( Vector2 offset)
    {
        float x = float.MaxValue;
        float y = float.MaxValue;
        float maxX = float.MinValue;
        float maxY = float.MinValue;
        
        if (helpers != null && helpers.Count > 0)
        {
            for (int i = 0; i < helpers.Count; i++)
            {
                if (- helpers[i].rect.anchoredPosition.x > maxX)
                {
                    maxX = - helpers[i].rect.anchoredPosition.x;
                }
                
                if (- helpers[i].rect.anchoredPosition.y > maxY)
                {
                    maxY = - helpers[i].rect.anchoredPosition.y;
                }
                
                if (- helpers[i].rect.anchoredPosition.x < x)
                {
                    x = - helpers[i].rect.anchoredPosition.x;
                }
                
                if (- helpers[i].rect.anchoredPosition.y < y)
                {
                    y = - helpers[i].rect.anchoredPosition.y;
                }
            }
        }

        return new Vector2(Mathf.Clamp(offset.x, x, maxX), Mathf.Clamp(offset.y, y, maxY));
    }

    public void ChangeDevice(VInput.InputDevice newDevice)
    {
        // The cursor is hidden for a gamepad and shown for any other device.
        if (newDevice == VInput.InputDevice.Gamepad)
        {
            Cursor.visible = false;
        }
        else
        {
            Cursor.visible = true;
        }
    }

    public void ClearMapLocations()
    {
        mapLocations.Clear();
    }
}
