/*
 * On PlayAnimation, restarts three timed actions on this actor: toggling a chosen object after a
 * delay, fading the actor, and stepping through a list of spawn or death events. Update separately
 * slides this object toward pointToMove whenever movementSpeed is nonzero. The chosen object's
 * starting active state, captured in Start, is restored on each play, so repeated plays toggle
 * from the same state.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using LorvoZa;
using LorvoZa.ImageEffects;

public class TravelogActorsController : MonoBehaviour
{

    [Tooltip("Set objectToActivateAfterSeconds to negative active value in hierarchy depending on its initial stateafter X seconds.")]
    public float        timeToSetActive;

    public GameObject   objectToActivateAfterSeconds;
    bool                isActive;

    public bool         fadeOut;
    public float        fadeAfterSeconds;
    public float        fadeInTime;

    public Transform    pointToMove;
    public float        movementSpeed;
    [SerializeField] AnimationToPlay[] animationsToPlay;
    AIController        actor;

    void Update()
    {
        // Runs every frame from the start, not only after PlayAnimation, and needs pointToMove set
        // whenever the speed is nonzero.
        if (movementSpeed != 0f)
        {
            float step = movementSpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, pointToMove.position, step);
        }
    }

    void Start()
    {
        actor = GetComponent<AIController>();

        if(objectToActivateAfterSeconds != null)
            isActive = objectToActivateAfterSeconds.activeInHierarchy;
    }

    public void PlayAnimation()
    {
        // Stopping first means a replay cancels any pending toggle, fade or event timers from the
        // previous play.
        StopAllCoroutines();
        if (objectToActivateAfterSeconds != null)
        {
            objectToActivateAfterSeconds.SetActive(isActive);
            StartCoroutine(ActivateObjectAfterTime());
        }

        if (fadeInTime > 0)
        {
            StartCoroutine(FadeAfterTime());
        }

        StartCoroutine(ActivateAnimations());
    }


    IEnumerator ActivateAnimations()
    {
        for(int i = 0; i < animationsToPlay.Length; i++)
        {
            // Waits are sequential, so entries with activateAfterSeconds 1 and 2 and no
            // randomizeTime fire 1 and 3 seconds after play. An entry with both flags set summons
            // and then kills.
            yield return new WaitForSeconds(animationsToPlay[i].activateAfterSeconds + (animationsToPlay[i].randomizeTime > 0 ? Random.Range(0f, animationsToPlay[i].randomizeTime) : 0));
            if(animationsToPlay[i].isSpawningAnimation)
            {
                actor.Summon();
            }

            if (animationsToPlay[i].isDeathAnimation)
            {
                actor.Kill(null);
            }
        }
    }


    IEnumerator ActivateObjectAfterTime()
    {
        yield return new WaitForSeconds(timeToSetActive);
        objectToActivateAfterSeconds.SetActive(!objectToActivateAfterSeconds.activeInHierarchy);
    }

    IEnumerator FadeAfterTime()
    {
        // Calls the opposite fade over 0.01 s first. With fadeOut true it fades in, waits
        // fadeAfterSeconds, then fades out over fadeInTime.
        if (fadeOut)
            actor.FadeIn(0.01f, null);
        else
            actor.FadeOut(0.01f, null);

        yield return new WaitForSeconds(fadeAfterSeconds);

        if (fadeOut)
            actor.FadeOut(fadeInTime, null);
        else
            actor.FadeIn(fadeInTime, null);
    }

}



[System.Serializable]
class AnimationToPlay
{
    public int animationIndex;
    public float activateAfterSeconds;
    [Tooltip("if > 0, it adds random amount of time in range [0, randomize time] to activateAfterSeconds ")]
    public float randomizeTime;
    public bool isSpawningAnimation;
    public bool isDeathAnimation;
    public float playSpeed = 1f;
}
