/*
 * Marks a respawn point: when the player's collider enters this object's trigger, it becomes the
 * game's active respawner, and Respawn brings a player back here either at once or after a delay.
 * A respawn moves the player onto the ground at this position, shifts the isometric camera so it
 * keeps its offset from the player, revives the player, and then resets enemies, info bars and
 * animator zones. The m_respawning flag stops a second delayed respawn from starting while one is
 * pending. Objects in onActivate that carry a PlayerFlag are dropped by _DoActivate and rolled up
 * by _DoDeactivate, and EnableRespawner shows or hides them along with the respawner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PlayerRespawner : UniqueMonoBehaviour {

#region fields
    /// <summary>
    /// What prefab to spawn (only if this is the first spawner)
    /// </summary>
    [Tooltip("What prefab to spawn (only if this is the first spawner)")]
    public PlayerController player;

    /// <summary>
    /// Use this respawner as the first one if no player is in the scene.
    /// </summary>
    [Tooltip("Use this respawner as the first one if no player is in the scene.")]
    public bool first;

    /// <summary>
    /// Delay between player death and his respawn.
    /// </summary>
    [Tooltip("Delay between player death and his respawn.")]
    public float delay;

    /// <summary>
    /// Effects to be spawned when this respawner is activated.
    /// </summary>
    [Tooltip("Effects to be spawned when this respawner is activated.")]
    public List<GameObject> onActivate = new List<GameObject>();
    /// <summary>
    /// Each entry is faded out, and the list emptied, by _DoDeactivate.
    /// </summary>
    private List<FX> m_onActivateSpawns = new List<FX>();

    public FX onRespawnEffect;

    /// <summary>
    /// What music scenario to play
    /// </summary>
    [Tooltip("What music scenario to play")]
    public string musicScenario;

    /// <summary>
    /// Sequence in which the respawner must be used 
    /// </summary>
    [Tooltip("Sequence in which the respawner must be used")]
    public int sequence;

    /// <summary>
    /// Set when a delayed respawn coroutine starts; Respawn ignores further delayed calls until
    /// RespawnImmediately clears it.
    /// </summary>
    private bool m_respawning = false;
#endregion

#region Unity Callbacks
    void Awake() {
        Collider collider = GetComponent<Collider>();
        if (collider != null) {
            // Turned into a trigger so the player passes through and OnTriggerEnter fires instead
            // of a collision.
            collider.isTrigger = true;
        }
    }
#endregion

#region public methods
    public void OnTriggerEnter(Collider col) {
        // Only the player's own GameObject activates this respawner; any other collider entering
        // is ignored.
        if (col.gameObject.Equals(Game.player.gameObject)) {
            _SetActive();
        }
    }


    /// <summary>
    /// Internal. Do activate this respawner.
    /// </summary>
    public void _DoActivate() {
        foreach (GameObject flag in onActivate) {
            if (flag) {
                PlayerFlag flagCmp = flag.GetComponent<PlayerFlag>();
                if (flagCmp) {
                    flagCmp.DropDown();
                }
            }
        }
    }


    /// <summary>
    /// Internal. Do deactivate this respawner.
    /// </summary>
    public void _DoDeactivate() {
        foreach (GameObject flag in onActivate) {
            if (flag) {
                PlayerFlag flagCmp = flag.GetComponent<PlayerFlag>();
                if (flagCmp) {
                    flagCmp.RollUp();
                }
            }
        }

        foreach (FX fx in m_onActivateSpawns) {
            // Each effect fades over 3 seconds, after which the list no longer tracks it.
            fx.FadeOut(FX.ComponentMask.All, 3.0f);
        }
        m_onActivateSpawns.Clear();
    }


    public void Spawn() {
        if (Game.player == null) {
            Utils.Assert(false, "No player put in scene!");
        } else {
            Respawn(Game.player);
        }
    }


    public void Respawn(PlayerController p) {
        // Delays under 0.01 s skip the coroutine and the m_respawning check, so an immediate
        // respawn runs even while a delayed one is pending.
        if (delay < 0.01f) {
            RespawnImmediately(p);
        } else if (!m_respawning) {
            m_respawning = true;
            StartCoroutine(RespawnDelayed(p, delay));
        }
    }


    public void RespawnImmediately(PlayerController p, bool teleportPlayer = true) {
        IsometricCamera cam  = Game.Instance.isometricCamera;
        // The offset is taken before teleporting. With the camera at (10,12,0) and the player at
        // (0,0,0), the offset is (10,12,0); at a respawner at (5,0,5) the camera goes to
        // (15,12,5).
        Vector3 diffTransform = cam.transform.position - p.transform.position;

        if (teleportPlayer) {
            TeleportPlayerToPosition(p);
        }
        // The camera follows this respawner's position, not the ground point PickOnGround settles
        // the player on.
        cam.transform.position = transform.position + diffTransform;

        p.Revive(true);
        m_respawning = false;

        if (onRespawnEffect != null) {
            FX.Spawn(onRespawnEffect, transform);
        }

        // An empty scenario name leaves the music unchanged.
        if (musicScenario.Length > 0) {
            MusicPlayer.Play(musicScenario);
        }

        Game.Instance.WarpToSpawnAllEnemy();
        InfobarController.Instance.DeactiveAllBar();

        foreach (var controller in Game.Instance.animatorZones) {
            controller.Disable();
        }
    }


    public void TeleportPlayerToPosition(PlayerController p) {
        if (p != null) {
            p.PickOnGround(transform.position);
        }
    }


    public void EnableRespawner(bool value) {
        gameObject.SetActive(value);
        foreach (GameObject flag in onActivate) {
            if (flag) {
                flag.SetActive(value);
            }
        }
    }
#endregion
#region Editor only methods
    public void OnDrawGizmos() {
        Vector3 flagOffset = new Vector3(0f, 1f, 0f);
        float sphereSize = 0.3f;

        Color gizmoColor = Color.magenta;
        if (first) {
            gizmoColor = Color.red;
        }

        Gizmos.color = gizmoColor;
        Gizmos.DrawLine(transform.position, transform.position + flagOffset);

        // Half the base alpha for the filled sphere; the collider gizmo below halves it again to a
        // quarter.
        Color gizmoColorAlpha = new Color(Gizmos.color.r, Gizmos.color.g, Gizmos.color.b, Gizmos.color.a * 0.5f);
        Gizmos.color = gizmoColorAlpha;
        // DrawSphere takes a radius, so the centre sits 0.15 above the line's top, one unit above
        // the respawner.
        Gizmos.DrawSphere(transform.position + flagOffset + new Vector3(0f, sphereSize / 2f, 0f), sphereSize);

        Gizmos.color = gizmoColor;
        Gizmos.DrawWireSphere(transform.position + flagOffset + new Vector3(0f, sphereSize / 2f, 0f), sphereSize);

        Collider collider = GetComponent<Collider>();
        if (collider) {
            UnityUtils.DrawColliderGizmos(transform, collider, new Color(gizmoColorAlpha.r, gizmoColorAlpha.g, gizmoColorAlpha.b, gizmoColorAlpha.a * 0.5f), false);
        }
    }
#endregion

#region private methods
    private IEnumerator RespawnDelayed(PlayerController p, float delay) {
        yield return new WaitForSeconds(delay);
        RespawnImmediately(p);
    }


    private bool _OnFlagInteractChecker(ObjectController check) {
        // True only when the game's sequence is strictly greater: sequence 2 with a game value of
        // 3 returns true, and equal values return false.
        if (Game.Instance.respawnerSequence > sequence) {
            return true;
        }

        return false;
    }


    private void _OnFlagInteract() {
        // The callback runs with the dialog result; only a positive answer makes this the active
        // respawner.
        MessageBox.Show(GFLanguageManager.GetText(18064), MessageBox.Style.YesNo,
            (MessageBox.DialogResult result) => {
                if (result) {
                    _SetActive();
                }
            }, null);
    }

    private void _SetActive() {
        Game.Instance.activeRespawner = this;
    }
#endregion

#region serialization
    public override bool Serialize(ref SaveList data) {
        SerializationStorage store = new SerializationStorage();
        // The stored data is empty, so nothing about this respawner's state is saved.
        return Serialization.Serialize(store, ref data);
    }


    public override bool Deserialize(ref SaveList data) {
        SerializationStorage store = Serialization.Deserialize<SerializationStorage>(ref data);
        // Success only means a store could be read back; no field is restored from it.
        if(store != null) { return true; }
        return false;
    }
#endregion
}
