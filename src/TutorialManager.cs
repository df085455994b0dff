/*
 * Holds the inspector-configured tutorial definitions in a persistent singleton created from the
 * "gui/TutorialManager" prefab at load. Show finds the entry for a tutorial type and opens
 * TutorialMessage with the image for the current input device. It also records the tutorial in
 * GameStats.availableTutorials. The static methods do nothing or return null until the instance
 * exists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable wrapper so the list can be edited in the inspector.
/// </summary>
[System.Serializable]
public class TutorialManagerList
{
    /// <summary>
    /// Definitions searched in order. The first usable entry for a type wins.
    /// </summary>
    public List<TutorialMessageElement> list = new List<TutorialMessageElement>();
}
public class TutorialManager : MonoBehaviour
{
    public TutorialManagerList listTutorialov = new TutorialManagerList();

    // Tutorial Message
    static TutorialManager m_instance = null;

    /// <summary>
    /// Silently does nothing if the manager has not been created yet.
    /// </summary>
    public static void Show(TutorialMessageType type, bool previewMode = false)
	{
        if (m_instance != null)
        {
            m_instance._Show(type, previewMode);
        }
    }
    /// <summary>
    /// Returns the live list, not a copy, so changes to it affect later lookups.
    /// </summary>
    public static List<TutorialMessageElement> GetTutorialMessageElements()
    {
        if (m_instance != null)
        {
            return m_instance.listTutorialov.list;
        }

        return null;
    }
    /// <summary>
    /// Linear search that returns the first entry with the type. Later duplicates are never
    /// returned, and null comes back when none match or there is no instance.
    /// </summary>
    public static TutorialMessageElement GetTutorialMessageElement(TutorialMessageType type)
    {
        if (m_instance != null)
        {
            for(int i = 0; i < m_instance.listTutorialov.list.Count; i++)
            {
                if (m_instance.listTutorialov.list[i].type == type)
                {
                    return m_instance.listTutorialov.list[i];
                }
            }
        }

        return null;
    }
    /// <summary>
    /// For each entry of the type, a gamepad needs a non-empty gamepad image and keyboard/mouse
    /// needs a non-empty keyboard image. If an entry fails its check, the loop moves on, so a later
    /// entry of the same type can supply the image. If none qualifies, nothing is shown and the
    /// tutorial is not recorded. messageEvent is passed as TutorialMessage's command, so it runs on
    /// confirm.
    /// </summary>
    void _Show(TutorialMessageType type, bool previewMode = false)
    {
        if (type == TutorialMessageType.None)
        {
            return;
        }
        for (int i = 0; i < listTutorialov.list.Count; i++)
        {
            if (type == listTutorialov.list[i].type)
            {
                TutorialMessageElement elem = listTutorialov.list[i];

                if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad && listTutorialov.list[i].imageName_gamepad != string.Empty)
                {
                    // On a PS4 pad the PS4 image is used when set; otherwise it falls back to the
                    // generic gamepad image.
                    if(Game.CurrentGamepadType != VInput.GamepadType.PS4)
                    {
                        TutorialMessage.Show(elem.captionTextID, elem.messageTextID_gamepad, elem.messageTextId_keyboard, elem.imageName_gamepad, elem.buttonTextID, elem.keyType, null, elem.messageEvent, previewMode);
                        // The enum value is used as an array index, so every shown type must be
                        // within the bounds of availableTutorials.
                        GameStats.availableTutorials[(int)type] = true;
                    }
                    else
                    {
                        if (listTutorialov.list[i].imageName_PS4 != string.Empty)
                        {
                            TutorialMessage.Show(elem.captionTextID, elem.messageTextID_gamepad, elem.messageTextId_keyboard, elem.imageName_PS4, elem.buttonTextID, elem.keyType, null, elem.messageEvent, previewMode);
                        }
                        else
                        {
                            TutorialMessage.Show(elem.captionTextID, elem.messageTextID_gamepad, elem.messageTextId_keyboard, elem.imageName_gamepad, elem.buttonTextID, elem.keyType, null, elem.messageEvent, previewMode);
                        }

                        GameStats.availableTutorials[(int)type] = true;
                    }
                    return;
                }
                else if(VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse && listTutorialov.list[i].imageName_keyboard != string.Empty)
                {
                    TutorialMessage.Show(elem.captionTextID, elem.messageTextID_gamepad, elem.messageTextId_keyboard, elem.imageName_keyboard, elem.buttonTextID, elem.keyType, null, elem.messageEvent, previewMode);
                    GameStats.availableTutorials[(int)type] = true;
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Runs on load, so the manager exists before gameplay calls Show. The prefab must carry a
    /// TutorialManager component.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    protected static void CreateInstance()
    {
        if (m_instance == null)
        {
            GameObject prefab = Resources.Load("gui/TutorialManager") as GameObject;
            GameObject obj = Instantiate(prefab);
            obj.name = "TutorialManager";

            m_instance = obj.GetComponent<TutorialManager>();

            DontDestroyOnLoad(obj);
        }
    }
}

/// <summary>
/// One tutorial definition. Text ids are resolved by GFLanguageManager.GetText in
/// TutorialMessage.Show, and image names must match sprite names in TutorialMessage.tutorialSprite.
/// messageEvent is a "ClassName.MethodName" string for a public static method with no parameters.
/// </summary>
[System.Serializable]
public class TutorialMessageElement
{
    public TutorialMessageType type;
    public int captionTextID;
    public int messageTextID_gamepad;
    public int messageTextId_keyboard;
    public string imageName_gamepad;
    public string imageName_keyboard;
    public string imageName_PS4;
    public int buttonTextID;
    public TutorialMessage.KeyTutorial keyType;
    public string messageEvent;
}
