/*
 * Keeps a static reference to the live instance, set in Awake and cleared in OnDestroy, plus four
 * skill slots assigned in the inspector. Update checks key presses only while the game is outside
 * menus.
 */
using UnityEngine;

// GUI skill activation manager: holds 4 skill slots (item1-4)
public class GuiSkillActivationManager: MonoBehaviour
{
	/// <summary>
	/// Null whenever no instance is alive.
	/// </summary>
	public static GuiSkillActivationManager Instance = null;

	private const int ITEMS_COUNT = 4;

	public GuiActiveSkill item_1;
	public GuiActiveSkill item_2;
	public GuiActiveSkill item_3;
	public GuiActiveSkill item_4;

	void Awake()
	{
		Instance = this;
	}

	void Start() 
	{
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void Update()
	{
		if(Game.Instance && !Game.Instance.inMenus) {
			// keyboard buttons
			if(!VInput.Button1.WasPressed && VInput.Item4.WasPressed) {
			}
			if(!VInput.Button2.WasPressed && VInput.Item3.WasPressed) {
			}
			if(!VInput.Button3.WasPressed && VInput.Item1.WasPressed) {
			}
			if(!VInput.Button4.WasPressed && VInput.Gamepad_up.WasPressed) {
			}
		}
	}
}
