/*
 * Chains lightning between registered poles. Poles are added with an id and dropped from the
 * lookup tables when they die. SpawnLightning arms a delay. When the delay runs out, Update
 * shuffles the ids of the registered poles and moves the requested start id to the front. Then,
 * every chainDelay seconds, it steps one id along that order and spawns a trail effect and a
 * damage box from each living pole to the next living one after it. When the order is used up the
 * array is emptied, which lets the next SpawnLightning call through.
 */
using System.Collections.Generic;
using UnityEngine;

public class lightning_pole_manager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the last manager to wake is the one reached through this field.
    /// </summary>
    public static lightning_pole_manager Instance;

    public float chainDelay = 0.15f;
    public FX lightningTrail;
    public GameObject damageRay;

    private float m_delayTimer = 0f;

    private float m_timer = 0f;

    private Actor m_currentPole = null;
    private Actor m_nextPole = null;

    private int m_currentId;
    private int m_startId;
    private Actor m_caster;

    private Dictionary<Actor, int> m_poleIds = new Dictionary<Actor, int>();
    private Dictionary<int, Actor> m_idPoles = new Dictionary<int, Actor>();
    public Dictionary<int, Actor> idPoles { get { return m_idPoles; } }
    private List<int> m_takenIds = new List<int>();
    public List<int> takenIds { get { return m_takenIds; } }

    private HashSet<LightningArc> m_spawnedArcs = new HashSet<LightningArc>();

    /// <summary>
    /// Holds the firing order for one chain; an empty array means no chain is running.
    /// </summary>
    int[] m_randIds = new int[0];

    public void Awake() {
        Instance = this;
    }

    public void Update() {
        if(m_delayTimer > 0) {
            m_delayTimer -= Time.deltaTime;

            if(m_delayTimer <= 0f) {
                m_randIds = m_takenIds.ToArray();
                UnityUtils.Shuffle(m_randIds);

                if(m_startId >= 0) {
                    int idIndex = -1;
                    // The search starts at 1 because a start id already at index 0 needs no move.
                    // A start id that is not found leaves the shuffled order as it is.
                    for(int i = 1; i < m_randIds.Length; i++) {
                        if(m_randIds[i] == m_startId) {
                            idIndex = i;
                            break;
                        }
                    }

                    if(idIndex > 0) {
                        // Swaps the start id to the front; for example, order 7,3,5 with start 5
                        // becomes 5,3,7.
                        m_randIds[idIndex] = m_randIds[0];
                        m_randIds[0] = m_startId;
                    }
                }
            }

            // The frame that builds the order fires nothing; the first arc comes on a later frame.
            return;
        }

        if(m_currentId < m_randIds.Length) {

            if(m_timer > 0f) {
                m_timer -= Time.deltaTime;
                return;
            }

            // A dead or removed pole in the order still uses up a step of chainDelay but draws no
            // arc.
            if(m_idPoles.TryGetValue(m_randIds[m_currentId], out m_currentPole) && m_currentPole && !m_currentPole.isDead) {
                m_nextPole = null;

                // Skips dead or removed poles to find the next living one. The last living pole
                // has none, so n living poles give at most n minus 1 arcs.
                for(int i = m_currentId + 1; i < m_randIds.Length; i++) {
                    if(m_idPoles.TryGetValue(m_randIds[i], out m_nextPole) && m_nextPole) {
                        if(m_nextPole.isDead) {
                            m_nextPole = null;
                        } else {
                            break;
                        }
                    }
                }

                if(m_nextPole) {
                    SpawnLightningFx(m_currentPole.GetBodyMarker(Actor.BodyMarker.OverHead), m_nextPole.GetBodyMarker(Actor.BodyMarker.OverHead));

                    // Centres the box between the two overhead markers and stretches its depth to
                    // their distance. For example, markers at (0,5,0) and (4,5,3) give a centre of
                    // (2,5,1.5) and a length of 5.
                    Vector3 rayPos = (m_currentPole.GetBodyMarker(Actor.BodyMarker.OverHead).position + m_nextPole.GetBodyMarker(Actor.BodyMarker.OverHead).position) * 0.5f;
                    GameObject newRay = GameObject.Instantiate(damageRay, rayPos, Quaternion.identity);
                    newRay.transform.forward = (m_currentPole.GetBodyMarker(Actor.BodyMarker.OverHead).position - m_nextPole.GetBodyMarker(Actor.BodyMarker.OverHead).position).normalized;

                    Vector3 newRayScale = newRay.GetComponent<BoxCollider>().size;
                    newRayScale.z = Vector3.Distance(m_currentPole.GetBodyMarker(Actor.BodyMarker.OverHead).position, m_nextPole.GetBodyMarker(Actor.BodyMarker.OverHead).position);

                    newRay.GetComponent<BoxCollider>().size = newRayScale;
                    newRay.GetComponent<lightning_pole_ray_object>().caster = m_caster;
                }
            }

            m_timer = chainDelay;
            m_currentId++;

            if(m_currentId >= m_randIds.Length) {
                m_randIds = new int[0];
            }
        }
    }

    public void AddPole(Actor a, int id) {
        // Dictionary.Add throws if the actor or the id is already registered.
        m_poleIds.Add(a, id);
        m_idPoles.Add(id, a);
        m_takenIds.Add(id);

        // Removing before adding keeps a single subscription.
        a.onDeathDelegateSource -= PoleDestroyed;
        a.onDeathDelegateSource += PoleDestroyed;
    }

    /// <summary>
    /// The id may still be in a running order; TryGetValue then fails in Update and that step is
    /// skipped.
    /// </summary>
    public void PoleDestroyed(Actor a) {
        int id;
        if(m_poleIds.TryGetValue(a, out id)) {
            m_idPoles.Remove(id);
            a.onDeathDelegateSource -= PoleDestroyed;
            m_takenIds.Remove(id);
            m_poleIds.Remove(a);
        }
    }

    public int GetClosestPoleId(Vector3 position, float radius) {
        int closestId = -1;
        // Starts above radius so that any pole inside the radius wins, and -1 is returned if none
        // is closer than radius. For example, radius 5 with poles at distances 3 and 6 returns the
        // first pole's id.
        float closestDist = radius + 1f;
        float dist = 0f;

        foreach(var pole in m_poleIds) {
            dist = Vector3.Distance(pole.Key.GetBodyMarker(Actor.BodyMarker.BodyCenter).transform.position, position);

            if(dist < closestDist && dist < radius) {
                closestDist = dist;
                closestId = pole.Value;
            }
        }

        return closestId;
    }

    public class LightningArc {
        public FX spawnedFx;
        public float timer;

        public void FadeOutFX() {
            if(spawnedFx != null) {
                spawnedFx.FadeOut(FX.ComponentMask.All, 3f);
            }
        }
    }

    public void SpawnLightningFx(Transform spawnTrans, Transform targetTrans) {
        var newFx = FX.Spawn(lightningTrail, spawnTrans, true, true).GetComponent<FX>();

        var newParticleTrail = newFx.GetComponent<SimpleParticleTrail>();

        // The trail aims at where the target is at spawn time; later movement is not followed.
        newParticleTrail.target = targetTrans.position;
    }

    public void SpawnLightning(float delay, Actor caster, int startId = -1) {
        // Ignored while a chain is firing. The array is still empty during the delay countdown, so
        // a call made then replaces the delay, start id and caster.
        if(m_randIds.Length != 0) {
            return;
        }

        // A delay of zero or less never enters the countdown branch, so no order is built and
        // nothing fires.
        m_delayTimer = delay;
        m_startId = startId;
        m_caster = caster;
        m_currentId = 0;
        m_timer = 0f;
    }
}
