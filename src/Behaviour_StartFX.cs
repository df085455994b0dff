using UnityEngine;

public class Behaviour_StartFX : StateMachineBehaviour
{
    public FX fx;

    public string transformName;

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Transform t = animator.transform;
        // An empty name spawns at the animator root; if the named child is not found, Find returns
        // null and the next line throws.
        if (transformName.Length > 0)
        {
            t = animator.gameObject.transform.Find(transformName);
        }
        Instantiate(fx.gameObject, t.position, t.rotation);
    }
}
