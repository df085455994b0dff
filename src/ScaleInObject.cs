/*
 * Plays a pop-in scale on X and Y in unscaled time, so a paused timescale does not stop it.
 * ScaleIn stores the parameters, sets the start scale and starts the clock. Update grows the
 * object from fromScale to maxScale over the first reverseTime fraction of the duration, eases it
 * to targetScale over the rest, and snaps to targetScale when the duration has passed. Z scale is
 * left as it is.
 */
using UnityEngine;

public class ScaleInObject : MonoBehaviour
{
    private float reverseTime = 0.0f;
    private float fromScale = 0.0f;
    private float maxScale = 0.0f;
    private float targetScale = 0.0f;

    private float startTime = 0.0f;
    private float currentTime = 0.0f;
    private float endTime = 0.0f;

    private bool isScaling = false;

    private void Update()
    {
        if (!isScaling)
        {
            return;
        }

        currentTime = Time.unscaledTime - startTime;

        // t is the elapsed fraction of the duration. With the defaults and a 1 s duration, at 0.4
        // s t is 0.4 and the scale is Lerp(0, 1.5, 0.5) = 0.75; at 0.9 s it is Lerp(1.5, 1, 0.5) =
        // 1.25.
        float t = (1.0f / (endTime - startTime)) * currentTime;

        float scale = 0.0f;
        if (currentTime > endTime - startTime)
        {
            scale = targetScale;
            isScaling = false;
        }
        else if (t < reverseTime)
        {
            scale = Mathf.Lerp(fromScale, maxScale, ((1.0f / reverseTime) * t));
        }
        else
        {
            scale = Mathf.Lerp(maxScale, targetScale, (1.0f / (1.0f - reverseTime)) * (t - reverseTime));
        }
        transform.localScale = new Vector3(scale, scale, transform.localScale.z);
    }

    public void ScaleIn(float sDuration, float fromScale = 0.0f, float maxScale = 1.5f, float reverseTime = 0.8f, float targetScale = 1.0f)
    {
        this.fromScale = fromScale;
        this.maxScale = maxScale;
        this.reverseTime = reverseTime;
        this.targetScale = targetScale;

        startTime = Time.unscaledTime;
        currentTime = 0.0f;
        endTime = startTime + sDuration;
        isScaling = true;

        transform.localScale = new Vector3(fromScale, fromScale, transform.localScale.z);
    }
}
