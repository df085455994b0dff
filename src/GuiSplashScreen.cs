/*
 * Runs the startup splash. Start resets the time scale, saves the vSync count and forces it to 1,
 * initializes serialization and input, hides the cursor and plays the first video.
 * PlayLorvoZaVideo stops that video and starts the second after 0.1 seconds. Both the second
 * video's finish handler and AnimateUnityLogo end in GoNextScene, which fades the fader in and
 * then loads the menu loading scene with the saved vSync restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public class GuiSplashScreen : MonoBehaviour
{
    public string nextScene;
    public Image fader;
    public VideoPlayerController quatetroVideo;
    public VideoPlayerController lorvozaVideo;
    public GameObject unityBackground;
    public Image unityLogo;
    private int _vSyncCount;

    private void Start()
    {
        Time.timeScale = 1f;
        _vSyncCount = QualitySettings.vSyncCount;
        QualitySettings.vSyncCount = 1;
        VikingSerialization.Initialize();
        VInput.Create();
        Game.SetCursorEnabled(false);
        quatetroVideo.Play();
    }

    public void OnLorvozaVideoFinished()
    {
        GoNextScene();
    }

    private void OnEnable()
    {
        // A stored screen_mode of 2 forces a borderless window.
        if (PlayerPrefs.GetInt("screen_mode", 0) == 2)
        {
            AppWindowController.ForceBorderless();
        }
    }

    public void GoNextScene()
    {
        // The 0.5 second delay matches the fade length, so the scene loads as the fade completes.
        Invoke("GoIntoMenu", 0.5f);
        fader.gameObject.SetActive(true);
        fader.canvasRenderer.SetAlpha(0);
        fader.CrossFadeAlpha(1, 0.5f, true);
    }

    private IEnumerator _PlayLorvoZaVideoDelay()
    {
        yield return new WaitForRealSeconds(0.1f);
        lorvozaVideo.Play();
    }

    public void PlayLorvoZaVideo()
    {
        quatetroVideo.Stop();
        StartCoroutine(_PlayLorvoZaVideoDelay());
    }

    private void GoIntoMenu()
    {
        QualitySettings.vSyncCount = _vSyncCount;
        SceneManager.LoadScene("main_menu_load");
    }

    IEnumerator AnimateUnityLogo()
    {
        quatetroVideo.Stop();
        lorvozaVideo.Stop();
        unityBackground.SetActive(true);
        unityLogo.canvasRenderer.SetAlpha(0);
        yield return new WaitForSecondsRealtime(0.25f);
        unityLogo.CrossFadeAlpha(1, 0.5f, true);

        float _startTime = Time.realtimeSinceStartup;
        // The logo stays until 2.5 real seconds have passed or any key is pressed.
        yield return new WaitUntil(() => ((Time.realtimeSinceStartup - _startTime >= 2.5f) || Input.anyKeyDown));

        unityLogo.CrossFadeAlpha(0, 0.5f, true);
        yield return new WaitForSecondsRealtime(0.5f);

        GoNextScene();
    }
}
