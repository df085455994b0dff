/*
 * Slows wrecks that enter the trigger. Gravity is turned off, then a coroutine cuts velocity each
 * frame until speed falls below a tenth of the entry speed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class Lava : MonoBehaviour
{
    public void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<Wreck>())
        {
            Rigidbody body = col.GetComponent<Rigidbody>();
            if(body)
            {
                body.useGravity = false;
                Game.DoCoroutine(SlowRigidBodyInLava(body));
            }
        }
    }
    IEnumerator SlowRigidBodyInLava(Rigidbody body)
    {
        float startVelo = body.velocity.magnitude;
        float finalVelo = startVelo/10f;
        // Each pass keeps 1% of the speed. Entering at 20 sets a target of 2; after one frame the
        // speed is 0.2 and the loop ends.
        while (body.velocity.magnitude >= finalVelo)
        {
            body.velocity = body.velocity * 0.01f;
            body.angularVelocity = body.angularVelocity * 0.01f;
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }
}
