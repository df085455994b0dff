/*
 * Shows a bark bar for this actor on interaction. It plays barkSound through audioSource only when
 * a source is assigned and not already playing, so repeated interactions do not restart the sound.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class greyclaw6 : ActorScript
{
    public AudioSource audioSource = null;
    public AudioClip barkSound = null;

    override public void OnInteract()
    {
        InfobarController.Instance.ShowBarkBar(m_actor, 203594, 1.0f, false, null, true);
        if (audioSource != null && !audioSource.isPlaying)
        {
            audioSource.clip = barkSound;
            audioSource.Play();
        }
    }
    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
}
