/*
 * Routes the menu key to one replaceable action held by the single live instance, which is kept in
 * a static field. RegisterEvent replaces the action, and does nothing when no instance exists. A
 * null registration restores GuiMain's menu toggle. Update invokes the action on a menu press only
 * when no message box or tutorial message is showing and GuiMain exists with menuEnabled false.
 */
using UnityEngine;
using UnityEngine.Events;

public class GuiEscEvent : MonoBehaviour
{
    private static GuiEscEvent m_instance = null;

    UnityAction m_escAction;

    void Awake()
    {
        m_instance = this;
    }

    void Start()
    {
        // Until a window registers its own action, the menu key toggles the in-game menu.
        if (m_escAction == null)
        {
            UnregisterLocal();
        }
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    // Update is called once per frame
    void Update ()
    {
        if (VInput.Menu.WasPressed && !MessageBox.IsShown() && GuiMain.Instance && !GuiMain.Instance.menuEnabled && !TutorialMessage.visible && m_escAction != null)
        {
            m_escAction.Invoke();
        }
    }

    public static void RegisterEvent(UnityAction unityAction)
    {
        if(m_instance)
        {
            m_instance.RegisterLocal(unityAction);
        }
    }

    void RegisterLocal(UnityAction unityAction)
    {
        m_escAction = unityAction;
        if (m_escAction == null)
        {
            m_escAction = GuiMain.Instance.OpenCloseMenu;
        }
    }

    void UnregisterLocal()
    {
        m_escAction = GuiMain.Instance.OpenCloseMenu;
    }
}
