/*
 * Renders a player portrait with a short-lived camera and stores it as GameStats.playerPortrait.
 * TakeScreenshot creates the prefab on demand, points a 104x104 render texture and the camera at
 * the player's head, picks a distance and height by player class, and starts a frame counter at 0.
 * Each Update advances the counter and places the camera around the head. While the camera
 * renders, OnPreCull hides the helm and swaps scene lights for the inventory lights, and
 * OnPostRender swaps them back. Pixels are read when the counter is 4, and at 5 Update builds the
 * sprite and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerScreenshot : MonoBehaviour
{
    /// <summary>
    /// Cleared together with the object once the portrait is done, so the next TakeScreenshot
    /// instantiates a fresh copy.
    /// </summary>
    private static PlayerScreenshot m_instances = null;

    public Camera screenshotCamera;
    public Transform target;
    public float rotation = 0.0f;
    public float distance = 10.0f;
    public float distanceWomen = 10.0f;
    public float height = 5.0f;
    public float heightWomen = 5.0f;
    public Light[] inventoryLights;
    public Texture2D virtualPhoto;
    public  RenderTexture renderTexture;
    private string femaleHeadName = "head1_head";
    private string maleHeadName = "Head";

    protected  List<GameObject> m_sceneLights = new List<GameObject>();
    protected  HashSet<Light> m_inventoryLights = new HashSet<Light>();

    private PlayerController playerForScreenshot;
    protected float m_prevOverlayIntensity;

    /// <summary>
    /// -1 means idle; otherwise it counts the Updates since _TakeScreenshot. 1 to 3 only position
    /// the camera, 4 reads the render into virtualPhoto, and 5 finishes.
    /// </summary>
    private int m_createTexture2D = -1;
    private float m_actualHeight;
    private float m_actualDistance;

    private void Start()
    {
        foreach(Light iLight in inventoryLights)
        {
            iLight.enabled = false;
            m_inventoryLights.Add(iLight);
        }
        // On a fresh instance Start runs after _TakeScreenshot has already replaced renderTexture,
        // so the photo is 104x104, matching the area ReadPixels copies.
        virtualPhoto = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false, true);
    }

    private void OnPreCull()
    {
        if(playerForScreenshot)
        {
            playerForScreenshot.HideHelm();
        }

        // Scene lights are collected once per screenshot, since _TakeScreenshot clears the list.
        // FindObjectsOfType skips inactive objects, so the lights this method switches off could
        // not be found again later. Any light that is not an inventory light is switched off by
        // deactivating its whole GameObject.
        if (m_sceneLights.Count == 0)
        {
            Light[] lights = FindObjectsOfType<Light>();
            for (int i = 0; i < lights.Length; i++)
            {
                if (m_inventoryLights.Contains(lights[i]) == false)
                {
                    m_sceneLights.Add(lights[i].gameObject); 
                }
            }
        }

        for (int i = 0; i < m_sceneLights.Count; i++ )
        {
            if (m_sceneLights[i] == null)
            {
                continue; 
            }
            m_sceneLights[i].SetActive(false);
        }

        for (int i = 0; i < inventoryLights.Length; i++)
        {
            if (inventoryLights[i] == null)
            {
                continue;
            }
            inventoryLights[i].enabled = true;
        }
    }

    private void OnPostRender()
    {
        if(playerForScreenshot)
        {
            // The helm reappears unless save data is loaded and the helm display setting is off.
            if(!VikingSerialization.IsSaveDataLoaded() || VikingSerialization.settings.helmDisplayEnabled)
            {
                playerForScreenshot.ShowHelm();
            }
        }

        for (int i = 0; i < inventoryLights.Length; i++)
        {
            if (inventoryLights[i] == null)
            {
                continue;
            }
            inventoryLights[i].enabled = false;
        }

        for (int i = 0; i < m_sceneLights.Count; i++)
        {
            if (m_sceneLights[i] == null)
            {
                continue;
            }

            m_sceneLights[i].SetActive(true);
        }

        if (m_createTexture2D == 4)
        {
            // ReadPixels copies from RenderTexture.active, so the camera's target is made active
            // for the copy and then released.
            RenderTexture.active = screenshotCamera.targetTexture;
            virtualPhoto.ReadPixels(new Rect(0, 0, screenshotCamera.targetTexture.width, screenshotCamera.targetTexture.height), 0, 0, false);
            virtualPhoto.Apply(false);
            RenderTexture.active = null;
        }
    }

    private void Update()
    {
        if (m_createTexture2D > -1)
        {
            m_createTexture2D++;            
        }

        if(m_createTexture2D > -1)
        {
            // With no head target or player, the rest of Update is skipped, including the portrait
            // step.
            if(!target || !playerForScreenshot)
            {
                return;
            }

            // The camera sits m_actualDistance from the head along the player's facing turned by
            // rotation, raised by m_actualHeight, and looks at the head raised by the same amount.
            // With yaw 0, rotation 0 and distance 10 it stands 10 units along world forward from
            // the head and looks back at it, with a level view.
            float destinationRotation = playerForScreenshot.transform.eulerAngles.y;
            float destinationYPosition = target.position.y + m_actualHeight;
            float currentRotation = transform.eulerAngles.y;
            float currentYPosition = transform.position.y;

            currentRotation = destinationRotation + rotation;
            currentYPosition = destinationYPosition;
            Quaternion currentTargetRotation = Quaternion.Euler(0.0f, currentRotation, 0.0f);

            transform.position = target.position;
            transform.position += currentTargetRotation * Vector3.forward * m_actualDistance;
            transform.position = new Vector3(transform.position.x, currentYPosition, transform.position.z);
            transform.LookAt(target.position + (m_actualHeight * Vector3.up));                

        }

        if (m_createTexture2D == 5)
        {
            GameStats.playerPortrait = Sprite.Create(virtualPhoto, new Rect(0.0f, 0.0f, virtualPhoto.width, virtualPhoto.height), new Vector2(0.5f, 0.5f));

            m_instances = null;
            Destroy(gameObject);
        }
    }

    public static void TakeScreenshot(PlayerController player)
    {
        GetInstance()._TakeScreenshot(player);
    }

    protected void _TakeScreenshot(PlayerController player)
    {
        // 104x104 with a 24-bit depth buffer.
        renderTexture = new RenderTexture(104, 104, 24, RenderTextureFormat.ARGB32);
        playerForScreenshot = player;
        screenshotCamera.enabled = true;
        
        string headMarkerStr = maleHeadName;
        m_actualHeight = height;
        m_actualDistance = distance;
        // Only the Female_01 class uses the women's height and distance and the other head marker
        // name.
        if (player.playerClass == PlayerController.PlayerClass.Female_01)
        {
            m_actualHeight = heightWomen;
            headMarkerStr = femaleHeadName;
            m_actualDistance = distanceWomen;
        }

        screenshotCamera.targetTexture = renderTexture;
        Transform headMarker = player.FindBodyMarker(headMarkerStr);
        // Points the camera at the head straight away; Update moves it into place on the following
        // frames.
        screenshotCamera.transform.LookAt(headMarker);
        target = headMarker;
        m_sceneLights.Clear();
        m_createTexture2D = 0;
    }

    protected static PlayerScreenshot GetInstance()
    {
        if(m_instances == null)
        {        
            GameObject instance = Resources.Load("gui/player_screenshot") as GameObject;
            GameObject gObj = Instantiate<GameObject>(instance);
            gObj.name = "PlayerScreenshot";
            m_instances = gObj.GetComponent<PlayerScreenshot>();
        }
        return m_instances;
    }
}
