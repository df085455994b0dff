/*
 * Laser skill: each cast places a ring of laser objects evenly around the caster at spawnRange and
 * turns each one along the ring. It hands each laser the caster, lifetime, rotation speed and
 * rotation centre. The ring size grows with a static cast counter shared by all instances, which
 * Reset sets back to zero. Awake stores the latest instance in the static Instance field.
 */
using UnityEngine;
using System.Collections.Generic;

public class ch1_lc_darmok_laser : SkillScript
{
    public static ch1_lc_darmok_laser Instance = null;

    public GameObject laser;

    private int m_lasersCount = 4;

    private static int castCount = 0;

    public float spawnRange = 1.0f;
    public float lasersLifeTime = 8.0f;
    public float lasersStartRotateSpeed = 2.0f;

    public Vector3 offSet = Vector3.zero;

    private List<GameObject> m_spawnedLasers = new List<GameObject>();
    private Vector3 m_rotateCenter = Vector3.zero;

    public void Awake()
    {
        Instance = this;
    }

    public void Reset()
    {
        castCount = 0;
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        castCount++;
        // Casts 1 and 2 give 4 lasers, casts 3 and 4 give 5, and every cast from the fifth on
        // gives 6.
        if (castCount < 3)
        {
            m_lasersCount = 4;
        }
        else if (castCount < 5)
        {
            m_lasersCount = 5;
        }
        else
        {
            m_lasersCount = 6;
        }

        // Only the list is cleared; lasers from earlier casts stay in the scene until they destroy
        // themselves.
        m_spawnedLasers.Clear();

        for (int i = 0; i < m_lasersCount; i++)
        {
            Vector3 spawnPos;

            spawnPos = GetPointInCirclePhasedHorizontal(caster.transform.position, spawnRange, i);

            float angle = Vector3.Angle(caster.gameObject.transform.position, target.position);
            m_spawnedLasers.Add((GameObject)Instantiate(laser, spawnPos, Quaternion.identity));
            Vector3 fromTo = (spawnPos - caster.transform.position).normalized;
            // LookRotation faces the laser away from the caster, and the extra 90° about its own
            // up axis turns its forward axis along the ring.
            m_spawnedLasers[i].transform.rotation = Quaternion.LookRotation(fromTo, Vector3.up) * Quaternion.AngleAxis(90, Vector3.up);
            m_spawnedLasers[i].transform.position += offSet;

            m_spawnedLasers[i].name = "darmok_laser_spawn_" + i;

            ch1_lc_darmok_laser_object darmokLaserObjectScript = m_spawnedLasers[i].GetComponent<ch1_lc_darmok_laser_object>();

            if (darmokLaserObjectScript)
            {
                darmokLaserObjectScript.actor = caster;
                darmokLaserObjectScript.lifeTime = lasersLifeTime;
                darmokLaserObjectScript.rotateSpeed = lasersStartRotateSpeed;
                darmokLaserObjectScript.rotateCenter = caster.transform.position;
            }
        }

        return true;
    }

    Vector3 GetPointInCirclePhasedHorizontal(Vector3 center, float radius, int index)
    {
        // Uses integer division: 4 lasers give a 90° step and points at 90, 180, 270 and 360°, 5
        // lasers give 72°, and 6 give 60°.
        int step = 360 / m_lasersCount;
        int angle = step * (index + 1);
        Vector3 retValue = new Vector3();

        retValue.x = center.x + radius * Mathf.Cos(angle * Mathf.Deg2Rad);
        retValue.y = center.y;
        retValue.z = center.z + radius * Mathf.Sin(angle * Mathf.Deg2Rad);

        return retValue;
    }

    Vector3 GetPointInCirclePhasedVertical(Vector3 center, float radius, int index)
    {
        // Same ring laid in the vertical XY plane, dividing by one more than the count: 4 lasers
        // give 72° steps starting at 72°.
        int step = 360 / (m_lasersCount + 1);
        int angle = step * (index + 1);
        Vector3 retValue = new Vector3 { x = center.x + radius * (Mathf.Sin(angle * Mathf.Deg2Rad)), y = center.y + radius * (Mathf.Cos(angle * Mathf.Deg2Rad)), z = center.z };

        return retValue;
    }

    public override void OnCastEnd()
    {
        base.OnCastEnd();
    }
}
