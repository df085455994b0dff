/*
 * Spins its transform every LateUpdate about whichever of the Y, X and Z axes are switched on. The
 * outermost instance in a hierarchy also turns particle emission on or off for its child particle
 * systems, based on how far each one is from the main camera. Nested instances leave
 * m_particleSystems null, so they only rotate.
 */
using UnityEngine;

public class ambient_sound_rotate : MonoBehaviour
{

    public bool rotateY = true;
    [Header("Rotation speed")]
    [ShowWhen("rotateY")] public float rotateSpeedY = 5f;
    public bool rotateX;
    [ShowWhen("rotateX")] public float rotateSpeedX = 5f;
    public bool rotateZ;
    [ShowWhen("rotateZ")] public float rotateSpeedZ = 5f;

    Transform m_transform;
    private ParticleSystem[] m_particleSystems;

    public void Awake()
    {
        m_transform = GetComponent<Transform>();
        // The search starts at the parent, so this object's own component is not counted. Only the
        // topmost ambient_sound_rotate collects particle systems, which stops nested copies from
        // toggling the same emitters.
        var firstParent = m_transform.parent ? m_transform.parent.GetComponentInParent<ambient_sound_rotate>() : null;
        if (!firstParent)
        {
            m_particleSystems = GetComponentsInChildren<ParticleSystem>();
        }
    }

    public void LateUpdate()
    {
        if (m_transform != null)
        {
            RotateTransform();
        }

        if (m_particleSystems != null)
        {
            CheckDistance();
        }
    }

    private void RotateTransform()
    {
        if (rotateY)
        {
            // The angle is in degrees per frame and is not scaled by deltaTime. A speed of 5 at 60
            // fps gives 300 degrees per second.
            m_transform.Rotate(Vector3.up, rotateSpeedY);
        }

        if (rotateX)
        {
            m_transform.Rotate(Vector3.right, rotateSpeedX);
        }

        if (rotateZ)
        {
            m_transform.Rotate(Vector3.forward, rotateSpeedZ);
        }
    }

    private void CheckDistance()
    {
        for (int index = 0; index < m_particleSystems.Length; index++)
        {
            ParticleSystem ps = m_particleSystems[index];
            Vector3 dist = Camera.main.transform.position - ps.transform.position;
            var emmision = ps.emission;
            // The squared distance is compared with 400, so emission is on only within 20 units of
            // the camera. This also avoids a square root.
            emmision.enabled = dist.sqrMagnitude < 20 * 20;
        }
    }
}
