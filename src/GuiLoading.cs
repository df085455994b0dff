/*
 * Runs the loading screen that sits between scenes: it shows a hint and a slideshow of sprites,
 * then loads the scene named by the static sceneName in the background. Start fades in from black,
 * and the fader's end callback only raises a flag. Update starts LoadingCoroutine once that flag
 * is set and no sprite fade is running. The coroutine frees memory, starts the async load with
 * activation held back, and eases a displayed progress value toward 0.9. Once both the displayed
 * value and the real load reach 0.9, Update runs _FinishLoading a single time, and that releases
 * scene activation.
 */
using Lean;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuiLoading : MonoBehaviour
{
    public static bool isActive { get; private set; }

    private void Start()
    {
        // The vSync value saved here is restored in OnDestroy, so forcing 1 lasts only while this
        // screen exists.
        this._vSyncCount = QualitySettings.vSyncCount;
        QualitySettings.vSyncCount = 1;
        this.InitLoadingSprites();
        this.ShowHint();
        VInput.Create();
        GuiLoading.isActive = true;
        this._visualProgress = 0f;
        Game.timeScale = 1f;
        // The load is not started from this callback. SetLoadingCanStart only sets a flag, and
        // Update starts the load on a frame when m_fading is false.
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 0f, 0.5f, null, new GuiFaderController.OnEndCallback(this.SetLoadingCanStart));
        Game.SetCursorEnabled(false);
        // The progress bar is shown only when the target is not the main menu scene.
        if (GuiLoading.sceneName != Game.GetMainMenuScene())
        {
            GuiLoadingProgress.SetActive(true);
            GuiLoadingProgress.SetProgress(GuiLoadingProgress.State.Loading, 0f);
        }
    }

    private void OnDestroy()
    {
        QualitySettings.vSyncCount = this._vSyncCount;
        GuiLoading.isActive = false;
    }

    private void Update()
    {
        VInput.Update();
        // A Unity async load with allowSceneActivation false stops at progress 0.9 and never
        // reports isDone, so reaching 0.9 counts as finished here.
        bool isProgressDone = this.m_async != null && (this.m_async.isDone || this.m_async.progress >= 0.9f);
        this.UpdateLoadingSprites(isProgressDone);
        // m_fading was just recomputed by UpdateLoadingSprites on the line above, so the load
        // waits until the first sprite's fade-in has ended.
        if (this.m_loadingCanStart && !this.m_fading)
        {
            this.m_loadingCanStart = false;
            this.StartLoading();
        }
        // Activation needs every one of these: no fade running, displayed progress at its 0.9 cap,
        // the real load parked, activation not yet released, no active serialization GUI, and no
        // finish already under way.
        if (!this.m_fading && this._visualProgress >= 0.9f && isProgressDone && !this.m_async.allowSceneActivation && (GuiSerialization.Instance == null || !GuiSerialization.Instance.IsActive) && !this.m_finishingLoading)
        {
            this.m_finishingLoading = true;
            base.StartCoroutine(this._FinishLoading());
        }
    }

    private IEnumerator LoadingCoroutine()
    {
        // Before the load starts, pooled objects are cleared, unused assets are unloaded at top
        // priority, and the garbage collector runs. Waiting one frame afterwards lets that work
        // settle first.
        MessageBox.Display(false);
        LeanPool.CleanUp();
        AsyncOperation asyncOp = Resources.UnloadUnusedAssets();
        asyncOp.priority = int.MaxValue;
        yield return new WaitUntil(() => asyncOp.isDone);
        asyncOp = null;
        GC.Collect();
        yield return null;
        this.m_async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(GuiLoading.sceneName, UnityEngine.SceneManagement.LoadSceneMode.Single);
        if (this.m_async == null)
        {
            yield break;
        }
        // Activation is held back so the new scene replaces this one only after _FinishLoading
        // releases it.
        this.m_async.allowSceneActivation = false;
        // A local copy, so the speed grows only during this load and the shared constant is left
        // unchanged.
        float VisualProgressFinishingSpeedCurrent = GuiLoading.VisualProgressFinishingSpeed;
        while (!this.m_async.isDone && this._visualProgress < 0.9f)
        {
            float destProgress = this.m_async.progress;
            if (destProgress >= 0.9f)
            {
                // Once the real load is parked at 0.9, the display climbs at a speed that grows
                // about 3x per second. With a 0.02 s frame, the value rises by 0.008 and the speed
                // rises from 0.4 to 0.424.
                this._visualProgress += Utils.unscaledDeltaTimeCap * VisualProgressFinishingSpeedCurrent;
                VisualProgressFinishingSpeedCurrent += VisualProgressFinishingSpeedCurrent * 3f * Utils.unscaledDeltaTimeCap;
            }
            else if (destProgress > this._visualProgress)
            {
                // The source is set 0.5 below the target so the step shrinks as the target nears.
                // Example: current 0.3 and target 0.6 give source 0.1 and fraction 0.4, so the
                // step is 0.6 × dt × 0.133.
                this._visualProgress = GuiLoading.GetInfiniteProgress(this._visualProgress, destProgress - 0.5f, destProgress, Utils.unscaledDeltaTimeCap * GuiLoading.VisualProgressSpeed);
            }
            // The clamp keeps the bar from passing 0.9 until the scene really activates, and it
            // gives Update's ">= 0.9" test an exact value to reach, which also ends this loop.
            if (this._visualProgress > 0.9f)
            {
                this._visualProgress = 0.9f;
            }
            GuiLoadingProgress.SetProgress(GuiLoadingProgress.State.Loading, this._visualProgress);
            yield return new WaitForEndOfFrame();
        }
    }

    private void StartLoading()
    {
        base.StartCoroutine(this.LoadingCoroutine());
    }

    private void SetLoadingCanStart()
    {
        this.m_loadingCanStart = true;
    }

    /// <summary>
    /// Does nothing when there is no text target or the hint list is empty. lastHintIndex is
    /// static, so it carries over from one loading screen to the next.
    /// </summary>
    private void ShowHint()
    {
        if (this.textPlace && this.hints.Length > 0)
        {
            // Picks at random among indices that are nonzero, not the previous one and valid for
            // the device; the previous one is reused only when it is the sole acceptable hint, and
            // nothing is shown if no hint passes.
            List<int> candidates = new List<int>();
            int fallbackIndex = -1;
            for (int i = 0; i < this.hints.Length; i++)
            {
                if (this.hints[i] != 0 && this.IsHintValid(this.hints[i]))
                {
                    if (i != GuiLoading.lastHintIndex)
                    {
                        candidates.Add(i);
                    }
                    else
                    {
                        fallbackIndex = i;
                    }
                }
            }
            if (candidates.Count == 0 && fallbackIndex >= 0)
            {
                candidates.Add(fallbackIndex);
            }
            if (candidates.Count > 0)
            {
                int randomItemIndex = candidates[UnityEngine.Random.Range(0, candidates.Count)];
                this.textPlace.text = GFLanguageManager.GetTextValue(this.hints[randomItemIndex]);
                GuiLoading.lastHintIndex = randomItemIndex;
            }
        }
    }

    /// <summary>
    /// Rejects hints in pcOnly when a gamepad was the last device used, and rejects hints in
    /// consoleOnly for any other device.
    /// </summary>
    private bool IsHintValid(int value)
    {
        if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
        {
            if (Utils.Contains(this.pcOnly, value))
            {
                return false;
            }
        }
        else if (Utils.Contains(this.consoleOnly, value))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sets the bar to the 0.9 cap and waits two end-of-frames before releasing activation, so that
    /// value is drawn before the new scene takes over.
    /// </summary>
    private IEnumerator _FinishLoading()
    {
        GuiLoadingProgress.SetProgress(GuiLoadingProgress.State.Loading, 0.9f);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        this.m_async.allowSceneActivation = true;
    }

    /// <summary>
    /// Returns a progress value that rises by a random step every 4 to 6 seconds, capped at 0.9.
    /// Example: at 0.85, the next step is between 0.01 and 0.05.
    /// </summary>
    private float GetFakeProgress()
    {
        if (this.m_currentFakeProgress >= 0.9f)
        {
            return 0.9f;
        }
        if (this.m_nextFakeUpdateProgressTime < Time.unscaledTime)
        {
            this.m_nextFakeUpdateProgressTime = Time.unscaledTime + UnityEngine.Random.Range(4f, 6f);
            this.m_currentFakeProgress += UnityEngine.Random.Range(0.01f, Mathf.Min(0.9f - this.m_currentFakeProgress, 0.2f));
        }
        return this.m_currentFakeProgress;
    }

    /// <summary>
    /// Moves currentValue toward destValue by speed, scaled by how much of the source-to-dest span
    /// is left, which slows the motion near the end. It returns destValue when the span is empty or
    /// reversed, or when the value has already reached it.
    /// </summary>
    private static float GetInfiniteProgress(float currentValue, float sourceValue, float destValue, float speed)
    {
        if (sourceValue >= destValue || currentValue >= destValue)
        {
            return destValue;
        }
        return currentValue + (1f - (currentValue - sourceValue) / (destValue - sourceValue)) * speed;
    }

    /// <summary>
    /// Collects the sprite paths of every config entry for the current sceneName, drops duplicates,
    /// and shuffles them. Each path is turned into a Resources path and loaded. The built-in
    /// default sprite is used when nothing loads.
    /// </summary>
    private void InitLoadingSprites()
    {
        Game.lastImgLoading = null;
        if (this.imgPlace1)
        {
            this.m_imgFade1 = this.imgPlace1.GetComponent<Fadeable>();
        }
        if (this.imgPlace2)
        {
            this.m_imgFade2 = this.imgPlace2.GetComponent<Fadeable>();
        }
        this.m_imgFade1.Hide();
        this.m_imgFade2.Hide();
        List<string> spritesPaths = new List<string>();
        if (this.scenesLoadingConfig != null)
        {
            foreach (GuiLoading.SceneLoadingSprites sceneLoadingSprites in this.scenesLoadingConfig)
            {
                if (sceneLoadingSprites.sceneName == GuiLoading.sceneName && sceneLoadingSprites.paths != null)
                {
                    foreach (string current in sceneLoadingSprites.paths)
                    {
                        if (!spritesPaths.Contains(current))
                        {
                            spritesPaths.Add(current);
                        }
                    }
                }
            }
        }
        this.m_spritesToLoop.Clear();
        if (spritesPaths.Count > 0)
        {
            UnityUtils.Shuffle<string>(spritesPaths);
            for (int i = 0; i < spritesPaths.Count; i++)
            {
                string path = spritesPaths[i];
                string folder = "Assets/Shadow/Resources/";
                // Example: "Assets/Shadow/Resources/x/y.png" becomes "x/y", because Resources.Load
                // takes paths relative to a Resources folder, without the extension.
                if (path.StartsWith(folder))
                {
                    path = path.Remove(0, folder.Length);
                }
                // Only the last dot is cut, so "a.b.png" becomes "a.b".
                for (int j = path.Length - 1; j >= 0; j--)
                {
                    if (path[j] == '.')
                    {
                        path = path.Remove(j);
                        break;
                    }
                }
                Sprite sprite = Resources.Load<Sprite>(path);
                if (sprite)
                {
                    this.m_spritesToLoop.Add(sprite);
                    // Only sprites that actually loaded count toward the limit. A value of 0 or
                    // less means there is no limit.
                    if (this.maxSpritesToLoop > 0 && this.maxSpritesToLoop <= this.m_spritesToLoop.Count)
                    {
                        break;
                    }
                }
            }
        }
        // The default sprite is used only when no configured sprite loaded. Otherwise its texture
        // is unloaded.
        if (this.m_spritesToLoop.Count == 0)
        {
            this.m_spritesToLoop.Add(this.defaultLoadingSprite);
        }
        else
        {
            Resources.UnloadAsset(this.defaultLoadingSprite.texture);
        }
        // The index moves on after use and wraps around. With a single sprite, it goes back to 0.
        this.imgPlace1.sprite = this.m_spritesToLoop[this.m_currentImageIndex++];
        this.m_currentImageIndex %= this.m_spritesToLoop.Count;
        Game.lastImgLoading = this.imgPlace1.sprite;
        this.m_imgFade1.FadeIn();
        // Marks a fade as running before the first Update, so the load cannot start before the
        // fade-in begins.
        this.m_fading = true;
        this.m_currentPlaceIs1 = true;
        this.m_currentTime = 0f;
    }

    /// <summary>
    /// Crossfades between the two image slots every timeToChangeSec seconds, as long as there is
    /// more than one sprite. It stops starting new crossfades once the load is parked. m_fading is
    /// recomputed every frame from both Fadeables.
    /// </summary>
    private void UpdateLoadingSprites(bool asyncDone)
    {
        if (this.m_spritesToLoop.Count > 1)
        {
            if (this.m_currentTime > this.timeToChangeSec && !asyncDone)
            {
                this.m_currentTime = 0f;
                this.m_currentPlaceIs1 = !this.m_currentPlaceIs1;
                // The slot that just became current gets the next sprite and fades in, while the
                // other slot fades out.
                Image imgPlace = (!this.m_currentPlaceIs1) ? this.imgPlace2 : this.imgPlace1;
                Fadeable currImgFade = (!this.m_currentPlaceIs1) ? this.m_imgFade2 : this.m_imgFade1;
                Fadeable otherImgFade = (!this.m_currentPlaceIs1) ? this.m_imgFade1 : this.m_imgFade2;
                imgPlace.sprite = this.m_spritesToLoop[this.m_currentImageIndex++];
                this.m_currentImageIndex %= this.m_spritesToLoop.Count;
                Game.lastImgLoading = imgPlace.sprite;
                currImgFade.FadeIn();
                otherImgFade.FadeOut();
            }
            this.m_currentTime += Utils.unscaledDeltaTimeCap;
        }
        this.m_fading = (this.m_imgFade1.state != Fadeable.FadeState.NoFading || this.m_imgFade2.state != Fadeable.FadeState.NoFading);
    }

    public const float VisualProgressSpeed = 0.133f;

    public const float VisualProgressFinishingSpeed = 0.4f;

    public Image imgPlace1;

    public Image imgPlace2;

    public GuiColoredText textPlace;

    [Tooltip("<=0 - unlimited")]
    [Space]
    public int maxSpritesToLoop;

    public float timeToChangeSec = 30f;

    public Sprite defaultLoadingSprite;

    /// <summary>
    /// Every entry whose sceneName matches the target adds its paths to the same pool.
    /// </summary>
    public List<GuiLoading.SceneLoadingSprites> scenesLoadingConfig = new List<GuiLoading.SceneLoadingSprites>();

    [Space]
    public int[] hints;

    public int[] pcOnly;

    public int[] consoleOnly;

    /// <summary>
    /// The scene to load. It must be set before this component's Start runs.
    /// </summary>
    public static string sceneName = "ch1_thole";

    private Fadeable m_imgFade1;

    private Fadeable m_imgFade2;

    /// <summary>
    /// True while imgPlace1 is the slot being shown in front.
    /// </summary>
    private bool m_currentPlaceIs1 = true;

    private bool m_fading;

    private List<Sprite> m_spritesToLoop = new List<Sprite>();

    private AsyncOperation m_async;

    private bool m_finishingLoading;

    private float _visualProgress;

    [HideInInspector]
    public static int lastHintIndex = -1;

    private bool m_loadingCanStart;

    private int _vSyncCount;

    private float m_currentFakeProgress;

    private float m_nextFakeUpdateProgressTime;

    private int m_currentImageIndex;

    private float m_currentTime;

    [Serializable]
    public class SceneLoadingSprites
    {
        public string sceneName = string.Empty;

        public List<string> paths = new List<string>();
    }
}
