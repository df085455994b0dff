/*
 * Base for behaviours that carry a guid string and write and read their state through a SaveList
 * by overriding Serialize and Deserialize.
 */
using UnityEngine;
using System;

public abstract class UniqueMonoBehaviour : MonoBehaviour, brireto.ISerializable
{
    [PreFabOverride(true)]
    public string guid = string.Empty;

    public abstract bool Serialize(ref SaveList data);
    public abstract bool Deserialize(ref SaveList data);

    public bool EnsureGUID()
    {
        return true;
    }

    public void NetCall(Action a)
    {
        if (a != null)
        {
            a();
        }
    }
}
