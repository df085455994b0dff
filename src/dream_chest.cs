/*
 * A chest that can be looted once. m_looted is the only persisted state and is saved under the
 * "looted" key. RefreshState applies that flag to the chest's interactability, open animation, FX
 * and nav obstacle at Start and after loading. OnInteract sets the flag, fades the FX and drops
 * the obstacle. OnWorldChanged, subscribed in OnEnable, fades the chest and its FX in or out as
 * the world switches, but only while the chest is unlooted.
 */
using UnityEngine;

public class dream_chest : ObjectScript, brireto.ISerializable {
    public FX attachedFx;
    public bool attachToBody;
    bool m_looted;
    FX m_spawnedFX;

    /// <summary>
    /// The switcher property always reports DREAMWORLD.
    /// </summary>
    public WorldType switcher {
        get { return WorldType.DREAMWORLD; }
    }

    public override void Start () {
        base.Start ();
        RefreshState ();
    }

    public override void OnDeath () {
    }

    public override void OnHit (float damage) {
    }

    public override void OnInteract () {
        if (!m_looted) {
            m_looted = true;

            if (m_spawnedFX) {
                m_spawnedFX.FadeOut ();
            }

            UnityEngine.AI.NavMeshObstacle navMesh = GetComponent<UnityEngine.AI.NavMeshObstacle> ();
            if (navMesh) {
                navMesh.enabled = false;
            }
        }
    }

    public override void OnEnable () {
        base.OnEnable ();

        if (Game.Instance != null) {
            // Removing the handler before adding it keeps one subscription, even when the
            // component is enabled more than once.
            Game.Instance.worldChangeStarted -= OnWorldChanged;
            Game.Instance.worldChangeStarted += OnWorldChanged;
        }
    }

    void RefreshState () {
        Script.obj.makeInteractable (m_object, !m_looted);
        // A looted chest plays its open animation and loses its FX and obstacle.
        if (m_looted) {
            GetComponent<ObjectAnimator> ().PlayAnimation ("open");

            if (m_spawnedFX) {
                m_spawnedFX.RemoveFromScene();
            }

            UnityEngine.AI.NavMeshObstacle navMesh = GetComponent<UnityEngine.AI.NavMeshObstacle> ();
            if (navMesh) {
                navMesh.enabled = false;
            }
        } else if (m_spawnedFX == null && attachedFx != null && m_object && Game.isDreamworld) {
            GameObject spawnedFXObj = FX.Spawn (attachedFx, m_object.GetBodyMarker (Actor.BodyMarker.BodyCenter), attachToBody);
            m_spawnedFX = spawnedFXObj.GetComponent<FX> ();
        }
    }

    void OnWorldChanged(WorldType world)
    {
        if(m_looted)
        {
            return;
        }
        // Objects whose switcherType is BOTH ignore world changes.
        if (m_object.switcherType != WorldType.BOTH) {
            if (world == m_object.switcherType) {
                if (m_spawnedFX == null && attachedFx != null && m_object) {
                    m_spawnedFX = FX.Spawn<FX> (attachedFx, m_object.GetBodyMarker (Actor.BodyMarker.BodyCenter), attachToBody);
                } else if (m_spawnedFX) {
                    // An FX that already exists is restarted through OnSpawn rather than spawned
                    // again.
                    m_spawnedFX.OnSpawn ();
                }

                m_object.FadeIn ();
            } else {
                m_object.FadeOut ();

                if (m_spawnedFX) {
                    m_spawnedFX.FadeOut ();
                }
            }
        }
    }

    public override bool Serialize (ref SaveList data) {
        SerializationStorage storage = new SerializationStorage ();
        storage.set<bool> ("looted", m_looted);
        return Serialization.Serialize (storage, ref data);
    }

    public override bool Deserialize (ref SaveList data) {
        SerializationStorage storage = Serialization.Deserialize<SerializationStorage> (ref data);
        if (storage != null) {
            m_looted = storage.get<bool> ("looted");
            // RefreshState runs after loading, so the visuals and interactability match the
            // restored flag.
            RefreshState ();

            return true;
        }

        // If no storage could be read, false is returned and m_looted keeps its current value.
        return false;
    }
}
