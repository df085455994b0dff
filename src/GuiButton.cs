/*
 * Drives one on-screen prompt button from a single ButtonAction value. Refresh shows the button
 * and its parent, colors the label by the locked flag, passes the glyph chosen by GetButtonType to
 * the GamepadButton, and writes the localized label from GetTextByAction. When the action is None,
 * Refresh then hides the button and its parent again. ChangeAction switches the prompt at run
 * time: it stores the lock flag and the action before refreshing, so Refresh reads the new values.
 * Both lookups are static, so other code can get an action's label or glyph without an instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiButton : MonoBehaviour {

	/// <summary>
	/// Unity serializes an enum field as its integer value, so inserting or reordering members
	/// shifts the action stored in every scene or prefab. New members are safest appended at the
	/// end. Each new member also needs a case in GetTextByAction and GetButtonType, or it gets the
	/// label "na" and the None glyph.
	/// </summary>
	public enum ButtonAction { None, SelectSlot, Equip, Back, Compare, Unequip, Unequip2, LearnSkill, Close, 
		SelectMastery, SelectWeaponType, ForgeWeapon, SelectArmorType, ForgeArmor, SelectAccessoriesType, CreateItem, SelectItemType, 
		SelectItem, EngraveRune, SelectBuildingTrack, Build, EnterTheRaid, ReturnToVillage, UpgradeBuildings, 
		TrialOfGods, Reequip, Meld, Sell, Destroy, RunismitherFilterOn, RunismitherFilterOff, 
		OfferBlood, AssembleItem, SelectGods, Buy, Trade, SelectQuest, ShowAllQuests, Resurrection, 
		AddToParty, RemoveFromParty, AssignSkill, IncreaseAttribute, UseConfigure, Resurrect, Confirm, Enchant, 
		SetVisibility, ConfirmTalent, LearnTalent, SetTalentVisibility, Travel, MapMove, MapZoom, MapReset, 
		MapResetZoom, MapChangeToReal, MapChangeToDream, ScrollElements, ScrolDescription, MoveToStash, MoveFromStash, DistributeAttributes,
		ApplyAttributes, Drop, AddEssance, SelectTalentSlot, Junk, Unjunk, SellJunk};
	/// <summary>
	/// With the default None, the first Refresh from Start hides this button and its parent until
	/// ChangeAction gives it a real action.
	/// </summary>
	public ButtonAction buttonAction = ButtonAction.None;	
	/// <summary>
	/// Receives the glyph type and the locked flag on every Refresh; it must be assigned before
	/// Start.
	/// </summary>
	public GamepadButton gamepadButton;
	/// <summary>
	/// Refresh writes both the label and its color here, so it must be assigned before Start.
	/// </summary>
	public Text textAction;

	/// <summary>
	/// Set only through ChangeAction here. It changes the label color and is forwarded to the
	/// GamepadButton; it does not change the action or the label text.
	/// </summary>
	[HideInInspector]
	public bool locked = false;

	/// <summary>
	/// Applies the action serialized in the inspector when the object starts.
	/// </summary>
	private void Start(){
		Refresh();
	}

	private void Update() {
	}

	/// <summary>
	/// locked defaults to false, so a call without it unlocks a button that was locked before. Both
	/// fields are set before Refresh so the refresh sees them.
	/// </summary>
	public void ChangeAction(ButtonAction action, bool locked = false){
		this.locked = locked;
		buttonAction = action;
		Refresh();
	}

	public void Refresh(){
		// Activation comes first so that a button hidden earlier by a None action becomes visible
		// again once it gets a real one.
		gameObject.SetActive(true);
		// The parent is toggled together with the button, so this object must have a parent
		// transform. On a root object, transform.parent is null and this line throws.
		gameObject.transform.parent.gameObject.SetActive(true);

		textAction.color = (!locked) ? ColorsConfig.GuiColors.BUTTONS_TEXT : ColorsConfig.GuiColors.BUTTONS_TEXT_LOCKED;

		// The locked flag goes to the glyph as well as to the text color, so both show the same
		// state.
		gamepadButton.SetGamepadButton(GetButtonType(buttonAction), locked);
		textAction.text = GetTextByAction(buttonAction);

		// The label and glyph are still written for None, which gets "na", before the button and
		// parent are deactivated.
		if(buttonAction == ButtonAction.None){
			gameObject.SetActive(false);
			gameObject.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Maps an action to its label through GFLanguageManager lookups by numeric ID. Several actions
	/// share an ID; for example, SelectSlot, SelectWeaponType, SelectArmorType, SelectItem and the
	/// other select-type actions all use 18859. The text is computed on each call and not cached.
	/// Labels that depend on state (Compare, SetVisibility, SetTalentVisibility) therefore update
	/// only when Refresh runs again after that state changes. None has no case and keeps the
	/// initial "na".
	/// </summary>
	public static string GetTextByAction(GuiButton.ButtonAction buttonAction) {
		var text = "na";
		switch (buttonAction) {
            case GuiButton.ButtonAction.Back:
                text = GFLanguageManager.GetTextValue(1237);
                break;
            case GuiButton.ButtonAction.SelectSlot:
                text = GFLanguageManager.GetTextValue(18859);
                break;
            case GuiButton.ButtonAction.Equip:
                text = GFLanguageManager.GetTextValue(2273);
                break;
            case GuiButton.ButtonAction.Compare:
                // Null checks on GuiMain.Instance and comparison let this case run when no
                // comparison window exists; it then falls back to 202841, the same label used when
                // comparison is disabled.
                if(GuiMain.Instance && GuiMain.Instance.comparison) {
					if(GuiMain.Instance.comparisonEnabled) {
						// With comparison enabled, the label follows the screen the comparison was
						// opened from. For example, From.Shop_buy gives 203573. Inventory and any
						// source not listed here both give 200040.
						if(GuiMain.Instance.comparison.fromScreen == GuiComparisonWindow.From.Inventory) {
							text = GFLanguageManager.GetTextValue(200040);
						} else if(GuiMain.Instance.comparison.fromScreen == GuiComparisonWindow.From.Stash_remove) {
							text = GFLanguageManager.GetTextValue(203574);
						} else if(GuiMain.Instance.comparison.fromScreen == GuiComparisonWindow.From.Shop_buy) {
							text = GFLanguageManager.GetTextValue(203573);
						} else {
							text = GFLanguageManager.GetTextValue(200040);
						}
					} else {
						text = GFLanguageManager.GetTextValue(202841);
					}
                } else {
					text = GFLanguageManager.GetTextValue(202841);
                }
                break;
            case GuiButton.ButtonAction.Unequip:
            case GuiButton.ButtonAction.Unequip2:
                text = GFLanguageManager.GetTextValue(2271);
                break;
            case GuiButton.ButtonAction.LearnSkill:
                text = GFLanguageManager.GetTextValue(200038);
                break;
            case GuiButton.ButtonAction.SelectGods:
                text = GFLanguageManager.GetTextValue(8318);
                break;
            case GuiButton.ButtonAction.Close:
                text = GFLanguageManager.GetTextValue(2272);
                break;
            case GuiButton.ButtonAction.SelectMastery:
                text = GFLanguageManager.GetTextValue(8064);
                break;
            case GuiButton.ButtonAction.SelectWeaponType:
                text = GFLanguageManager.GetTextValue(18859);
                break;
            case GuiButton.ButtonAction.ForgeWeapon:
                text = GFLanguageManager.GetTextValue(18844);
                break;
            case GuiButton.ButtonAction.SelectArmorType:
                text = GFLanguageManager.GetTextValue(18859);
                break;
            case GuiButton.ButtonAction.ForgeArmor:
                text = GFLanguageManager.GetTextValue(18844);
                break;
            case GuiButton.ButtonAction.SelectAccessoriesType:
                text = GFLanguageManager.GetTextValue(18859);
                break;
            case GuiButton.ButtonAction.CreateItem:
                text = GFLanguageManager.GetTextValue(18844);
                break;
            case GuiButton.ButtonAction.SelectItemType:
                text = GFLanguageManager.GetTextValue(18859);
                break;
            case GuiButton.ButtonAction.SelectItem:
                text = GFLanguageManager.GetTextValue(18859);
                break;
			case GuiButton.ButtonAction.EngraveRune:
				text = GFLanguageManager.GetTextValue (8092);
				break;
			case GuiButton.ButtonAction.SelectBuildingTrack:
				text = GFLanguageManager.GetTextValue (8120);
				break;
			case GuiButton.ButtonAction.Build:
				text = GFLanguageManager.GetTextValue (8121);
				break;
			case GuiButton.ButtonAction.EnterTheRaid:
				text = GFLanguageManager.GetTextValue (8122);
				break;
			case GuiButton.ButtonAction.ReturnToVillage:
				text = GFLanguageManager.GetTextValue (8123);
				break;
			case GuiButton.ButtonAction.UpgradeBuildings:
				// The only label not fetched through GFLanguageManager; the literal is returned as
				// it is.
				text = "$Upgrade";
				break;
			case GuiButton.ButtonAction.TrialOfGods:
				text = GFLanguageManager.GetTextValue (16113);
				break;
			case GuiButton.ButtonAction.Reequip:
				text = GFLanguageManager.GetTextValue (2273);
				break;
			case GuiButton.ButtonAction.Meld:
				text = GFLanguageManager.GetTextValue (2134);
				break;
			case GuiButton.ButtonAction.Sell:
				text = GFLanguageManager.GetTextValue (2134);
				break;
			case GuiButton.ButtonAction.Destroy:
				text = GFLanguageManager.GetTextValue (2284);
				break;
			// Drop and the three junk actions call GetText instead of GetTextValue, as do
			// DistributeAttributes and both map-change actions.
			case GuiButton.ButtonAction.Drop:
				text = GFLanguageManager.GetText (18878);
				break;
			case GuiButton.ButtonAction.Junk:
				text = GFLanguageManager.GetText (204441);
				break;
			case GuiButton.ButtonAction.Unjunk:
				text = GFLanguageManager.GetText (204442);
				break;
			case GuiButton.ButtonAction.SellJunk:
				text = GFLanguageManager.GetText (204447);
				break;
			case GuiButton.ButtonAction.RunismitherFilterOn:
				text = GFLanguageManager.GetTextValue (8264);
				break;
			case GuiButton.ButtonAction.RunismitherFilterOff:
				text = GFLanguageManager.GetTextValue (8263);
				break;
			case GuiButton.ButtonAction.OfferBlood:
				text = GFLanguageManager.GetTextValue (8269);
				break;
			case GuiButton.ButtonAction.AssembleItem:
				text = GFLanguageManager.GetTextValue (8050);
				break;
			case GuiButton.ButtonAction.Buy:
				text = GFLanguageManager.GetTextValue (2135);
				break;
			case GuiButton.ButtonAction.Trade:
				text = GFLanguageManager.GetTextValue (8329);
				break;
			case GuiButton.ButtonAction.SelectQuest:
				text = GFLanguageManager.GetTextValue (2030);
				break;
			case GuiButton.ButtonAction.ShowAllQuests:
				text = GFLanguageManager.GetTextValue (90046);
				break;
			case GuiButton.ButtonAction.Resurrection:
				text = GFLanguageManager.GetTextValue (120063);
				break;
			case GuiButton.ButtonAction.AddToParty:
				text = GFLanguageManager.GetTextValue (202844);
				break;
			case GuiButton.ButtonAction.RemoveFromParty:
				text = GFLanguageManager.GetTextValue (202845);
				break;
			case GuiButton.ButtonAction.AssignSkill:
				text = GFLanguageManager.GetTextValue (2270);
				break;
			case GuiButton.ButtonAction.IncreaseAttribute:
				text = GFLanguageManager.GetTextValue (200038);
				break;
			case GuiButton.ButtonAction.UseConfigure:
				text = GFLanguageManager.GetTextValue (2276);
				break;
			case GuiButton.ButtonAction.Resurrect:
				text = GFLanguageManager.GetTextValue (2277);
				break;
			case GuiButton.ButtonAction.Confirm:
			// Confirm and ConfirmTalent share this label and both map to gamepad button A.
			case GuiButton.ButtonAction.ConfirmTalent:
				text = GFLanguageManager.GetTextValue (2282);
				break;
			case GuiButton.ButtonAction.DistributeAttributes:
				text = GFLanguageManager.GetText (203536);
				break;
			case GuiButton.ButtonAction.Enchant:
				text = GFLanguageManager.GetTextValue (203721);
				break;
			case GuiButton.ButtonAction.SetVisibility:
				// Unlike Compare, this reads GuiBackpack.Instance without a null check, so the
				// backpack must exist whenever a button with this action refreshes. The label is
				// 200858 while visibleAll is false and 200859 once it is true.
				if (!GuiBackpack.Instance.visibleAll) {
					text = GFLanguageManager.GetTextValue (200858);
				} else {
					text = GFLanguageManager.GetTextValue (200859);
				}
				break;
			case GuiButton.ButtonAction.SetTalentVisibility:
				// Same pattern as SetVisibility, keyed on GuiTalentList.Instance.full;
				// GuiTalentList.Instance must exist when this runs.
				if (!GuiTalentList.Instance.full) {
					text = GFLanguageManager.GetTextValue (200858);
				} else {
					text = GFLanguageManager.GetTextValue (200859);
				}
				break;
			case GuiButton.ButtonAction.LearnTalent:
				text = GFLanguageManager.GetTextValue (200865);
				break;
			case GuiButton.ButtonAction.Travel:
				text = GFLanguageManager.GetTextValue (2239);
				break;
			case GuiButton.ButtonAction.MapMove:
				text = GFLanguageManager.GetTextValue (203524);
				break;
			case GuiButton.ButtonAction.MapZoom:
				text = GFLanguageManager.GetTextValue (203576);
				break;
			case GuiButton.ButtonAction.MapReset:
				text = GFLanguageManager.GetTextValue (1250);
				break;
			case GuiButton.ButtonAction.MapResetZoom:
				text = GFLanguageManager.GetTextValue (203575);
				break;
			case GuiButton.ButtonAction.MapChangeToReal:
				text = GFLanguageManager.GetText (2238);
				break;
			case GuiButton.ButtonAction.MapChangeToDream:
				text = GFLanguageManager.GetText (2149);
				break;
			case GuiButton.ButtonAction.ScrollElements:
				text = GFLanguageManager.GetTextValue (203206);
				break;
			case GuiButton.ButtonAction.ScrolDescription:
				text = GFLanguageManager.GetTextValue (203207);
				break;
			case GuiButton.ButtonAction.MoveToStash:
				text = GFLanguageManager.GetTextValue (203210);
				break;
			case GuiButton.ButtonAction.MoveFromStash:
				text = GFLanguageManager.GetTextValue (203566);
				break;
			case GuiButton.ButtonAction.ApplyAttributes:
				text = GFLanguageManager.GetTextValue (203535);
				break;
			case GuiButton.ButtonAction.AddEssance:
				text = GFLanguageManager.GetTextValue (203721);
				break;
			case GuiButton.ButtonAction.SelectTalentSlot:
				text = GFLanguageManager.GetTextValue (2270);
				break;
        }
		return text;
	}
	
	/// <summary>
	/// Chooses the gamepad glyph for an action, which Refresh passes to
	/// GamepadButton.SetGamepadButton. Every member except None is listed in a group, so only None,
	/// or a member added later without a case, reaches the default and returns ButtonType.None.
	/// </summary>
	public static GamepadButton.ButtonType GetButtonType(ButtonAction action) {
		switch (action) {
			case GuiButton.ButtonAction.SelectSlot:
			case GuiButton.ButtonAction.Equip:
			// Unequip2 shares Unequip's label but maps to A, while Unequip maps to X; the two
			// members differ only in the glyph shown.
			case GuiButton.ButtonAction.Unequip2:
			case GuiButton.ButtonAction.SelectMastery:
			case GuiButton.ButtonAction.SelectWeaponType:
			case GuiButton.ButtonAction.ForgeWeapon:
			case GuiButton.ButtonAction.SelectArmorType:
			case GuiButton.ButtonAction.ForgeArmor:
			case GuiButton.ButtonAction.SelectAccessoriesType:
			case GuiButton.ButtonAction.CreateItem:
			case GuiButton.ButtonAction.SelectItemType:
			case GuiButton.ButtonAction.SelectItem:
			case GuiButton.ButtonAction.EngraveRune:
			case GuiButton.ButtonAction.SelectBuildingTrack:
			case GuiButton.ButtonAction.Build:
			case GuiButton.ButtonAction.EnterTheRaid:
			case GuiButton.ButtonAction.ReturnToVillage:
			case GuiButton.ButtonAction.Meld:
			case GuiButton.ButtonAction.Sell:
			case GuiButton.ButtonAction.AssembleItem:
			case GuiButton.ButtonAction.SelectGods:
			case GuiButton.ButtonAction.Buy:
			case GuiButton.ButtonAction.Trade:
			case GuiButton.ButtonAction.SelectQuest:
			case GuiButton.ButtonAction.Resurrection:
			case GuiButton.ButtonAction.AddToParty:
			case GuiButton.ButtonAction.RemoveFromParty:
			case GuiButton.ButtonAction.AssignSkill:
			case GuiButton.ButtonAction.Confirm:
			case GuiButton.ButtonAction.ConfirmTalent:
			case GuiButton.ButtonAction.LearnTalent:
			case GuiButton.ButtonAction.Travel:
			case GuiButton.ButtonAction.MoveToStash:
			case GuiButton.ButtonAction.MoveFromStash:
			case GuiButton.ButtonAction.ApplyAttributes:
			case GuiButton.ButtonAction.AddEssance:
			case GuiButton.ButtonAction.SelectTalentSlot:
				return GamepadButton.ButtonType.A;
			case GuiButton.ButtonAction.Compare:
			case GuiButton.ButtonAction.Unequip:
			case GuiButton.ButtonAction.LearnSkill:
			case GuiButton.ButtonAction.TrialOfGods:
			case GuiButton.ButtonAction.RunismitherFilterOn:
			case GuiButton.ButtonAction.RunismitherFilterOff:
			case GuiButton.ButtonAction.OfferBlood:
			case GuiButton.ButtonAction.ShowAllQuests:
			case GuiButton.ButtonAction.Resurrect:
				return GamepadButton.ButtonType.X;
			case GuiButton.ButtonAction.UpgradeBuildings:
			case GuiButton.ButtonAction.UseConfigure:
			case GuiButton.ButtonAction.SetVisibility:
			case GuiButton.ButtonAction.SetTalentVisibility:
				return GamepadButton.ButtonType.Y;
			case GuiButton.ButtonAction.Back:
			case GuiButton.ButtonAction.Close:
				return GamepadButton.ButtonType.B;
			// Reequip has the same label as Equip but its own glyph, UP.
			case GuiButton.ButtonAction.Reequip:
				return GamepadButton.ButtonType.UP;
			case GuiButton.ButtonAction.Destroy:
			case GuiButton.ButtonAction.MapChangeToReal:
			case GuiButton.ButtonAction.MapChangeToDream:
			case GuiButton.ButtonAction.Drop:
				return GamepadButton.ButtonType.LEFT;
			case GuiButton.ButtonAction.Enchant:
				return GamepadButton.ButtonType.RIGHT;
			case GuiButton.ButtonAction.IncreaseAttribute:
			case GuiButton.ButtonAction.MapMove:
			case GuiButton.ButtonAction.ScrollElements:
			case GuiButton.ButtonAction.DistributeAttributes:
				return GamepadButton.ButtonType.LSr;
			case GuiButton.ButtonAction.MapZoom:
			case GuiButton.ButtonAction.ScrolDescription:
				return GamepadButton.ButtonType.RSr;
			case GuiButton.ButtonAction.MapResetZoom:
			case GuiButton.ButtonAction.Junk:
			case GuiButton.ButtonAction.Unjunk:
				return GamepadButton.ButtonType.RSp;
			case GuiButton.ButtonAction.MapReset:
			case GuiButton.ButtonAction.SellJunk:
				return GamepadButton.ButtonType.LSp;
			default:
				return GamepadButton.ButtonType.None;
		}
	}
}
