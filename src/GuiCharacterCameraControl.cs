/*
 * Shows the player's inventory camera through this object's RawImage by rendering the camera into
 * a RenderTexture created in Start. OnEnable and OnDisable connect or disconnect the camera
 * through coroutines that wait until the end of the frame. They leave the camera alone while shop
 * buying or stash taking is enabled, and they fade the image in or hide it. m_activeCamera holds
 * the most recent request, so a pending disable that was overtaken by a later enable does nothing.
 * OnDestroy releases the texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuiCharacterCameraControl : MonoBehaviour
{
    public Fadeable rawFadeable;

    /// <summary>
    /// Set once in Start; until then OnEnable and OnDisable do nothing, because the texture does
    /// not exist yet.
    /// </summary>
    private bool m_initialized;
    private bool m_activeCamera;
    private RenderTexture m_rt;
    private RawImage m_rawImage;

    public RenderTexture renderTexture
    { get { return m_rt; } }

    void Start()
    {
        m_initialized = true;

		RenderTextureFormat format =  RenderTextureFormat.ARGBFloat;
        int width = 1252;
        int height = 1765;

        // Screen height picks the texture size; for example, 2160 gives 1670x2354 and 1080 gives
        // 1252x1765.
        if (Screen.height > 2000)
        {
            width = 1670;
            height = 2354;
        }

		m_rt = new RenderTexture(width, height, 24, format, RenderTextureReadWrite.Linear);
        m_rt.filterMode = FilterMode.Bilinear;
        m_rt.name = "InventoryCharacter";

        m_rawImage = GetComponent<RawImage>();
        m_rawImage.texture = m_rt;

        // The first OnEnable ran before Start and did nothing, so it is run now.
        OnEnable();
    }

    void OnDestroy()
    {
        if(m_rt)
        {
            m_rt.Release();
        }
    }

    void OnEnable()
    {
        if(m_initialized && GuiMain.Instance)
        {
            if(!GuiMain.Instance.shopBuyEnabled && !GuiMain.Instance.stashTakeEnabled)
            {
                m_activeCamera = true;
                StartCoroutine(EnableCamera());
            }

            rawFadeable.FadeIn();
        }
    }

    void OnDisable()
    {
        if(m_initialized && GuiMain.Instance)
        {
            if(!GuiMain.Instance.shopBuyEnabled && !GuiMain.Instance.stashTakeEnabled)
            {
                m_activeCamera = false;
                if(Game.player && Game.player.enableInventoryCamera)
                    Game.Instance.StartCoroutine(DisableCamera());
            }

            // Clears the inventory's cursorOverControl so it does not stay true after this view is
            // hidden.
            SetMouseOverControl(false);
            rawFadeable.Hide();
        }
    }

    IEnumerator DisableCamera()
    {
        yield return new WaitForEndOfFrame();

        // Rechecks m_activeCamera because an OnEnable in the same frame may have requested the
        // camera again while this coroutine waited.
        if(!m_activeCamera && Game.player)
        {
            Game.player.enableInventoryCamera = false;
            Game.player.inventoryCamera.targetTexture = null;
        }
    }

    IEnumerator EnableCamera()
    {
        yield return new WaitForEndOfFrame();

        // Rechecks the shop and stash flags because they may change during the wait. Game.player
        // is not null-checked here, so it must exist by the end of that frame.
        if(!GuiMain.Instance.shopBuyEnabled && !GuiMain.Instance.stashTakeEnabled)
        {
            Game.player.enableInventoryCamera = true;
            Camera cam = Game.player.inventoryCamera;
            cam.targetTexture = m_rt;
            cam.allowHDR = true;
            cam.allowMSAA = false;
            cam.backgroundColor = new Color(0, 0, 0, 0);
        }
    }

    public void SetMouseOverControl(bool value)
    {
        if (GuiMain.Instance && GuiMain.Instance.inventory && GuiMain.Instance.inventory)
            GuiMain.Instance.inventory.cursorOverControl = value;
    }
}
