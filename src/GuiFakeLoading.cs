/*
 * Shows a loading image over the scene, then fades it away once nothing holds the loading screen
 * open. Code elsewhere subscribes to onGuiFakeLoadingFadeTriggered, and Update calls the delegate
 * every frame until it becomes null. At that point the progress bar, if shown, is first animated
 * to full, and then the image fades out. When the fade ends, audio is restored unless a cutscene
 * or video is still showing, and the object deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class GuiFakeLoading : MonoBehaviour
{
    public delegate void OnGuiFakeLoadingFadeTriggered();
    public OnGuiFakeLoadingFadeTriggered onGuiFakeLoadingFadeTriggered;

    public static GuiFakeLoading Instance = null;

    public Image loadingImg;
    public Text loadinText;
    /// <summary>
    /// Only declared here; nothing in this class reads it.
    /// </summary>
    public SceneLoadingConfig[] scenesLoadingConfig;

    [Serializable]
    public class SceneLoadingConfig
    {
        public Sprite sprite;
        public List<string> sceneName = new List<string>();
    }

    private bool m_activeFakeLoading = true;
    private Fadeable m_imgFadeable;

    private void Awake()
    {
        Instance = this;
        loadingImg.gameObject.SetActive(true);
        m_imgFadeable = loadingImg.gameObject.GetComponent<Fadeable>();
        // The image starts fully visible, so the scene is covered from the first frame.
        m_imgFadeable.Show();
    }

    private void Start()
    {
        // When a previous image was stored, it is reused and starts fading out right away.
        if (Game.lastImgLoading && loadingImg)
        {
            loadingImg.sprite = Game.lastImgLoading;
            m_imgFadeable.Show();
            m_imgFadeable.FadeOut();
        }
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private void Update()
    {
        if (m_activeFakeLoading)
        {
            // The fade can only start after every subscriber has removed itself from the delegate;
            // until then it is called each frame.
            if (onGuiFakeLoadingFadeTriggered == null)
            {
                m_activeFakeLoading = false;

                if (GuiLoadingProgress.isActive)
                {
                    StartCoroutine(_FinishLoadingProgress());
                }
                else
                {
                    DoFade();
                }                
            }
            else
            {                
                onGuiFakeLoadingFadeTriggered();
            }
        }

        if (m_imgFadeable.IsFadedOut())
        {
            // The two checks cannot both pass, so Restore runs at most once: either the cutscene
            // controller exists with its root inactive, or there is no controller; in both cases
            // there must be no active video instance.
            if (CutsceneGraphicalController.Instance && CutsceneGraphicalController.Instance.root.gameObject.activeSelf == false)
            {
                if (GuiResources.Instance == null || GuiResources.Instance.videoInstance == null || !GuiResources.Instance.videoInstance.activeSelf)
                {
                    AudioManager.Restore();
                }
            }
            if ( CutsceneGraphicalController.Instance == null)
            {
                if (GuiResources.Instance == null || GuiResources.Instance.videoInstance == null || !GuiResources.Instance.videoInstance.activeSelf)
                {
                    AudioManager.Restore();
                }
            }

            GuiLoadingProgress.SetActive(false);
            // Deactivating ends Update, so this cleanup happens only once.
            gameObject.SetActive(false);
        }
    }

    IEnumerator _FinishLoadingProgress()
    {
        // Starts at 0.9 and adds 0.4 per second of capped unscaled time, so reaching 1 takes about
        // 0.1 / 0.4 = 0.25 s, clamped so it never passes 1.
        float visualProgress = 0.9f;
        while (visualProgress < 1)
        {
            visualProgress += Utils.unscaledDeltaTimeCap * 0.4f;
            if (visualProgress > 1)
                visualProgress = 1;

            GuiLoadingProgress.SetProgress(GuiLoadingProgress.State.Loading, visualProgress);
            yield return new WaitForEndOfFrame();
        }
        // One extra frame at full progress is shown before the fade begins.
        yield return new WaitForEndOfFrame();
        DoFade();
    }

    public void DoFade()
    {
        // Hides the text and progress bar at once while the image fades out over time.
        loadinText.gameObject.SetActive(false);
        m_imgFadeable.FadeOut();
        GuiLoadingProgress.SetActive(false);
    }

    public bool isFading
    {
        get
        {
            return gameObject.activeSelf && m_imgFadeable.state == Fadeable.FadeState.FadingOut;
        }
    }
}
