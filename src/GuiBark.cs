/*
 * Shows one bark at a time through a fading panel and plays queued barks in turn. Update counts
 * the remaining duration down only while the panel is fully faded in, and starts fading out when
 * it reaches zero. Once faded out, it hands the next queued bark, together with the queue itself,
 * to Script.showBark. An active dialogue hides the panel and empties the queue. MoveBarkTo passes
 * the running bark, the time left, the queue and the fade state to another GuiBark and shuts this
 * one down.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiBark : MonoBehaviour
{
    public float duration;
    public Fadeable barkFeadeable;
    public Actor barkActor;
    public BarkInfo currentBark;
    protected Queue<BarkInfo> m_barkQueue;

    public class BarkInfo
    {
        public Actor actor;
        public int textID;
        public float duration;
        public bool visibleMessage;

        public BarkInfo(Actor actor, int textID, float duration, bool visibleMessage)
        {
            this.actor = actor;
            this.textID = textID;
            this.duration = duration;
            this.visibleMessage = visibleMessage;
        }

        public BarkInfo(BarkInfo barkInfo)
        {
            this.actor = barkInfo.actor;
            this.textID = barkInfo.textID;
            this.duration = barkInfo.duration;
            this.visibleMessage = barkInfo.visibleMessage;
        }
    }

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (Script.dialogue.isDialogue)
        {
            if (!barkFeadeable.IsFadedOut())
            {
                barkFeadeable.Hide();
                InfobarController.Instance.HideBarkBar(barkActor);

                if (m_barkQueue != null)
                {
                    m_barkQueue.Clear();
                }
            }

            return;
        }

        if (barkFeadeable.IsFadedIn())
        {
            // Unscaled time keeps the countdown running regardless of the game's time scale.
            duration -= Time.unscaledDeltaTime;
        }

        if (duration <= 0f)
        {
            // FadeOut is called on every frame until the fade has completed.
            barkFeadeable.FadeOut();

            if (barkFeadeable.IsFadedOut())
            {
                if (m_barkQueue != null && m_barkQueue.Count > 0)
                {
                    InfobarController.Instance.HideBarkBar(barkActor);

                    var bark = m_barkQueue.Dequeue();
                    Script.showBark(bark.actor, bark.textID, bark.duration, false, bark.visibleMessage, VoiceoverManager.Priority.High, m_barkQueue, true, true);
                }
                
                else
                    InfobarController.Instance.HideBarkBar(barkActor);
            }
        }
    }

    public void ActivateBark(Actor barkActor)
    {
        gameObject.SetActive(true);
        barkFeadeable.FadeIn();
        this.barkActor = barkActor;
    }

    /// <summary>
    /// Drains another queue into this one through EnqueueBark, so the duplicate check applies.
    /// Passing this component's own queue returns at once, because the loop would otherwise re-add
    /// each bark it removes.
    /// </summary>
    public void RequeueBark(Queue<BarkInfo> queueBark)
    {
        if (m_barkQueue == queueBark)
            return;
        
        while(queueBark.Count > 0)
        {
            var bark = queueBark.Dequeue();
            EnqueueBark(bark.actor, bark.textID, bark.duration, bark.visibleMessage);
        }
    }

    public void EnqueueBark(Actor actor, int textID, float duration, bool visibleMessage)
    {
        if (m_barkQueue == null)
        {
            m_barkQueue = new Queue<BarkInfo>();
        }

        // Compares only against the bark at the front of the queue, which is the next one to play.
        // An equal text ID there drops the new bark; matches further back are still added.
        if (m_barkQueue.Count > 0)
        {
            var lastBarkInfo = m_barkQueue.Peek();
            if (lastBarkInfo.textID == textID)
                return;
        }

        m_barkQueue.Enqueue(new BarkInfo(actor, textID, duration, visibleMessage));
    }

    /// <summary>
    /// Does nothing when this bark is inactive. The copied queue holds the same BarkInfo objects
    /// and currentBark is shared, so their actor is rewritten in place to the target's actor. This
    /// side is then cleared and hidden.
    /// </summary>
    public void MoveBarkTo(GuiBark anotherBark)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        anotherBark.currentBark = currentBark;
        anotherBark.currentBark.actor = anotherBark.barkActor;
        anotherBark.duration = duration;
        if (m_barkQueue != null)
        {
            anotherBark.m_barkQueue = new Queue<BarkInfo>(m_barkQueue);
            foreach (var bi in anotherBark.m_barkQueue)
            {
                bi.actor = anotherBark.barkActor;
            }
        }
        else
        {
            anotherBark.m_barkQueue = null;
        }
        barkFeadeable.CopyStateTo(anotherBark.barkFeadeable);
        currentBark = null;
        duration = 0;
        if (m_barkQueue != null)
        {
            m_barkQueue.Clear();
        }
        barkFeadeable.Hide();
        gameObject.SetActive(false);
    }
}
