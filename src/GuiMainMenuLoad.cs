/*
 * Fades a full-screen image from opaque to clear over one second with vSync forced to 1, then
 * loads the main_menu scene 1.1 s after Start and records that real time in ShowTime. The previous
 * vSync count is saved in Start and put back in OnDestroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GuiMainMenuLoad : MonoBehaviour
{
    public Image fader;

    public static float ShowTime = 0f;
    public TranslatableText pcAutoSaveText;
    public TranslatableText ps4AutoSaveText;
    public TranslatableText xboxAutoSaveText;
    public Image saveIcon;
    public Text autoSaveText;

    private int _vSyncCount;

    void Start()
    {
        Game.timeScale = 1f;

        _vSyncCount             = QualitySettings.vSyncCount;
        QualitySettings.vSyncCount = 1;

        fader.gameObject.SetActive(true);
        fader.canvasRenderer.SetAlpha(1.0f);
        fader.CrossFadeAlpha(0f, 1f, false);

        // The extra 0.1 s past the one-second fade lets the fade reach zero alpha before the scene
        // switches.
        Invoke("GoIntoMenu", 1.1f);
        autoSaveText.text = pcAutoSaveText.text;
    }

    void OnDestroy()
    {
        QualitySettings.vSyncCount = _vSyncCount;
    }

    void GoIntoMenu()
    {
        ShowTime = Time.realtimeSinceStartup;
        SceneManager.LoadScene("main_menu");
    }
}
