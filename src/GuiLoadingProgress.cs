/*
 * A single progress-bar canvas, loaded from Resources when the game starts and kept across scene
 * changes. Its static SetActive and SetProgress do nothing when there is no instance. SetProgress
 * also does nothing until SetActive(true) has turned the background on. The bar never moves
 * backwards unless progressCanBeDecremented is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiLoadingProgress : MonoBehaviour
{
    public static bool isActive
    {
        get
        {
            return s_instance && s_instance.m_canvas && s_instance.m_canvas.enabled;
        }
    }

    /// <summary>
    /// Unity calls this at startup. Later calls return the existing instance.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    protected static GuiLoadingProgress GetOrCreateInstance()
    {
        if (s_instance == null)
        {
            GameObject gameObject = GameObject.Instantiate(Resources.Load("gui/LoadingProgressGUI")) as GameObject;
            gameObject.name = "LoadingProgressGUI";
            s_instance = gameObject.GetComponent<GuiLoadingProgress>();
            DontDestroyOnLoad(gameObject);
        }
        return s_instance;
    }

    private void Awake()
    {
        this.m_canvas = base.GetComponent<Canvas>();
    }

    /// <summary>
    /// Starts hidden until a loading screen turns it on.
    /// </summary>
    private void Start()
    {
        GuiLoadingProgress.SetActive(false);
    }

    public static void SetProgress(GuiLoadingProgress.State state, float progress = 0f)
    {
        if (s_instance == null)
        {
            return;
        }
        if (!s_instance.background.activeSelf)
        {
            return;
        }
        switch (state)
        {
            case GuiLoadingProgress.State.Loading:
                s_instance.textArea.SetActive(false);
                // Example: after 0.5, a call with 0.4 is ignored unless decrementing is allowed.
                if (s_instance.progressCanBeDecremented || progress >= s_instance.m_progress)
                {
                    s_instance.m_progress = progress;
                    s_instance.loadingProgress.fillAmount = progress;
                }
                break;
            case GuiLoadingProgress.State.Initializing:
                break;
        }
    }

    public static void SetActive(bool active)
    {
        if (s_instance == null)
        {
            return;
        }
        // Progress is reset only when the visibility actually changes, so calling SetActive(true)
        // again does not clear a bar that is already filling.
        if (s_instance.m_canvas.enabled != active)
        {
            s_instance.loadingProgress.fillAmount = 0f;
            s_instance.m_progress = 0f;
        }
        s_instance.background.SetActive(active);
        s_instance.m_canvas.enabled = active;
    }

    public GameObject background;

    public GameObject textArea;

    public Image loadingProgress;

    [Tooltip("When disabled, calling SetProgress with less value than previous call will not affect progress bar.")]
    public bool progressCanBeDecremented;

    private Canvas m_canvas;

    private float m_progress;

    private static GuiLoadingProgress s_instance = null;

    public enum State
    {
        Loading,
        Initializing
    }
}
