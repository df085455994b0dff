/*
 * Marks an actor as a critter with no target, passing Start and Update straight to the base Actor,
 * and offers OnDistract as an empty overridable hook.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class CritterController : Actor {
	[Header("Critter settings")]
	public CritterType critterType = CritterType.Wanderer;
	
	public enum CritterType {
		Wanderer = 0,
		Bird = 1,
	}

	// Use this for initialization
	public override void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	public override void Update ()
    {
		base.Update();
	}

    /// <summary>
    /// Always null, so a critter never reports a target.
    /// </summary>
    public override Actor target { get { return null; } }

    public override ActorType type
    {
        get
        {
            return ActorType.Critter;
        }
    }

    public virtual void OnDistract (Actor intruder) {}
}
