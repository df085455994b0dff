/*
 * CutsceneWait runs waits on a lazily created host object. Each wait lasts while a cutscene or the
 * camera's cutscene mode is active, capped at the given seconds. refs counts the waits still
 * running.
 */
using UnityEngine;
using System.Collections;

public class CutsceneWait : MonoBehaviour
{
    private static int m_refs = 0;

    public static CutsceneWait Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("cutscene_wait").AddComponent<CutsceneWait>();
            }
            return m_instance;
        }
    }

    public static Coroutine WaitForSeconds(float seconds)
    {
        return Instance.StartCoroutine(_WaitUntilCutscene(seconds));
    }

    private static IEnumerator _WaitUntilCutscene(float seconds)
    {
        m_refs++;
        // The check runs every 0.1 s and subtracts 0.1 each time, so the wait ends at the first
        // check after the cutscene ends or after about the given seconds. Zero or negative seconds
        // returns at once.
        while (seconds > 0.0f && (Script.cutscene.isCutscene || Game.Instance.isometricCamera.isCutsceneMode))
        {
            yield return new UnityEngine.WaitForSeconds(0.1f);
            seconds -= 0.1f;
        }
        m_refs--;
    }

    public static int refs { get { return m_refs; } }

    // The waits run on this object and end with it, so none of them is left counted.
    private void OnDestroy()
    {
        m_refs = 0;
    }

    private static CutsceneWait m_instance = null;
}
