/*
 * Moves controller or keyboard focus between linked UI selectables laid out in a hex-like grid.
 * Each control with an interactable Selectable reads the stick every frame once a 0.2 second
 * cooldown has passed, turns the stick direction into one of eight sectors, and hands activation
 * and selection to the neighbour set for that sector. Handing off means clearing interactable on
 * itself and all its neighbours, then making the target interactable and selected, which also
 * resets the target's cooldown. Subscribers to hexaControlChangeSelect hear about each selection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class GuiHexaControl : MonoBehaviour
{
    /// <summary>
    /// Callback with no arguments, raised by the select setter each time a control is selected.
    /// </summary>
    public delegate void HexaControlChangeSelect();
    [HideInInspector]
    public HexaControlChangeSelect hexaControlChangeSelect;

    public GameObject up;
    public GameObject down;
    public GameObject left;
    public GameObject leftUp;
    public GameObject leftDown;
    public GameObject right;
    public GameObject rightUp;
    public GameObject rightDown;
	   

	/// <summary>
	/// The Selectable is optional, but without it Update never reads input and isActive always
	/// reads false.
	/// </summary>
	UnityEngine.UI.Selectable m_selectableArea;
	void Awake()
	{
		m_selectableArea = gameObject.GetComponent<UnityEngine.UI.Selectable> ();
	}

    void Start()
    {

    }

    void Update()
    {
        // While a message box is shown, no navigation happens and the cooldown does not advance.
        if (MessageBox.visible)
            return;
        
		if (m_selectableArea != null && m_selectableArea.interactable) 
		{
			// Unscaled time keeps navigation working while the game's time scale is zero.
			m_lastChangeTime += Time.unscaledDeltaTime;
			if (m_lastChangeTime < m_changeTimer) {
				return;
			}

            // The vertical axis goes into x and the horizontal axis into y, which is the layout
            // the angle measured from Vector3.up expects.
            Vector3 vecInput = new Vector3(Input.GetAxis("Vertical"), Input.GetAxis("Horizontal"), 0);
            
            // Only a push past 0.65 on either axis counts, so a resting or barely moved stick does
            // not move focus.
            if (vecInput.x > 0.65f || vecInput.y > 0.65f
                || vecInput.x < -0.65f || vecInput.y < -0.65f)
                {
					float signedAngle = UnityUtils.SignedAngleBetween(Vector3.up, vecInput, Vector3.forward); // UP is first vector, because UP is starting vector
					// Each sector spans 45 degrees, so an angle of 100 gives floor(2.22) = 2 and
					// selects down, while -10 gives -1 and selects rightUp. A value outside -4 to
					// 4 falls to default and does nothing.
					int octant = Mathf.FloorToInt(signedAngle / 45);
					// Resetting here applies the cooldown even when the sector has no neighbour.
					m_lastChangeTime = 0;
					switch (octant)
					{
						case 0: if (right != null) { SetActiveAllControls(false); right.gameObject.GetComponent<GuiHexaControl>().isActive = true; right.gameObject.GetComponent<GuiHexaControl>().select = true; GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU); } break;
						case 1: if (rightDown != null) { SetActiveAllControls(false); rightDown.gameObject.GetComponent<GuiHexaControl>().isActive = true; rightDown.gameObject.GetComponent<GuiHexaControl>().select = true; GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU); } break;
						case 2: if (down != null) { SetActiveAllControls(false); down.gameObject.GetComponent<GuiHexaControl>().isActive = true; down.gameObject.GetComponent<GuiHexaControl>().select = true; GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU); } break;
						case 3: if (leftDown != null) { SetActiveAllControls(false); leftDown.gameObject.GetComponent<GuiHexaControl>().isActive = true; leftDown.gameObject.GetComponent<GuiHexaControl>().select = true; GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU); } break;
						// The left neighbour may be any UI object; if it has no GuiHexaControl, it
						// is selected through the EventSystem.
						case 4: if (left != null) { SetActiveAllControls(false); if (left.gameObject.GetComponent<GuiHexaControl>()) { left.gameObject.GetComponent<GuiHexaControl>().isActive = true; left.gameObject.GetComponent<GuiHexaControl>().select = true; } else { EventSystem.current.SetSelectedGameObject(left); } GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU); } break;
						case -4: if (left != null) { SetActiveAllControls(false); if (left.gameObject.GetComponent<GuiHexaControl>()) { left.gameObject.GetComponent<GuiHexaControl>().isActive = true; left.gameObject.GetComponent<GuiHexaControl>().select = true; } else { EventSystem.current.SetSelectedGameObject(left); } GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU); } break;
						case -3: if (leftUp != null) { SetActiveAllControls(false); leftUp.gameObject.GetComponent<GuiHexaControl>().isActive = true; leftUp.gameObject.GetComponent<GuiHexaControl>().select = true; GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU); } break;
						case -2: if (up != null) { SetActiveAllControls(false); up.gameObject.GetComponent<GuiHexaControl>().isActive = true; up.gameObject.GetComponent<GuiHexaControl>().select = true; GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU); } break;
						case -1: if (rightUp != null) { SetActiveAllControls(false); rightUp.gameObject.GetComponent<GuiHexaControl>().isActive = true; rightUp.gameObject.GetComponent<GuiHexaControl>().select = true; GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU); } break;
						default: break;
					}
				}
				else
				{
					// With no push, the control keeps itself interactable and selected.
					m_selectableArea.interactable = true;
					m_selectableArea.Select();
				}
		}
    }

    public virtual void OnDisable()
    {

    }
    public virtual void OnEnable()
    {
        
    }
	
    /// <summary>
    /// Every neighbour except left must carry a GuiHexaControl, because only left is checked for
    /// one.
    /// </summary>
    void SetActiveAllControls(bool value)
    {
        gameObject.GetComponent<GuiHexaControl>().isActive = value;
        if (up != null) { up.gameObject.GetComponent<GuiHexaControl>().isActive = value; }
        if (down != null) { down.gameObject.GetComponent<GuiHexaControl>().isActive = value; }
        if (left != null && left.gameObject.GetComponent<GuiHexaControl>()) { left.gameObject.GetComponent<GuiHexaControl>().isActive = value; }
        if (leftUp != null) { leftUp.gameObject.GetComponent<GuiHexaControl>().isActive = value; }
        if (leftDown != null) { leftDown.gameObject.GetComponent<GuiHexaControl>().isActive = value; }
        if (right != null) { right.gameObject.GetComponent<GuiHexaControl>().isActive = value; }
        if (rightUp != null) { rightUp.gameObject.GetComponent<GuiHexaControl>().isActive = value; }
        if (rightDown != null) { rightDown.gameObject.GetComponent<GuiHexaControl>().isActive = value; }
    }

	/// <summary>
	/// The setter resets the cooldown, so a control that has just been activated waits 0.2 seconds
	/// before reading the stick. Without this, the same push could move focus again on the next
	/// frame.
	/// </summary>
	public bool isActive
	{
		set {
			if (m_selectableArea != null) {
				m_lastChangeTime = 0;
				m_selectableArea.interactable = value;
			}
		}
		get{
			if (m_selectableArea != null)
				return m_selectableArea.interactable;
			return false;
		}
	}

	public bool select
	{
		// Setting false does nothing. Setting true needs the Selectable found in Awake.
		set {
			if (value) {
				m_lastChangeTime = 0;
				m_selectableArea.Select ();
				if (hexaControlChangeSelect != null) {
					hexaControlChangeSelect();
				}
			}
		}
	}
	float m_lastChangeTime = 0;
	float m_changeTimer = 0.2f;
}
