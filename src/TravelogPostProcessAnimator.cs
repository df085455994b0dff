/*
 * Animates a post-processing profile for recording. Pressing K or P resets the vignette and colour
 * grading, then after `delay` seconds ramps vignette intensity, temperature and tint over
 * animateTime. Pressing U stops and resets. Start copies the settings into s and cg, and every
 * change is written back to the profile, because changing only the copies would not affect
 * rendering.
 */
using UnityEngine.PostProcessing;

using UnityEngine;


public class TravelogPostProcessAnimator : MonoBehaviour
{
    [SerializeField]
    private float delay;

    [SerializeField]
    private float animateTime;

    [SerializeField]
    private PostProcessingBehaviour postProcess;

    private bool isAnimating;

    private PostProcessingProfile postProcessProfile;
    private float time;

    private VignetteModel.Settings s;
    private ColorGradingModel.Settings cg;


    private void Start()
    {
        postProcessProfile = postProcess.profile;
        s = postProcessProfile.vignette.settings;
        cg = postProcessProfile.colorGrading.settings;

        ResetPostProcess();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.K) ||
            Input.GetKeyDown(KeyCode.P))
        {
            ResetPostProcess();
            isAnimating = true;
            }

        if (Input.GetKeyDown(KeyCode.U)) {
            isAnimating = false;
            ResetPostProcess();
        }

        if (isAnimating) {
        time += Time.deltaTime;

        if (time >= delay)
            {
                // Ramping runs only while time is within [delay, delay + animateTime), then stops
                // by itself.
                if (time < delay + animateTime) StartAnimating();
                else isAnimating = false;
        }
    }
    }

    private void StartAnimating()
    {
        // Adds 0.30 * deltaTime / animateTime each frame, so the total rise over animateTime is
        // about 0.30: from 0.2 to about 0.5.
        s.intensity         += Time.deltaTime / (animateTime / 0.30f);
        postProcessProfile.vignette.settings = s;

        // In the same way, temperature rises by about 100 and tint by about 30 over animateTime.
        cg.basic.temperature    += Time.deltaTime / (animateTime / 100f);
        cg.basic.tint           += Time.deltaTime / (animateTime / 30f);

        postProcessProfile.vignette.settings = s;
        postProcessProfile.colorGrading.settings = cg;
        }

    /// <summary>
    /// Also zeroes time, so a restart waits the full delay again.
    /// </summary>
    private void ResetPostProcess()
    {
        s.intensity = 0.2f;

        cg.basic.temperature = 0f;
        cg.basic.tint = 0f;

        postProcessProfile.vignette.settings = s;
        postProcessProfile.colorGrading.settings = cg;

        time = 0f;
        }
    }
