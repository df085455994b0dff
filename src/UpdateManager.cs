/*
 * Ticks objects centrally. Each IUpdateable that registers receives Tick every Update and LateTick
 * every LateUpdate from one manager object, which is created on first use and kept across scene
 * loads. Requests to register or unregister made during a tick loop are queued and applied after
 * it, so the table never changes while it is being iterated. The table is unordered: removal moves
 * the last entry into the freed slot, and m_indexer maps each object to its slot so this takes
 * constant time. Update also sends a time vector to shaders.
 */
using System.Collections.Generic;
using UnityEngine;

using IUpdateableList = System.Collections.Generic.List<IUpdateable>;
using IUpdateableIndex = System.Collections.Generic.Dictionary<IUpdateable, int>;

/**
 * Tick -> Update
 * LateTick -> LateUpdate
 */
public class UpdateManager : MonoBehaviour
{
    public static UpdateManager s_instance = null;

    // Acessors
    public static UpdateManager Instance
    {
        get
        {
            // Lazy creation means Register or Unregister called from anywhere brings the manager
            // into existence.
            if (s_instance == null) {
                GameObject obj = new GameObject();
                DontDestroyOnLoad(obj);
                obj.name = "UpdateManager";
                s_instance = obj.AddComponent<UpdateManager>();
            }

            return s_instance;
        }
    }

    // Structure
    private bool m_updating = false;
    /// <summary>
    /// Tick order follows table order, and removals change that order.
    /// </summary>
    private IUpdateableList m_table = new IUpdateableList();

    // Update insertion / deletion
    private IUpdateableList m_toRegister = new IUpdateableList();
    private IUpdateableList m_toUnregister = new IUpdateableList();

    // Indexing
    private IUpdateableIndex m_indexer = new IUpdateableIndex();

    // Behaviour 
    private void InternalRegister(IUpdateable obj)
    {
        if (m_updating)
        {
            m_toRegister.Add(obj);
        }
        else
        {
            m_indexer[obj] = m_table.Count;
            m_table.Add(obj);
        }
    }

    private void InternalUnregister(IUpdateable obj)
    {
        if (m_updating)
        {
            m_toUnregister.Add(obj);
        }
        else
        {
            _LocalUnregister(obj);
        }
    }

    private void _LocalUnregister(IUpdateable obj)
    {
        // Objects not in the table are ignored, so unregistering twice has no effect.
        if (!m_indexer.ContainsKey(obj))
            return;

        int index = m_indexer[obj];

        // For example, removing A from [A,B,C] moves C into slot 0, giving [C,B] with C indexed at
        // 0. Removing the last entry writes it onto itself and then drops it.
        if (m_table.Count > 1)
        {
            // Sub foot at the index
            IUpdateable newobj = m_table[m_table.Count - 1];
            m_table[index] = newobj;
            m_indexer[newobj] = index;
            m_table.RemoveAt(m_table.Count - 1);
        }
        else
        {
            m_table.Clear();
        }
        m_indexer.Remove(obj);
    }

    public static void Register(IUpdateable obj)
    {
        if (Instance == null)
            return;

        if (obj == null)
            return;
        Instance.InternalRegister(obj);
    }

    public static void Unregister(IUpdateable obj)
    {
        if (Instance == null)
            return;

        if (obj == null)
            return;

        Instance.InternalUnregister(obj);
    }

    /// <summary>
    /// Empties the table and both queues; the manager object itself remains.
    /// </summary>
    public static void ClearOnSceneDestroy()
    {
        if (Instance == null)
            return;

        Instance.m_table.Clear();
        Instance.m_toRegister.Clear();
        Instance.m_toUnregister.Clear();
        Instance.m_indexer.Clear();
    }


    /** Update Engine
     * */
    void Update()
    {
        m_updating = true;

        // While m_updating is set, changes are queued, so Count stays fixed during the loop.
        for (int i = 0; i < m_table.Count; ++i)
        {
            m_table[i].Tick();
        }

        m_updating = false;
        UpdateRegisters();

        // Uses scaled time while a travelog is recording, which follows the capture framerate.
        // Otherwise it uses unscaled time, which timeScale does not affect.
        UpdateShaderTime(TravelogScript.isTravelogRecording? Time.time: Time.unscaledTime);
    }

    void LateUpdate()
    {
        m_updating = true;

        for (int i = 0; i < m_table.Count; ++i)
        {
            m_table[i].LateTick();
        }

        m_updating = false;
        UpdateRegisters();
    }

    void UpdateRegisters()
    {
        // Register
        if (m_toRegister.Count > 0)
        {
            // Registrations are applied before unregistrations. An object that was both added and
            // removed in one tick, and was not already present, is appended here and then removed
            // below.
            for (int i = 0; i < m_toRegister.Count; ++i)
            {
                // Already in the table with a pending unregister: cancel that instead of adding again.
                if (m_indexer.ContainsKey(m_toRegister[i]) && m_toUnregister.Remove(m_toRegister[i]))
                    continue;
                m_indexer[m_toRegister[i]] = m_table.Count;
                m_table.Add(m_toRegister[i]);
            }
            m_toRegister.Clear();
        }

        // Unregister
        if (m_toUnregister.Count > 0)
        {
            for(int i = 0; i < m_toUnregister.Count; ++ i)
            {
                _LocalUnregister(m_toUnregister[i]);
            }
            m_toUnregister.Clear();
        }
    }

    public static void UpdateShaderTime(float time)
    {
        // Components are time / 20, time, 2 × time and 3 × time; for example, at 10 s they are
        // (0.5, 10, 20, 30).
        Vector4 _UnscaledTime = new Vector4(
                                time / 20.0f,
                                time,
                                time * 2,
                                time * 3);
        Shader.SetGlobalVector("_UnscaledTime", _UnscaledTime);
    }
}
