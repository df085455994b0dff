/*
 * Tracks whether a pooled object is in use and, when it is disabled, pushes it back onto an
 * inactive stack supplied from outside, then runs an overridable hook. _NeedEnablePoolable marks
 * an object as taken before EnablePoolable runs, so disabling it in between still returns it to
 * the stack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class APoolable : MonoBehaviour
{
    private bool m_enabled = false;
    private bool m_needEnable = false;
    private Stack<APoolable> m_inactivePoolables;


    public void _SetInactivePoolableStack(Stack<APoolable> inactivePoolables)
    {
        m_inactivePoolables = inactivePoolables;
    }

    public void _NeedEnablePoolable()
    {
        m_needEnable = true;
    }

    public void EnablePoolable()
    {
        if (m_enabled == false)
        {
            m_enabled = true;
            m_needEnable = false;
            OnPoolableEnabled();
        }
    }

    public void DisablePoolable()
    {
        // An object that is neither enabled nor pending is skipped, so repeated calls push it onto
        // the stack only once.
        if (m_enabled == true || m_needEnable == true)
        {
            if (m_inactivePoolables != null)
                m_inactivePoolables.Push(this);

            m_enabled = false;
            m_needEnable = false;
            OnPoolableDisabled();
        }
    }

    public bool IsPoolableEnabled()
    {
        return m_enabled;
    }

    protected virtual void OnPoolableEnabled()
    {
    }

    protected virtual void OnPoolableDisabled()
    {
    }
}
