/*
 * Shows a fading save or cancel icon in a single persistent GUI object while serialization runs.
 * Instance creates it from the "gui/SerializationGUI" resource on first use. OnSavingStarted or
 * OnSavingCanceled call Prepare to fade an icon in. Update polls VikingSerialization and fades the
 * icon out once its operation is done and a minimum display time has passed. DisableDelayed then
 * disables every icon. Timing uses unscaled real time, so it also runs when time scale is zero.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * Manages in-game animation of the save/load icon
 */
public class GuiSerialization : MonoBehaviour
{
    public Image saveIcon;
    public Image loadIcon;
    public Image cancelIcon;

    static GuiSerialization m_instance;

    readonly static float fadeDuration = 0.3f;
    readonly static float minDisplayDuration = 1.0f;

    bool m_active = false;
    float m_activationTime = 0;

    private void Start()
    {
        DisableSelf();
    }

    private void Update()
    {
        if(m_active)
        {
            // The fade plus a 0.1 s margin (0.4 s) ensures icons are disabled only after the
            // fade-out has finished.
            float hideDelay = fadeDuration + 0.1f;

            if(saveIcon.enabled)
            {
                // Both conditions are needed: a save started at 10.0 s that ends at 10.2 s still
                // keeps its icon until after 11.0 s.
                if(VikingSerialization.IsSavingDone() && Time.realtimeSinceStartup > m_activationTime + minDisplayDuration)
                {
                    // Clearing m_active first means the fade-out and coroutine start once, not
                    // every frame, while the icon stays enabled.
                    m_active = false;
                    saveIcon.CrossFadeAlpha(0, fadeDuration, true);
                    StartCoroutine(DisableDelayed(hideDelay));
                }
            }
            else if(loadIcon.enabled)
            {
                if(VikingSerialization.IsLoadingDone() && Time.realtimeSinceStartup > m_activationTime + minDisplayDuration)
                {
                    m_active = false;
                    loadIcon.CrossFadeAlpha(0, fadeDuration, true);
                    StartCoroutine(DisableDelayed(hideDelay));
                }
            }
            else if(cancelIcon.enabled)
            {
                if(Time.realtimeSinceStartup > m_activationTime + minDisplayDuration)
                {
                    m_active = false;
                    cancelIcon.CrossFadeAlpha(0, fadeDuration, true);
                    StartCoroutine(DisableDelayed(hideDelay));
                }
            }
        }
        
        if(saveIcon.enabled)
        {
            // This spins the icon 200 degrees per second clockwise, driven by real time. At 3 s
            // the angle is -600 degrees.
            saveIcon.transform.rotation = Quaternion.AngleAxis(-Time.realtimeSinceStartup * 200, Vector3.forward);
        }
        else if(loadIcon.enabled)
        {
            loadIcon.transform.rotation = Quaternion.AngleAxis(-Time.realtimeSinceStartup * 200, Vector3.forward);
        }
    }

    public static GuiSerialization Instance
    {
        get
        {
            return GetOrCreateInstance();
        }
    }

    public void OnSavingStarted()
    {
        Prepare(saveIcon);
        loadIcon.enabled = false;
        cancelIcon.enabled = false;
    }

    public void OnSavingCanceled()
    {
        Prepare(cancelIcon);
        loadIcon.enabled = false;
        saveIcon.enabled = false;
    }

    public void OnLoadingStarted()
    {
        // Loading is not visualized
    }

    protected void Prepare(Image img)
    {
        m_active = true;
        m_activationTime = Time.realtimeSinceStartup;
        img.enabled = true;
        // Alpha is reset to zero so the fade-in always starts from invisible, even if the icon was
        // mid-fade-out.
        img.canvasRenderer.SetAlpha(0.0f);
        img.CrossFadeAlpha(1, fadeDuration, true);
    }

    public bool IsActive
    {
        get { return saveIcon.enabled || loadIcon.enabled || cancelIcon.enabled; }
    }

    System.Collections.IEnumerator DisableDelayed(float delay)
    {
        float t = Time.realtimeSinceStartup;
        yield return new WaitWhile(() => Time.realtimeSinceStartup < t + delay);
        DisableSelf();
    }

    protected void DisableSelf()
    {
        saveIcon.enabled = false;
        cancelIcon.enabled = false;
        loadIcon.enabled = false;
    }

    /// <summary>
    /// Unity calls this once on load, so the GUI exists before any caller needs it.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    protected static GuiSerialization GetOrCreateInstance()
    {
        if (m_instance == null)
        {
            // GetComponent searches only the root object, so the prefab's root must carry this
            // component.
            GameObject gizmoInstance = (GameObject) GameObject.Instantiate(Resources.Load("gui/SerializationGUI") as GameObject);
            gizmoInstance.name = "SerializationGUI";
            m_instance = gizmoInstance.GetComponent<GuiSerialization>();
            GameObject.DontDestroyOnLoad(gizmoInstance);
        }

        return m_instance;
    }

}
