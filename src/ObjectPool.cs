/*
 * Pools APoolable components instantiated from a prefab, optionally under a parent transform. Get
 * pops a reused object from the inactive stack, or instantiates a new one and hands it that stack
 * through _SetInactivePoolableStack. The pool itself never pushes onto the stack. m_allPoolables
 * keeps every object ever created, enabled or not. The ForEach variants walk it and stop when the
 * callback returns false, and the Sort variants reorder it. Clear destroys every object and
 * empties both collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class ObjectPool<T> where T : APoolable
{
    [Tooltip("Prefab of poolable object")]
    [SerializeField]
    private T m_prefab;

    [Tooltip("Where should be poolable objects spawned.. Leave null for root")]
    [SerializeField]
    private Transform m_parent;

    private List<T> m_allPoolables = new List<T>();
    private Stack<APoolable> m_inactivePoolables = new Stack<APoolable>();
    private UnityAction<T> m_onFirstCreationAction;

    public ObjectPool()
    {}

    public ObjectPool(T prefab, Transform parent)
    {
        m_prefab = prefab;
        m_parent = parent;
    }

    public T Get(bool enabled = true)
    {
        // Without a prefab, Get returns null instead of instantiating.
        if (!m_prefab)
            return null;

        //take inactive poolable from pool
        if (m_inactivePoolables.Count > 0)
        {
            T poolable = m_inactivePoolables.Pop() as T;
            if (enabled)
                poolable.EnablePoolable();
            else
                //ensure object be spawned as disabled.. no OnEnable callback wil be triggered
                poolable._NeedEnablePoolable();
            return poolable;
        }
        else //no inactive objects left.. instantiate new one
        {
            T poolable;
            if (m_parent)
                poolable = UnityEngine.Object.Instantiate(m_prefab,m_parent);
            else
                poolable = UnityEngine.Object.Instantiate(m_prefab);
            poolable._SetInactivePoolableStack(m_inactivePoolables);

            if (enabled)
                poolable.EnablePoolable();
            else
            {
                //ensure object be spawned as disabled.. no OnEnable callback wil be triggered
                poolable._NeedEnablePoolable();
            }

            m_allPoolables.Add(poolable);

            // Runs only for newly instantiated objects, not for ones reused from the stack.
            if (m_onFirstCreationAction != null)
                m_onFirstCreationAction.Invoke(poolable);

            return poolable;
        }
    }

    public void DisableAll()
    {
        // Calls DisablePoolable on every created object, including ones already disabled.
        m_allPoolables.ForEach(poolable =>
        {
            poolable.DisablePoolable();
        });
    }

    public void Clear()
    {
        m_allPoolables.ForEach(poolable =>
        {
            UnityEngine.Object.Destroy( poolable.gameObject );
        });
        // Destroy is deferred to the end of the frame, but the lists are emptied at once, so the
        // pool no longer tracks those objects.
        m_allPoolables.Clear();
        m_inactivePoolables.Clear();
    }

    /// <summary>
    /// Only one action is kept; a later call replaces the earlier one.
    /// </summary>
    public void SetOnFirstCreation(UnityAction<T> action)
    {
        m_onFirstCreationAction = action;
    }

    public void ForEach(Func<int, T, bool> func)
    {
        if (m_allPoolables.Count <= 0 || func == null) return;

        for (int i = 0; i < m_allPoolables.Count; ++i)
        {
            if (!func(i, m_allPoolables[i]))
                break;
        }
    }

    public void ForEachEnabled(Func<int, T, bool> func)
    {
        if (m_allPoolables.Count <= 0 || func == null) return;
        
        // Counts only the items passed to the callback. For states [on, off, on], the callback
        // gets (0, first) then (1, third).
        int indexCheck = 0;
        for (int i = 0; i < m_allPoolables.Count; ++i)
        {
            T poolable = m_allPoolables[i];

            if (!poolable.IsPoolableEnabled()) continue;

            if (!func(indexCheck, poolable))
                break;
            indexCheck++;
        }
    }

    public void ForEachDisabled(Func<int, T, bool> func)
    {
        if (m_allPoolables.Count <= 0 || func == null) return;

        int indexCheck = 0;
        for (int i = 0; i < m_allPoolables.Count; ++i)
        {
            T poolable = m_allPoolables[i];

            if (poolable.IsPoolableEnabled()) continue;

            if (!func(indexCheck, poolable))
                break;
            indexCheck++;
        }
    }

    public void Sort(Comparison<T> comparison)
    {
        m_allPoolables.Sort(comparison);
    }

    public void SortEnabled(Comparison<T> comparison)
    {
        // Any pair involving a disabled item is ordered by the enabled flag (false before true).
        // All disabled items therefore end up first, and enabled ones are ordered by the given
        // comparison.
        m_allPoolables.Sort((a, b) => {
            if (!a.IsPoolableEnabled() || !b.IsPoolableEnabled())
                return a.IsPoolableEnabled().CompareTo(b.IsPoolableEnabled());
            return comparison(a, b);
        });
    }

    public void SortDisabled(Comparison<T> comparison)
    {
        // The mirror of SortEnabled: enabled items go last, and disabled ones at the front are
        // ordered by the comparison.
        m_allPoolables.Sort((a, b) =>
        {
            if (a.IsPoolableEnabled() || b.IsPoolableEnabled())
                return a.IsPoolableEnabled().CompareTo(b.IsPoolableEnabled());
            return comparison(a, b);
        });
    }

    public T Prefab { get { return m_prefab; } }
    public Transform Parent { get { return m_parent; } }
    /// <summary>
    /// A read-only view over the live list, so later Get, Sort or Clear calls show through it.
    /// </summary>
    public ReadOnlyCollection<T> AllPoolables { get { return m_allPoolables.AsReadOnly(); } }
}
