/*
 * While a collision persists, plays a random child AudioSource at a loudness scaled to impact
 * speed. Playback waits 0.8 s after enabling and at least 1 s between plays, both measured in real
 * time.
 */
using UnityEngine;

public class OnCollisionPlayAudio : MonoBehaviour
{
    AudioSource[] m_audioSources;
    float m_lastPlayTime;
    float m_enabledTime;

    void Awake()
    {
        m_audioSources = GetComponentsInChildren<AudioSource>();
    }

    void OnEnable()
    {
        m_enabledTime = Time.realtimeSinceStartup;
    }

    void OnCollisionStay(Collision col)
    {
        if (m_audioSources == null) { return; }

        if ((Time.realtimeSinceStartup - m_enabledTime) < 0.8f) { return; }

        float delta = Time.realtimeSinceStartup - m_lastPlayTime;
        if (delta < 1.0f) { return; }

        int randomSound = Random.Range(0, m_audioSources.Length);
        AudioSource src = m_audioSources[randomSound];
        if (!src.isPlaying)
        {
            if (col.relativeVelocity.magnitude >= 2.0f)
            {
                // A speed of 6 gives volume 0.4; the 2.0 threshold means the quietest sound starts
                // at about 0.13.
                src.volume = col.relativeVelocity.magnitude / 15.0f;
                src.Play();
                m_lastPlayTime = Time.realtimeSinceStartup;
            }
        }
    }

}
