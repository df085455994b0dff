/*
 * Lets the player spend unspent attribute points on Strength, Agility, Endurance and Willpower,
 * and take them back before confirming. When the window is enabled, it snapshots the current
 * player's points into a SavedPlayerStats entry keyed by uniqueName. Increases and decreases then
 * edit the live player directly, and decreases are bounded by that snapshot. Applying makes the
 * live values the new snapshot, while declining the confirmation box writes the snapshot back.
 * Static helpers read the same snapshot through GuiMain.Instance.stats, and every change ends in
 * RefreshAll to redraw the scroller, labels and button registrations.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Gui.Scroll;
using Gui.Windows;

public class GuiStatsWindow : MonoBehaviour, IWindow
{
	#region Variables

	//Inspector
	public GameObject backgroundBack;

	public GuiInventoryTopBar topBar;

	public Text attributePoints;
    public GameObject attributesCharacter;

    /// <summary>
    /// Its selected element drives keyboard and gamepad editing in Update, and it reports clicks to
    /// AttributeClicked.
    /// </summary>
    [SerializeField] private AttributesScroller scroller;

	public List<PlayerAttribute.Type> attributes;

    /// <summary>
    /// Optional; when assigned, it decides on which frames a held left or right direction actually
    /// changes an attribute.
    /// </summary>
    [SerializeField] private ScrollTimer m_scrollTimer;


	#region Saved_stats

	/// <summary>
	/// Baseline of one character's points, taken when the window opens or when changes are applied;
	/// decreases may not go below it, and declining the confirmation restores it. Fields start at
	/// zero until SaveCurrentState fills them.
	/// </summary>
	private class SavedPlayerStats
	{
		public int savedAttributePoints;

		public int savedStrength;
		public int savedAgility;
		public int savedEndurance;
		public int savedWillpower;
	}

	/// <summary>
	/// One baseline per character uniqueName, so switching characters while the window is open
	/// keeps each character's own baseline.
	/// </summary>
	private Dictionary<string, SavedPlayerStats> m_savedDict = new Dictionary<string, SavedPlayerStats>();

	#endregion

	/// <summary>
	/// Set by Start; OnEnable and OnDisable do nothing before it, because Unity calls OnEnable
	/// ahead of Start, before the scroller and subscriptions are set up.
	/// </summary>
	private bool m_isStarted;

	/// <summary>
	/// Set by PlusIsDown and MinusIsDown and cleared at the end of every Update, so a caller must
	/// report the press each frame for it to count as held.
	/// </summary>
	private bool m_isPlusDown;
	private bool m_isMinusDown;

	#endregion

	#region UnityMethods

	private void Awake()
	{
		// Deactivates the window at load; the resulting OnDisable returns early because
		// m_isStarted is still false.
		open = false;
	}

	private void Start()
	{
		m_isStarted = true;
		// OnEnable returned early on the first activation, so it is run here once m_isStarted is
		// true, to do the setup it skipped.
		OnEnable();

		scroller.SetAttributes(attributes);
		// Removing before adding keeps the handler from being registered twice.
		scroller.OnElementClickedDelegate -= AttributeClicked;
		scroller.OnElementClickedDelegate += AttributeClicked;

		RefreshAll();
	}

	private void Update()
	{
		// While a message box such as the save confirmation is up, input is ignored so attributes
		// can't change under the open question.
		if (MessageBox.visible)
			return;

		if (VInput.InventorySwitchLeft.WasPressed)
		{
			// Both switches use the same vibration values, with the first two arguments swapped
			// between left and right.
			var vibrationValues = GuiAudio.GetVibrationValues();
			VInput.Vibrate(vibrationValues[0], 0f, vibrationValues[1]);

			GuiMain.Instance.SetTalentsEnable(true);
			GuiMain.Instance.inventory.topBar.flasherLT.Flash();
		}
		if (VInput.InventorySwitchRight.WasPressed)
		{
			var vibrationValues = GuiAudio.GetVibrationValues();
			VInput.Vibrate(0f, vibrationValues[0], vibrationValues[1]);

			GuiMain.Instance.SetJournalEnable(true);
			GuiMain.Instance.inventory.topBar.flasherRT.Flash();
		}

		#region CheckControl

		var selectedAttribute = scroller.SelectedElementContent as PlayerAttribute;

		// Only the four RPG attributes react to left and right; the apply element and other
		// entries are skipped.
		if (selectedAttribute != null && IsRpgAttribute(selectedAttribute.type))
		{
            var button = 0;
		    // The stick must be pushed past 0.8 to count, so slight stick drift does not change
		    // attributes.
		    const float LeftRightAxisLimit = 0.8f;

		    // button 0 means nothing held, 1 means decrease and 2 means increase; if left and
		    // right are both active, left wins.
		    if (VInput.GuiLSLeft > LeftRightAxisLimit || VInput.GuiLeft || m_isMinusDown) button = 1;
            else if (VInput.GuiLSRight > LeftRightAxisLimit || VInput.GuiRight || m_isPlusDown) button = 2;

            if (m_scrollTimer)
            {
                // The timer is asked every frame, including with button 0, and only a true result
                // applies the step.
                if (m_scrollTimer.NextSelect(button))
                {
                    switch (button)
                    {
                        case 1:
                            DecreaseAttribute(selectedAttribute.type);
                            break;
                        case 2:
                            IncreaseAttribute(selectedAttribute.type);
                            break;
                    }
                }
            }
            else
            {
                // Without a timer, the change fires on every frame the direction is held.
                switch (button)
                {
                    case 1:
                        DecreaseAttribute(selectedAttribute.type);
                        break;
                    case 2:
                        IncreaseAttribute(selectedAttribute.type);
                        break;
                }
            }
		}

		m_isPlusDown = false;
		m_isMinusDown = false;

		#endregion
	}

	private void OnEnable()
	{
		if (!m_isStarted) return;

		backgroundBack.SetActive(true);
		topBar.gameObject.SetActive(true);

        attributesCharacter.SetActive(true);

		topBar.Selected(GuiInventoryTopBar.SelectedType.Stats);

		// Each handler is removed before being added, so repeated enables never register it twice;
		// OnDisable removes them again.
		Game.playerChanged -= CharacterChanged;
		Game.playerChanged += CharacterChanged;

		GameStats.playerAttributeChanged -= AttributeChanged;
		GameStats.playerAttributeChanged += AttributeChanged;

		VInput.onInputDeviceChanged -= DeviceChanged;
		VInput.onInputDeviceChanged += DeviceChanged;

		XButton.OnClick -= CloseStatWindow;
		XButton.OnClick += CloseStatWindow;

		// Clears button actions left by another window, then routes the close action through
		// CloseStatWindow so pending changes are asked about.
		InventoryButtonsController.UnregisterAllButon();
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, () => { CloseStatWindow(); });

		InventoryHintsController.UnregisterAllHints();
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);

		Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);

		// Takes the baseline at opening time, so points spent before opening cannot be refunded
		// from this window.
		SaveCurrentState(Game.player);

		RefreshAll();
	}

	private void OnDisable()
	{
		if (!m_isStarted) return;

		// Clears the UI selection so no hidden element stays selected.
		if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(null);
		
		InventoryButtonsController.UnregisterAllButon();
		InventoryHintsController.UnregisterAllHints();

		backgroundBack.SetActive(false);
		topBar.gameObject.SetActive(false);

        attributesCharacter.SetActive(false);

		GuiPopUpManager.HidePopUp();

		Game.playerChanged -= CharacterChanged;
		GameStats.playerAttributeChanged -= AttributeChanged;
		VInput.onInputDeviceChanged -= DeviceChanged;
		XButton.OnClick -= CloseStatWindow;
	}

	#endregion

	#region Callbacks

	public void PlusIsDown()
	{
		m_isPlusDown = true;
	}

	public void MinusIsDown()
	{
		m_isMinusDown = true;
	}

	#endregion

	#region Logic

	private void IncreaseAttribute(PlayerAttribute.Type type)
	{
        // Nothing changes without a player or when the player's uniqueName is "rat_meta"; the
        // static checks below use the same guard.
        if (!Game.player || Game.player.uniqueName == "rat_meta") return;

		// Each step needs one unspent point; with zero points the call does nothing.
		if (Game.player.attributePoints < 1)
		{
			return;
		}

		var isChanged = false;

		switch (type)
		{
			case PlayerAttribute.Type.Strength:
                Game.player.rpgStrength.LevelUpBonus();
				isChanged = true;
				break;
			case PlayerAttribute.Type.Agility:
                Game.player.rpgAgility.LevelUpBonus();
				isChanged = true;
				break;
			case PlayerAttribute.Type.Endurance:
                Game.player.rpgEndurance.LevelUpBonus();
				isChanged = true;
				break;
			case PlayerAttribute.Type.Willpower:
                Game.player.rpgWillpower.LevelUpBonus();
				isChanged = true;
				break;
		}

		// A type outside the four RPG attributes leaves isChanged false, so no point is spent.
		// Example: with 3 points, one Strength increase leaves 2.
		if (isChanged)
		{
            Game.player.attributePoints--;

			AttributeChanged();
		}
	}

	private void DecreaseAttribute(PlayerAttribute.Type type)
	{
        if (!Game.player || Game.player.uniqueName == "rat_meta") return;

		var isChanged = false;
		var savedStats = GetSavedStats(Game.player.uniqueName);

		switch (type)
		{
			case PlayerAttribute.Type.Strength:
                // Example: saved Strength 5 and current 7 allow two decreases, each refunding a
                // point; at 5 the check fails and nothing changes.
                if (savedStats.savedStrength < Game.player.rpgStrength.points)
				{
                    Game.player.rpgStrength.LevelDown();
					isChanged = true;
				}
				break;
			case PlayerAttribute.Type.Agility:
                if (savedStats.savedAgility < Game.player.rpgAgility.points)
				{
                    Game.player.rpgAgility.LevelDown();
					isChanged = true;
				}
				break;
			case PlayerAttribute.Type.Endurance:
                if (savedStats.savedEndurance < Game.player.rpgEndurance.points)
				{
                    Game.player.rpgEndurance.LevelDown();
					isChanged = true;
				}
				break;
			case PlayerAttribute.Type.Willpower:
                if (savedStats.savedWillpower < Game.player.rpgWillpower.points)
				{
                    Game.player.rpgWillpower.LevelDown();
					isChanged = true;
				}
				break;
		}

		if (isChanged)
		{
            Game.player.attributePoints++;

			AttributeChanged();
		}
	}

	private void CloseStatWindow()
	{
		// If a confirmation box was opened, closing waits for its answer, whose callback then
		// calls CloseStatWindowIm.
		if (AskForSave(Game.player, true)) return;

		CloseStatWindowIm();
	}

	/// <summary>
	/// Closes without checking pending changes; reached after the question is answered or when
	/// nothing is pending.
	/// </summary>
	private void CloseStatWindowIm()
	{
		GuiMain.Instance.SetPlayerStatsEnable(false);
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_CLOSE);
		GuiMain.Instance.SetVisibleMainPanel(true);
		GuiMain.Instance.NotifyFullscreenMenu(false);
	}

	private void RefreshRpgEffects()
	{

	}
    
    #endregion

    #region Public_methods

    public static bool IsRpgAttribute(PlayerAttribute.Type type)
    {
        return type == PlayerAttribute.Type.Strength
            || type == PlayerAttribute.Type.Agility
            || type == PlayerAttribute.Type.Endurance
            || type == PlayerAttribute.Type.Willpower;
    }

	public static bool CanBeIncreased(PlayerAttribute.Type type)
	{
        if (!Game.player || Game.player.uniqueName == "rat_meta") return false;
		// Only unspent points are checked; the type is not looked at, and unlike the other checks
		// this one does not require the stats window to be enabled.
		return Game.player.attributePoints > 0;
	}

	public static bool CanBeDecreased(PlayerAttribute.Type type)
	{
		// The stats window must be enabled, because the baseline lives in that instance's
		// dictionary.
		if (!GuiMain.Instance.statsEnabled || !Game.player || Game.player.uniqueName == "rat_meta") return false;
		var savedStats = GuiMain.Instance.stats.GetSavedStats(Game.player.uniqueName);

		switch (type)
		{
			case PlayerAttribute.Type.Strength:
                if (savedStats.savedStrength < Game.player.rpgStrength.points) return true;
				break;
			case PlayerAttribute.Type.Agility:
                if (savedStats.savedAgility < Game.player.rpgAgility.points) return true;
				break;
			case PlayerAttribute.Type.Endurance:
                if (savedStats.savedEndurance < Game.player.rpgEndurance.points) return true;
				break;
			case PlayerAttribute.Type.Willpower:
                if (savedStats.savedWillpower < Game.player.rpgWillpower.points) return true;
				break;
		}

		return false;
	}

	/// <summary>
	/// Gives the points added to an attribute since the baseline. Example: saved Endurance 4 and
	/// current 6 return 2; non-RPG types return 0.
	/// </summary>
	public static int GetNewPoints(PlayerAttribute.Type type)
	{
        if (!GuiMain.Instance.statsEnabled || !Game.player || Game.player.uniqueName == "rat_meta") return 0;
		var savedStats = GuiMain.Instance.stats.GetSavedStats(Game.player.uniqueName);

		switch (type)
		{
			case PlayerAttribute.Type.Strength:
				return Game.player.rpgStrength.points - savedStats.savedStrength;
			case PlayerAttribute.Type.Agility:
				return Game.player.rpgAgility.points - savedStats.savedAgility;
			case PlayerAttribute.Type.Endurance:
				return Game.player.rpgEndurance.points - savedStats.savedEndurance;
			case PlayerAttribute.Type.Willpower:
				return Game.player.rpgWillpower.points - savedStats.savedWillpower;
		}

		return 0;
	}

	/// <summary>
	/// True when points are unspent or any attribute differs from its baseline.
	/// </summary>
	public static bool IsChangingStats()
	{
        if (!GuiMain.Instance.statsEnabled || !Game.player || Game.player.uniqueName == "rat_meta") return false;
        if (Game.player.attributePoints > 0) return true;
		var savedStats = GuiMain.Instance.stats.GetSavedStats(Game.player.uniqueName);
        
        if (Game.player.rpgStrength.points != savedStats.savedStrength) return true;
        if (Game.player.rpgAgility.points != savedStats.savedAgility) return true;
        if (Game.player.rpgEndurance.points != savedStats.savedEndurance) return true;
        if (Game.player.rpgWillpower.points != savedStats.savedWillpower) return true;

	    return false;
	}

	#endregion

	#region Event methods


	private void CharacterChanged(PlayerController oldPlayer, PlayerController newPlayer)
	{
		// The question for the old player is shown without waiting; its answer later applies or
		// restores the old player's points, while the new player's baseline is taken at once.
		AskForSave(oldPlayer);

		SaveCurrentState(newPlayer);
		RefreshAll();
	}

	private void DeviceChanged(VInput.InputDevice newDevice)
	{
		RefreshAll();
	}

	private void AttributeChanged()
	{
		RefreshAll();

		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_ATTRIBUTE_POINT_INCREASE);
	}

	#endregion

	#region

	/// <summary>
	/// Called after every change, device switch, character switch and apply, so all parts of the
	/// window reflect the live player.
	/// </summary>
	private void RefreshAll()
	{
		scroller.RefreshRpgEffects();
		RefreshApplyButton();
		RefreshAttributePoints();
		topBar.RefreshNotificators();
		scroller.RefreshAllElements();
	}

	private void RefreshAttributePoints()
	{
		// The Text is optional; Unity's bool conversion skips the label when it is unassigned or
		// destroyed.
		if (attributePoints)
		{
			// The localized text is the format string, and the colored point count is its
			// argument.
			attributePoints.text = string.Format(
				Utils.Color(GFLanguageManager.GetText(201700), ColorsConfig.GuiColors.PRIMARY),
                Utils.Color(Game.player.attributePoints.ToString(), ColorsConfig.GuiColors.PRIMARY_ACCENT)
			);
		}
	}

	private void RefreshApplyButton()
	{
        if (!Game.player) return;
		var savedStats = GetSavedStats(Game.player.uniqueName);
		// Each increase spends one point and each decrease refunds one, so a different unspent
		// count means attribute changes are pending.
		var hasChanged = savedStats.savedAttributePoints != Game.player.attributePoints;
        
        // The clickable apply element is shown only for keyboard and mouse; other devices use the
        // registered ApplyAttributes action.
        scroller.RefreshApplyButton(hasChanged && VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse);

        if (hasChanged)
        {
            InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.ApplyAttributes, SubmitButtonPressed);
        }
        else
        {
            InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.ApplyAttributes);
        }
    }

	#endregion

	#region Round_logic

	private void AttributeClicked(ClickedElementInfo clickedElementInfo)
    {
        // Only a left click on the apply element applies changes.
        if (clickedElementInfo.ButtonPressed != PointerEventData.InputButton.Left) return;
        if (!(clickedElementInfo.Holder.Content is PlayerAttribute)) return;
        var attribute = (PlayerAttribute)clickedElementInfo.Holder.Content;

        if (attribute.type == PlayerAttribute.Type.ApplyButton) AttributesApplied();
    }

    private void SubmitButtonPressed()
    {
        if (!Game.player) return;
        var savedStats = GetSavedStats(Game.player.uniqueName);
        // Checked again, so a stale ApplyAttributes registration does nothing when no changes are
        // pending.
        var hasChanged = savedStats.savedAttributePoints != Game.player.attributePoints;

        if (hasChanged) AttributesApplied();
    }

    private void AttributesApplied()
    {
        ApplyCurrentState(Game.player);
        RefreshAll();
    }

    #endregion

    #region Saved_stats

    /// <summary>
    /// Copies the live values into the player's baseline; with no player, nothing happens.
    /// </summary>
    private void SaveCurrentState(PlayerController player)
	{
		if (!player) return;
		var savedStats = GetSavedStats(player.uniqueName);

		//assign
		savedStats.savedAttributePoints = player.attributePoints;
		savedStats.savedStrength = player.rpgStrength.points;
		savedStats.savedAgility = player.rpgAgility.points;
		savedStats.savedEndurance = player.rpgEndurance.points;
		savedStats.savedWillpower = player.rpgWillpower.points;
	}

	/// <summary>
	/// Writes the baseline straight into the points fields, undoing every change since it was
	/// taken.
	/// </summary>
	private void RestoreState(PlayerController player)
	{
		if (!player) return;
		var savedStats = GetSavedStats(player.uniqueName);

		//assign
		player.attributePoints = savedStats.savedAttributePoints;
		player.rpgStrength.points = savedStats.savedStrength;
		player.rpgAgility.points = savedStats.savedAgility;
		player.rpgEndurance.points = savedStats.savedEndurance;
		player.rpgWillpower.points = savedStats.savedWillpower;
	}

	/// <summary>
	/// Makes the live values the new baseline, so later decreases stop at them.
	/// </summary>
	private void ApplyCurrentState(PlayerController player)
	{
		if (!player) return;
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_ATTRIBUTES_CONFIRM);
		var savedStats = GetSavedStats(player.uniqueName);

		//analytics
		for (var i = player.rpgStrength.points - savedStats.savedStrength; i > 0; --i) GameAnalytics.OnIncreaseAttribute(PlayerAttribute.Type.Strength);
		for (var i = player.rpgAgility.points - savedStats.savedAgility; i > 0; --i) GameAnalytics.OnIncreaseAttribute(PlayerAttribute.Type.Agility);
		for (var i = player.rpgEndurance.points - savedStats.savedEndurance; i > 0; --i) GameAnalytics.OnIncreaseAttribute(PlayerAttribute.Type.Endurance);
		for (var i = player.rpgWillpower.points - savedStats.savedWillpower; i > 0; --i) GameAnalytics.OnIncreaseAttribute(PlayerAttribute.Type.Willpower);

		SaveCurrentState(player);
	}

	/// <summary>
	/// Returns true when a yes/no box was shown, telling the caller to wait; its callback applies
	/// on yes or restores on no, then either closes the window or refreshes it, depending on
	/// closeOnResult. Returns false with no player or no pending change.
	/// </summary>
	private bool AskForSave(PlayerController player, bool closeOnResult = false)
	{
		if (!player) return false;
		var savedStats = GetSavedStats(player.uniqueName);

		if (player.attributePoints != savedStats.savedAttributePoints)
		{
			MessageBox.Show(
				203537,
				MessageBox.Style.YesNo,
				result =>
				{
					if (result) ApplyCurrentState(player);
					else RestoreState(player);

					if (closeOnResult)
						CloseStatWindowIm();
					else
						RefreshAll();
				}
			);

			return true;
		}

		return false;
	}

	/// <summary>
	/// Creates and stores an all-zero entry on first use, so callers never get null for a name.
	/// </summary>
	private SavedPlayerStats GetSavedStats(string uniqueName)
	{
		SavedPlayerStats stats;

		if (!m_savedDict.TryGetValue(uniqueName, out stats))
		{
			stats = new SavedPlayerStats();
			m_savedDict.Add(uniqueName, stats);
		}

		return stats;
	}

	#endregion

	#region Interface_implementation

    public bool OnClose()
    {
        // Returns false while the confirmation box is pending, and true when nothing needs saving.
        return !AskForSave(Game.player);
    }

    public bool open
    {
        get { return gameObject.activeSelf; }
        set
        {
            // SetActive is called only when the state actually differs.
            if (gameObject.activeSelf != value)
            {
                gameObject.SetActive(value);
            }
        }
    }

	#endregion
}
