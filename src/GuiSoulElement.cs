/*
 * Poolable UI element that rotates about the z axis by the negated angle.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiSoulElement : APoolableObject
{
    public void SetRotation(float angle)
    {
        transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -angle));
    }
}
