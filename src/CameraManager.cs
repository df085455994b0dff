/*
 * CameraManager is a scene singleton that fronts the real-world isometric camera. Awake publishes
 * Instance and calls the camera's InitAwake, and Start calls InitStart. The follower calls pass
 * straight through to that camera, while the pin settings are only stored here behind the isPinned
 * flag.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public IsometricCamera realworldCamera = null;
    public IsometricCamera dreamCamera = null;

    public static CameraManager Instance;

    private GameObject m_pinTarget;
    private GameObject m_follower;
    private float m_smooth;
    private float m_rotationSpeed;
    private float m_followFactor;
    private float m_dragFactor;
    private bool m_pinned = false;
    private bool m_canShake = true;

    public bool isPinned { get { return m_pinned; } }

    public bool canShake { get { return m_canShake; } set {m_canShake = value; }}

    private void Awake()
    {
        // Instance is set in Awake so that other components can reach it from their own Start.
        CameraManager.Instance = this;
        realworldCamera.InitAwake();
    }

    // Use this for initialization
    void Start()
    {
        //处理相机挂着AudioListener的情况
        if (realworldCamera && realworldCamera.GetComponent<AudioListener>())
            realworldCamera.GetComponent<AudioListener>().enabled = false;

        if (realworldCamera)
            realworldCamera.InitStart();
    }

    public void SetPinCamera(GameObject pin, GameObject target, float smooth, float rotationSpeed, float followFactor, float dragFactor)
    {
        // Stores the pin target, the follower and the tuning values together and raises the pinned
        // flag.
        m_pinned = true;
        m_pinTarget = pin;
        m_follower = target;
        m_smooth = smooth;
        m_rotationSpeed = rotationSpeed;
        m_followFactor = followFactor;
        m_dragFactor = dragFactor;
    }

    public void ResetPinned()
    {
        // Only the flag is cleared; the stored pin values stay until the next SetPinCamera.
        m_pinned = false;
    }

    public void SetOtherFollower(GameObject otherFollower)
    {
        realworldCamera.SetOtherFollower(otherFollower);
    }

    public void ResetOtherFollower()
    {
        // Passing null clears the extra follower.
        realworldCamera.SetOtherFollower(null);
    }

    public void SetFollower(GameObject follower)
    {
        realworldCamera.SetFollower(follower, true);
    }

    public void CameraReset(GameObject follower)
    {
        realworldCamera.Reset(follower);
    }

    public void SetGamma(float value)
    {
    }
}
