/*
 * Lazily created singleton component that holds text-entry settings and a completion callback,
 * surviving scene loads.
 */
using UnityEngine;

public class SoftwareKeyboard : MonoBehaviour{

    public delegate void OnFinish(bool success, string text);

    public class Config
    {

        public string title = string.Empty;
        public string text = string.Empty;
        public string description = string.Empty;
        public uint maxTextLength = 16;
        public bool autoCapitalization = true; 
     
    }

    private Config m_cfg;
    private OnFinish onFinish;

    private static SoftwareKeyboard m_instance = null;

    /// <summary>
    /// First access creates a GameObject carrying the component and marks it DontDestroyOnLoad, so
    /// one instance persists across scenes.
    /// </summary>
    public static SoftwareKeyboard Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("SoftwareKeyboard");
                m_instance = go.AddComponent<SoftwareKeyboard>();
                DontDestroyOnLoad(go);
            }
            return m_instance;
        }
    }

    private void OnEnable()
    {
        
    }

    private void OnDisable()
    {
     
    }

    private void Update()
    {
    
    }

    public void Initialize()
    {
      
    }

    public void Show(Config cfg, OnFinish finish)
    {
        // Each call replaces the previous callback and Config; Config is a class, so later edits
        // to cfg are visible here.
        onFinish = finish;
        m_cfg = cfg;
    }
}
