/*
 * Shows a watermark label in closed-beta mode. A startup hook instantiates the WatermarkGUI prefab
 * and keeps it across scene loads, and each frame Update shows or hides the text according to
 * visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class Watermark : MonoBehaviour
{
    public enum VisibilityType
    {
        None,
        Anywhere,
        GameOnly,
    }
    
    public VisibilityType visibility = VisibilityType.Anywhere;
    public Text text; 

    private bool m_visible = true; 

    [RuntimeInitializeOnLoadMethod]
    protected static void AutoInitialize()
    {
        // Outside closed-beta mode, or if the prefab is missing from Resources, nothing is
        // created.
        if (Game.demo_mode == Game.GAME_MODE.CLOSED_BETA)
        {
            var prefab = Resources.Load("gui/WatermarkGUI") as GameObject;
            if (prefab == null)
            {
                return;
            }
            var gui = Instantiate(prefab);
            gui.name = "WatermarkGUI";
            DontDestroyOnLoad(gui);
        }
    }

    void Update()
    {
        bool visible = true;
        switch (visibility)
        {
            case VisibilityType.None:
            visible = false;
            break;
            case VisibilityType.Anywhere:
            break;
            case VisibilityType.GameOnly:
            visible = Game.Instance != null;
            break;
        }
        // The text object is touched only when visibility changes. m_visible starts true, so
        // Anywhere never changes it and GameOnly hides it while Game.Instance is null.
        if (visible != m_visible)
        {
            m_visible = visible;
            if (text != null)
            {
                text.gameObject.SetActive(m_visible);
            }
        }
    }
}
