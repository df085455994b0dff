/*
 * Moves the four skill icons between a keyboard layout and one of two gamepad layouts whenever the
 * input device changes, and once at Start for the current device. Awake caches each icon's
 * RectTransform and registers the change handler; OnDestroy unregisters it and clears the static
 * Instance.
 */
using System;
using UnityEngine;

public class GuiSkillsChangeDeviceController : MonoBehaviour {
    public static GuiSkillsChangeDeviceController Instance;

    public GameObject skill_1;
    public GameObject skill_2;
    public GameObject skill_3;
    public GameObject skill_4;
    private RectTransform skill_1_rect;
    private RectTransform skill_2_rect;
    private RectTransform skill_3_rect;
    private RectTransform skill_4_rect;

    void Awake() {
        Instance = this;
        skill_1_rect = skill_1.GetComponent<RectTransform>();
        skill_2_rect = skill_2.GetComponent<RectTransform>();
        skill_3_rect = skill_3.GetComponent<RectTransform>();
        skill_4_rect = skill_4.GetComponent<RectTransform>();
        VInput.onInputDeviceChanged += this.ChangedDevice;
    }
  
    void Start()
    {
        this.ChangedDevice(VInput.lastActiveDevice);
    }

    void OnDestroy() {
        VInput.onInputDeviceChanged -= this.ChangedDevice;
        Instance = null;
    }

    void Update() {

    }

    public void ChangedDevice(VInput.InputDevice newDevice) {
        // While the GUI is hidden no layout is applied. Positions stay as they were until the next
        // device change.
        if (!GuiMain.Instance.GuiHide) {
            if (newDevice == VInput.InputDevice.Gamepad) {

                ApplyLayoutGamepad(GuiConsole.switchGamepadScheme);
            } else {
                ApplyLayoutKB();
            }
        }
    }

    private void ApplyLayoutKB() {

        skill_1_rect.anchoredPosition = new Vector2(-183, -46);
        skill_2_rect.anchoredPosition = new Vector2(-115, -46);
        skill_3_rect.anchoredPosition = new Vector2(-47, -46);
        skill_4_rect.anchoredPosition = new Vector2(21, -46);
    }

    /// <summary>
    /// Schemes 0 and 1 share one layout and scheme 2 has its own. Any other value only logs and
    /// leaves the icons where they are.
    /// </summary>
    private void ApplyLayoutGamepad(int schemeCounter) {
        if (schemeCounter == 0 || schemeCounter == 1) {
            skill_1_rect.anchoredPosition = new Vector2(250, 0 + 11);
            skill_2_rect.anchoredPosition = new Vector2(320, 50 + 11);
            skill_3_rect.anchoredPosition = new Vector2(393, 0 + 11);
            skill_4_rect.anchoredPosition = new Vector2(320, -35 + 11);
        } else if(schemeCounter == 2) {
            skill_1_rect.anchoredPosition = new Vector2(-572, 16 + 10);
            skill_2_rect.anchoredPosition = new Vector2(-515, 50 + 10);
            skill_3_rect.anchoredPosition = new Vector2(-458, 16 + 10);
            skill_4_rect.anchoredPosition = new Vector2(-515, -20 + 10);
        } else {
            Debug.Log(String.Format("Unrecognized gamepad scheme: {0}", schemeCounter));
        }
    }
}
