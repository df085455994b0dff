/*
 * Keeps one persistent instance of the "gui/player_death" prefab, built automatically when the
 * game loads and kept inactive. The static Enable places and activates it, Disable deactivates it,
 * and TargetTexture reads or sets its camera's render target. Every static member does nothing, or
 * returns null, when no instance exists.
 */
using UnityEngine;

public class PlayerDeathObject : MonoBehaviour
{
    private static PlayerDeathObject m_instance;

    [SerializeField] private Camera m_camera;
    [SerializeField] private InventoryCamera m_inventoryCamera;

    [RuntimeInitializeOnLoadMethod]
    protected static void CreateInstance()
    {
        // Built once. DontDestroyOnLoad keeps it across scene loads, and it is switched off
        // straight away.
        if (m_instance == null)
        {
            GameObject instance = Resources.Load("gui/player_death") as GameObject;
            GameObject gObj = Instantiate<GameObject>(instance);
            gObj.name = "PlayerDeathObject";
            m_instance = gObj.GetComponent<PlayerDeathObject>();

            DontDestroyOnLoad(gObj);

            Disable();
        }
    }

	/// <summary>
	/// The default position is the origin. The position is set and the light initialized only when
	/// the object is inactive, so calling Enable again while it is active neither moves it nor
	/// reinitializes it.
	/// </summary>
	public static void Enable(Vector3 position = new Vector3())
    {
        if (!m_instance)
        {
            return;
        }

        if (!m_instance.gameObject.activeSelf)
        {
            m_instance.transform.position = position;
            m_instance.m_inventoryCamera.InitializeLight();
            m_instance.gameObject.SetActive(true);
        }
    }

    public static void Disable()
    {
        if (!m_instance)
        {
            return;
        }

        if (m_instance.gameObject.activeSelf)
        {
            m_instance.gameObject.SetActive(false);
        }
    }

    public static RenderTexture TargetTexture
    {
        get
        {
            if (!m_instance)
            {
                return null;
            }

            return m_instance.m_camera.targetTexture;
        }
        set
        {
            if (!m_instance)
            {
                return;
            }

            m_instance.m_camera.targetTexture = value;
        }
    }
}
