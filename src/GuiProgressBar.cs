/*
 * Shows a fill-image progress bar and an error overlay that stays up for a set time.
 * EnableErrorOverlay starts a countdown, and Update counts it down by frame time and hides the
 * overlay when it runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiProgressBar : MonoBehaviour
{
    public Image progressBar;
    public Image errorOverlay;

    private float _errorOverlayTimer;

    private void Update()
    {
        if (_errorOverlayTimer > 0f)
        {
            _errorOverlayTimer -= Time.deltaTime;
            if (_errorOverlayTimer <= 0f)
            {
                _errorOverlayTimer = 0f;
                errorOverlay.gameObject.SetActive(false);
            }
        }
        else
        {
            // With no countdown running, the overlay is forced off every frame. A duration of 0 or
            // less therefore shows it for at most one frame.
            errorOverlay.gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        errorOverlay.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        errorOverlay.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets current progress;
    /// </summary>
    /// <param name="progress">holds the current progress</param>
    public void SetProgress(float progress)
    {
        progressBar.fillAmount = progress;
    }

    public void EnableErrorOverlay(float duration)
    {
        _errorOverlayTimer = duration;
        errorOverlay.gameObject.SetActive(true);
    }

    public bool isErrorOverlayDisplayed
    {
        // A duration of 0.001 seconds or less counts as not displayed.
        get { return _errorOverlayTimer > 0.001f; }
    }
}
