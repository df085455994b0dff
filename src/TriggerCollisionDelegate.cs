/*
 * Forwards this object's trigger stay and exit events to callbacks that another script assigns. A
 * callback left unassigned means its event is ignored.
 */
using UnityEngine;

public class TriggerCollisionDelegate : MonoBehaviour
{
    public delegate void OnTriggerStayDelegate(Collider col);

    public OnTriggerStayDelegate onTriggerStayDelegate;

    public delegate void OnTriggerExitDelegate(Collider col);

    public OnTriggerExitDelegate onTriggerExitDelegate;

    void OnTriggerStay(Collider col)
    {
        if (onTriggerStayDelegate != null)
            onTriggerStayDelegate(col);
    }

    void OnTriggerExit(Collider col)
    {
        if (onTriggerExitDelegate != null)
            onTriggerExitDelegate(col);
    }
}
