/*
 * On k or p, replays an ending: after set delays the animator gets its death trigger, a particle
 * object turns on, and a point light and the post-exposure ramp up. Start and each replay reset
 * the light to 0, exposure to 1 and the particle object to inactive. The Light coroutine only arms
 * a timer, and Update does the ramping while that timer runs.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using LorvoZa;
using LorvoZa.ImageEffects;
using UnityEngine.PostProcessing;

public class TravelogDevourerEnd : MonoBehaviour
{
    public Light    pointLight;
    public float    desiredLightIntensity;
    public float    activateLightAfter;
    public float    timeToAnimateLight;
    public float    partikleTime;
    public GameObject partikle;
    float           timer;
    public float desiredExposure;

    [SerializeField] PostProcessingBehaviour postProcess;
    PostProcessingProfile postProcessProfile;

    public Animator anim;

    public float timeToAnimateDevourer;

    /// <summary>
    /// A copy of the colour grading settings. Each change is written back through the profile's
    /// settings property to take effect.
    /// </summary>
    ColorGradingModel.Settings cg;

    void Start()
    {
        if (postProcess != null && postProcess.profile != null)
        {
            postProcessProfile = postProcess.profile;
            cg = postProcessProfile.colorGrading.settings;
            cg.basic.postExposure = 1f;
            postProcessProfile.colorGrading.settings = cg;
        }

        pointLight.intensity = 0;
        if(partikle != null)
            partikle.SetActive(false);
    }

    public void Update()
    {
        if (Input.GetKeyDown("k") || Input.GetKeyDown("p"))
        {
            if (postProcessProfile != null)
            {
                cg.basic.postExposure = 1f;
                postProcessProfile.colorGrading.settings = cg;
            }

            if (partikle != null)
                partikle.SetActive(false);

            pointLight.intensity = 0;
            timer = 0f;
            StartCoroutine(PerformThings());
            StartCoroutine(Light());
            if(partikle != null)
                StartCoroutine(Partikle());
        }

        if (timer > 0f)
        {
            timer -= Time.deltaTime;
            // Linear ramp: each second, intensity gains desiredLightIntensity/timeToAnimateLight
            // and exposure gains (desiredExposure−1)/timeToAnimateLight. With time 2, intensity 4
            // and exposure 3, both rise by 2 a second and reach about 4 and 3 when the timer runs
            // out.
            pointLight.intensity += Time.deltaTime / timeToAnimateLight * desiredLightIntensity;
            if (postProcessProfile != null)
            {
                cg.basic.postExposure += (Time.deltaTime / timeToAnimateLight * (desiredExposure - 1f));
                postProcessProfile.colorGrading.settings = cg;
            }
        }
    }

    IEnumerator PerformThings()
    {
        yield return new WaitForSeconds(timeToAnimateDevourer);
        anim.SetTrigger("death");
    }

    IEnumerator Light()
    {
        yield return new WaitForSeconds(activateLightAfter);
        timer = timeToAnimateLight;

    }

    IEnumerator Partikle()
    {
        yield return new WaitForSeconds(partikleTime);
        partikle.SetActive(true);
    }



}
