using UnityEngine;

/// Main purpose of this script is spawning wrecks programmatically, using special trigger object
/// that defines area with it's own physics collider, which will be raised when OnTriggerEnter is called.
/// 
/// There can be certain criteria for activating wreck sets, which means that certain wrecks
/// can be required for triggering additional wreck spawns.
///
/// When player destroys ship of wreck package (so actually the wreck spawns), it will
/// instantiate set of wreck game objects and enable them, or activate semi-dormant wrecks.
///
/// Activated wrecks can spawn other physical wrecks, connected into chains and lines.
/// This allows to trigger series of events which can end up with multiple wreck orbs spawned,
/// providing good looking fireworks like experience.
/// 
/// Read Wreck.cs description for more info.
[RequireComponent(typeof(Collider))]
public class WreckSpawnTrigger : MonoBehaviour
{
    /// FXs may not work if wreck has been spawned visually. In that case, play the FX you
    /// need within collider.enabled = false block.
    
    [Tooltip("If defined, this can be triggered only when parent wreck is active.")]
    public Wreck parentWreck = null;

    [Tooltip("Array of Wrecks to spawn on collision.")]
    public Wreck[] wrecksToSpawn = null;

    [Tooltip("Array of GameObjects to be deactivated on collision.")]
    public GameObject[] objectsToHide = null;

    [Tooltip("With what should this trigger collide (terrain, environment, ...)")]
    public LayerMask collisionMask = 0;

    [Tooltip("Velocity scale to apply on spawned Wrecks.")]
    public float velocityScale = 1.0f;

    [Tooltip("Center of Explosion for Wrecks. Can be None.")]
    public Transform centerOfExplosion;

    [Header("FX")]
    [Tooltip("FX to be spawned on collision.")]
    public FX onCollisionFX; // Wreck fireworks
    [Tooltip("On which object to spawn the FX.")]
    public Transform fxParent;

    private bool _spawned = false;

    public void OnTriggerEnter(Collider col)
    {
        // A chained trigger stays inert until its parent wreck has been activated, which makes
        // ordered chains of spawns possible.
        if (parentWreck != null && !parentWreck.isActivated)
            return;

        // One-shot: once spawned, later contacts do nothing, and the flag is never cleared.
        if (!_spawned && UnityUtils.IsInLayer(col.gameObject.layer, collisionMask))
        {
            Spawn();            
        }        
    }

    private void Spawn()
    {
        // Set before any work, so a trigger entered again while activating wrecks cannot spawn
        // twice.
        _spawned = true;
        // First
        if (objectsToHide != null)
        {
            for(int i = 0; i < objectsToHide.Length; ++i)
            {
                GameObject go = objectsToHide[i];
                if (go != null)
                    go.SetActive(false);
            }
        }        

        // Second
        if (wrecksToSpawn != null)
        {
            for (int i = 0; i < wrecksToSpawn.Length; ++i)
            {
                Wreck w = wrecksToSpawn[i];
                if (w != null)
                {
                    // Detaching keeps world position, so objects hidden above do not take the
                    // wrecks with them.
                    w.transform.SetParent(null, true);
                    w.Activate(centerOfExplosion, velocityScale);
                }
            }
        }        

        // Third
        if (onCollisionFX != null)
        {
            // Falls back to this trigger as parent when no fxParent is given.
            FX.Spawn<FX>(onCollisionFX, fxParent != null ? fxParent : transform, false, true).temporary = true;
        }
    }
}
