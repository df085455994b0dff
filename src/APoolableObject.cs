/*
 * Maps the pool's enable and disable hooks onto the GameObject's active flag, changing the flag
 * only when it differs.
 */
using UnityEngine;

public abstract class APoolableObject : APoolable
{
    protected override void OnPoolableEnabled()
    {
        if (gameObject.activeSelf == false)
            gameObject.SetActive(true);
    }

    protected override void OnPoolableDisabled()
    {
        if (gameObject.activeSelf == true)
            gameObject.SetActive(false);
    }
}
